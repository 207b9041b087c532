/*
 * Wraps existing Java EvdemexABTestDetails objects for C#. Its members only tell the runtime which
 * Java class this type stands for.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {

	/// <summary>
	/// The A/B test variant the user belongs to (EvdemexResourceManager.ABTestDetails).
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexABTestDetails", DoNotGenerateAcw=true)]
	public partial class EvdemexABTestDetails : global::Java.Lang.Object {
		/// <summary>
		/// The same peer-member record serves class_ref, JniPeerMembers and both threshold
		/// properties, so all of them refer to one Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexABTestDetails", typeof (EvdemexABTestDetails));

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
		/// The runtime calls this when it surfaces a Java object of this class. Transfer says
		/// whether the JNI reference becomes this wrapper's to release.
		/// </summary>
		protected EvdemexABTestDetails (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
