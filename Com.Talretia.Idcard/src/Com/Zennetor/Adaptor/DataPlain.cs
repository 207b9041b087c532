/*
 * Represents Java com/zennetor/Adaptor/DataPlain objects as opaque managed wrappers, binding
 * nothing beyond the JNI plumbing. The mixed-case Adaptor in the JNI name must match the Java
 * package exactly, because JNI class lookup is case-sensitive.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zennetor.Adaptor {

	/// <summary>
	/// Receives the plain data that CipherAdaptor.ReceiveDecode/ReceiveDecodeOnce decode.
	/// </summary>
	[global::Android.Runtime.Register ("com/zennetor/Adaptor/DataPlain", DoNotGenerateAcw=true)]
	public partial class DataPlain : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zennetor/Adaptor/DataPlain", typeof (DataPlain));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Protected, so managed code cannot create one directly; a wrapper appears only when Java
		/// passes an instance across.
		/// </summary>
		protected DataPlain (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
