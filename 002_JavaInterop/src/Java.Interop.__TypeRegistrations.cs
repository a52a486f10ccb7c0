/*
 * Maps Java class names in five packages to .NET types for the interop runtime. RegisterPackages
 * gives TypeManager a list of Java package paths, each paired with a converter. When a class in
 * one of those packages is requested, the matching converter builds that package's mapping table
 * on first use and passes it, with the requested name, to Lookup. Lookup asks TypeManager for the
 * paired managed name and resolves it with Type.GetType, returning null when nothing matches. The
 * tables are static fields that stay null until their package is first queried, and
 * RegisterPackages is the only code that exposes the converters.
 */
namespace Java.Interop {
	internal class __TypeRegistrations {
		/// <summary>
		/// Each table holds entries of the form "java/path/Class:Managed.Name", and is null until
		/// its converter first runs; after that the same array is reused by every later lookup in
		/// that package.
		/// </summary>
		static string[] package_com_google_common_logging_nano_mappings;
		static string[] package_com_google_vr_cardboard_mappings;
		static string[] package_com_google_vr_ndk_base_mappings;
		static string[] package_com_google_vr_vrcore_controller_api_mappings;
		static string[] package_com_google_vrtoolkit_cardboard_mappings;

		/// <summary>
		/// Must run before any of the converters below can be reached, since it is the only place
		/// they are handed out.
		/// </summary>
		public static void RegisterPackages ()
		{
			// The two arrays are parallel: the package path at index i is served by the converter
			// at index i. For example "com/google/vr/ndk/base" at index 2 goes with
			// lookup_com_google_vr_ndk_base_package. Reordering one array without the other would
			// route lookups to the wrong table and yield null or the wrong type.
			TypeManager.RegisterPackages (
					new string[]{"com/google/common/logging/nano", "com/google/vr/cardboard", "com/google/vr/ndk/base", "com/google/vr/vrcore/controller/api", "com/google/vrtoolkit/cardboard"},
					new System.Converter<string, System.Type>[]{new System.Converter<string, System.Type> (lookup_com_google_common_logging_nano_package), new System.Converter<string, System.Type> (lookup_com_google_vr_cardboard_package), new System.Converter<string, System.Type> (lookup_com_google_vr_ndk_base_package), new System.Converter<string, System.Type> (lookup_com_google_vr_vrcore_controller_api_package), new System.Converter<string, System.Type> (lookup_com_google_vrtoolkit_cardboard_package)}
			);
		}

		/// <summary>
		/// Shared by all five converters. TypeManager picks the entry for javaType out of the
		/// package's table and returns only the managed half. That name carries no assembly, so
		/// Type.GetType resolves it against the calling assembly and the core library.
		/// </summary>
		static System.Type Lookup (string[] mappings, string javaType)
		{
			// t is the text after the colon of the matching entry, e.g.
			// "Google.VR.NDK.Base.GvrApi" for javaType "com/google/vr/ndk/base/GvrApi".
			string t = TypeManager.LookupTypeMapping (mappings, javaType);
			// An unmapped class stops here with null, because Type.GetType would throw
			// ArgumentNullException if passed null.
			if (t == null) return null;
			// Type.GetType(string) returns null instead of throwing when the name cannot be
			// resolved, so callers get null both for an unmapped class and for a mapped name with
			// no matching type.
			return System.Type.GetType (t);
		}

		/// <summary>
		/// Converter for com/google/common/logging/nano; its table is built on the first call and
		/// kept in the static field afterwards.
		/// </summary>
		private static System.Type lookup_com_google_common_logging_nano_package (string klass)
		{
			if (package_com_google_common_logging_nano_mappings == null) {
				// The only entry maps "com/google/common/logging/nano/Vr" to
				// "Com.Google.Common.Logging.Nano.Vr". Note the managed namespace here starts with
				// "Com.Google", unlike the "Google.VR" names used by the other tables.
				package_com_google_common_logging_nano_mappings = new string[]{ "com/google/common/logging/nano/Vr:Com.Google.Common.Logging.Nano.Vr" };
			}
			return Lookup (package_com_google_common_logging_nano_mappings, klass);
		}

