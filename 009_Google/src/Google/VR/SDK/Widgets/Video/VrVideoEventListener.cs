/*
 * Exposes the Java video event listener class to C# so C# subclasses can receive completion and
 * new-frame callbacks. Java invokes the static n_ methods, which find the managed object for the
 * Java reference and call the virtual OnCompletion or OnNewFrame. Calling those methods from C#
 * goes back into Java instead. The class handle and method IDs are cached in static fields on
 * first use, and the callback delegates are built once by the Get...Handler methods named in the
 * Register attributes.
 */
using System;

using Android;
using Android.Runtime;
using Java.Lang;
using Android.Util;
namespace Google.VR.SDK.Widgets.Video
{
    #region VrVideoEventListener
    // Metadata.xml XPath class reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoEventListener']"
    [global::Android.Runtime.Register("com/google/vr/sdk/widgets/video/VrVideoEventListener", DoNotGenerateAcw=true)]
	public class VrVideoEventListener : global::Google.VR.SDK.Widgets.Common.VrEventListener
	{
        internal static IntPtr java_class_handle;
		/// <summary>
		/// FindClass fills java_class_handle on the first call, and later calls reuse that handle.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/google/vr/sdk/widgets/video/VrVideoEventListener", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (VrVideoEventListener); }
		}
		protected VrVideoEventListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoEventListener']/constructor[@name='VrVideoEventListener'
        [Register (".ctor", "()V", "")]
		public unsafe VrVideoEventListener () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java instance already backs this object, the constructor does not create a
			// second one.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a subclass, the Java instance is created from the managed type, so Java gets
				// the subclass's own Java counterpart and can route callbacks to its overrides.
				if (GetType () != typeof (VrVideoEventListener)) {
					SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// The constructor ID is looked up once and then shared by every later construction
				// of this exact type.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		static IntPtr id_ctor;

#pragma warning disable 0169
        static Delegate cb_onCompletion;
#pragma warning restore 0169

		static IntPtr id_onCompletion;

#pragma warning disable 0169
		static Delegate GetOnCompletionHandler ()
		{
			// The delegate is created lazily and cached, so repeated registrations reuse a single
			// instance.
			if (cb_onCompletion == null)
				cb_onCompletion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnCompletion);
			return cb_onCompletion;
		}

		static void n_OnCompletion (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the JNI reference owned by the callback frame, and the returned
			// wrapper does not release it.
			VrVideoEventListener __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Video.VrVideoEventListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnCompletion ();
		}
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoEventListener']/method[@name='onCompletion' and count(parameter)=0]"
        [Register ("onCompletion", "()V", "GetOnCompletionHandler")]
        public virtual void OnCompletion ()
		{
			if (id_onCompletion == IntPtr.Zero)
				id_onCompletion = JNIEnv.GetMethodID (class_ref, "onCompletion", "()V");
			try {
                // A virtual call is used only when the runtime type is exactly this class. A
                // subclass gets a nonvirtual call to the Java base method, so an override that
                // calls base does not re-enter itself through Java's virtual dispatch.
                if (GetType() == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_onCompletion);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "onCompletion", "()V"));
            }
			finally {
			}
		}

#pragma warning disable 0169
		static Delegate cb_onNewFrame;
#pragma warning restore 0169

		static IntPtr id_onNewFrame;

#pragma warning disable 0169
		static Delegate GetOnNewFrameHandler ()
		{
			if (cb_onNewFrame == null)
				cb_onNewFrame = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnNewFrame);
			return cb_onNewFrame;
		}

		static void n_OnNewFrame (IntPtr jnienv, IntPtr native__this)
		{
			VrVideoEventListener __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Video.VrVideoEventListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnNewFrame ();
		}
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoEventListener']/method[@name='onNewFrame' and count(parameter)=0]"
        [Register ("onNewFrame", "()V", "GetOnNewFrameHandler")]
        public virtual void OnNewFrame ()
		{
			if (id_onNewFrame == IntPtr.Zero)
				id_onNewFrame = JNIEnv.GetMethodID (class_ref, "onNewFrame", "()V");
			try {
				// The same exact-type test as in OnCompletion chooses between virtual and
				// nonvirtual dispatch.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onNewFrame);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onNewFrame", "()V"));
            	
			} finally {
			}
		}
	}
	#endregion
}
