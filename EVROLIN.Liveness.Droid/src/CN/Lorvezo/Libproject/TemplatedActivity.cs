/*
 * Makes the Java activity cn/lorvezo/libproject/TemplatedActivity available as a managed subclass
 * of Android.App.Activity. It adds no members of its own, so lifecycle and all other behaviour
 * come from the platform Activity wrapper. DoNotGenerateAcw marks it as an existing Java class, so
 * that class must be present in the app at run time.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CN.Lorvezo.Libproject {

	/// <summary>
	/// The SDK's base activity; LiveActivity extends it.
	/// </summary>
	[global::Android.Runtime.Register ("cn/lorvezo/libproject/TemplatedActivity", DoNotGenerateAcw=true)]
	public partial class TemplatedActivity : global::Android.App.Activity {
		static readonly JniPeerMembers _members = new XAPeerMembers ("cn/lorvezo/libproject/TemplatedActivity", typeof (TemplatedActivity));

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

		protected TemplatedActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