		/// <summary>
		/// Converter for com/google/vr/cardboard, built lazily like the others.
		/// </summary>
		private static System.Type lookup_com_google_vr_cardboard_package (string klass)
		{
			if (package_com_google_vr_cardboard_mappings == null) {
				// Nested Java classes use "$" and map to managed names with "/", e.g.
				// "ScreenOrientationDetector$Orientation" maps to
				// "Google.VR.Cardboard.ScreenOrientationDetector/Orientation". The Java package
				// "com/google/vr/cardboard" becomes the namespace "Google.VR.Cardboard".
				package_com_google_vr_cardboard_mappings = new string[]{ "com/google/vr/cardboard/AndroidNCompat:Google.VR.Cardboard.AndroidNCompat", "com/google/vr/cardboard/CardboardGLSurfaceView:Google.VR.Cardboard.CardboardGLSurfaceView", "com/google/vr/cardboard/ConfigUtils:Google.VR.Cardboard.ConfigUtils", "com/google/vr/cardboard/ContentProviderVrParamsProvider:Google.VR.Cardboard.ContentProviderVrParamsProvider", "com/google/vr/cardboard/ContextUtils:Google.VR.Cardboard.ContextUtils", "com/google/vr/cardboard/DisplaySynchronizer:Google.VR.Cardboard.DisplaySynchronizer", "com/google/vr/cardboard/DisplayUtils:Google.VR.Cardboard.DisplayUtils", "com/google/vr/cardboard/EglFactory:Google.VR.Cardboard.EglFactory", "com/google/vr/cardboard/EglReadyListener:Google.VR.Cardboard.EglReadyListener", "com/google/vr/cardboard/ExternalSurfaceManager:Google.VR.Cardboard.ExternalSurfaceManager", "com/google/vr/cardboard/FrameMonitor:Google.VR.Cardboard.FrameMonitor", "com/google/vr/cardboard/FullscreenMode:Google.VR.Cardboard.FullscreenMode", "com/google/vr/cardboard/IsEmulator:Google.VR.Cardboard.IsEmulator", "com/google/vr/cardboard/LegacyVrParamsProvider:Google.VR.Cardboard.LegacyVrParamsProvider", "com/google/vr/cardboard/MutableEglConfigChooser:Google.VR.Cardboard.MutableEglConfigChooser", "com/google/vr/cardboard/NFCUtils:Google.VR.Cardboard.NFCUtils", "com/google/vr/cardboard/PackageUtils:Google.VR.Cardboard.PackageUtils", "com/google/vr/cardboard/PpiOverrides:Google.VR.Cardboard.PpiOverrides", "com/google/vr/cardboard/ScanlineRacingRenderer:Google.VR.Cardboard.ScanlineRacingRenderer", "com/google/vr/cardboard/ScreenOrientationDetector:Google.VR.Cardboard.ScreenOrientationDetector", "com/google/vr/cardboard/ScreenOrientationDetector$Orientation:Google.VR.Cardboard.ScreenOrientationDetector/Orientation", "com/google/vr/cardboard/StoragePermissionUtils:Google.VR.Cardboard.StoragePermissionUtils", "com/google/vr/cardboard/SurfaceCreateRecord:Google.VR.Cardboard.SurfaceCreateRecord", "com/google/vr/cardboard/ThreadUtils:Google.VR.Cardboard.ThreadUtils", "com/google/vr/cardboard/TransitionView:Google.VR.Cardboard.TransitionView", "com/google/vr/cardboard/UiLayer:Google.VR.Cardboard.UiLayer", "com/google/vr/cardboard/UiUtils:Google.VR.Cardboard.UiUtils", "com/google/vr/cardboard/VrContextWrapper:Google.VR.Cardboard.VrContextWrapper", "com/google/vr/cardboard/VrCoreLibraryLoader:Google.VR.Cardboard.VrCoreLibraryLoader", "com/google/vr/cardboard/VrParamsProviderFactory:Google.VR.Cardboard.VrParamsProviderFactory", "com/google/vr/cardboard/VrParamsProviderFactory$ContentProviderClientHandle:Google.VR.Cardboard.VrParamsProviderFactory/ContentProviderClientHandle", "com/google/vr/cardboard/VrParamsProviderJni:Google.VR.Cardboard.VrParamsProviderJni", "com/google/vr/cardboard/VrSettingsProviderContract:Google.VR.Cardboard.VrSettingsProviderContract" };
			}
			// klass is the full slash-separated Java name, e.g. "com/google/vr/cardboard/UiLayer",
			// not a short class name.
			return Lookup (package_com_google_vr_cardboard_mappings, klass);
		}

