/*
 * Maps Java class names from two bound Java packages to managed .NET types. RegisterPackages hands
 * TypeManager each package name together with a converter delegate. When a converter is first
 * called, it fills its package's static array of "javaName:managedName" entries, and it reuses
 * that array on later calls. Each converter passes its array to Lookup, which gets the managed
 * type name from TypeManager.LookupTypeMapping and resolves it with Type.GetType.
 */
using System;

namespace Java.Interop {
	/// <summary>Type registration logic for the bound Java packages.</summary>
	internal class __TypeRegistrations {

		/// <summary>
		/// Mapping table for the top-level package. It stays null until the first lookup fills it,
		/// so classes that are never looked up never allocate it.
		/// </summary>
		static  string[]  package_com_google_vrtoolkit_cardboard_mappings;
		/// <summary>
		/// Mapping table for the sensors subpackage, filled on first use in the same way as the
		/// top-level table.
		/// </summary>
		static  string[]  package_com_google_vrtoolkit_cardboard_sensors_mappings;

		/// <summary>
		/// Must run before TypeManager can resolve any class in these two packages, because the
		/// converters are only reachable through this registration.
		/// </summary>
		public static void RegisterPackages ()
		{
			// The two arrays are paired by position. The first package name goes with the first
			// converter and the second with the second, so adding or reordering a package means
			// changing both arrays together.
			TypeManager.RegisterPackages (
					new string[]{
						"com/google/vrtoolkit/cardboard",
						"com/google/vrtoolkit/cardboard/sensors"},
					new Converter<string, Type>[] {
						lookup_com_google_vrtoolkit_cardboard_package,
						lookup_com_google_vrtoolkit_cardboard_sensors_package});
		}

		/// <summary>
		/// Shared by both converters, so that the name lookup and type resolution are written only
		/// once.
		/// </summary>
		static Type Lookup (string[] mappings, string javaType)
		{
			// The mappings hold slash-separated Java names, with '$' for nested classes, before
			// the colon. For "com/google/vrtoolkit/cardboard/Viewport", the entry that starts with
			// that name followed by a colon supplies the managed name after the colon.
			string managedType = TypeManager.LookupTypeMapping (mappings, javaType);
			// An unmapped Java class ends here with null, and Type.GetType is never called with a
			// null name.
			if (managedType == null)
				return null;
			// Type.GetType with a single string argument returns null instead of throwing when the
			// type can't be found. A mapped name that fails to resolve therefore also gives null
			// to the caller.
			return Type.GetType (managedType);
		}

