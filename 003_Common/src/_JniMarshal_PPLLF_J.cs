/*
 * Callback signature: two references and one float in, returns a long.
 */
using System;
using Android.Runtime;

internal delegate long _JniMarshal_PPLLF_J (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, float p2);
