/*
 * Registers empty package and converter arrays with TypeManager, and resolves a Java type name to
 * a managed Type through a string mapping table.
 */
using System;
using Java.Interop;

namespace Java.Interop {

	internal class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new string[]{},
					new System.Converter<string, System.Type>[]{}
			);
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			var managedType = TypeManager.LookupTypeMapping (mappings, javaType);
			// With no mapping for the Java type, null is returned without calling Type.GetType.
			if (managedType == null)
				return null;
			return Type.GetType (managedType);
		}
	}
}
