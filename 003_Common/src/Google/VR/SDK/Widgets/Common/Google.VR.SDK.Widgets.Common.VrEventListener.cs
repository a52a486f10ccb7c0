/*
 * Lets managed code implement and call the Java event listener for VR widgets. Each of its four
 * callbacks has two paths. Java calls a static n_ method, which finds the managed object behind
 * the Java reference and calls the public virtual method, so a subclass override runs. Managed
 * code that calls that virtual method reaches the Java implementation through the shared _members
 * table. Each Get...Handler method, named in a Register attribute, builds its callback's native
 * delegate once and caches it in a static field.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Google.VR.SDK.Widgets.Common {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrEventListener']"
	[global::Android.Runtime.Register ("com/google/vr/sdk/widgets/common/VrEventListener", DoNotGenerateAcw=true)]
	public partial class VrEventListener : global::Java.Lang.Object {

		/// <summary>
		/// Member table keyed by the Java class name; the encoded member strings below must match the
		/// Java signatures.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/vr/sdk/widgets/common/VrEventListener", typeof (VrEventListener));

		/// <summary>
		/// The JNI handle of the Java class, taken from the shared member table; it is internal so
		/// other bindings in this assembly can use it.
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
		/// ThresholdClass and ThresholdType name the Java class and the managed type this binding
		/// was made for, so the base class can tell a managed subclass instance from a plain
		/// wrapper.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a listener that already exists in Java; transfer says whether this wrapper takes
		/// ownership of the reference.
		/// </summary>
		protected VrEventListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrEventListener']/constructor[@name='VrEventListener' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe VrEventListener () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already bound by a subclass's activation means there is nothing to create.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType () names the managed subclass, so its own Java peer class is created and
				// Java calls reach its overrides.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The wrapper takes ownership of the new object's local reference. The handle is
				// set before FinishCreateInstance, which is passed this.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		static Delegate cb_onClick;
#pragma warning disable 0169
		/// <summary>
		/// The runtime calls this when it registers the Java onClick native for a managed subclass.
		/// The first call builds the delegate, and later calls reuse cb_onClick.
		/// </summary>
		static Delegate GetOnClickHandler ()
		{
			if (cb_onClick == null)
				cb_onClick = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnClick);
			return cb_onClick;
		}

		/// <summary>
		/// Java enters here on onClick. The managed peer is looked up without taking ownership of
		/// the JNI reference, then the virtual OnClick runs, reaching any override.
		/// </summary>
		static void n_OnClick (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrEventListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnClick ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrEventListener']/method[@name='onClick' and count(parameter)=0]"
		[Register ("onClick", "()V", "GetOnClickHandler")]
		public virtual unsafe void OnClick ()
		{
			try {
				// The method is invoked by its encoded name and signature. For a managed subclass
				// the member table makes a non-virtual call, so the Java method runs instead of
				// dispatching back into the managed override.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onClick.()V", this, null);
			} finally {
			}
		}

		static Delegate cb_onDisplayModeChanged_I;
#pragma warning disable 0169
		static Delegate GetOnDisplayModeChanged_IHandler ()
		{
			if (cb_onDisplayModeChanged_I == null)
				cb_onDisplayModeChanged_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnDisplayModeChanged_I);
			return cb_onDisplayModeChanged_I;
		}

		static void n_OnDisplayModeChanged_I (IntPtr jnienv, IntPtr native__this, int newDisplayMode)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrEventListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnDisplayModeChanged (newDisplayMode);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrEventListener']/method[@name='onDisplayModeChanged' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("onDisplayModeChanged", "(I)V", "GetOnDisplayModeChanged_IHandler")]
		public virtual unsafe void OnDisplayModeChanged (int newDisplayMode)
		{
			try {
				// One stack slot holds the int argument. It lives only until this method returns,
				// which is enough because the Java call has finished by then.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (newDisplayMode);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onDisplayModeChanged.(I)V", this, __args);
			} finally {
			}
		}

		static Delegate cb_onLoadError_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnLoadError_Ljava_lang_String_Handler ()
		{
			if (cb_onLoadError_Ljava_lang_String_ == null)
				cb_onLoadError_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnLoadError_Ljava_lang_String_);
			return cb_onLoadError_Ljava_lang_String_;
		}

		static void n_OnLoadError_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_errorMessage)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrEventListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java string is copied into a managed string before the override sees it; its
			// reference still belongs to the JNI call.
			var errorMessage = JNIEnv.GetString (native_errorMessage, JniHandleOwnership.DoNotTransfer);
			__this.OnLoadError (errorMessage);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrEventListener']/method[@name='onLoadError' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onLoadError", "(Ljava/lang/String;)V", "GetOnLoadError_Ljava_lang_String_Handler")]
		public virtual unsafe void OnLoadError (string errorMessage)
		{
			// A Java copy of errorMessage is made for this call, and the finally block deletes it
			// even if the Java method throws.
			IntPtr native_errorMessage = JNIEnv.NewString (errorMessage);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_errorMessage);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onLoadError.(Ljava/lang/String;)V", this, __args);
			} finally {
				// The Java string is a local reference made only for this call.
				JNIEnv.DeleteLocalRef (native_errorMessage);
			}
		}

		static Delegate cb_onLoadSuccess;
#pragma warning disable 0169
		static Delegate GetOnLoadSuccessHandler ()
		{
			if (cb_onLoadSuccess == null)
				cb_onLoadSuccess = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnLoadSuccess);
			return cb_onLoadSuccess;
		}

		static void n_OnLoadSuccess (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrEventListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnLoadSuccess ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.common']/class[@name='VrEventListener']/method[@name='onLoadSuccess' and count(parameter)=0]"
		[Register ("onLoadSuccess", "()V", "GetOnLoadSuccessHandler")]
		public virtual unsafe void OnLoadSuccess ()
		{
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onLoadSuccess.()V", this, null);
			} finally {
			}
		}
	}
}
