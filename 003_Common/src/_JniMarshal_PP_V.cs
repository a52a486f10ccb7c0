/*
 * Callback signature: environment and object reference only, no result.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PP_V (IntPtr jnienv, IntPtr klass);
