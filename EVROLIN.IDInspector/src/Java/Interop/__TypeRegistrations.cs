/*
 * Registers an empty set of Java package mappings with TypeManager, and Lookup maps a Java type
 * name through a mapping array to a managed Type, returning null when no mapping is found.
 */
namespace Java.Interop {
	internal class __TypeRegistrations {
		public static void RegisterPackages ()
		{
			global::Java.Interop.TypeManager.RegisterPackages (
					new string[0],
					new global::System.Converter<string, global::System.Type>[0]
			);
		}

		static global::System.Type Lookup (string[] mappings, string javaType)
		{
			var managedType = global::Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			if (managedType == null)
				return null;
			return global::System.Type.GetType (managedType);
		}

		public __TypeRegistrations ()
		{
		}
	}
}
