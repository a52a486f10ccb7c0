/*
 * Lets managed code call a Java renderer class whose native* methods are abstract on the managed
 * side. When a Java instance of that class reaches managed code without a more specific managed
 * subclass, this invoker wraps it. Each override packs its arguments into a stack-allocated
 * JniArgumentValue array and dispatches through the shared static _members table, naming the Java
 * method by a name-plus-JNI-signature string. NativeCreate is the one method that returns a value,
 * a long. Every other method takes a long nativeRenderer as its first argument and returns
 * nothing.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Google.VR.SDK.Widgets.Common {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']"
	[global::Android.Runtime.Register ("com/google/vr/sdk/widgets/common/VrWidgetRenderer", DoNotGenerateAcw=true)]
	internal class VrWidgetRendererInvoker : global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer {

		/// <summary>
		/// Wraps an existing Java reference rather than creating a Java object. The transfer value
		/// tells the base class how to treat ownership of handle, so this constructor does no JNI
		/// work itself.
		/// </summary>
		public VrWidgetRendererInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Static, so every invoker instance shares one member table tied to the Java class name.
		/// Method lookups made through it by the __id strings below are resolved against that
		/// class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/vr/sdk/widgets/common/VrWidgetRenderer", typeof (VrWidgetRendererInvoker));

		/// <summary>
		/// Returning the invoker's own table lets base-class code resolve calls against the same
		/// Java class and the same lookups as the overrides here.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the invoker type as the managed peer type, which the base class compares with
		/// the runtime type when deciding how to dispatch a call.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeCreate' and count(parameter)=3 and parameter[1][@type='java.lang.ClassLoader'] and parameter[2][@type='android.content.Context'] and parameter[3][@type='float']]"
		[global::Android.Runtime.Register ("nativeCreate", "(Ljava/lang/ClassLoader;Landroid/content/Context;F)J", "GetNativeCreate_Ljava_lang_ClassLoader_Landroid_content_Context_FHandler")]
		unsafe protected override long NativeCreate (global::Java.Lang.ClassLoader classLoader, global::Android.Content.Context appContext, float currentYaw)
		{
			// The id joins the Java method name and its JNI signature: ClassLoader, Context and
			// float in, long (J) out. It must match the Java declaration exactly, or the method
			// lookup fails at call time.
			const string __id = "nativeCreate.(Ljava/lang/ClassLoader;Landroid/content/Context;F)J";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null classLoader or appContext is passed as IntPtr.Zero, so Java receives null
				// instead of managed code dereferencing a null object.
				__args [0] = new JniArgumentValue ((classLoader == null) ? IntPtr.Zero : ((global::Java.Lang.Object) classLoader).Handle);
				__args [1] = new JniArgumentValue ((appContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) appContext).Handle);
				__args [2] = new JniArgumentValue (currentYaw);
				// The abstract-method invoke dispatches virtually to whatever Java implementation
				// the wrapped object has. The resulting 64-bit value is returned unchanged.
				long __rm = _members.InstanceMethods.InvokeAbstractInt64Method (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeDestroy' and count(parameter)=1 and parameter[1][@type='long']]"
		[global::Android.Runtime.Register ("nativeDestroy", "(J)V", "GetNativeDestroy_JHandler")]
		unsafe protected override void NativeDestroy (long nativeRenderer)
		{
			// "(J)V" is one long argument and a void result.
			const string __id = "nativeDestroy.(J)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (nativeRenderer);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeGetHeadRotation' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='float[]']]"
		[global::Android.Runtime.Register ("nativeGetHeadRotation", "(J[F)V", "GetNativeGetHeadRotation_JarrayFHandler")]
		unsafe protected override void NativeGetHeadRotation (long nativeRenderer, float[] yawAndPitchOut)
		{
			const string __id = "nativeGetHeadRotation.(J[F)V";
			// The Java method receives a Java float array, not the managed one, so the managed
			// contents are copied into a new local JNI array before the call.
			IntPtr native_yawAndPitchOut = JNIEnv.NewArray (yawAndPitchOut);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (nativeRenderer);
				__args [1] = new JniArgumentValue (native_yawAndPitchOut);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Copying back in the finally block means that values the Java side wrote into the
				// array reach yawAndPitchOut, and the local reference is released, even if the
				// call throws. The copy-back is skipped when yawAndPitchOut is null.
				if (yawAndPitchOut != null) {
					JNIEnv.CopyArray (native_yawAndPitchOut, yawAndPitchOut);
					JNIEnv.DeleteLocalRef (native_yawAndPitchOut);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeOnPanningEvent' and count(parameter)=3 and parameter[1][@type='long'] and parameter[2][@type='float'] and parameter[3][@type='float']]"
		[global::Android.Runtime.Register ("nativeOnPanningEvent", "(JFF)V", "GetNativeOnPanningEvent_JFFHandler")]
		unsafe protected override void NativeOnPanningEvent (long nativeRenderer, float translationPixelX, float translationPixelY)
		{
			// Signature "(JFF)V": the long handle, then the x and y translation as floats, with no
			// result.
			const string __id = "nativeOnPanningEvent.(JFF)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (nativeRenderer);
				__args [1] = new JniArgumentValue (translationPixelX);
				__args [2] = new JniArgumentValue (translationPixelY);
				// Argument order in __args must follow the signature. Swapping slots 1 and 2 would
				// silently exchange x and y, because both are floats.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeOnPause' and count(parameter)=1 and parameter[1][@type='long']]"
		[global::Android.Runtime.Register ("nativeOnPause", "(J)V", "GetNativeOnPause_JHandler")]
		unsafe protected override void NativeOnPause (long nativeRenderer)
		{
			// Same one-long, void shape as nativeDestroy. Only the Java method name differs.
			const string __id = "nativeOnPause.(J)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (nativeRenderer);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeOnResume' and count(parameter)=1 and parameter[1][@type='long']]"
		[global::Android.Runtime.Register ("nativeOnResume", "(J)V", "GetNativeOnResume_JHandler")]
		unsafe protected override void NativeOnResume (long nativeRenderer)
		{
			// Same "(J)V" shape. The name in __id alone selects which Java method runs.
			const string __id = "nativeOnResume.(J)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (nativeRenderer);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeRenderFrame' and count(parameter)=1 and parameter[1][@type='long']]"
		[global::Android.Runtime.Register ("nativeRenderFrame", "(J)V", "GetNativeRenderFrame_JHandler")]
		unsafe protected override void NativeRenderFrame (long nativeRenderer)
		{
			// Same "(J)V" shape as the other single-handle calls.
			const string __id = "nativeRenderFrame.(J)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (nativeRenderer);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeResize' and count(parameter)=6 and parameter[1][@type='long'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='float'] and parameter[5][@type='float'] and parameter[6][@type='int']]"
		[global::Android.Runtime.Register ("nativeResize", "(JIIFFI)V", "GetNativeResize_JIIFFIHandler")]
		unsafe protected override void NativeResize (long nativeRenderer, int widthPixels, int heightPixels, float xMetersPerPixel, float yMetersPerPixel, int screenRotation)
		{
			// "(JIIFFI)V" gives six arguments: the long handle, two ints, two floats and a final
			// int. Each __args slot below must carry the matching JNI type at the matching
			// position.
			const string __id = "nativeResize.(JIIFFI)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (nativeRenderer);
				__args [1] = new JniArgumentValue (widthPixels);
				__args [2] = new JniArgumentValue (heightPixels);
				__args [3] = new JniArgumentValue (xMetersPerPixel);
				__args [4] = new JniArgumentValue (yMetersPerPixel);
				// screenRotation is passed as a raw int. Nothing here checks its range before it
				// reaches Java.
				__args [5] = new JniArgumentValue (screenRotation);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeSetPureTouchTracking' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register ("nativeSetPureTouchTracking", "(JZ)V", "GetNativeSetPureTouchTracking_JZHandler")]
		unsafe protected override void NativeSetPureTouchTracking (long nativeRenderer, bool setPureTouchTracking)
		{
			// Z is the JNI boolean type. The bool constructor of JniArgumentValue marshals
			// setPureTouchTracking into that form.
			const string __id = "nativeSetPureTouchTracking.(JZ)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (nativeRenderer);
				__args [1] = new JniArgumentValue (setPureTouchTracking);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeSetStereoMode' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register ("nativeSetStereoMode", "(JZ)V", "GetNativeSetStereoMode_JZHandler")]
		unsafe protected override void NativeSetStereoMode (long nativeRenderer, bool stereoMode)
		{
			// Same "(JZ)V" shape as nativeSetPureTouchTracking: the handle plus one boolean flag,
			// with no result.
			const string __id = "nativeSetStereoMode.(JZ)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (nativeRenderer);
				__args [1] = new JniArgumentValue (stereoMode);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

	}
}
