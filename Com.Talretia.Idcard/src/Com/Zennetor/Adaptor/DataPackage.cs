/*
 * Gives managed code a typed handle to Java com/zennetor/Adaptor/DataPackage objects without
 * exposing any of their fields or methods. The class is resolved through the static _members
 * table, which every handle property reads.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zennetor.Adaptor {

	/// <summary>
	/// Receives the package that CipherAdaptor.SentEncode/SentEncodeOnce encode.
	/// </summary>
	[global::Android.Runtime.Register ("com/zennetor/Adaptor/DataPackage", DoNotGenerateAcw=true)]
	public partial class DataPackage : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zennetor/Adaptor/DataPackage", typeof (DataPackage));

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
		/// Only the runtime creates these wrappers, passing the Java reference and whether
		/// ownership of it moves to the wrapper.
		/// </summary>
		protected DataPackage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