		/// <summary>
		/// Converter for com/google/vr/ndk/base.
		/// </summary>
		private static System.Type lookup_com_google_vr_ndk_base_package (string klass)
		{
			if (package_com_google_vr_ndk_base_mappings == null) {
				// "ndk" maps to the "NDK" namespace segment. Many entries are nested types such as
				// GvrApi$Error, BufferSpec$ColorFormat and Properties$TrackingStatusFlag, each
				// written with "/" on the managed side.
				package_com_google_vr_ndk_base_mappings = new string[]{ "com/google/vr/ndk/base/AbstractDaydreamTouchListener:Google.VR.NDK.Base.AbstractDaydreamTouchListener", "com/google/vr/ndk/base/AndroidCompat:Google.VR.NDK.Base.AndroidCompat", "com/google/vr/ndk/base/BufferSpec:Google.VR.NDK.Base.BufferSpec", "com/google/vr/ndk/base/BufferSpec$ColorFormat:Google.VR.NDK.Base.BufferSpec/ColorFormat", "com/google/vr/ndk/base/BufferSpec$DepthStencilFormat:Google.VR.NDK.Base.BufferSpec/DepthStencilFormat", "com/google/vr/ndk/base/BufferViewport:Google.VR.NDK.Base.BufferViewport", "com/google/vr/ndk/base/BufferViewport$EyeType:Google.VR.NDK.Base.BufferViewport/EyeType", "com/google/vr/ndk/base/BufferViewport$Reprojection:Google.VR.NDK.Base.BufferViewport/Reprojection", "com/google/vr/ndk/base/BufferViewportList:Google.VR.NDK.Base.BufferViewportList", "com/google/vr/ndk/base/BuildConstants:Google.VR.NDK.Base.BuildConstants", "com/google/vr/ndk/base/BuildFlags:Google.VR.NDK.Base.BuildFlags", "com/google/vr/ndk/base/Constants:Google.VR.NDK.Base.Constants", "com/google/vr/ndk/base/DaydreamApi:Google.VR.NDK.Base.DaydreamApi", "com/google/vr/ndk/base/DaydreamCompatibility:Google.VR.NDK.Base.DaydreamCompatibility", "com/google/vr/ndk/base/DaydreamUtils:Google.VR.NDK.Base.DaydreamUtils", "com/google/vr/ndk/base/DaydreamUtilsWrapper:Google.VR.NDK.Base.DaydreamUtilsWrapper", "com/google/vr/ndk/base/DefaultNativeLibraryLoader:Google.VR.NDK.Base.DefaultNativeLibraryLoader", "com/google/vr/ndk/base/Event:Google.VR.NDK.Base.Event", "com/google/vr/ndk/base/Event$EventType:Google.VR.NDK.Base.Event/EventType", "com/google/vr/ndk/base/Event$RecenterType:Google.VR.NDK.Base.Event/RecenterType", "com/google/vr/ndk/base/ExternalSurface:Google.VR.NDK.Base.ExternalSurface", "com/google/vr/ndk/base/Frame:Google.VR.NDK.Base.Frame", "com/google/vr/ndk/base/GvrApi:Google.VR.NDK.Base.GvrApi", "com/google/vr/ndk/base/GvrApi$Error:Google.VR.NDK.Base.GvrApi/Error", "com/google/vr/ndk/base/GvrApi$Feature:Google.VR.NDK.Base.GvrApi/Feature", "com/google/vr/ndk/base/GvrApi$ViewerType:Google.VR.NDK.Base.GvrApi/ViewerType", "com/google/vr/ndk/base/GvrLayout:Google.VR.NDK.Base.GvrLayout", "com/google/vr/ndk/base/GvrLayout$SetOnDonNotNeededListenerResult:Google.VR.NDK.Base.GvrLayout/SetOnDonNotNeededListenerResult", "com/google/vr/ndk/base/GvrLayoutFactory:Google.VR.NDK.Base.GvrLayoutFactory", "com/google/vr/ndk/base/GvrSurfaceView:Google.VR.NDK.Base.GvrSurfaceView", "com/google/vr/ndk/base/GvrUiLayout:Google.VR.NDK.Base.GvrUiLayout", "com/google/vr/ndk/base/Properties:Google.VR.NDK.Base.Properties", "com/google/vr/ndk/base/Properties$PropertyType:Google.VR.NDK.Base.Properties/PropertyType", "com/google/vr/ndk/base/Properties$SafetyRegionType:Google.VR.NDK.Base.Properties/SafetyRegionType", "com/google/vr/ndk/base/Properties$TrackingStatusFlag:Google.VR.NDK.Base.Properties/TrackingStatusFlag", "com/google/vr/ndk/base/SdkConfigurationReader:Google.VR.NDK.Base.SdkConfigurationReader", "com/google/vr/ndk/base/SwapChain:Google.VR.NDK.Base.SwapChain", "com/google/vr/ndk/base/ThrottlingMonitor:Google.VR.NDK.Base.ThrottlingMonitor", "com/google/vr/ndk/base/UserPrefs:Google.VR.NDK.Base.UserPrefs", "com/google/vr/ndk/base/UserPrefs$ControllerHandedness:Google.VR.NDK.Base.UserPrefs/ControllerHandedness", "com/google/vr/ndk/base/Value:Google.VR.NDK.Base.Value", "com/google/vr/ndk/base/Version:Google.VR.NDK.Base.Version" };
			}
			// A class from this package that has no entry, e.g. "com/google/vr/ndk/base/Unknown",
			// ends with Lookup returning null.
			return Lookup (package_com_google_vr_ndk_base_mappings, klass);
		}

