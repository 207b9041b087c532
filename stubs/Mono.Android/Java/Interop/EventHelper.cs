// Stand-in for the Android host (Java.Interop): keeps one listener implementor per event and
// sets/clears it on the Java side as C# handlers are added and removed.
using System;

namespace Java.Interop
{
	public static class EventHelper
	{
		public static void AddEventHandler<TInterface, TImplementor> (ref WeakReference implementor, Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
			where TImplementor : Java.Lang.Object, TInterface
		{
			if (!(implementor?.Target is TImplementor impl)) {
				impl = creator ();
				implementor = new WeakReference (impl, true);
				setListener (impl);
			}
			add (impl);
		}

		public static void RemoveEventHandler<TInterface, TImplementor> (ref WeakReference implementor, Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
			where TImplementor : Java.Lang.Object, TInterface
		{
			if (!(implementor?.Target is TImplementor impl))
				return;
			remove (impl);
			if (empty (impl)) {
				unsetListener (impl);
				impl.Dispose ();
				implementor = null;
			}
		}
	}

	// Maps Java type names to managed ones for a binding assembly. A mapping reads "java/type:Managed.Type".
	public static class TypeManager
	{
		static readonly System.Collections.Generic.List<Converter<string, Type>> lookups = new System.Collections.Generic.List<Converter<string, Type>> ();

		public static void RegisterPackages (string[] packages, Converter<string, Type>[] lookups)
		{
			lock (TypeManager.lookups)
				TypeManager.lookups.AddRange (lookups);
		}

		public static string LookupTypeMapping (string[] mappings, string javaType)
		{
			foreach (var m in mappings)
				if (m.Length > javaType.Length && m [javaType.Length] == ':' && m.StartsWith (javaType, StringComparison.Ordinal))
					return m.Substring (javaType.Length + 1);
			return null;
		}
	}

	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false)]
	public sealed class JavaTypeParametersAttribute : Attribute
	{
		public JavaTypeParametersAttribute (string[] typeParameters)
		{
			TypeParameters = typeParameters;
		}

		public string[] TypeParameters { get; }
	}
}
