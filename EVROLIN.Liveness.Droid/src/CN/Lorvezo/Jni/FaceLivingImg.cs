/*
 * Binds the Java class cn/lorvezo/jni/FaceLivingImg to a managed type so that its instances cross
 * the JNI boundary as typed objects, with no members bound. The static _members table supplies the
 * class handle for class_ref and ThresholdClass.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CN.Lorvezo.Jni {

	/// <summary>
	/// An image captured during the liveness check, as FaceDetTrack.CwGetLivingImage returns them.
	/// </summary>
	[global::Android.Runtime.Register ("cn/lorvezo/jni/FaceLivingImg", DoNotGenerateAcw=true)]
	public partial class FaceLivingImg : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("cn/lorvezo/jni/FaceLivingImg", typeof (FaceLivingImg));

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
		/// Protected, so instances arise only when the runtime wraps a Java object.
		/// </summary>
		protected FaceLivingImg (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
