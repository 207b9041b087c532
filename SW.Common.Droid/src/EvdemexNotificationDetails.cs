/*
 * Wraps existing Java EvdemexNotificationDetails objects. Its members only map this managed type
 * to its Java class for the Android runtime.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {

	/// <summary>
	/// Details of a push notification being built (EvdemexNotificationBuilder.NotificationDetails).
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexNotificationDetails", DoNotGenerateAcw=true)]
	public partial class EvdemexNotificationDetails : global::Java.Lang.Object {
		/// <summary>
		/// Pairs the JNI class name with this managed type. JniPeerMembers returns this field so
		/// that the inherited member lookups resolve against this Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexNotificationDetails", typeof (EvdemexNotificationDetails));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns this binding's own Java class handle. ThresholdType likewise returns its own
		/// managed type, and the base type checks an instance against them before dispatching a
		/// Java call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected EvdemexNotificationDetails (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
