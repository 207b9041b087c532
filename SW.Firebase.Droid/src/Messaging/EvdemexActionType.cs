/*
 * Wraps the constants of a Java enum as sealed C# objects. The members only link this type to its
 * Java enum class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Messaging {

	/// <summary>
	/// What a message button does when tapped (EvdemexButton.ActionType); a Java enum.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/EvdemexActionType", DoNotGenerateAcw=true)]
	public sealed partial class EvdemexActionType : global::Java.Lang.Enum {
		/// <summary>
		/// Built from the Java enum's class name. Each constant that arrives from Java is wrapped
		/// against this one class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/EvdemexActionType", typeof (EvdemexActionType));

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
		/// The class is sealed, so no subclass can call this protected constructor. The runtime
		/// reaches it when it wraps a Java enum constant's handle.
		/// </summary>
		protected EvdemexActionType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
