// Stand-in for the Android host (Mono.Android / Java.Interop): the JNI value types the bindings pass around.
// They only hold values; no JVM is behind them.
using System;
using System.Runtime.InteropServices;

namespace Java.Interop
{
	public enum JniObjectReferenceType
	{
		Invalid = 0,
		Local = 1,
		Global = 2,
		WeakGlobal = 3,
	}

	public struct JniObjectReference
	{
		public JniObjectReference (IntPtr handle, JniObjectReferenceType type = JniObjectReferenceType.Invalid)
		{
			Handle = handle;
			Type = handle == IntPtr.Zero ? JniObjectReferenceType.Invalid : type;
		}

		public IntPtr Handle { get; }
		public JniObjectReferenceType Type { get; }
		public bool IsValid => Handle != IntPtr.Zero;
	}

	[StructLayout (LayoutKind.Explicit)]
	public struct JniArgumentValue
	{
		[FieldOffset (0)] bool z;
		[FieldOffset (0)] sbyte b;
		[FieldOffset (0)] char c;
		[FieldOffset (0)] short s;
		[FieldOffset (0)] int i;
		[FieldOffset (0)] long j;
		[FieldOffset (0)] float f;
		[FieldOffset (0)] double d;
		[FieldOffset (0)] IntPtr l;

		public JniArgumentValue (bool value) : this () { z = value; }
		public JniArgumentValue (sbyte value) : this () { b = value; }
		public JniArgumentValue (char value) : this () { c = value; }
		public JniArgumentValue (short value) : this () { s = value; }
		public JniArgumentValue (int value) : this () { i = value; }
		public JniArgumentValue (long value) : this () { j = value; }
		public JniArgumentValue (float value) : this () { f = value; }
		public JniArgumentValue (double value) : this () { d = value; }
		public JniArgumentValue (IntPtr value) : this () { l = value; }
		public JniArgumentValue (JniObjectReference value) : this () { l = value.Handle; }
		public JniArgumentValue (IJavaPeerable value) : this () { l = value == null ? IntPtr.Zero : value.PeerReference.Handle; }
	}
}
