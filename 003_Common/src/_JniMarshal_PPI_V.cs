/*
 * Callback signature: environment, object reference, one int, no result.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPI_V (IntPtr jnienv, IntPtr klass, int p0);
