/*
 * Wraps existing Java EvdemexNotificationInternalPayloadConstants objects so C# can hold them. The
 * members only link this type to its Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {

	/// <summary>
	/// The SDK's internal push payload keys; EvdemexNotificationConstants extends it.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexNotificationInternalPayloadConstants", DoNotGenerateAcw=true)]
	public partial class EvdemexNotificationInternalPayloadConstants : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexNotificationInternalPayloadConstants", typeof (EvdemexNotificationInternalPayloadConstants));

		/// <summary>
		/// The new modifier hides the class_ref inherited from Java.Lang.Object. Code in this type
		/// therefore gets this Java class's handle, not the one for java.lang.Object.
		/// </summary>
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
		/// Called with a JNI handle that already exists, where transfer says who owns that
		/// reference afterwards. It never creates a Java object itself.
		/// </summary>
		protected EvdemexNotificationInternalPayloadConstants (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
