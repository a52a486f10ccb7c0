/*
 * Callback signature: environment, object reference, a long and two floats.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPJFF_V (IntPtr jnienv, IntPtr klass, long p0, float p1, float p2);
