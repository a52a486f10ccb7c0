/*
 * Callback signature: environment, object reference, one long, no result.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPJ_V (IntPtr jnienv, IntPtr klass, long p0);
