/*
 * Wraps a Java campaign-state object so C# can read and write its fields and call its methods over
 * JNI. Every member goes through the shared static _members table, which resolves field and method
 * IDs from the name-plus-signature strings in each __id constant. The two constructors create the
 * Java object first and then attach it to this wrapper. The n_ callbacks and their cached handler
 * getters carry calls from Java back into C# overrides of Impressions and ToJSON.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace Com.Evdemex.Sdk.Messaging
{
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/EvdemexCampaignState", DoNotGenerateAcw=true)]
	public partial class EvdemexCampaignState : global::Java.Lang.Object {

		/// <summary>
		/// Reads and writes the Java int field next directly, without going through any Java
		/// getter; the key "next.I" gives the field name and its JNI type code I, meaning int.
		/// </summary>
		[global::Android.Runtime.Register ("next")]
		protected int Next {
			get {
				const string __id = "next.I";
				return _members.InstanceFields.GetInt32Value (__id, this);
			}
			set {
				const string __id = "next.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.Register ("showMessagesAfterDelay")]
		public global::Java.Util.Date ShowMessagesAfterDelay {
			get {
				const string __id = "showMessagesAfterDelay.Ljava/util/Date;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// GetObjectValue yields a local reference, and TransferLocalRef hands it to the
				// wrapper to release; a null Java field comes back as a null Date.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "showMessagesAfterDelay.Ljava/util/Date;";
				// ToLocalJniHandle makes a fresh local reference, or zero for null, which clears
				// the field. The Java field holds its own reference once set, so the local one is
				// deleted in finally even if SetValue throws.
				IntPtr value_local = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (value_local));
				} finally {
					JNIEnv.DeleteLocalRef (value_local);
				}
			}
		}

		/// <summary>
		/// One table per Java class, shared by all instances. Its lookups are keyed by the __id
		/// strings, so a misspelt name or signature only fails when that member is first used.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/EvdemexCampaignState", typeof (EvdemexCampaignState));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>The peer members associated with this instance.</summary>
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected EvdemexCampaignState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe EvdemexCampaignState () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A Handle that is already set means Java created the object and this managed peer is
			// being activated, so a second Java object must not be created.
			if (Handle != IntPtr.Zero)
				return;

			JniObjectReference o;
		  	// Passing GetType() lets a C# subclass get its own Java counterpart. SetHandle must
		  	// run before FinishCreateInstance, which runs the Java constructor on the object the
		  	// wrapper now holds.
		  	o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[global::Android.Runtime.Register (".ctor", "(Lorg/json/JSONObject;)V", "")]
		public unsafe EvdemexCampaignState (global::Org.Json.JSONObject state) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (state == null ? IntPtr.Zero : ((global::Java.Lang.Object) state).Handle);
				JniObjectReference o;
		  		o = _members.InstanceMethods.StartCreateInstance ("(Lorg/json/JSONObject;)V", GetType (), __args);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lorg/json/JSONObject;)V", this, __args);
			} finally {
				// Keeps state reachable until the Java constructor returns, so its handle cannot
				// be finalized in the middle of the call.
				global::System.GC.KeepAlive (state);
			}
		}

		static Delegate cb_getImpressions;
#pragma warning disable 0169
		static Delegate GetGetImpressionsHandler ()
		{
			if (cb_getImpressions == null)
				cb_getImpressions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetImpressions);
			return cb_getImpressions;
		}

		/// <summary>
		/// Runs when Java calls getImpressions on an object whose C# type overrides Impressions;
		/// DoNotTransfer leaves the incoming reference with the Java caller.
		/// </summary>
		static int n_GetImpressions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Impressions;
		}
#pragma warning restore 0169

		public virtual unsafe int Impressions {
			[global::Android.Runtime.Register ("getImpressions", "()I", "GetGetImpressionsHandler")]
			get {
				const string __id = "getImpressions.()I";
				try {
					// InvokeVirtual picks virtual or nonvirtual dispatch from the instance's
					// runtime type. This lets a C# override that calls base reach the Java method
					// instead of recursing into itself.
					return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				} finally {
				}
			}
		}

		static Delegate cb_toJSON;
#pragma warning disable 0169
		static Delegate GetToJSONHandler ()
		{
			if (cb_toJSON == null)
				cb_toJSON = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_ToJSON);
			return cb_toJSON;
		}

		static IntPtr n_ToJSON (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ToJSON ());
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("toJSON", "()Lorg/json/JSONObject;", "GetToJSONHandler")]
		public virtual unsafe global::Org.Json.JSONObject ToJSON ()
		{
			const string __id = "toJSON.()Lorg/json/JSONObject;";
			try {
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}
	}
}
#pragma warning restore 1591
