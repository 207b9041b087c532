// Stand-in for the Android host (Java.Interop): the member lookup of a bound Java class.
// There is no JVM: the names are kept, and every invocation, field access or class lookup throws
// Android.Runtime.JavaNotPresentException.
using System;
using Android.Runtime;

namespace Java.Interop
{
	public class JniPeerMembers
	{
		public JniPeerMembers (string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			InstanceMethods = new JniInstanceMethods (this);
			StaticMethods = new JniStaticMethods (this);
			InstanceFields = new JniInstanceFields (this);
			StaticFields = new JniStaticFields (this);
		}

		public string JniPeerTypeName { get; }
		public Type ManagedPeerType { get; }
		public JniInstanceMethods InstanceMethods { get; }
		public JniStaticMethods StaticMethods { get; }
		public JniInstanceFields InstanceFields { get; }
		public JniStaticFields StaticFields { get; }

		public JniType JniPeerType => throw Absent ("class");

		/// <summary>
		/// Every member of this stub throws the exception built here, where Java.Interop would call
		/// through JNI. Its message is the JNI type name, a dot and then the encoded member name,
		/// or "&lt;init&gt;" plus the signature for constructors.
		/// </summary>
		internal Exception Absent (string member) => new JavaNotPresentException (JniPeerTypeName + "." + member);

		public sealed unsafe class JniInstanceMethods
		{
			readonly JniPeerMembers m;
			internal JniInstanceMethods (JniPeerMembers members) { m = members; }

			public JniObjectReference StartCreateInstance (string constructorSignature, Type declaringType, JniArgumentValue* parameters) => throw m.Absent ("<init>" + constructorSignature);
			public void FinishCreateInstance (string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) => throw m.Absent ("<init>" + constructorSignature);

			public void InvokeVirtualVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw m.Absent (encodedMember);
			public bool InvokeVirtualBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw m.Absent (encodedMember);
			public int InvokeVirtualInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw m.Absent (encodedMember);
			public long InvokeVirtualInt64Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw m.Absent (encodedMember);
			public float InvokeVirtualSingleMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw m.Absent (encodedMember);
			public JniObjectReference InvokeVirtualObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw m.Absent (encodedMember);

			public void InvokeAbstractVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw m.Absent (encodedMember);
			public bool InvokeAbstractBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw m.Absent (encodedMember);
			public int InvokeAbstractInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw m.Absent (encodedMember);
			public JniObjectReference InvokeAbstractObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw m.Absent (encodedMember);

			public JniObjectReference InvokeNonvirtualObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw m.Absent (encodedMember);
		}

		public sealed unsafe class JniStaticMethods
		{
			readonly JniPeerMembers m;
			internal JniStaticMethods (JniPeerMembers members) { m = members; }

			public void InvokeVoidMethod (string encodedMember, JniArgumentValue* parameters) => throw m.Absent (encodedMember);
			public bool InvokeBooleanMethod (string encodedMember, JniArgumentValue* parameters) => throw m.Absent (encodedMember);
			public int InvokeInt32Method (string encodedMember, JniArgumentValue* parameters) => throw m.Absent (encodedMember);
			public JniObjectReference InvokeObjectMethod (string encodedMember, JniArgumentValue* parameters) => throw m.Absent (encodedMember);
		}

		public sealed class JniInstanceFields
		{
			readonly JniPeerMembers m;
			internal JniInstanceFields (JniPeerMembers members) { m = members; }

			public bool GetBooleanValue (string encodedMember, IJavaPeerable self) => throw m.Absent (encodedMember);
			public int GetInt32Value (string encodedMember, IJavaPeerable self) => throw m.Absent (encodedMember);
			public long GetInt64Value (string encodedMember, IJavaPeerable self) => throw m.Absent (encodedMember);
			public float GetSingleValue (string encodedMember, IJavaPeerable self) => throw m.Absent (encodedMember);
			public JniObjectReference GetObjectValue (string encodedMember, IJavaPeerable self) => throw m.Absent (encodedMember);

			public void SetValue (string encodedMember, IJavaPeerable self, bool value) => throw m.Absent (encodedMember);
			public void SetValue (string encodedMember, IJavaPeerable self, int value) => throw m.Absent (encodedMember);
			public void SetValue (string encodedMember, IJavaPeerable self, long value) => throw m.Absent (encodedMember);
			public void SetValue (string encodedMember, IJavaPeerable self, float value) => throw m.Absent (encodedMember);
			public void SetValue (string encodedMember, IJavaPeerable self, JniObjectReference value) => throw m.Absent (encodedMember);
		}

		public sealed class JniStaticFields
		{
			readonly JniPeerMembers m;
			internal JniStaticFields (JniPeerMembers members) { m = members; }

			public bool GetBooleanValue (string encodedMember) => throw m.Absent (encodedMember);
			public int GetInt32Value (string encodedMember) => throw m.Absent (encodedMember);
			public long GetInt64Value (string encodedMember) => throw m.Absent (encodedMember);
			public JniObjectReference GetObjectValue (string encodedMember) => throw m.Absent (encodedMember);

			public void SetValue (string encodedMember, bool value) => throw m.Absent (encodedMember);
			public void SetValue (string encodedMember, int value) => throw m.Absent (encodedMember);
			public void SetValue (string encodedMember, long value) => throw m.Absent (encodedMember);
			public void SetValue (string encodedMember, JniObjectReference value) => throw m.Absent (encodedMember);
		}
	}

	// A loaded Java class; never made here, as no class can be loaded without a JVM.
	public sealed class JniType
	{
		JniType ()
		{
		}

		public JniObjectReference PeerReference { get; }
	}
}

namespace Android.Runtime
{
	public class XAPeerMembers : Java.Interop.JniPeerMembers
	{
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType)
			: base (jniPeerTypeName, managedPeerType)
		{
		}
	}
}
