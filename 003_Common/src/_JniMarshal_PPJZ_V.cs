/*
 * Callback signature: environment, object reference, a long and a bool.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPJZ_V (IntPtr jnienv, IntPtr klass, long p0, bool p1);
