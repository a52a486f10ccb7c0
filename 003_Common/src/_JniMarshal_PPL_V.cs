/*
 * Callback signature: environment, object reference, one more reference, no result.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);
