/*
 * Registers one Java package with TypeManager and supplies a resolver that maps a Java class name
 * in that package to a .NET Type, using a lazily built table of "java:.NET" name pairs.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	class __TypeRegistrations {
		static string[] package_com_google_vr_sdk_widgets_pano_mappings;
				public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new string[]{
						"com/google/vr/sdk/widgets/pano",
					},
					new Converter<string, Type>[]{
						lookup_com_google_vr_sdk_widgets_pano_package,
					}
			);
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			var type = TypeManager.LookupTypeMapping (mappings, javaType);
			// No mapping for this Java name gives null instead of a Type.
			if (type == null)
				return null;
			// Turns the mapped .NET type name into a Type.
			return System.Type.GetType (type);
		}

		static Type lookup_com_google_vr_sdk_widgets_pano_package (string klass)
		{
			// The table is built on the first lookup and cached in the static field for later
			// calls.
			if (package_com_google_vr_sdk_widgets_pano_mappings == null) {
				package_com_google_vr_sdk_widgets_pano_mappings = new string[]{
					"com/google/vr/sdk/widgets/pano/VrPanoramaEventListener:Google.VR.SDK.Widgets.Pano.VrPanoramaEventListener",
					"com/google/vr/sdk/widgets/pano/VrPanoramaView:Google.VR.SDK.Widgets.Pano.VrPanoramaView",
					"com/google/vr/sdk/widgets/pano/VrPanoramaView$Options:Google.VR.SDK.Widgets.Pano.VrPanoramaView/Options",
				};
			}
			return Lookup (package_com_google_vr_sdk_widgets_pano_mappings, klass);
		}
	}
}
