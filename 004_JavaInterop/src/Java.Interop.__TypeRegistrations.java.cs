/*
 * Registers one Java package prefix with the type manager, along with a callback that maps Java
 * class names in that package to .NET types. On its first call, the callback builds a table of
 * "javaName:managedName" pairs and keeps it for later calls. It then passes the table to a shared
 * helper, which asks TypeManager.LookupTypeMapping for the managed name and resolves it with
 * Type.GetType, giving null when no entry matches.
 */
namespace Java.Interop {
	internal class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			global::Java.Interop.TypeManager.RegisterPackages (
					new string[]{"com/google/vr/sdk/controller"},
					new global::System.Converter<string, global::System.Type>[]{new global::System.Converter<string, global::System.Type> (lookup_com_google_vr_sdk_controller_package)}
			);
		}


		/// <summary>
		/// Stays null until the first lookup, then holds the pair table for every later call.
		/// </summary>
		static string[] package_com_google_vr_sdk_controller_mappings;

		static global::System.Type Lookup (string[] mappings, string javaType)
		{
			var t = global::Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			// No entry matched javaType, so no Type.GetType call is made.
			if (t == null)
				return null;
			return global::System.Type.GetType (t);
		}
			
		static global::System.Type lookup_com_google_vr_sdk_controller_package (string klass)
		{
			if (package_com_google_vr_sdk_controller_mappings == null) {
				package_com_google_vr_sdk_controller_mappings = new string[]{
					"com/google/vr/sdk/controller/Controller:Google.VR.SDK.Controllers.Controller",
					"com/google/vr/sdk/controller/Controller$BatteryLevels:Google.VR.SDK.Controllers.Controller/BatteryLevels",
					"com/google/vr/sdk/controller/Controller$ConnectionStates:Google.VR.SDK.Controllers.Controller/ConnectionStates",
					"com/google/vr/sdk/controller/Controller$EventListener:Google.VR.SDK.Controllers.Controller/EventListener",
					"com/google/vr/sdk/controller/ControllerManager:Google.VR.SDK.Controllers.ControllerManager",
					"com/google/vr/sdk/controller/ControllerManager$ApiStatus:Google.VR.SDK.Controllers.ControllerManager/ApiStatus",
					"com/google/vr/sdk/controller/Orientation:Google.VR.SDK.Controllers.Orientation",
				};
			}
			return Lookup (package_com_google_vr_sdk_controller_mappings, klass);
		}
	}
}
