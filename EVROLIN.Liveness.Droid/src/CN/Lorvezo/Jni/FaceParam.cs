/*
 * Presents Java cn/lorvezo/jni/FaceParam objects to managed code as opaque wrappers that carry
 * only JNI plumbing and no bound fields. ThresholdClass and ThresholdType identify the wrapped
 * Java class and the managed type to the base Java.Lang.Object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CN.Lorvezo.Jni {

	/// <summary>
	/// Detector parameters read and written by CwGetParam/CwSetParam (FaceDetTrack, LorvezoSDK).
	/// </summary>
	[global::Android.Runtime.Register ("cn/lorvezo/jni/FaceParam", DoNotGenerateAcw=true)]
	public partial class FaceParam : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("cn/lorvezo/jni/FaceParam", typeof (FaceParam));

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
		/// Wraps an existing Java reference; transfer decides whether the wrapper owns it.
		/// </summary>
		protected FaceParam (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
