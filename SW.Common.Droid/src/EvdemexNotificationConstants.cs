/*
 * Exposes the string and int constants of a Java class to managed code as C# constants, and lets
 * managed code create or wrap instances of that class. The static _members object, keyed by the
 * Java class name, backs class_ref, JniPeerMembers and both threshold properties, so all of them
 * resolve to the same Java class. The public constructor makes a new Java object, while the
 * protected one wraps a reference that already exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk
{
	/// <summary>
	/// DoNotGenerateAcw=true binds this type to the existing Java class rather than emitting a new
	/// Java callable wrapper for it.
	/// </summary>
	[Register ("com/evdemex/sdk/EvdemexNotificationConstants", DoNotGenerateAcw=true)]
	public class EvdemexNotificationConstants : Com.Evdemex.Sdk.EvdemexNotificationInternalPayloadConstants
	{
		[Register ("BUTTON_TEXT_KEY")]
		public const string ButtonTextKey = "button_text";

		[Register ("CAMPAIGN_TYPE")]
		public const string CampaignType = "campaign_type";

		[Register ("CONTEXT_ID_KEY")]
		public const string ContextIdKey = "context_id_key";

		[Register ("EVENT_PAYLOAD")]
		public const string EventPayload = "event_payload";

		[Register ("NO_ACTION_ICON")]
		public const int NoActionIcon = 0;

		[Register ("PUSH_ACTION_TYPE_KEY")]
		public const string PushActionTypeKey = "action_type";

		[Register ("PUSH_ACTION_URL_KEY")]
		public const string PushActionUrlKey = "action_url";

		[Register ("PUSH_BUNDLE")]
		public const string PushBundle = "notification";

		[Register ("PUSH_NOTIFICATION_ID")]
		public const string PushNotificationId = "notification_id";

		[Register ("RULES_KEY")]
		public const string RulesKey = "rules";

		[Register ("SILENT_PAYLOAD_KEY")]
		public const string SilentPayloadKey = "_s.SilentPayload";

		[Register ("SOUND_DEFAULT")]
		public const string SoundDefault = "default";

		[Register ("EVDEMEX_CAMPAIGN_KEY")]
		public const string EvdemexCampaignKey = "campaign";

		[Register ("EVDEMEX_PUSH_VERSION")]
		public const int EvdemexPushVersion = 1;

		[Register ("EVDEMEX_SILENT_TRACKING_KEY")]
		public const string EvdemexSilentTrackingKey = "_sp";

		/// <summary>
		/// The new modifier hides the base class's class_ref, so lookups through this type get this
		/// class's JNI handle instead of the base one.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer tells the base whether it takes over the passed
		/// reference.
		/// </summary>
		protected EvdemexNotificationConstants (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexNotificationConstants", typeof (EvdemexNotificationConstants));

		[Register (".ctor", "()V", "")]
		public unsafe EvdemexNotificationConstants () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";
			// A non-zero Handle means a Java object is already attached, so allocating another
			// here would replace it.
			if (Handle != IntPtr.Zero)
				return;
			try {
				// The runtime type is passed, not EvdemexNotificationConstants, so a managed
				// subclass gets its own Java peer class instantiated.
				var __o = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				// TransferLocalRef hands the local reference returned by StartCreateInstance to
				// this object, which then owns it.
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				// The handle is set first, so this instance is already bound to the new object
				// when the ()V constructor is completed.
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}
	}
}