		/// <summary>
		/// Converter for com/google/vr/vrcore/controller/api.
		/// </summary>
		private static System.Type lookup_com_google_vr_vrcore_controller_api_package (string klass)
		{
			if (package_com_google_vr_vrcore_controller_api_mappings == null) {
				// "vrcore" maps to "VrCore" and "api" to "Api". The three
				// AutomatedControllerConstants$... entries are its nested event types.
				package_com_google_vr_vrcore_controller_api_mappings = new string[]{ "com/google/vr/vrcore/controller/api/AutomatedControllerConstants:Google.VR.VrCore.Controller.Api.AutomatedControllerConstants", "com/google/vr/vrcore/controller/api/AutomatedControllerConstants$ButtonEvent:Google.VR.VrCore.Controller.Api.AutomatedControllerConstants/ButtonEvent", "com/google/vr/vrcore/controller/api/AutomatedControllerConstants$OrientationEvent:Google.VR.VrCore.Controller.Api.AutomatedControllerConstants/OrientationEvent", "com/google/vr/vrcore/controller/api/AutomatedControllerConstants$TouchEvent:Google.VR.VrCore.Controller.Api.AutomatedControllerConstants/TouchEvent", "com/google/vr/vrcore/controller/api/ControllerAccelEvent:Google.VR.VrCore.Controller.Api.ControllerAccelEvent", "com/google/vr/vrcore/controller/api/ControllerBatteryEvent:Google.VR.VrCore.Controller.Api.ControllerBatteryEvent", "com/google/vr/vrcore/controller/api/ControllerButtonEvent:Google.VR.VrCore.Controller.Api.ControllerButtonEvent", "com/google/vr/vrcore/controller/api/ControllerEvent:Google.VR.VrCore.Controller.Api.ControllerEvent", "com/google/vr/vrcore/controller/api/ControllerEventPacket:Google.VR.VrCore.Controller.Api.ControllerEventPacket", "com/google/vr/vrcore/controller/api/ControllerEventPacket2:Google.VR.VrCore.Controller.Api.ControllerEventPacket2", "com/google/vr/vrcore/controller/api/ControllerGyroEvent:Google.VR.VrCore.Controller.Api.ControllerGyroEvent", "com/google/vr/vrcore/controller/api/ControllerInitResults:Google.VR.VrCore.Controller.Api.ControllerInitResults", "com/google/vr/vrcore/controller/api/ControllerListenerOptions:Google.VR.VrCore.Controller.Api.ControllerListenerOptions", "com/google/vr/vrcore/controller/api/ControllerOrientationEvent:Google.VR.VrCore.Controller.Api.ControllerOrientationEvent", "com/google/vr/vrcore/controller/api/ControllerPositionEvent:Google.VR.VrCore.Controller.Api.ControllerPositionEvent", "com/google/vr/vrcore/controller/api/ControllerServiceBridge:Google.VR.VrCore.Controller.Api.ControllerServiceBridge", "com/google/vr/vrcore/controller/api/ControllerServiceConsts:Google.VR.VrCore.Controller.Api.ControllerServiceConsts", "com/google/vr/vrcore/controller/api/ControllerStates:Google.VR.VrCore.Controller.Api.ControllerStates", "com/google/vr/vrcore/controller/api/ControllerTouchEvent:Google.VR.VrCore.Controller.Api.ControllerTouchEvent", "com/google/vr/vrcore/controller/api/NativeCallbacks:Google.VR.VrCore.Controller.Api.NativeCallbacks" };
			}
			// Same lookup path as the other packages: find the entry in the table, then resolve
			// the managed name.
			return Lookup (package_com_google_vr_vrcore_controller_api_mappings, klass);
		}

		/// <summary>
		/// Converter for com/google/vrtoolkit/cardboard, the smallest table.
		/// </summary>
		private static System.Type lookup_com_google_vrtoolkit_cardboard_package (string klass)
		{
			if (package_com_google_vrtoolkit_cardboard_mappings == null) {
				// "vrtoolkit" maps to the "VRToolkit" namespace segment, so ScreenOnFlagHelper
				// resolves to Google.VRToolkit.Cardboard.ScreenOnFlagHelper.
				package_com_google_vrtoolkit_cardboard_mappings = new string[]{ "com/google/vrtoolkit/cardboard/ScreenOnFlagHelper:Google.VRToolkit.Cardboard.ScreenOnFlagHelper", "com/google/vrtoolkit/cardboard/SensorReadingStats:Google.VRToolkit.Cardboard.SensorReadingStats" };
			}
			// Any other class in this package, such as one not listed here, yields null from
			// Lookup.
			return Lookup (package_com_google_vrtoolkit_cardboard_mappings, klass);
		}

	}
}
