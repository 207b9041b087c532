// Stand-in for the Android host (Mono.Android): the Android.Runtime attributes and handle types of the JNI bindings.
using System;

namespace Android.Runtime
{
	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Enum | AttributeTargets.Struct, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name)
		{
			Name = name;
		}

		public RegisterAttribute (string name, string signature, string connector)
			: this (name)
		{
			Signature = signature;
			Connector = connector;
		}

		public RegisterAttribute (string name, string signature, Type connector)
			: this (name, signature, connector?.FullName)
		{
		}

		public string Name { get; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
		public int ApiSince { get; set; }
	}

	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
		DoNotRegister = 16,
	}

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}
}
