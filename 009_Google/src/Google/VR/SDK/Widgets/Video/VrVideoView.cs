/*
 * Binds the Java VrVideoView widget and its Options holder to .NET. Each managed method resolves
 * its Java method ID once into a static field, packs its arguments as JValue, and calls into Java
 * through JNIEnv. It uses a virtual call when the object is exactly this type and a non-virtual
 * call on ThresholdClass otherwise. In the other direction, each Get...Handler builds and caches a
 * delegate to a static n_ method. Through that delegate, Java calls reach a managed subclass's
 * override: the object and arguments are looked up from their handles, and the managed virtual
 * method runs. The constructors either keep a handle that is already bound or create the Java
 * object.
 */
using System;

using Android;
using Android.Runtime;
using Java.Lang;
using Android.Util;
namespace Google.VR.SDK.Widgets.Video
{
    #region VrVideoView
    // Metadata.xml XPath class reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView']"
    [global::Android.Runtime.Register("com/google/vr/sdk/widgets/video/VrVideoView", DoNotGenerateAcw=true)]
	public class VrVideoView : global::Google.VR.SDK.Widgets.Common.VrWidgetView
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView.Options']"
		[global::Android.Runtime.Register ("com/google/vr/sdk/widgets/video/VrVideoView$Options", DoNotGenerateAcw=true)]
		public class Options : global::Java.Lang.Object
		{
			// Metadata.xml XPath field reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView.Options']/field[@name='TYPE_STEREO_OVER_UNDER']"
			[Register ("TYPE_STEREO_OVER_UNDER")]
			public const int TypeStereoOverUnder = (int) 2;

			/// <summary>
			/// JNI ID of the Java int field inputType. It stays zero until the first get or set of
			/// InputType looks it up.
			/// </summary>
			static IntPtr inputType_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView.Options']/field[@name='inputType']"
			[Register ("inputType")]
			public int InputType {
				get {
					// The field ID is looked up once and cached, like the method IDs.
					if (inputType_jfieldId == IntPtr.Zero)
						inputType_jfieldId = JNIEnv.GetFieldID (class_ref, "inputType", "I");
					// Reads the int straight from the Java object's field. No copy is kept on the
					// managed side, so a read always shows what Java currently holds.
					return JNIEnv.GetIntField (Handle, inputType_jfieldId);
				}
				// The setter repeats the lazy lookup because either accessor may run first.
				set {
					if (inputType_jfieldId == IntPtr.Zero)
						inputType_jfieldId = JNIEnv.GetFieldID (class_ref, "inputType", "I");
					try {
						// Writes the Java field in place; for example, setting InputType to
						// TypeStereoOverUnder stores 2 in the Java object's inputType.
						JNIEnv.SetField (Handle, inputType_jfieldId, value);
					} finally {
					}
				}
			}

			/// <summary>
			/// Options keeps its own class cache, separate from the outer class's, because it binds
			/// a different Java class.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					// The '$' form is how JNI names the nested Java class.
					return JNIEnv.FindClass ("com/google/vr/sdk/widgets/video/VrVideoView$Options", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType tell the base Java.Lang.Object which Java class and
			/// .NET type this binding level stands for.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Options); }
			}

