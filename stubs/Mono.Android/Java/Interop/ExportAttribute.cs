// Stand-in for the Android host (Mono.Android.Export): [Export] names the Java method that a managed
// method is exported as (for example to a WebView's script); without a JVM nothing is exported.
using System;

namespace Java.Interop
{
	[AttributeUsage (AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute ()
		{
		}

		public ExportAttribute (string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}