		/// <summary>
		/// Used as a Converter&lt;string, Type&gt; for the top-level package. Its argument is the
		/// Java class name in slash form.
		/// </summary>
		static Type lookup_com_google_vrtoolkit_cardboard_package (string klass)
		{
			// Lazy initialization: the literal array is built once, on the first call, and later
			// calls reuse the same field.
			if (package_com_google_vrtoolkit_cardboard_mappings == null) {
				package_com_google_vrtoolkit_cardboard_mappings = new string [] {
					"com/google/vrtoolkit/cardboard/BuildConfig:Google.VRToolkit.Carboard.BuildConfig",
					"com/google/vrtoolkit/cardboard/CardboardActivity:Google.VRToolkit.Carboard.CardboardActivity",
					"com/google/vrtoolkit/cardboard/CardboardActivity$SensorListener:Google.VRToolkit.Carboard.CardboardActivity/SensorListener",
					"com/google/vrtoolkit/cardboard/CardboardActivity$VolumeKeys:Google.VRToolkit.Carboard.CardboardActivity/VolumeKeys",
					"com/google/vrtoolkit/cardboard/CardboardDeviceParams:Google.VRToolkit.Carboard.CardboardDeviceParams",
					"com/google/vrtoolkit/cardboard/CardboardDeviceParams$VerticalAlignmentType:Google.VRToolkit.Carboard.CardboardDeviceParams/VerticalAlignmentType",
					"com/google/vrtoolkit/cardboard/CardboardNativeActivity:Google.VRToolkit.Carboard.CardboardNativeActivity",
					"com/google/vrtoolkit/cardboard/CardboardView:Google.VRToolkit.Carboard.CardboardView",
					"com/google/vrtoolkit/cardboard/CardboardView$RendererHelper:Google.VRToolkit.Carboard.CardboardView/RendererHelper",
					"com/google/vrtoolkit/cardboard/CardboardView$StereoRendererHelper:Google.VRToolkit.Carboard.CardboardView/StereoRendererHelper",
					"com/google/vrtoolkit/cardboard/ConfigUtils:Google.VRToolkit.Carboard.ConfigUtils",
					"com/google/vrtoolkit/cardboard/Constants:Google.VRToolkit.Carboard.Constants",
					"com/google/vrtoolkit/cardboard/Distortion:Google.VRToolkit.Carboard.Distortion",
					"com/google/vrtoolkit/cardboard/DistortionRenderer:Google.VRToolkit.Carboard.DistortionRenderer",
					"com/google/vrtoolkit/cardboard/DistortionRenderer$DistortionMesh:Google.VRToolkit.Carboard.DistortionRenderer/DistortionMesh",
					"com/google/vrtoolkit/cardboard/DistortionRenderer$EyeViewport:Google.VRToolkit.Carboard.DistortionRenderer/EyeViewport",
					"com/google/vrtoolkit/cardboard/DistortionRenderer$ProgramHolder:Google.VRToolkit.Carboard.DistortionRenderer/ProgramHolder",
					"com/google/vrtoolkit/cardboard/DistortionRenderer$ProgramHolderAberration:Google.VRToolkit.Carboard.DistortionRenderer/ProgramHolderAberration",
					"com/google/vrtoolkit/cardboard/Eye:Google.VRToolkit.Carboard.Eye",
					"com/google/vrtoolkit/cardboard/Eye$Type:Google.VRToolkit.Carboard.Eye/EyeType",
					"com/google/vrtoolkit/cardboard/FieldOfView:Google.VRToolkit.Carboard.FieldOfView",
					"com/google/vrtoolkit/cardboard/HeadMountedDisplay:Google.VRToolkit.Carboard.HeadMountedDisplay",
					"com/google/vrtoolkit/cardboard/HeadMountedDisplayManager:Google.VRToolkit.Carboard.HeadMountedDisplayManager",
					"com/google/vrtoolkit/cardboard/HeadTransform:Google.VRToolkit.Carboard.HeadTransform",
					"com/google/vrtoolkit/cardboard/PhoneParams:Google.VRToolkit.Carboard.PhoneParams",
					"com/google/vrtoolkit/cardboard/PhoneParams$PpiOverride:Google.VRToolkit.Carboard.PhoneParams/PpiOverride",
					"com/google/vrtoolkit/cardboard/ScreenParams:Google.VRToolkit.Carboard.ScreenParams",
					"com/google/vrtoolkit/cardboard/Viewport:Google.VRToolkit.Carboard.Viewport",
					"com/google/vrtoolkit/cardboard/VolumeKeyState:Google.VRToolkit.Carboard.VolumeKeyState",
					"com/google/vrtoolkit/cardboard/VolumeKeyState$Handler$VolumeKeys:Google.VRToolkit.Carboard.VolumeKeyState/HandlerVolumeKeys",
				};
			}
			// Returns null for any class that has no entry in the table above.
			return Lookup (package_com_google_vrtoolkit_cardboard_mappings, klass);
		}

		/// <summary>
		/// Converter for the sensors subpackage. It is shaped the same as the top-level one but
		/// uses its own table.
		/// </summary>
		static Type lookup_com_google_vrtoolkit_cardboard_sensors_package (string klass)
		{
			// Built only on the first call, like the top-level table, so this package costs
			// nothing until one of its classes is looked up.
			if (package_com_google_vrtoolkit_cardboard_sensors_mappings == null) {
				package_com_google_vrtoolkit_cardboard_sensors_mappings = new string [] {
					"com/google/vrtoolkit/cardboard/sensors/DeviceSensorLooper:Google.VRToolkit.Carboard.Sensors.DeviceSensorLooper",
					"com/google/vrtoolkit/cardboard/sensors/HeadTracker:Google.VRToolkit.Carboard.Sensors.HeadTracker",
					"com/google/vrtoolkit/cardboard/sensors/MagnetSensor:Google.VRToolkit.Carboard.Sensors.MagnetSensor",
					"com/google/vrtoolkit/cardboard/sensors/MagnetSensor$ThresholdTriggerDetector:Google.VRToolkit.Carboard.Sensors.MagnetSensor/ThresholdTriggerDetector",
					"com/google/vrtoolkit/cardboard/sensors/MagnetSensor$TriggerDetector:Google.VRToolkit.Carboard.Sensors.MagnetSensor/TriggerDetector",
					"com/google/vrtoolkit/cardboard/sensors/MagnetSensor$VectorTriggerDetector:Google.VRToolkit.Carboard.Sensors.MagnetSensor/VectorTriggerDetector",
					"com/google/vrtoolkit/cardboard/sensors/NfcSensor:Google.VRToolkit.Carboard.Sensors.NfcSensor",
					"com/google/vrtoolkit/cardboard/sensors/NfcSensor$ListenerHelper:Google.VRToolkit.Carboard.Sensors.NfcSensor/ListenerHelper",
					"com/google/vrtoolkit/cardboard/sensors/SensorConnection:Google.VRToolkit.Carboard.Sensors.SensorConnection",
					"com/google/vrtoolkit/cardboard/sensors/SystemClock:Google.VRToolkit.Carboard.Sensors.SystemClock",
				};
			}
			// Returns null when the class has no entry here or when its managed name can't be
			// resolved.
			return Lookup (package_com_google_vrtoolkit_cardboard_sensors_mappings, klass);
		}
	}
}
