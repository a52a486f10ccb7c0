/*
 * Wraps a Java Android view class, com/google/vr/sdk/widgets/common/VrWidgetView, as an abstract
 * managed FrameLayout so C# code can drive it through JNI. Calls made from C# go through the
 * shared _members table, which invokes the Java method named by a "name.signature" string on this
 * object's handle. Calls made from Java into managed overrides go the other way. Each Register
 * attribute names a handler getter, which lazily builds a native-callable delegate over a static
 * n_ method. That n_ method finds the managed wrapper for the Java object and calls the virtual
 * method. The constructors create the Java peer only when no handle is bound yet, and
 * VrWidgetViewInvoker lets a Java instance known only by this abstract type be wrapped and have
 * CreateRenderer forwarded to Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Google.VR.SDK.Widgets.Common
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']"
	[global::Android.Runtime.Register ("com/google/vr/sdk/widgets/common/VrWidgetView", DoNotGenerateAcw=true)]
	public abstract class VrWidgetView : global::Android.Widget.FrameLayout
	{
		/// <summary>
		/// Per-class member table keyed by the Java class name and this managed type; every field,
		/// constructor and method lookup in the class goes through it, so the JNI name must match
		/// the Java class exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/vr/sdk/widgets/common/VrWidgetView", typeof (VrWidgetView));

		/// <summary>
		/// Declared new to hide FrameLayout's class_ref, so code in this type gets the VrWidgetView
		/// class handle rather than the base class's.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Same class handle as class_ref; the runtime compares against this and ThresholdType to
		/// decide between virtual and non-virtual Java dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Resolves to VrWidgetView itself, so a managed subclass differs from it and calls can be
		/// bound against this declared Java class.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Adopts an existing Java object; transfer states whether this wrapper takes over the
		/// given JNI reference or only borrows it.
		/// </summary>
		protected VrWidgetView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/constructor[@name='VrWidgetView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe VrWidgetView (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When the runtime or a subclass has already bound a Java object (for example when
			// Java created the view and is activating its managed peer), a second Java instance
			// must not be made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One JNI argument slot per Java constructor parameter, on the stack so nothing is
				// left to free.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed as a null JNI reference instead of throwing here;
				// whether Java accepts it is up to the Java constructor.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// GetType() is passed so that, for a managed subclass, the Java object is created
				// as that subclass's Java counterpart rather than as the abstract base.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				// The handle must be bound before FinishCreateInstance, so that Java constructor
				// code calling overridden methods finds this wrapper; TransferLocalRef hands the
				// new local reference to the wrapper.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction with the same signature string used in
				// StartCreateInstance; the two must match or a different Java constructor would be
				// looked up.
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/constructor[@name='VrWidgetView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe VrWidgetView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the single-argument constructor: an already bound handle means the
			// Java peer exists.
			if (Handle != IntPtr.Zero)
				return;

			// Same two-step creation as above with a second JNI argument for the attribute set; a
			// null attrs becomes a null JNI reference.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Caches the callback delegate so one instance is reused for every registration; the
		/// static field also keeps the delegate reachable while Java holds its function pointer.
		/// </summary>
		static Delegate cb_createRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FF;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third Register argument on CreateRenderer; the runtime calls it when a
		/// managed subclass overrides that method and Java needs a native entry point.
		/// </summary>
		static Delegate GetCreateRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FFHandler ()
		{
			// The cast to _JniMarshal_PPLLFF_L fixes the native shape: environment, this, two
			// object references and two floats in, one object reference out.
			if (cb_createRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FF == null)
				cb_createRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLFF_L) n_CreateRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FF);
			return cb_createRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FF;
		}

		/// <summary>
		/// Java-to-managed entry for createRenderer: it resolves wrappers for this, the context and
		/// the scheduler, then calls the managed override. DoNotTransfer is used because these
		/// references belong to the JNI call frame, not to the wrappers.
		/// </summary>
		static IntPtr n_CreateRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FF (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_glThreadScheduler, float xMetersPerPixel, float yMetersPerPixel)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			var glThreadScheduler = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer.IGLThreadScheduler> (native_glThreadScheduler, JniHandleOwnership.DoNotTransfer);
			// The returned renderer is turned into a local JNI reference, which is what Java
			// receives as the method's result.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.CreateRenderer (context, glThreadScheduler, xMetersPerPixel, yMetersPerPixel));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='createRenderer' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.google.vr.sdk.widgets.common.VrWidgetRenderer.GLThreadScheduler'] and parameter[3][@type='float'] and parameter[4][@type='float']]"
		[Register ("createRenderer", "(Landroid/content/Context;Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer$GLThreadScheduler;FF)Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer;", "GetCreateRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FFHandler")]
		protected abstract global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer CreateRenderer (global::Android.Content.Context context, global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer.IGLThreadScheduler glThreadScheduler, float xMetersPerPixel, float yMetersPerPixel);

		/// <summary>
		/// Callback cache for getDisplayMode; same lazy pattern as the CreateRenderer handler.
		/// </summary>
		static Delegate cb_getDisplayMode;
#pragma warning disable 0169
		/// <summary>
		/// Builds the callback only on first request; a null check on the static field is the only
		/// guard.
		/// </summary>
		static Delegate GetGetDisplayModeHandler ()
		{
			if (cb_getDisplayMode == null)
				cb_getDisplayMode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetDisplayMode);
			return cb_getDisplayMode;
		}

		/// <summary>
		/// Returns whatever the managed GetDisplayMode yields as a plain JNI int, with no
		/// conversion.
		/// </summary>
		static int n_GetDisplayMode (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetDisplayMode ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='getDisplayMode' and count(parameter)=0]"
		[Register ("getDisplayMode", "()I", "GetGetDisplayModeHandler")]
		public virtual unsafe int GetDisplayMode ()
		{
			try {
				// No arguments, so null is passed; the int result is the Java method's return
				// value unchanged.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("getDisplayMode.()I", this, null);
				return __rm;
			} finally {
			}
		}

		/// <summary>
		/// Callback cache for getHeadRotation, whose only parameter is a float array the method
		/// fills in.
		/// </summary>
		static Delegate cb_getHeadRotation_arrayF;
#pragma warning disable 0169
		static Delegate GetGetHeadRotation_arrayFHandler ()
		{
			if (cb_getHeadRotation_arrayF == null)
				cb_getHeadRotation_arrayF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_GetHeadRotation_arrayF);
			return cb_getHeadRotation_arrayF;
		}

		/// <summary>
		/// Java passes an array to be written into, so the managed override gets a managed copy of
		/// it, and afterwards any values the override wrote are pushed back into the Java array.
		/// For example, a Java array of length n is copied in, the override sets its elements, and
		/// CopyArray writes all n back.
		/// </summary>
		static void n_GetHeadRotation_arrayF (IntPtr jnienv, IntPtr native__this, IntPtr native_yawAndPitch)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java array contents into a new managed float array; the wrapper does not
			// own the Java reference.
			var yawAndPitch = (float[]) JNIEnv.GetArray (native_yawAndPitch, JniHandleOwnership.DoNotTransfer, typeof (float));
			__this.GetHeadRotation (yawAndPitch);
			// Without this copy-back the Java caller would never see the values the managed
			// override wrote.
			if (yawAndPitch != null)
				JNIEnv.CopyArray (yawAndPitch, native_yawAndPitch);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='getHeadRotation' and count(parameter)=1 and parameter[1][@type='float[]']]"
		[Register ("getHeadRotation", "([F)V", "GetGetHeadRotation_arrayFHandler")]
		public virtual unsafe void GetHeadRotation (float[] yawAndPitch)
		{
			// Creates a Java copy of the caller's array so Java can write into it; the null check
			// in the finally block covers a null input, which leaves nothing to copy or release.
			IntPtr native_yawAndPitch = JNIEnv.NewArray (yawAndPitch);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_yawAndPitch);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("getHeadRotation.([F)V", this, __args);
			} finally {
				// Runs in finally so the copy-back and release happen even if the Java call
				// throws.
				if (yawAndPitch != null) {
					// Copies what Java wrote into the caller's managed array; this is how the
					// method returns its result, since it returns void.
					JNIEnv.CopyArray (native_yawAndPitch, yawAndPitch);
					// Frees the local reference created by NewArray; skipping it would leak a slot
					// in the JNI local reference table on each call.
					JNIEnv.DeleteLocalRef (native_yawAndPitch);
				}
			}
		}

		/// <summary>
		/// Callback cache for pauseRendering; no arguments and no result.
		/// </summary>
		static Delegate cb_pauseRendering;
#pragma warning disable 0169
		static Delegate GetPauseRenderingHandler ()
		{
			if (cb_pauseRendering == null)
				cb_pauseRendering = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_PauseRendering);
			return cb_pauseRendering;
		}

		/// <summary>
		/// Forwards a Java pauseRendering call to the managed virtual method so a managed override
		/// takes effect.
		/// </summary>
		static void n_PauseRendering (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PauseRendering ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='pauseRendering' and count(parameter)=0]"
		[Register ("pauseRendering", "()V", "GetPauseRenderingHandler")]
		public virtual unsafe void PauseRendering ()
		{
			try {
				// Invoked virtually on the Java object; null arguments because the method takes
				// none.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("pauseRendering.()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Callback cache for resumeRendering, built the same way as for pauseRendering.
		/// </summary>
		static Delegate cb_resumeRendering;
#pragma warning disable 0169
		static Delegate GetResumeRenderingHandler ()
		{
			if (cb_resumeRendering == null)
				cb_resumeRendering = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ResumeRendering);
			return cb_resumeRendering;
		}

		/// <summary>
		/// Forwards a Java resumeRendering call to the managed virtual method.
		/// </summary>
		static void n_ResumeRendering (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResumeRendering ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='resumeRendering' and count(parameter)=0]"
		[Register ("resumeRendering", "()V", "GetResumeRenderingHandler")]
		public virtual unsafe void ResumeRendering ()
		{
			try {
				// No arguments; any state checks are left to the Java method.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("resumeRendering.()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Callback cache for setDisplayMode, marshalled through the environment, this and one int
		/// shape.
		/// </summary>
		static Delegate cb_setDisplayMode_I;
#pragma warning disable 0169
		static Delegate GetSetDisplayMode_IHandler ()
		{
			if (cb_setDisplayMode_I == null)
				cb_setDisplayMode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetDisplayMode_I);
			return cb_setDisplayMode_I;
		}

		/// <summary>
		/// Passes the Java int straight to the managed SetDisplayMode with no range check.
		/// </summary>
		static void n_SetDisplayMode_I (IntPtr jnienv, IntPtr native__this, int newDisplayMode)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDisplayMode (newDisplayMode);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='setDisplayMode' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setDisplayMode", "(I)V", "GetSetDisplayMode_IHandler")]
		public virtual unsafe void SetDisplayMode (int newDisplayMode)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The mode value is not checked here; any value is passed as a JNI int, and only
				// the Java side decides what is valid.
				__args [0] = new JniArgumentValue (newDisplayMode);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDisplayMode.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback cache for setEventListener, whose only argument is an object reference.
		/// </summary>
		static Delegate cb_setEventListener_Lcom_google_vr_sdk_widgets_common_VrEventListener_;
#pragma warning disable 0169
		static Delegate GetSetEventListener_Lcom_google_vr_sdk_widgets_common_VrEventListener_Handler ()
		{
			if (cb_setEventListener_Lcom_google_vr_sdk_widgets_common_VrEventListener_ == null)
				cb_setEventListener_Lcom_google_vr_sdk_widgets_common_VrEventListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetEventListener_Lcom_google_vr_sdk_widgets_common_VrEventListener_);
			return cb_setEventListener_Lcom_google_vr_sdk_widgets_common_VrEventListener_;
		}

		/// <summary>
		/// Wraps the incoming listener reference without taking ownership and hands it to the
		/// managed, protected SetEventListener.
		/// </summary>
		static void n_SetEventListener_Lcom_google_vr_sdk_widgets_common_VrEventListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventListener)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var eventListener = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrEventListener> (native_eventListener, JniHandleOwnership.DoNotTransfer);
			__this.SetEventListener (eventListener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='setEventListener' and count(parameter)=1 and parameter[1][@type='com.google.vr.sdk.widgets.common.VrEventListener']]"
		[Register ("setEventListener", "(Lcom/google/vr/sdk/widgets/common/VrEventListener;)V", "GetSetEventListener_Lcom_google_vr_sdk_widgets_common_VrEventListener_Handler")]
		protected virtual unsafe void SetEventListener (global::Google.VR.SDK.Widgets.Common.VrEventListener eventListener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null listener is sent as a null JNI reference; what that means for the view is
				// decided in Java.
				__args [0] = new JniArgumentValue ((eventListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setEventListener.(Lcom/google/vr/sdk/widgets/common/VrEventListener;)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback cache for setFlingingEnabled; this and the following boolean setters share the
		/// _JniMarshal_PPZ_V shape.
		/// </summary>
		static Delegate cb_setFlingingEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetFlingingEnabled_ZHandler ()
		{
			if (cb_setFlingingEnabled_Z == null)
				cb_setFlingingEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetFlingingEnabled_Z);
			return cb_setFlingingEnabled_Z;
		}

		/// <summary>
		/// The JNI boolean arrives already as a C# bool and is forwarded as is.
		/// </summary>
		static void n_SetFlingingEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetFlingingEnabled (enabled);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='setFlingingEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setFlingingEnabled", "(Z)V", "GetSetFlingingEnabled_ZHandler")]
		public virtual unsafe void SetFlingingEnabled (bool enabled)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The bool is sent as a JNI boolean matching the (Z)V signature in the lookup
				// string.
				__args [0] = new JniArgumentValue (enabled);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setFlingingEnabled.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback cache for setFullscreenButtonEnabled, same boolean pattern.
		/// </summary>
		static Delegate cb_setFullscreenButtonEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetFullscreenButtonEnabled_ZHandler ()
		{
			if (cb_setFullscreenButtonEnabled_Z == null)
				cb_setFullscreenButtonEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetFullscreenButtonEnabled_Z);
			return cb_setFullscreenButtonEnabled_Z;
		}

		/// <summary>
		/// Forwards the flag from Java to the managed virtual setter.
		/// </summary>
		static void n_SetFullscreenButtonEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetFullscreenButtonEnabled (enabled);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='setFullscreenButtonEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setFullscreenButtonEnabled", "(Z)V", "GetSetFullscreenButtonEnabled_ZHandler")]
		public virtual unsafe void SetFullscreenButtonEnabled (bool enabled)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The single bool argument must match the (Z)V signature or the method lookup
				// fails.
				__args [0] = new JniArgumentValue (enabled);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setFullscreenButtonEnabled.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback cache for setInfoButtonEnabled, same boolean pattern.
		/// </summary>
		static Delegate cb_setInfoButtonEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetInfoButtonEnabled_ZHandler ()
		{
			if (cb_setInfoButtonEnabled_Z == null)
				cb_setInfoButtonEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetInfoButtonEnabled_Z);
			return cb_setInfoButtonEnabled_Z;
		}

		/// <summary>
		/// Forwards the flag from Java to the managed virtual setter.
		/// </summary>
		static void n_SetInfoButtonEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetInfoButtonEnabled (enabled);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='setInfoButtonEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setInfoButtonEnabled", "(Z)V", "GetSetInfoButtonEnabled_ZHandler")]
		public virtual unsafe void SetInfoButtonEnabled (bool enabled)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Same one-bool argument layout as the other setters.
				__args [0] = new JniArgumentValue (enabled);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setInfoButtonEnabled.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback cache for setPureTouchTracking, same boolean pattern.
		/// </summary>
		static Delegate cb_setPureTouchTracking_Z;
#pragma warning disable 0169
		static Delegate GetSetPureTouchTracking_ZHandler ()
		{
			if (cb_setPureTouchTracking_Z == null)
				cb_setPureTouchTracking_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetPureTouchTracking_Z);
			return cb_setPureTouchTracking_Z;
		}

		/// <summary>
		/// Forwards the flag from Java to the managed virtual setter.
		/// </summary>
		static void n_SetPureTouchTracking_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPureTouchTracking (enabled);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='setPureTouchTracking' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setPureTouchTracking", "(Z)V", "GetSetPureTouchTracking_ZHandler")]
		public virtual unsafe void SetPureTouchTracking (bool enabled)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Same one-bool argument layout as the other setters.
				__args [0] = new JniArgumentValue (enabled);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPureTouchTracking.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback cache for setStereoModeButtonEnabled, same boolean pattern.
		/// </summary>
		static Delegate cb_setStereoModeButtonEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetStereoModeButtonEnabled_ZHandler ()
		{
			if (cb_setStereoModeButtonEnabled_Z == null)
				cb_setStereoModeButtonEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetStereoModeButtonEnabled_Z);
			return cb_setStereoModeButtonEnabled_Z;
		}

		/// <summary>
		/// Forwards the flag from Java to the managed virtual setter.
		/// </summary>
		static void n_SetStereoModeButtonEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetStereoModeButtonEnabled (enabled);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='setStereoModeButtonEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setStereoModeButtonEnabled", "(Z)V", "GetSetStereoModeButtonEnabled_ZHandler")]
		public virtual unsafe void SetStereoModeButtonEnabled (bool enabled)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Same one-bool argument layout as the other setters.
				__args [0] = new JniArgumentValue (enabled);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setStereoModeButtonEnabled.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback cache for setTouchTrackingEnabled, same boolean pattern.
		/// </summary>
		static Delegate cb_setTouchTrackingEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetTouchTrackingEnabled_ZHandler ()
		{
			if (cb_setTouchTrackingEnabled_Z == null)
				cb_setTouchTrackingEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetTouchTrackingEnabled_Z);
			return cb_setTouchTrackingEnabled_Z;
		}

		/// <summary>
		/// Forwards the flag from Java to the managed virtual setter.
		/// </summary>
		static void n_SetTouchTrackingEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTouchTrackingEnabled (enabled);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='setTouchTrackingEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setTouchTrackingEnabled", "(Z)V", "GetSetTouchTrackingEnabled_ZHandler")]
		public virtual unsafe void SetTouchTrackingEnabled (bool enabled)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Same one-bool argument layout as the other setters.
				__args [0] = new JniArgumentValue (enabled);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setTouchTrackingEnabled.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback cache for setTransitionViewEnabled, the last of the boolean setters.
		/// </summary>
		static Delegate cb_setTransitionViewEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetTransitionViewEnabled_ZHandler ()
		{
			if (cb_setTransitionViewEnabled_Z == null)
				cb_setTransitionViewEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetTransitionViewEnabled_Z);
			return cb_setTransitionViewEnabled_Z;
		}

		/// <summary>
		/// Forwards the flag from Java to the managed virtual setter.
		/// </summary>
		static void n_SetTransitionViewEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTransitionViewEnabled (enabled);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='setTransitionViewEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setTransitionViewEnabled", "(Z)V", "GetSetTransitionViewEnabled_ZHandler")]
		public virtual unsafe void SetTransitionViewEnabled (bool enabled)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Same one-bool argument layout as the other setters.
				__args [0] = new JniArgumentValue (enabled);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setTransitionViewEnabled.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback cache for shutdown; no arguments and no result.
		/// </summary>
		static Delegate cb_shutdown;
#pragma warning disable 0169
		static Delegate GetShutdownHandler ()
		{
			if (cb_shutdown == null)
				cb_shutdown = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Shutdown);
			return cb_shutdown;
		}

		/// <summary>
		/// Forwards a Java shutdown call to the managed virtual Shutdown.
		/// </summary>
		static void n_Shutdown (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Google.VR.SDK.Widgets.Common.VrWidgetView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Shutdown ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='shutdown' and count(parameter)=0]"
		[Register ("shutdown", "()V", "GetShutdownHandler")]
		public virtual unsafe void Shutdown ()
		{
			try {
				// Calls the Java shutdown on this object; the managed wrapper and its handle are
				// left as they are.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("shutdown.()V", this, null);
			} finally {
			}
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']"
	[global::Android.Runtime.Register ("com/google/vr/sdk/widgets/common/VrWidgetView", DoNotGenerateAcw=true)]
	internal class VrWidgetViewInvoker : VrWidgetView {

		/// <summary>
		/// Used when Java hands back an object whose managed type is only known as the abstract
		/// VrWidgetView; it adopts the given handle under the stated ownership.
		/// </summary>
		public VrWidgetViewInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Resolves to the invoker type, which matches GetType() for invoker instances, so calls
		/// dispatch virtually to the real Java implementation.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// A separate table registered with VrWidgetViewInvoker as the managed type, so the
		/// threshold checks above line up for this class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/vr/sdk/widgets/common/VrWidgetView", typeof (VrWidgetViewInvoker));
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrWidgetView']/method[@name='createRenderer' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.google.vr.sdk.widgets.common.VrWidgetRenderer.GLThreadScheduler'] and parameter[3][@type='float'] and parameter[4][@type='float']]"
		[Register ("createRenderer", "(Landroid/content/Context;Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer$GLThreadScheduler;FF)Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer;", "GetCreateRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FFHandler")]
		protected override unsafe global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer CreateRenderer (global::Android.Content.Context context, global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer.IGLThreadScheduler glThreadScheduler, float xMetersPerPixel, float yMetersPerPixel)
		{
			// Forwards to the Java implementation, since the abstract managed method has no body
			// and must have one here to make the invoker concrete.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// Null context and scheduler become null JNI references; the two floats go by
				// value in the order of the FF signature.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((glThreadScheduler == null) ? IntPtr.Zero : ((global::Java.Lang.Object) glThreadScheduler).Handle);
				__args [2] = new JniArgumentValue (xMetersPerPixel);
				__args [3] = new JniArgumentValue (yMetersPerPixel);
				// Uses the abstract-method call form, which always dispatches virtually because
				// the method has no body at this level in Java.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("createRenderer.(Landroid/content/Context;Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer$GLThreadScheduler;FF)Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer;", this, __args);
				// TransferLocalRef lets the returned wrapper take over the local reference from
				// the call, so it is not leaked.
				return global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

	}
}
