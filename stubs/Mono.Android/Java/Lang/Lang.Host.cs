// Stand-in for the Android host (Mono.Android): the java.lang members the app calls: boxed integers, strings,
// classes, system time, math and the runtime, computed on this machine as java.lang computes them.
// Reading a Java class's declared fields needs a JVM and throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Java.Lang
{
	public interface ICharSequence : IJavaObject
	{
	}

	public sealed class String : Object, ICharSequence
	{
		readonly string value;

		public String (string value)
		{
			this.value = value;
		}

		public override string ToString () => value;
	}

	public sealed class Void : Object
	{
		Void () { }
	}

	public sealed partial class Integer
	{
		Integer (int value)
		{
			Value = value;
		}

		public int Value { get; }

		public static Integer ValueOf (int i) => new Integer (i);

		public override string ToString () => Value.ToString ();
	}

	public sealed partial class Class
	{
		Class (Type type)
		{
			Type = type;
		}

		internal Type Type { get; }

		public string Name => Type.FullName;

		public static Class FromType (Type type) => new Class (type ?? throw new ArgumentNullException (nameof (type)));

		public Reflect.Field [] GetDeclaredFields () => throw new JavaNotPresentException ("java.lang.Class.getDeclaredFields of " + Name);
	}

	public partial class Object
	{
		public Class Class => Class.FromType (GetType ());
	}

	public static class JavaSystem
	{
		public static long CurrentTimeMillis () => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();
	}

	public static class Math
	{
		public static long Round (double a) => (long) System.Math.Floor (a + 0.5);

		public static double Hypot (double x, double y) => System.Math.Sqrt (x * x + y * y);
	}

	public class Runtime : Object
	{
		static readonly Runtime current = new Runtime ();

		Runtime () { }

		public static Runtime GetRuntime () => current;

		public int AvailableProcessors () => System.Environment.ProcessorCount;
	}
}
