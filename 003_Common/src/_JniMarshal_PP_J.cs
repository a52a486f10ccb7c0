/*
 * Callback signature: environment and object reference only, returns a long.
 */
using System;
using Android.Runtime;

internal delegate long _JniMarshal_PP_J (IntPtr jnienv, IntPtr klass);
