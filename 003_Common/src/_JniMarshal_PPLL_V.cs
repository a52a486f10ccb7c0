/*
 * Callback signature: environment, object reference, two more references, no result.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
