/*
 * Callback signature: environment, object, one reference and two ints.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPLII_V (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, int p2);
