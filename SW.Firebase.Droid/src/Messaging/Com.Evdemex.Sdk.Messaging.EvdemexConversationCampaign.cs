/*
 * Wraps a Java conversation-campaign object, a subclass of the base campaign that is also
 * Java-serializable, so C# can construct it and call its methods over JNI. The constructor turns a
 * C# collection into a Java Set and passes it to the Java constructor along with three Java
 * objects. For calls from Java into C# overrides, each method has a cached handler getter and an
 * n_ callback. The public methods go the other way: they turn C# collections and strings into
 * temporary Java references, invoke through _members, and free those references in finally blocks.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace Com.Evdemex.Sdk.Messaging
{
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/EvdemexConversationCampaign", DoNotGenerateAcw=true)]
	public partial class EvdemexConversationCampaign : global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign, global::Java.IO.ISerializable {
		/// <summary>
		/// Member table for the conversation subclass; lookups here resolve against this class, not
		/// EvdemexBaseCampaign.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/EvdemexConversationCampaign", typeof (EvdemexConversationCampaign));

		/// <summary>
		/// The jclass handle for this subclass, distinct from the base campaign's handle.
		/// </summary>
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
			// Returns this subclass's class, so dispatch is judged against it rather than against
			// the base campaign.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer says whether this wrapper takes ownership of
		/// it or leaves it with the caller.
		/// </summary>
		protected EvdemexConversationCampaign (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "(Lcom/evdemex/sdk/IEvdemexCampaignManager;Lcom/evdemex/sdk/EvdemexCampaignDisplayer;Lorg/json/JSONObject;Ljava/util/Set;)V", "")]
		public unsafe EvdemexConversationCampaign (global::Com.Evdemex.Sdk.IEvdemexCampaignManager campaignManager, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer campaignDisplayer, global::Org.Json.JSONObject campaignData, global::System.Collections.Generic.ICollection<global::Com.Evdemex.Sdk.EvdemexAssetsQueueItem> assetsQueue) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The JNI constructor signature lists the argument types in order, and the four __args
			// slots must follow that same order.
			const string __id = "(Lcom/evdemex/sdk/IEvdemexCampaignManager;Lcom/evdemex/sdk/EvdemexCampaignDisplayer;Lorg/json/JSONObject;Ljava/util/Set;)V";

			// A non-zero Handle means the Java object already exists and this managed peer is
			// being activated for it, so no second object is created.
			if (Handle != IntPtr.Zero)
				return;

			// Builds a Java Set from the C# collection as a new local reference, and a null
			// collection becomes Java null. The parameter is declared as an ICollection, but the
			// Java constructor receives a Set.
			IntPtr native_assetsQueue = global::Android.Runtime.JavaSet<global::Com.Evdemex.Sdk.EvdemexAssetsQueueItem>.ToLocalJniHandle (assetsQueue);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// Interface-typed arguments are cast to Java.Lang.Object to reach their handles,
				// so the implementing object must derive from Java.Lang.Object. A null argument
				// becomes a zero handle, which Java sees as null.
				__args [0] = new JniArgumentValue (campaignManager == null ? IntPtr.Zero : ((global::Java.Lang.Object) campaignManager).Handle);
				__args [1] = new JniArgumentValue (campaignDisplayer == null ? IntPtr.Zero : ((global::Java.Lang.Object) campaignDisplayer).Handle);
				__args [2] = new JniArgumentValue (campaignData == null ? IntPtr.Zero : ((global::Java.Lang.Object) campaignData).Handle);
				__args [3] = new JniArgumentValue (native_assetsQueue);
				// GetType() lets a C# subclass get its own Java counterpart. SetHandle attaches
				// the new object before FinishCreateInstance runs the Java constructor on it.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Frees the converted set. The four KeepAlive calls then keep the C# arguments
				// reachable until the Java constructor has returned, so no handle is released
				// while Java still reads it.
				JNIEnv.DeleteLocalRef (native_assetsQueue);
				global::System.GC.KeepAlive (campaignManager);
				global::System.GC.KeepAlive (campaignDisplayer);
				global::System.GC.KeepAlive (campaignData);
				global::System.GC.KeepAlive (assetsQueue);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getConversation. It is created on first request by the
		/// handler getter named in the Register attribute below.
		/// </summary>
		static Delegate cb_getConversation;
#pragma warning disable 0169
		static Delegate GetGetConversationHandler ()
		{
			if (cb_getConversation == null)
				cb_getConversation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetConversation);
			return cb_getConversation;
		}

		/// <summary>
		/// Runs when Java calls getConversation on an instance whose C# type overrides
		/// Conversation; the result goes back to Java as a local reference.
		/// </summary>
		static IntPtr n_GetConversation (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Conversation);
		}
#pragma warning restore 0169

		/// <summary>
		/// Each read calls the Java getter, so the value reflects the Java object's current state,
		/// and a null Java result comes back as null.
		/// </summary>
		public virtual unsafe global::Com.Evdemex.Sdk.Conversations.EvdemexConversation Conversation {
			[global::Android.Runtime.Register ("getConversation", "()Lcom/evdemex/sdk/conversations/EvdemexConversation;", "GetGetConversationHandler")]
			get {
				const string __id = "getConversation.()Lcom/evdemex/sdk/conversations/EvdemexConversation;";
				try {
					// InvokeVirtual chooses virtual or nonvirtual dispatch from the runtime type,
					// so an override that calls base reaches the Java getter instead of recursing.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Conversations.EvdemexConversation> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_areAssetsReady_Ljava_util_Set_;
#pragma warning disable 0169
		static Delegate GetAreAssetsReady_Ljava_util_Set_Handler ()
		{
			if (cb_areAssetsReady_Ljava_util_Set_ == null)
				cb_areAssetsReady_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_AreAssetsReady_Ljava_util_Set_);
			return cb_areAssetsReady_Ljava_util_Set_;
		}

		/// <summary>
		/// Java passes a Set of strings, which FromJniHandle with DoNotTransfer wraps without
		/// taking ownership, so the Java caller's reference stays valid.
		/// </summary>
		static bool n_AreAssetsReady_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_assetsOnDisk)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.ICollection<string> assetsOnDisk = global::Android.Runtime.JavaSet<string>.FromJniHandle (native_assetsOnDisk, JniHandleOwnership.DoNotTransfer);
			return __this.AreAssetsReady (assetsOnDisk);
		}
#pragma warning restore 0169

		/// <summary>
		/// Overrides the base campaign method. The C# collection is turned into a Java Set for the
		/// call, and that local reference is freed in finally even if the call throws.
		/// </summary>
		[global::Android.Runtime.Register ("areAssetsReady", "(Ljava/util/Set;)Z", "GetAreAssetsReady_Ljava_util_Set_Handler")]
		public override unsafe bool AreAssetsReady (global::System.Collections.Generic.ICollection<string> assetsOnDisk)
		{
			const string __id = "areAssetsReady.(Ljava/util/Set;)Z";
			IntPtr native_assetsOnDisk = global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (assetsOnDisk);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_assetsOnDisk);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_assetsOnDisk);
				global::System.GC.KeepAlive (assetsOnDisk);
			}
		}

		static Delegate cb_createConversation_Lcom_evdemex_sdk_messaging_EvdemexConversationCampaign_Lorg_json_JSONObject_Lcom_evdemex_sdk_IEvdemexCampaignManager_;
#pragma warning disable 0169
		static Delegate GetCreateConversation_Lcom_evdemex_sdk_messaging_EvdemexConversationCampaign_Lorg_json_JSONObject_Lcom_evdemex_sdk_IEvdemexCampaignManager_Handler ()
		{
			// Built on first use and cached in the static field. The Func parameters are the JNI
			// environment, the Java this, the three arguments, and the returned handle.
			if (cb_createConversation_Lcom_evdemex_sdk_messaging_EvdemexConversationCampaign_Lorg_json_JSONObject_Lcom_evdemex_sdk_IEvdemexCampaignManager_ == null)
				cb_createConversation_Lcom_evdemex_sdk_messaging_EvdemexConversationCampaign_Lorg_json_JSONObject_Lcom_evdemex_sdk_IEvdemexCampaignManager_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateConversation_Lcom_evdemex_sdk_messaging_EvdemexConversationCampaign_Lorg_json_JSONObject_Lcom_evdemex_sdk_IEvdemexCampaignManager_);
			return cb_createConversation_Lcom_evdemex_sdk_messaging_EvdemexConversationCampaign_Lorg_json_JSONObject_Lcom_evdemex_sdk_IEvdemexCampaignManager_;
		}

		/// <summary>
		/// Each Java argument arrives as a raw handle and is wrapped with DoNotTransfer, so the
		/// Java caller keeps ownership. The campaign manager is resolved through its interface
		/// type.
		/// </summary>
		static IntPtr n_CreateConversation_Lcom_evdemex_sdk_messaging_EvdemexConversationCampaign_Lorg_json_JSONObject_Lcom_evdemex_sdk_IEvdemexCampaignManager_ (IntPtr jnienv, IntPtr native__this, IntPtr native_evdemexCampaign, IntPtr native_conversationData, IntPtr native_campaignManager)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign evdemexCampaign = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign> (native_evdemexCampaign, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject conversationData = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_conversationData, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.IEvdemexCampaignManager campaignManager = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexCampaignManager> (native_campaignManager, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CreateConversation (evdemexCampaign, conversationData, campaignManager));
		}
#pragma warning restore 0169

		/// <summary>
		/// Protected and virtual, so a subclass can change how a conversation is built. The
		/// campaign is passed as an explicit argument rather than taken from this.
		/// </summary>
		[global::Android.Runtime.Register ("createConversation", "(Lcom/evdemex/sdk/messaging/EvdemexConversationCampaign;Lorg/json/JSONObject;Lcom/evdemex/sdk/IEvdemexCampaignManager;)Lcom/evdemex/sdk/conversations/EvdemexConversation;", "GetCreateConversation_Lcom_evdemex_sdk_messaging_EvdemexConversationCampaign_Lorg_json_JSONObject_Lcom_evdemex_sdk_IEvdemexCampaignManager_Handler")]
		protected virtual unsafe global::Com.Evdemex.Sdk.Conversations.EvdemexConversation CreateConversation (global::Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign evdemexCampaign, global::Org.Json.JSONObject conversationData, global::Com.Evdemex.Sdk.IEvdemexCampaignManager campaignManager)
		{
			const string __id = "createConversation.(Lcom/evdemex/sdk/messaging/EvdemexConversationCampaign;Lorg/json/JSONObject;Lcom/evdemex/sdk/IEvdemexCampaignManager;)Lcom/evdemex/sdk/conversations/EvdemexConversation;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (evdemexCampaign == null ? IntPtr.Zero : ((global::Java.Lang.Object) evdemexCampaign).Handle);
				__args [1] = new JniArgumentValue (conversationData == null ? IntPtr.Zero : ((global::Java.Lang.Object) conversationData).Handle);
				__args [2] = new JniArgumentValue (campaignManager == null ? IntPtr.Zero : ((global::Java.Lang.Object) campaignManager).Handle);
				// Any of the three arguments may be null and is sent as Java null; the Java method
				// decides how to handle that.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Conversations.EvdemexConversation> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (evdemexCampaign);
				global::System.GC.KeepAlive (conversationData);
				global::System.GC.KeepAlive (campaignManager);
			}
		}

		static Delegate cb_getConversationForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetGetConversationForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_Handler ()
		{
			if (cb_getConversationForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_ == null)
				cb_getConversationForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetConversationForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_);
			return cb_getConversationForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_;
		}

		/// <summary>
		/// Converts each Java argument to its C# form: the string is copied, the two maps are
		/// wrapped as dictionaries without taking ownership, and the Date stays a Java object
		/// wrapper.
		/// </summary>
		static IntPtr n_GetConversationForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e, IntPtr native_payload, IntPtr native_now, IntPtr native_campaignDisplayResult)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string e = JNIEnv.GetString (native_e, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, string> payload = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native_payload, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Date now = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_now, JniHandleOwnership.DoNotTransfer);
			// Display results are keyed by the boxed Java Integer, not int, because the Java map's
			// keys are objects.
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result> campaignDisplayResult = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result>.FromJniHandle (native_campaignDisplayResult, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetConversationForEvent (e, payload, now, campaignDisplayResult));
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("getConversationForEvent", "(Ljava/lang/String;Ljava/util/Map;Ljava/util/Date;Ljava/util/Map;)Lcom/evdemex/sdk/conversations/EvdemexConversation;", "GetGetConversationForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_Handler")]
		public virtual unsafe global::Com.Evdemex.Sdk.Conversations.EvdemexConversation GetConversationForEvent (string e, global::System.Collections.Generic.IDictionary<string, string> payload, global::Java.Util.Date now, global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result> campaignDisplayResult)
		{
			const string __id = "getConversationForEvent.(Ljava/lang/String;Ljava/util/Map;Ljava/util/Date;Ljava/util/Map;)Lcom/evdemex/sdk/conversations/EvdemexConversation;";
			// e, payload and campaignDisplayResult each need a Java object for the call, so each
			// gets a local reference that is deleted in finally. now is already a Java object and
			// goes by its own handle.
			IntPtr native_e = JNIEnv.NewString (e);
			IntPtr native_payload = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (payload);
			IntPtr native_campaignDisplayResult = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result>.ToLocalJniHandle (campaignDisplayResult);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_e);
				__args [1] = new JniArgumentValue (native_payload);
				// A null now becomes Java null.
				__args [2] = new JniArgumentValue (now == null ? IntPtr.Zero : ((global::Java.Lang.Object) now).Handle);
				__args [3] = new JniArgumentValue (native_campaignDisplayResult);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// TransferLocalRef hands the returned reference to the wrapper, and a null Java
				// result comes back as null.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Conversations.EvdemexConversation> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_e);
				JNIEnv.DeleteLocalRef (native_payload);
				JNIEnv.DeleteLocalRef (native_campaignDisplayResult);
				// e needs no KeepAlive, because its Java copy lives in native_e until the finally
				// block deletes it. The other arguments stay reachable until the call returns.
				global::System.GC.KeepAlive (payload);
				global::System.GC.KeepAlive (now);
				global::System.GC.KeepAlive (campaignDisplayResult);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to supportsOrientation, created on first request.
		/// </summary>
		static Delegate cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
#pragma warning disable 0169
		static Delegate GetSupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler ()
		{
			if (cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ == null)
				cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_SupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_);
			return cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
		}

		/// <summary>
		/// The orientation arrives as a handle and is wrapped without ownership before the C#
		/// override decides.
		/// </summary>
		static bool n_SupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_orientation)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation orientation = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation> (native_orientation, JniHandleOwnership.DoNotTransfer);
			return __this.SupportsOrientation (orientation);
		}
#pragma warning restore 0169

		/// <summary>
		/// Overrides the base campaign method. The orientation is passed by its handle and kept
		/// alive until the Java answer returns.
		/// </summary>
		[global::Android.Runtime.Register ("supportsOrientation", "(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Z", "GetSupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler")]
		public override unsafe bool SupportsOrientation (global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation orientation)
		{
			const string __id = "supportsOrientation.(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (orientation == null ? IntPtr.Zero : ((global::Java.Lang.Object) orientation).Handle);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (orientation);
			}
		}

	}
}
#pragma warning restore 1591
