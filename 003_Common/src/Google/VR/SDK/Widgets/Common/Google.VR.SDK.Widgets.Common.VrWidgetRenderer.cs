/*
 * Binds an abstract Java renderer whose native-named methods are implemented in managed code. For
 * each abstract method, Java calls a static n_ trampoline that turns the JNI handles into managed
 * objects and calls the method a subclass overrides. A Get...Handler method named in the Register
 * attribute builds and caches that trampoline's delegate. NativeCreate returns a long, and every
 * other abstract method takes a long nativeRenderer as its first argument. The nested
 * IGLThreadScheduler interface declares no members here; its invoker class wraps Java objects that
 * implement it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Google.VR.SDK.Widgets.Common {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']"
	[global::Android.Runtime.Register ("com/google/vr/sdk/widgets/common/VrWidgetRenderer", DoNotGenerateAcw=true)]
	public abstract partial class VrWidgetRenderer : Java.Lang.Object {

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/interface[@name='VrWidgetRenderer.GLThreadScheduler']"
		[Register ("com/google/vr/sdk/widgets/common/VrWidgetRenderer$GLThreadScheduler", "", "Google.VR.SDK.Widgets.Common.VrWidgetRenderer/IGLThreadSchedulerInvoker")]
		public partial interface IGLThreadScheduler : IJavaObject, IJavaPeerable {
		}

		[global::Android.Runtime.Register ("com/google/vr/sdk/widgets/common/VrWidgetRenderer$GLThreadScheduler", DoNotGenerateAcw=true)]
		internal partial class IGLThreadSchedulerInvoker : global::Java.Lang.Object, IGLThreadScheduler {

			/// <summary>
			/// The invoker keeps its own member table, separate from the renderer's table further
			/// down. It is keyed by the interface's nested Java name, which uses the $ separator.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/vr/sdk/widgets/common/VrWidgetRenderer$GLThreadScheduler", typeof (IGLThreadSchedulerInvoker));

			/// <summary>
			/// The invoker overrides JniPeerMembers and ThresholdType so that calls made through it
			/// resolve against the interface's Java type rather than the renderer's.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// The Register attribute on IGLThreadScheduler names this class. The runtime therefore
			/// uses this constructor to wrap a Java object that implements the interface when no
			/// managed type is registered for it; transfer says whether the wrapper owns the
			/// reference.
			/// </summary>
			public IGLThreadSchedulerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
			{
			}
		}

		/// <summary>
		/// Member table keyed by the Java class name; the invoker has its own for the abstract calls.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/vr/sdk/widgets/common/VrWidgetRenderer", typeof (VrWidgetRenderer));

		/// <summary>
		/// The JNI handle of the Java renderer class, taken from the member table; it is internal
		/// so other bindings in this assembly can use it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this tells the base class which Java class and managed type
		/// this binding describes, so calls on subclass instances can be told apart.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a renderer the Java widget created; no new Java object is made.
		/// </summary>
		protected VrWidgetRenderer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached delegate for nativeCreate, built on first request. Each abstract method below has
		/// one such field and getter. Methods that share a delegate type, such as the (J)V ones,
		/// still keep separate caches because each delegate targets its own trampoline.
		/// </summary>
		static Delegate cb_nativeCreate_Ljava_lang_ClassLoader_Landroid_content_Context_F;
#pragma warning disable 0169
		/// <summary>
		/// Named in NativeCreate's Register attribute; the runtime calls it when binding the Java
		/// native method to a managed subclass.
		/// </summary>
		static Delegate GetNativeCreate_Ljava_lang_ClassLoader_Landroid_content_Context_FHandler ()
		{
			if (cb_nativeCreate_Ljava_lang_ClassLoader_Landroid_content_Context_F == null)
				cb_nativeCreate_Ljava_lang_ClassLoader_Landroid_content_Context_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLF_J) n_NativeCreate_Ljava_lang_ClassLoader_Landroid_content_Context_F);
			return cb_nativeCreate_Ljava_lang_ClassLoader_Landroid_content_Context_F;
		}

		/// <summary>
		/// Java's nativeCreate lands here. The class loader and context handles become managed
		/// wrappers without taking ownership, since those references belong to the JNI call, and
		/// currentYaw passes as a plain float. The long the subclass returns goes back to Java
		/// unchanged, matching the J return type in the signature.
		/// </summary>
		static long n_NativeCreate_Ljava_lang_ClassLoader_Landroid_content_Context_F (IntPtr jnienv, IntPtr native__this, IntPtr native_classLoader, IntPtr native_appContext, float currentYaw)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var classLoader = global::Java.Lang.Object.GetObject<global::Java.Lang.ClassLoader> (native_classLoader, JniHandleOwnership.DoNotTransfer);
			var appContext = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_appContext, JniHandleOwnership.DoNotTransfer);
			return __this.NativeCreate (classLoader, appContext, currentYaw);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeCreate' and count(parameter)=3 and parameter[1][@type='java.lang.ClassLoader'] and parameter[2][@type='android.content.Context'] and parameter[3][@type='float']]"
		[Register ("nativeCreate", "(Ljava/lang/ClassLoader;Landroid/content/Context;F)J", "GetNativeCreate_Ljava_lang_ClassLoader_Landroid_content_Context_FHandler")]
		protected abstract long NativeCreate (global::Java.Lang.ClassLoader classLoader, global::Android.Content.Context appContext, float currentYaw);

		static Delegate cb_nativeDestroy_J;
#pragma warning disable 0169
		static Delegate GetNativeDestroy_JHandler ()
		{
			if (cb_nativeDestroy_J == null)
				cb_nativeDestroy_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_NativeDestroy_J);
			return cb_nativeDestroy_J;
		}

		/// <summary>
		/// Looks up the peer and passes nativeRenderer through unchanged. The same shape serves
		/// nativeOnPause, nativeOnResume and nativeRenderFrame below.
		/// </summary>
		static void n_NativeDestroy_J (IntPtr jnienv, IntPtr native__this, long nativeRenderer)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NativeDestroy (nativeRenderer);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeDestroy' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("nativeDestroy", "(J)V", "GetNativeDestroy_JHandler")]
		protected abstract void NativeDestroy (long nativeRenderer);

		/// <summary>
		/// The (J[F)V signature means Java passes an array reference rather than values. That is
		/// why this trampoline converts the array and copies it back instead of passing the handle
		/// straight through.
		/// </summary>
		static Delegate cb_nativeGetHeadRotation_JarrayF;
#pragma warning disable 0169
		static Delegate GetNativeGetHeadRotation_JarrayFHandler ()
		{
			if (cb_nativeGetHeadRotation_JarrayF == null)
				cb_nativeGetHeadRotation_JarrayF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJL_V) n_NativeGetHeadRotation_JarrayF);
			return cb_nativeGetHeadRotation_JarrayF;
		}

		/// <summary>
		/// Handles an output array. GetArray copies the Java float[] into a new managed array, so
		/// whatever the subclass writes lands in the copy. The CopyArray step after the call writes
		/// it back so the Java caller sees the values. For example, if the override stores 0.5 in
		/// yawAndPitchOut[0], the Java array holds 0.5 only after CopyArray runs.
		/// </summary>
		static void n_NativeGetHeadRotation_JarrayF (IntPtr jnienv, IntPtr native__this, long nativeRenderer, IntPtr native_yawAndPitchOut)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var yawAndPitchOut = (float[]) JNIEnv.GetArray (native_yawAndPitchOut, JniHandleOwnership.DoNotTransfer, typeof (float));
			__this.NativeGetHeadRotation (nativeRenderer, yawAndPitchOut);
			// When the managed array is null there is nothing to write back, so the copy is
			// skipped.
			if (yawAndPitchOut != null)
				JNIEnv.CopyArray (yawAndPitchOut, native_yawAndPitchOut);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeGetHeadRotation' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='float[]']]"
		[Register ("nativeGetHeadRotation", "(J[F)V", "GetNativeGetHeadRotation_JarrayFHandler")]
		protected abstract void NativeGetHeadRotation (long nativeRenderer, float[] yawAndPitchOut);

		static Delegate cb_nativeOnPanningEvent_JFF;
#pragma warning disable 0169
		static Delegate GetNativeOnPanningEvent_JFFHandler ()
		{
			if (cb_nativeOnPanningEvent_JFF == null)
				cb_nativeOnPanningEvent_JFF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJFF_V) n_NativeOnPanningEvent_JFF);
			return cb_nativeOnPanningEvent_JFF;
		}

		/// <summary>
		/// Both pixel translations pass through as floats, in the order of the (JFF)V signature.
		/// </summary>
		static void n_NativeOnPanningEvent_JFF (IntPtr jnienv, IntPtr native__this, long nativeRenderer, float translationPixelX, float translationPixelY)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NativeOnPanningEvent (nativeRenderer, translationPixelX, translationPixelY);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeOnPanningEvent' and count(parameter)=3 and parameter[1][@type='long'] and parameter[2][@type='float'] and parameter[3][@type='float']]"
		[Register ("nativeOnPanningEvent", "(JFF)V", "GetNativeOnPanningEvent_JFFHandler")]
		protected abstract void NativeOnPanningEvent (long nativeRenderer, float translationPixelX, float translationPixelY);

		static Delegate cb_nativeOnPause_J;
#pragma warning disable 0169
		static Delegate GetNativeOnPause_JHandler ()
		{
			if (cb_nativeOnPause_J == null)
				cb_nativeOnPause_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_NativeOnPause_J);
			return cb_nativeOnPause_J;
		}

		static void n_NativeOnPause_J (IntPtr jnienv, IntPtr native__this, long nativeRenderer)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NativeOnPause (nativeRenderer);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeOnPause' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("nativeOnPause", "(J)V", "GetNativeOnPause_JHandler")]
		protected abstract void NativeOnPause (long nativeRenderer);

		static Delegate cb_nativeOnResume_J;
#pragma warning disable 0169
		static Delegate GetNativeOnResume_JHandler ()
		{
			if (cb_nativeOnResume_J == null)
				cb_nativeOnResume_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_NativeOnResume_J);
			return cb_nativeOnResume_J;
		}

		static void n_NativeOnResume_J (IntPtr jnienv, IntPtr native__this, long nativeRenderer)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NativeOnResume (nativeRenderer);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeOnResume' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("nativeOnResume", "(J)V", "GetNativeOnResume_JHandler")]
		protected abstract void NativeOnResume (long nativeRenderer);

		/// <summary>
		/// nativeRenderFrame, like nativeOnPause and nativeOnResume, takes only the renderer value
		/// and returns nothing to Java.
		/// </summary>
		static Delegate cb_nativeRenderFrame_J;
#pragma warning disable 0169
		static Delegate GetNativeRenderFrame_JHandler ()
		{
			if (cb_nativeRenderFrame_J == null)
				cb_nativeRenderFrame_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_NativeRenderFrame_J);
			return cb_nativeRenderFrame_J;
		}

		static void n_NativeRenderFrame_J (IntPtr jnienv, IntPtr native__this, long nativeRenderer)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NativeRenderFrame (nativeRenderer);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeRenderFrame' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("nativeRenderFrame", "(J)V", "GetNativeRenderFrame_JHandler")]
		protected abstract void NativeRenderFrame (long nativeRenderer);

		/// <summary>
		/// Resize uses its own delegate type, _JniMarshal_PPJIIFFI_V, whose parameter list must
		/// match the trampoline's exactly.
		/// </summary>
		static Delegate cb_nativeResize_JIIFFI;
#pragma warning disable 0169
		static Delegate GetNativeResize_JIIFFIHandler ()
		{
			if (cb_nativeResize_JIIFFI == null)
				cb_nativeResize_JIIFFI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJIIFFI_V) n_NativeResize_JIIFFI);
			return cb_nativeResize_JIIFFI;
		}

		/// <summary>
		/// The six values are passed in the order of the (JIIFFI)V signature: renderer, width and
		/// height in pixels, metres per pixel on x and y, then screenRotation. Changing the
		/// parameter order here or in the delegate type would mix up the ints and floats.
		/// </summary>
		static void n_NativeResize_JIIFFI (IntPtr jnienv, IntPtr native__this, long nativeRenderer, int widthPixels, int heightPixels, float xMetersPerPixel, float yMetersPerPixel, int screenRotation)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NativeResize (nativeRenderer, widthPixels, heightPixels, xMetersPerPixel, yMetersPerPixel, screenRotation);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeResize' and count(parameter)=6 and parameter[1][@type='long'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='float'] and parameter[5][@type='float'] and parameter[6][@type='int']]"
		[Register ("nativeResize", "(JIIFFI)V", "GetNativeResize_JIIFFIHandler")]
		protected abstract void NativeResize (long nativeRenderer, int widthPixels, int heightPixels, float xMetersPerPixel, float yMetersPerPixel, int screenRotation);

		static Delegate cb_nativeSetPureTouchTracking_JZ;
#pragma warning disable 0169
		static Delegate GetNativeSetPureTouchTracking_JZHandler ()
		{
			if (cb_nativeSetPureTouchTracking_JZ == null)
				cb_nativeSetPureTouchTracking_JZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJZ_V) n_NativeSetPureTouchTracking_JZ);
			return cb_nativeSetPureTouchTracking_JZ;
		}

		/// <summary>
		/// The delegate type converts the JNI boolean into a C# bool before the override sees it.
		/// nativeSetStereoMode below uses the same delegate type and conversion.
		/// </summary>
		static void n_NativeSetPureTouchTracking_JZ (IntPtr jnienv, IntPtr native__this, long nativeRenderer, bool setPureTouchTracking)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NativeSetPureTouchTracking (nativeRenderer, setPureTouchTracking);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeSetPureTouchTracking' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='boolean']]"
		[Register ("nativeSetPureTouchTracking", "(JZ)V", "GetNativeSetPureTouchTracking_JZHandler")]
		protected abstract void NativeSetPureTouchTracking (long nativeRenderer, bool setPureTouchTracking);

		static Delegate cb_nativeSetStereoMode_JZ;
#pragma warning disable 0169
		static Delegate GetNativeSetStereoMode_JZHandler ()
		{
			if (cb_nativeSetStereoMode_JZ == null)
				cb_nativeSetStereoMode_JZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJZ_V) n_NativeSetStereoMode_JZ);
			return cb_nativeSetStereoMode_JZ;
		}

		static void n_NativeSetStereoMode_JZ (IntPtr jnienv, IntPtr native__this, long nativeRenderer, bool stereoMode)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NativeSetStereoMode (nativeRenderer, stereoMode);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetRenderer']/method[@name='nativeSetStereoMode' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='boolean']]"
		[Register ("nativeSetStereoMode", "(JZ)V", "GetNativeSetStereoMode_JZHandler")]
		protected abstract void NativeSetStereoMode (long nativeRenderer, bool stereoMode);
	}
}
