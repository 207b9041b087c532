/*
 * Lets managed code hold Java com/zennetor/Adaptor/VerifyParam instances as typed objects. The
 * wrapper offers only identity and handle plumbing, with no bound fields or methods.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zennetor.Adaptor {

	/// <summary>
	/// Verification parameters decoded by CipherAdaptor.GetVerifyPlainParam.
	/// </summary>
	[global::Android.Runtime.Register ("com/zennetor/Adaptor/VerifyParam", DoNotGenerateAcw=true)]
	public partial class VerifyParam : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zennetor/Adaptor/VerifyParam", typeof (VerifyParam));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			// ThresholdClass and ThresholdType tell the base Java.Lang.Object which Java class and
			// which managed type this wrapper stands for.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected VerifyParam (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
