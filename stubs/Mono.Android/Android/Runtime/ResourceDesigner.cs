// Stand-in for the Android host (Mono.Android): the link between an app and its generated Resource class.
using System;

namespace Android.Runtime
{
	[AttributeUsage (AttributeTargets.Assembly)]
	public sealed class ResourceDesignerAttribute : Attribute
	{
		public ResourceDesignerAttribute (string fullName)
		{
			FullName = fullName;
		}

		public string FullName { get; }
		public bool IsApplication { get; set; }
	}

	public static class ResourceIdManager
	{
		/// <summary>On a phone this renumbers the ids of library resources after aapt; the host has one
		/// app and takes its Resource ids as they are.</summary>
		public static void UpdateIdValues ()
		{
		}
	}

	public static class Extensions
	{
		/// <summary>A type check, as on a phone; a peer of a Java object not bound here cannot be made.</summary>
		public static TResult JavaCast<TResult> (this IJavaObject instance) where TResult : class, IJavaObject
			=> instance == null ? null : instance as TResult ?? throw new JavaNotPresentException ("a Java cast to " + typeof (TResult).Name);
	}
}
