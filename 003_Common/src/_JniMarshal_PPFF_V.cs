/*
 * Callback signature: environment, object reference, two floats, no result.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPFF_V (IntPtr jnienv, IntPtr klass, float p0, float p1);
