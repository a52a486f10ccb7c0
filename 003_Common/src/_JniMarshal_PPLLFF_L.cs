/*
 * Callback signature: two references and two floats in, returns a reference.
 */
using System;
using Android.Runtime;

internal delegate IntPtr _JniMarshal_PPLLFF_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, float p2, float p3);
