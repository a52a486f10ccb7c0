/*
 * Callback signature: environment, object reference, a long and another reference.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPJL_V (IntPtr jnienv, IntPtr klass, long p0, IntPtr p1);
