/*
 * Callback signature: environment and object reference only, returns a reference.
 */
using System;
using Android.Runtime;

internal delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);
