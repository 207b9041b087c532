/*
 * Declares an internal SupportedOSPlatformAttribute; its Conditional("NEVER") makes the compiler
 * drop every use unless the symbol NEVER is defined, so platform annotations compile but leave
 * nothing in metadata.
 */
namespace System.Runtime.Versioning {
	[global::System.Diagnostics.Conditional ("NEVER")]
	[global::System.AttributeUsage (
		global::System.AttributeTargets.Assembly |
		global::System.AttributeTargets.Module |
		global::System.AttributeTargets.Class |
		global::System.AttributeTargets.Struct |
		global::System.AttributeTargets.Constructor |
		global::System.AttributeTargets.Method |
		global::System.AttributeTargets.Property |
		global::System.AttributeTargets.Event,
		AllowMultiple = true, Inherited = false)]
	internal sealed class SupportedOSPlatformAttribute : global::System.Attribute {
		public SupportedOSPlatformAttribute (string platformName)
		{
		}
	}
}
