// Stand-in for the Android host (Mono.Android): Android.Runtime.JNIEnv and its helpers.
// There is no JVM. A null Java reference (handle zero) maps to null and back, as JNI does; anything
// that would need a Java object, class or method throws JavaNotPresentException.
using System;

namespace Android.Runtime
{
	public static class JNIEnv
	{
		static Exception Absent (string member) => new JavaNotPresentException ("JNIEnv." + member);

		public static string GetString (IntPtr value, JniHandleOwnership transfer) => value == IntPtr.Zero ? null : throw Absent ("GetString");
		public static IntPtr NewString (string text) => text == null ? IntPtr.Zero : throw Absent ("NewString");

		public static IntPtr ToLocalJniHandle (IJavaObject value) => value == null || value.Handle == IntPtr.Zero ? IntPtr.Zero : throw Absent ("NewLocalRef");

		public static Array GetArray (IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) => array_ptr == IntPtr.Zero ? null : throw Absent ("GetArray");
		public static T[] GetArray<T> (IntPtr array_ptr) => array_ptr == IntPtr.Zero ? null : throw Absent ("GetArray");
		public static IntPtr NewArray<T> (T[] array) => array == null ? IntPtr.Zero : throw Absent ("NewArray");
		public static void CopyArray<T> (IntPtr src, T[] dest) => throw Absent ("CopyArray");
		public static void CopyArray<T> (T[] src, IntPtr dest) => throw Absent ("CopyArray");

		public static void DeleteLocalRef (IntPtr jobject)
		{
			if (jobject != IntPtr.Zero)
				throw Absent ("DeleteLocalRef");
		}

		public static void DeleteGlobalRef (IntPtr jobject)
		{
			if (jobject != IntPtr.Zero)
				throw Absent ("DeleteGlobalRef");
		}

		public static IntPtr NewGlobalRef (IntPtr jobject) => jobject == IntPtr.Zero ? IntPtr.Zero : throw Absent ("NewGlobalRef");
		public static IntPtr GetObjectClass (IntPtr jobject) => throw Absent ("GetObjectClass");
		public static bool IsInstanceOf (IntPtr obj, IntPtr clazz) => throw Absent ("IsInstanceOf");
		public static string GetClassNameFromInstance (IntPtr jobject) => throw Absent ("GetClassNameFromInstance");
		public static IntPtr GetMethodID (IntPtr kls, string name, string signature) => throw Absent ("GetMethodID(" + name + signature + ")");

		public static IntPtr StartCreateInstance (string jniClassName, string signature, params JValue[] constructorParameters) => throw Absent ("StartCreateInstance(" + jniClassName + ")");
		public static void FinishCreateInstance (IntPtr instance, string signature, params JValue[] constructorParameters) => throw Absent ("FinishCreateInstance");

		public static unsafe IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => throw Absent ("CallObjectMethod");
		public static IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod) => throw Absent ("CallObjectMethod");
		public static unsafe void CallVoidMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => throw Absent ("CallVoidMethod");
		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod) => throw Absent ("CallVoidMethod");
		public static unsafe bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => throw Absent ("CallBooleanMethod");
		public static bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod) => throw Absent ("CallBooleanMethod");

		// The JNI name a bound type declares in its [Register] attribute, e.g. "com/evdemex/sdk/Foo".
		public static string GetJniName (Type type)
		{
			// A type with no [Register] attribute gives null in this stub, while Mono.Android also
			// works out a JNI name for app types that carry no attribute.
			foreach (RegisterAttribute r in type.GetCustomAttributes (typeof (RegisterAttribute), false))
				return r.Name;
			return null;
		}
	}

	public static class JNINativeWrapper
	{
		// The real host wraps the delegate for Java's native entry; with no Java caller it is kept as is.
		public static Delegate CreateDelegate (Delegate dlg) => dlg ?? throw new ArgumentNullException (nameof (dlg));
	}

	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Explicit)]
	public struct JValue
	{
		[System.Runtime.InteropServices.FieldOffset (0)] bool z;
		[System.Runtime.InteropServices.FieldOffset (0)] int i;
		[System.Runtime.InteropServices.FieldOffset (0)] long j;
		[System.Runtime.InteropServices.FieldOffset (0)] float f;
		[System.Runtime.InteropServices.FieldOffset (0)] double d;
		[System.Runtime.InteropServices.FieldOffset (0)] IntPtr l;

		public JValue (bool value) : this () { z = value; }
		public JValue (int value) : this () { i = value; }
		public JValue (long value) : this () { j = value; }
		public JValue (float value) : this () { f = value; }
		public JValue (double value) : this () { d = value; }
		public JValue (IntPtr value) : this () { l = value; }
		public JValue (IJavaObject value) : this () { l = value == null ? IntPtr.Zero : value.Handle; }
	}
}
