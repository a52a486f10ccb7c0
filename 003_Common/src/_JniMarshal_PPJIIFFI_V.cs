/*
 * Callback signature: long, two ints, two floats, int; no result.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPJIIFFI_V (IntPtr jnienv, IntPtr klass, long p0, int p1, int p2, float p3, float p4, int p5);
