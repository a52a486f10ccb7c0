/*
 * Maps Java class names in three Java packages to the managed types that bind them.
 * RegisterPackages hands TypeManager the package names along with one lookup delegate for each
 * package. When a Java class in one of those packages needs a managed type, the matching delegate
 * passes its own table and the class name to Lookup. Each table pairs a Java name with a managed
 * type name, separated by a colon. Each table is built on the first lookup for its package and
 * kept in a static field after that.
 */
using System.Runtime.CompilerServices;
namespace Java.Interop
{
    internal class __TypeRegistrations {
        /// <summary>
        /// Stays null until the first lookup in the base package fills it, then is reused for every
        /// later lookup.
        /// </summary>
        private static string[] package_com_google_vr_sdk_base_mappings;
        private static string[] package_com_google_vr_sdk_base_sensors_internal_mappings;
        private static string[] package_com_google_vr_sdk_base_testing_mappings;
        /// <summary>
        /// Must run before any class in these packages can be resolved through the delegates below.
        /// </summary>
        public static void RegisterPackages() {
            // The two arrays are matched by index, so the first package name uses the first
            // converter and so on; reordering one array without the other would send lookups to
            // the wrong table.
            TypeManager.RegisterPackages(
                    new string[]{
                        "com/google/vr/sdk/base",
                        "com/google/vr/sdk/base/sensors/internal",
                        "com/google/vr/sdk/base/testing"},
                    new System.Converter<string, System.Type>[]{
                        new System.Converter<string, System.Type>(lookup_com_google_vr_sdk_base_package),
                        new System.Converter<string, System.Type>(lookup_com_google_vr_sdk_base_sensors_internal_package),
                        new System.Converter<string, System.Type>(lookup_com_google_vr_sdk_base_testing_package),
            });
        }

        /// <summary>
        /// Used by all three package lookups so that each one only has to supply its own table.
        /// </summary>
        private static System.Type Lookup(string[] mappings, string javaType) {
            string type = TypeManager.LookupTypeMapping(mappings, javaType);
            // A null from the mapping lookup means the class is not in this table, and null is
            // passed straight back. Otherwise the managed name is resolved with Type.GetType,
            // which by default also returns null if it cannot find the type.
            if (type == null) return null; else return System.Type.GetType(type);
        }

        private static System.Type lookup_com_google_vr_sdk_base_package (string klass)
        {
            // The null check makes the table get built only once. For example, a first lookup of
            // the Eye class allocates all seventeen entries, and later lookups reuse them.
            if (package_com_google_vr_sdk_base_mappings == null) {
                package_com_google_vr_sdk_base_mappings  = new string[] {
                    "com/google/vr/sdk/base/AndroidCompat:Google.VR.SDK.Base.AndroidCompat",
                    "com/google/vr/sdk/base/Constants:Google.VR.SDK.Base.Constants",
                    "com/google/vr/sdk/base/Distortion:Google.VR.SDK.Base.Distortion",
                    "com/google/vr/sdk/base/Eye:Google.VR.SDK.Base.Eye",
                    "com/google/vr/sdk/base/Eye$Type:Google.VR.SDK.Base.Eye/Type",
                    "com/google/vr/sdk/base/FieldOfView:Google.VR.SDK.Base.FieldOfView",
                    "com/google/vr/sdk/base/GvrActivity:Google.VR.SDK.Base.GvrActivity",
                    "com/google/vr/sdk/base/GvrView:Google.VR.SDK.Base.GvrView",
                    "com/google/vr/sdk/base/GvrViewerParams:Google.VR.SDK.Base.GvrViewerParams",
                    "com/google/vr/sdk/base/GvrViewerParams$VerticalAlignmentType:Google.VR.SDK.Base.GvrViewerParams/VerticalAlignmentType",
                    "com/google/vr/sdk/base/HeadMountedDisplay:Google.VR.SDK.Base.HeadMountedDisplay",
                    "com/google/vr/sdk/base/HeadMountedDisplayManager:Google.VR.SDK.Base.HeadMountedDisplayManager",
                    "com/google/vr/sdk/base/HeadTransform:Google.VR.SDK.Base.HeadTransform",
                    "com/google/vr/sdk/base/ImplementationSelector:Google.VR.SDK.Base.ImplementationSelector",
                    "com/google/vr/sdk/base/PermissionUtils:Google.VR.SDK.Base.PermissionUtils",
                    "com/google/vr/sdk/base/ScreenParams:Google.VR.SDK.Base.ScreenParams",
                    "com/google/vr/sdk/base/Viewport:Google.VR.SDK.Base.Viewport",
                };
            }
            return Lookup (package_com_google_vr_sdk_base_mappings, klass);
        }

        private static System.Type lookup_com_google_vr_sdk_base_sensors_internal_package (string klass)
        {
            // Same lazy pattern as the base package, with four entries for the sensor helper
            // types.
            if (package_com_google_vr_sdk_base_sensors_internal_mappings == null) {
                package_com_google_vr_sdk_base_sensors_internal_mappings  = new string[] {
                    "com/google/vr/sdk/base/sensors/internal/GyroscopeBiasEstimator:Google.VR.SDK.Base.Sensors.Internal.GyroscopeBiasEstimator",
                    "com/google/vr/sdk/base/sensors/internal/LowPassFilter:Google.VR.SDK.Base.Sensors.Internal.LowPassFilter",
                    "com/google/vr/sdk/base/sensors/internal/Matrix3x3d:Google.VR.SDK.Base.Sensors.Internal.Matrix3x3d",
                    "com/google/vr/sdk/base/sensors/internal/Vector3d:Google.VR.SDK.Base.Sensors.Internal.Vector3d",
                };
            }
            return Lookup (package_com_google_vr_sdk_base_sensors_internal_mappings, klass);
        }

        private static System.Type lookup_com_google_vr_sdk_base_testing_package (string klass)
        {
            // This table holds a single entry, so any other class name in this package resolves to
            // null.
            if (package_com_google_vr_sdk_base_testing_mappings == null) {
                package_com_google_vr_sdk_base_testing_mappings  = new string[] {
                    "com/google/vr/sdk/base/testing/MathUtil:Google.VR.SDK.Base.Testing.MathUtil",
                };
            }
            return Lookup (package_com_google_vr_sdk_base_testing_mappings, klass);
        }
    }
}
