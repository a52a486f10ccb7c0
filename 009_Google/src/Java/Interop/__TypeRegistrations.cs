/*
 * Registers two Java package prefixes with TypeManager, each paired with a lookup delegate that
 * turns a slash-separated Java class name into a managed Type. Each delegate builds its package's
 * mapping array on first call, caches it in a static field, and hands it to Lookup. Lookup asks
 * TypeManager for the managed type name and resolves it with Type.GetType.
 */
using System;
using Android.Runtime;

namespace Java.Interop {

	internal class __TypeRegistrations {
		/// <summary>
		/// Mapping caches stay null until their package's delegate first runs.
		/// </summary>
		private static string[] package_com_google_vr_sdk_widgets_video_nano_mappings;
		private static string[] package_com_google_vr_sdk_widgets_video_mappings;

		public static void RegisterPackages ()
		{
			// Packages and delegates pair by position, so both arrays must keep the same order.
			TypeManager.RegisterPackages (
					new string[]{
							"com/google/vr/sdk/widgets/video/nano",
							"com/google/vr/sdk/widgets/video",
					},
					new Converter<string, Type>[]{
							lookup_com_google_vr_sdk_widgets_video_nano_package,
							lookup_com_google_vr_sdk_widgets_video_package,
					}
			);
		}
		
		static Type Lookup (string[] mappings, string javaType)
		{
			var type = TypeManager.LookupTypeMapping (mappings, javaType);
			// A class absent from the mappings yields null instead of an exception.
			if (type == null)
				return null;
			return Type.GetType (type);
		}

		static Type lookup_com_google_vr_sdk_widgets_video_nano_package (string klass)
		{
			if (package_com_google_vr_sdk_widgets_video_nano_mappings == null) {
				package_com_google_vr_sdk_widgets_video_nano_mappings = new string[]{
						"com/google/vr/sdk/widgets/video/nano/SphericalMetadataOuterClass:Google.VR.SDK.Widgets.Video.Nano.SphericalMetadataOuterClass",
				};
			}
			return Lookup (package_com_google_vr_sdk_widgets_video_nano_mappings, klass);
		}

		static Type lookup_com_google_vr_sdk_widgets_video_package (string klass)
		{
			if (package_com_google_vr_sdk_widgets_video_mappings == null) {
				// Each entry reads "JavaClassName:ManagedTypeName".
				package_com_google_vr_sdk_widgets_video_mappings = new string[]{
						"com/google/vr/sdk/widgets/video/SphericalMetadataMP4:Google.VR.SDK.Widgets.Video.SphericalMetadataMP4",
						"com/google/vr/sdk/widgets/video/VideoTexture:Google.VR.SDK.Widgets.Video.VideoTexture",
						"com/google/vr/sdk/widgets/video/VrVideoEventListener:Google.VR.SDK.Widgets.Video.VrVideoEventListener",
						"com/google/vr/sdk/widgets/video/VrVideoView:Google.VR.SDK.Widgets.Video.VrVideoView",
						"com/google/vr/sdk/widgets/video/VrVideoView$Options:Google.VR.SDK.Widgets.Video.VrVideoView/Options",
				};
			}
			return Lookup (package_com_google_vr_sdk_widgets_video_mappings, klass);
		}
	}
}
