// Stand-in for the Android host (Mono.Android): java.lang.reflect.Field. Reading a Java class's fields
// needs a JVM (see Class.GetDeclaredFields), so none is ever made here.
using System;
using Android.Runtime;

namespace Java.Lang.Reflect
{
	public sealed class Field : Java.Lang.Object
	{
		Field () { }

		public Class Type => null;
		public bool Accessible { get; set; }
		public Java.Lang.Object Get (Java.Lang.Object @object) => null;
	}
}
