// Stand-in for the Android host (Mono.Android): the Java collection wrappers of Android.Runtime.
// A null Java reference maps to null and back; a real Java collection cannot be read or made here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Runtime
{
	static class JavaHandles
	{
		internal static T From<T> (IntPtr handle, string what) where T : class => handle == IntPtr.Zero ? null : throw new JavaNotPresentException (what);
		/// <summary>
		/// Any non-null collection throws here, an empty one too, while Mono.Android copies the
		/// items into a new Java collection and returns a local reference to it.
		/// </summary>
		internal static IntPtr To (object items, string what) => items == null ? IntPtr.Zero : throw new JavaNotPresentException (what);
	}

	public class JavaList : Java.Lang.Object
	{
		public static IList FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => JavaHandles.From<IList> (handle, "java.util.List");
		public static IntPtr ToLocalJniHandle (IList items) => JavaHandles.To (items, "java.util.ArrayList");
	}

	public class JavaList<T> : JavaList
	{
		public static new IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => JavaHandles.From<IList<T>> (handle, "java.util.List");
		public static IntPtr ToLocalJniHandle (IList<T> items) => JavaHandles.To (items, "java.util.ArrayList");
	}

	public class JavaDictionary : Java.Lang.Object
	{
		public static IDictionary FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => JavaHandles.From<IDictionary> (handle, "java.util.Map");
		public static IntPtr ToLocalJniHandle (IDictionary dictionary) => JavaHandles.To (dictionary, "java.util.HashMap");
	}

	public class JavaDictionary<K, V> : JavaDictionary
	{
		public static new IDictionary<K, V> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => JavaHandles.From<IDictionary<K, V>> (handle, "java.util.Map");
		public static IntPtr ToLocalJniHandle (IDictionary<K, V> dictionary) => JavaHandles.To (dictionary, "java.util.HashMap");
	}

	public class JavaSet<T> : Java.Lang.Object
	{
		public static ICollection<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => JavaHandles.From<ICollection<T>> (handle, "java.util.Set");
		public static IntPtr ToLocalJniHandle (ICollection<T> items) => JavaHandles.To (items, "java.util.HashSet");
	}

	public class JavaCollection<T> : Java.Lang.Object
	{
		public static ICollection<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => JavaHandles.From<ICollection<T>> (handle, "java.util.Collection");
		public static IntPtr ToLocalJniHandle (ICollection<T> items) => JavaHandles.To (items, "java.util.ArrayList");
	}

	public class JavaArray<T> : Java.Lang.Object
	{
		public static IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => JavaHandles.From<IList<T>> (handle, "a Java array");
		public static IntPtr ToLocalJniHandle (IList<T> value) => JavaHandles.To (value, "a Java array");
	}

	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}
}