			/// <summary>
			/// Used by the runtime to wrap an existing Java Options object. transfer says whether
			/// the wrapper takes over the reference.
			/// </summary>
			protected Options (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Method ID of the no-argument Java constructor, looked up on the first direct
			/// construction of Options.
			/// </summary>
			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView.Options']/constructor[@name='VrVideoView.Options' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Options () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero handle means the object is already bound to a Java instance, so no
				// second one is created.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// For a managed subclass, the Java object is created from the class generated
					// for that subclass, found from GetType(), rather than from Options itself.
					if (GetType () != typeof (Options)) {
						SetHandle (
								global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
								JniHandleOwnership.TransferLocalRef);
						// The handle is bound by SetHandle between StartCreateInstance and
						// FinishCreateInstance, so the wrapper already holds the Java object when
						// the Java constructor finishes.
						global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
						return;
					}

					// A plain Options uses the cached constructor ID on class_ref instead of a
					// signature lookup.
					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					// TransferLocalRef means the wrapper takes over the local reference that
					// StartCreateInstance returns.
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				} finally {
				}
			}
		}

        /// <summary>
        /// Filled on first use of class_ref; FindClass caches the class reference here.
        /// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// The same lookup as in Options, but for the outer Java class. The new modifier hides the
		/// base view's class_ref, so the IDs below are resolved against VrVideoView.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/google/vr/sdk/widgets/video/VrVideoView", ref java_class_handle);
			}
		}

		/// <summary>
		/// Member calls below compare GetType() with ThresholdType. Equal means a plain
		/// VrVideoView; anything else is a managed subclass, which gets the non-virtual call on
		/// ThresholdClass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (VrVideoView); }
		}

		/// <summary>
		/// Used when a Java VrVideoView handle has to be wrapped, for example by GetObject in the
		/// n_ callbacks below. No Java object is created.
		/// </summary>
		protected VrVideoView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Constructor ID for (Context), filled on the first plain construction and shared by all
		/// later ones.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView']/constructor[@name='VrVideoView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe VrVideoView (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already set means a subclass activation bound the Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The Context becomes the single JValue that the "(Landroid/content/Context;)V"
				// signature expects.
				JValue[] __args = new JValue [1];
				__args [0] = new JValue (context);
				// A subclass is created by signature string against its own generated Java class.
				// The cached ID below serves only VrVideoView itself.
				if (GetType () != typeof (VrVideoView)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", __args);
					return;
				}

				if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, __args);
			} finally {
			}
		}

		/// <summary>
		/// Constructor ID for (Context, AttributeSet), the form used when a view is inflated with
		/// attributes.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView']/constructor[@name='VrVideoView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe VrVideoView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already set means a subclass activation bound the Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JValue[] __args = new JValue [2];
				__args [0] = new JValue (context);
				__args [1] = new JValue ((global::Java.Lang.Object) attrs);
				// Follows the same subclass and plain paths as the one-argument constructor, with
				// a two-element argument array.
				if (GetType () != typeof (VrVideoView)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args);
					return;
				}

				if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached ID of the Java createRenderer, resolved on the first call.
		/// </summary>
		static IntPtr id_createRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FF;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView']/method[@name='createRenderer' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.google.vr.sdk.widgets.common.VrWidgetRenderer.GLThreadScheduler'] and parameter[3][@type='float'] and parameter[4][@type='float']]"
		[Register ("createRenderer", "(Landroid/content/Context;Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer$GLThreadScheduler;FF)Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer;", "GetCreateRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FFHandler")]
		protected override unsafe global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer CreateRenderer (global::Android.Content.Context context, global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer.IGLThreadScheduler glThreadScheduler, float xMetersPerPixel, float yMetersPerPixel)
		{
			// The cached ID is looked up on class_ref, so only the plain-type path reuses it. The
			// subclass path looks the method up again on ThresholdClass at every call, as do all
			// the methods below.
			if (id_createRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FF == IntPtr.Zero)
				id_createRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FF = JNIEnv.GetMethodID (class_ref, "createRenderer", "(Landroid/content/Context;Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer$GLThreadScheduler;FF)Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer;");
			try {
				// The four arguments follow the JNI signature order: Context, scheduler, then the
				// two floats for x and y metres per pixel.
				JValue[] __args = new JValue [4];
				__args [0] = new JValue (context);
				__args [1] = new JValue (glThreadScheduler);
				__args [2] = new JValue (xMetersPerPixel);
				__args [3] = new JValue (yMetersPerPixel);

				global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer __ret;
				// The renderer comes back as a new local reference, which the wrapper takes over.
				if (GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer> (JNIEnv.CallObjectMethod (Handle, id_createRenderer_Landroid_content_Context_Lcom_google_vr_sdk_widgets_common_VrWidgetRenderer_GLThreadScheduler_FF, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Common.VrWidgetRenderer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "createRenderer", "(Landroid/content/Context;Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer$GLThreadScheduler;FF)Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
			}
		}

#pragma warning disable 0169
		static Delegate cb_loadVideo_Landroid_net_Uri_Lcom_google_vr_sdk_widgets_video_VrVideoView_Options_;
#pragma warning restore 0169

		/// <summary>
		/// Method ID of the Java loadVideo, shared by all instances once resolved.
		/// </summary>
		static IntPtr id_loadVideo_Landroid_net_Uri_Lcom_google_vr_sdk_widgets_video_VrVideoView_Options_;

#pragma warning disable 0169
		/// <summary>
		/// Named in LoadVideo's Register attribute. The delegate it returns forwards Java calls on
		/// a managed subclass to n_LoadVideo.
		/// </summary>
		static Delegate GetLoadVideo_Landroid_net_Uri_Lcom_google_vr_sdk_widgets_video_VrVideoView_Options_Handler ()
		{
			if (cb_loadVideo_Landroid_net_Uri_Lcom_google_vr_sdk_widgets_video_VrVideoView_Options_ == null)
				cb_loadVideo_Landroid_net_Uri_Lcom_google_vr_sdk_widgets_video_VrVideoView_Options_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_LoadVideo_Landroid_net_Uri_Lcom_google_vr_sdk_widgets_video_VrVideoView_Options_);
			return cb_loadVideo_Landroid_net_Uri_Lcom_google_vr_sdk_widgets_video_VrVideoView_Options_;
		}

		static void n_LoadVideo_Landroid_net_Uri_Lcom_google_vr_sdk_widgets_video_VrVideoView_Options_ (IntPtr jnienv, IntPtr native__this, IntPtr native_uri, IntPtr native_options)
		{
			// Each handle is wrapped with DoNotTransfer, because the references belong to the Java
			// caller for the duration of the call.
			global::Google.VR.SDK.Widgets.Video.VrVideoView __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Video.VrVideoView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Net.Uri uri = global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (native_uri, JniHandleOwnership.DoNotTransfer);
			global::Google.VR.SDK.Widgets.Video.VrVideoView.Options options = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Video.VrVideoView.Options> (native_options, JniHandleOwnership.DoNotTransfer);
			// Calls the managed virtual LoadVideo, so a subclass override runs. If that override
			// calls base, it reaches Java through the non-virtual path.
			__this.LoadVideo (uri, options);
		}
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView']/method[@name='loadVideo' and count(parameter)=2 and parameter[1][@type='android.net.Uri'] and parameter[2][@type='com.google.vr.sdk.widgets.video.VrVideoView.Options']]"
        [Register ("loadVideo", "(Landroid/net/Uri;Lcom/google/vr/sdk/widgets/video/VrVideoView$Options;)V", "GetLoadVideo_Landroid_net_Uri_Lcom_google_vr_sdk_widgets_video_VrVideoView_Options_Handler")]
        public virtual unsafe void LoadVideo (global::Android.Net.Uri uri, global::Google.VR.SDK.Widgets.Video.VrVideoView.Options options)
		{
			if (id_loadVideo_Landroid_net_Uri_Lcom_google_vr_sdk_widgets_video_VrVideoView_Options_ == IntPtr.Zero)
				id_loadVideo_Landroid_net_Uri_Lcom_google_vr_sdk_widgets_video_VrVideoView_Options_ = JNIEnv.GetMethodID (class_ref, "loadVideo", "(Landroid/net/Uri;Lcom/google/vr/sdk/widgets/video/VrVideoView$Options;)V");
			try {
				JValue[] __args = new JValue [2];
				// Both uri and options go in as Java references; the Options wrapper passes its
				// own Java object.
				__args [0] = new JValue (uri);
				__args [1] = new JValue (options);
				// A subclass is called non-virtually so its override is not re-entered.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_loadVideo_Landroid_net_Uri_Lcom_google_vr_sdk_widgets_video_VrVideoView_Options_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "loadVideo", "(Landroid/net/Uri;Lcom/google/vr/sdk/widgets/video/VrVideoView$Options;)V"), __args);
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// pause, play, seek, listener and volume follow the same handler, n_ method and call
		/// layout as loadVideo, differing only in their arguments.
		/// </summary>
		static Delegate cb_pauseVideo;
#pragma warning restore 0169

		/// <summary>
		/// Method ID of the Java pauseVideo, resolved on the first call.
		/// </summary>
		static IntPtr id_pauseVideo;

#pragma warning disable 0169
		/// <summary>
		/// Builds the pauseVideo delegate on first request and returns the same one afterwards.
		/// </summary>
		static Delegate GetPauseVideoHandler ()
		{
			if (cb_pauseVideo == null)
				cb_pauseVideo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_PauseVideo);
			return cb_pauseVideo;
		}

		/// <summary>
		/// The Java entry point for pauseVideo: it finds the managed peer of the Java object and
		/// calls its PauseVideo.
		/// </summary>
		static void n_PauseVideo (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.VR.SDK.Widgets.Video.VrVideoView __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Video.VrVideoView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PauseVideo ();
		}
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView']/method[@name='pauseVideo' and count(parameter)=0]"
        [Register ("pauseVideo", "()V", "GetPauseVideoHandler")]
        public virtual unsafe void PauseVideo ()
		{
			if (id_pauseVideo == IntPtr.Zero)
				id_pauseVideo = JNIEnv.GetMethodID (class_ref, "pauseVideo", "()V");
			try {
				// A subclass is called non-virtually so its override is not re-entered.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_pauseVideo);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "pauseVideo", "()V"));
			} finally {
			}
		}

#pragma warning disable 0169
		static Delegate cb_playVideo;
#pragma warning restore 0169

		/// <summary>
		/// Method ID of the Java playVideo, resolved on the first call.
		/// </summary>
		static IntPtr id_playVideo;

#pragma warning disable 0169
		static Delegate GetPlayVideoHandler ()
		{
			if (cb_playVideo == null)
				cb_playVideo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_PlayVideo);
			return cb_playVideo;
		}

		/// <summary>
		/// The Java entry point for playVideo, which forwards to the managed PlayVideo of the peer
		/// found from native__this.
		/// </summary>
		static void n_PlayVideo (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.VR.SDK.Widgets.Video.VrVideoView __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Video.VrVideoView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PlayVideo ();
		}
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView']/method[@name='playVideo' and count(parameter)=0]"
        [Register ("playVideo", "()V", "GetPlayVideoHandler")]
        public virtual unsafe void PlayVideo ()
		{
			if (id_playVideo == IntPtr.Zero)
				id_playVideo = JNIEnv.GetMethodID (class_ref, "playVideo", "()V");
			try {
				// A subclass is called non-virtually so its override is not re-entered.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_playVideo);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "playVideo", "()V"));
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// seekTo takes a Java long, so its delegate and n_ method carry a long alongside the two
		/// handles.
		/// </summary>
		static Delegate cb_seekTo_J;
#pragma warning restore 0169

		static IntPtr id_seekTo_J;

#pragma warning disable 0169
		static Delegate GetSeekTo_JHandler ()
		{
			if (cb_seekTo_J == null)
				cb_seekTo_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_SeekTo_J);
			return cb_seekTo_J;
		}

		/// <summary>
		/// positionMs arrives as a plain long and is passed to SeekTo unchanged.
		/// </summary>
		static void n_SeekTo_J (IntPtr jnienv, IntPtr native__this, long positionMs)
		{
			global::Google.VR.SDK.Widgets.Video.VrVideoView __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Video.VrVideoView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SeekTo (positionMs);
		}
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView']/method[@name='seekTo' and count(parameter)=1 and parameter[1][@type='long']]"
        [Register ("seekTo", "(J)V", "GetSeekTo_JHandler")]
        public virtual unsafe void SeekTo (long positionMs)
		{
			if (id_seekTo_J == IntPtr.Zero)
				id_seekTo_J = JNIEnv.GetMethodID (class_ref, "seekTo", "(J)V");
			try {
				JValue[] __args = new JValue [1];
				// For example, SeekTo(1500) passes 1500 as the Java long argument; no unit
				// conversion happens here.
				__args [0] = new JValue (positionMs);
				// A subclass is called non-virtually so its override is not re-entered.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_seekTo_J, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "seekTo", "(J)V"), __args);
			} finally {
			}
		}

#pragma warning disable 0169
		static Delegate cb_setEventListener_Lcom_google_vr_sdk_widgets_video_VrVideoEventListener_;
#pragma warning restore 0169

		/// <summary>
		/// Method ID of the Java setEventListener, resolved on the first call.
		/// </summary>
		static IntPtr id_setEventListener_Lcom_google_vr_sdk_widgets_video_VrVideoEventListener_;

#pragma warning disable 0169
		static Delegate GetSetEventListener_Lcom_google_vr_sdk_widgets_video_VrVideoEventListener_Handler ()
		{
			if (cb_setEventListener_Lcom_google_vr_sdk_widgets_video_VrVideoEventListener_ == null)
				cb_setEventListener_Lcom_google_vr_sdk_widgets_video_VrVideoEventListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetEventListener_Lcom_google_vr_sdk_widgets_video_VrVideoEventListener_);
			return cb_setEventListener_Lcom_google_vr_sdk_widgets_video_VrVideoEventListener_;
		}

		static void n_SetEventListener_Lcom_google_vr_sdk_widgets_video_VrVideoEventListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventListener)
		{
			global::Google.VR.SDK.Widgets.Video.VrVideoView __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Video.VrVideoView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The listener is wrapped from its handle without taking ownership, then handed to the
			// managed SetEventListener.
			global::Google.VR.SDK.Widgets.Video.VrVideoEventListener eventListener = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Video.VrVideoEventListener> (native_eventListener, JniHandleOwnership.DoNotTransfer);
			__this.SetEventListener (eventListener);
		}
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView']/method[@name='setEventListener' and count(parameter)=1 and parameter[1][@type='com.google.vr.sdk.widgets.video.VrVideoEventListener']]"
        [Register ("setEventListener", "(Lcom/google/vr/sdk/widgets/video/VrVideoEventListener;)V", "GetSetEventListener_Lcom_google_vr_sdk_widgets_video_VrVideoEventListener_Handler")]
        public virtual unsafe void SetEventListener (global::Google.VR.SDK.Widgets.Video.VrVideoEventListener eventListener)
		{
			if (id_setEventListener_Lcom_google_vr_sdk_widgets_video_VrVideoEventListener_ == IntPtr.Zero)
				id_setEventListener_Lcom_google_vr_sdk_widgets_video_VrVideoEventListener_ = JNIEnv.GetMethodID (class_ref, "setEventListener", "(Lcom/google/vr/sdk/widgets/video/VrVideoEventListener;)V");
			try {
				JValue[] __args = new JValue [1];
				// The listener goes in as the Java reference of its wrapper.
				__args [0] = new JValue (eventListener);
				// A subclass is called non-virtually so its override is not re-entered.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setEventListener_Lcom_google_vr_sdk_widgets_video_VrVideoEventListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setEventListener", "(Lcom/google/vr/sdk/widgets/video/VrVideoEventListener;)V"), __args);
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// setVolume takes a Java float, so its delegate carries a float alongside the two handles.
		/// </summary>
		static Delegate cb_setVolume_F;
#pragma warning restore 0169

		static IntPtr id_setVolume_F;

#pragma warning disable 0169
		static Delegate GetSetVolume_FHandler ()
		{
			if (cb_setVolume_F == null)
				cb_setVolume_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetVolume_F);
			return cb_setVolume_F;
		}

		static void n_SetVolume_F (IntPtr jnienv, IntPtr native__this, float volume)
		{
			global::Google.VR.SDK.Widgets.Video.VrVideoView __this = global::Java.Lang.Object.GetObject<global::Google.VR.SDK.Widgets.Video.VrVideoView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetVolume (volume);
		}
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.vr.sdk.widgets.video']/class[@name='VrVideoView']/method[@name='setVolume' and count(parameter)=1 and parameter[1][@type='float']]"
        [Register ("setVolume", "(F)V", "GetSetVolume_FHandler")]
        public virtual unsafe void SetVolume (float volume)
		{
			if (id_setVolume_F == IntPtr.Zero)
				id_setVolume_F = JNIEnv.GetMethodID (class_ref, "setVolume", "(F)V");
			try {
				JValue[] __args = new JValue [1];
				// For example, SetVolume(0.5f) sends 0.5 to Java; no range check or clamping
				// happens on this side.
				__args [0] = new JValue (volume);
				// A subclass is called non-virtually so its override is not re-entered.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setVolume_F, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setVolume", "(F)V"), __args);
			} finally {
			}
		}
	}
	#endregion
}
