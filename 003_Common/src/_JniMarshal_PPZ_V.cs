/*
 * Callback signature: environment, object reference, one bool, no result.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPZ_V (IntPtr jnienv, IntPtr klass, bool p0);
