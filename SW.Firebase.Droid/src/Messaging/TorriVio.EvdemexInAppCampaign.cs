/*
 * Exposes a Java in-app campaign class to C# as a managed peer that derives from the base campaign
 * binding. Each Java method is bound in two halves. The first is a C# member that packs its
 * arguments into JNI values and calls the Java method through the shared _members cache. The
 * second is a static n_ callback, reached through a lazily built delegate, that Java calls when a
 * managed subclass overrides that member. Outbound calls turn C# strings and collections into
 * local JNI references that are deleted after the call, and keep argument wrappers alive until the
 * call returns. Returned references pass their ownership to the new managed wrapper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Messaging
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexInAppCampaign']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/EvdemexInAppCampaign", DoNotGenerateAcw=true)]
	public class EvdemexInAppCampaign : global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign {

		/// <summary>
		/// JNI member cache for com/evdemex/sdk/messaging/EvdemexInAppCampaign. Every call in this
		/// class looks up its Java method by a "name.signature" key such as
		/// "getMessages.()Ljava/util/List;". The key must match the Java declaration exactly, or
		/// the lookup fails at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/EvdemexInAppCampaign", typeof (EvdemexInAppCampaign));

		/// <summary>
		/// Hides the base class_ref so code in this class gets the handle of EvdemexInAppCampaign's
		/// Java class, not of the base campaign class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				// The handle belongs to the cached JniType, so callers use it but never delete it.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this class's own cache makes base-class code that asks for JniPeerMembers
		/// resolve members against this Java class. The attributes only hide the property from the
		/// debugger and IntelliSense.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// ThresholdClass and ThresholdType name the Java class and managed type that own these
			// bindings. The runtime compares an object's actual type with them to decide whether a
			// call may go through the virtual Java method or must target this class's
			// implementation directly.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// The managed counterpart of ThresholdClass, read from the same member cache.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime when it wraps a Java object that already exists, such as one
		/// returned from a Java call. transfer says whether the new wrapper takes over the passed
		/// reference. No Java constructor runs here.
		/// </summary>
		protected EvdemexInAppCampaign (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexInAppCampaign']/constructor[@name='EvdemexInAppCampaign' and count(parameter)=4 and parameter[1][@type='com.evdemex.sdk.IEvdemexCampaignManager'] and parameter[2][@type='com.evdemex.sdk.EvdemexCampaignDisplayer'] and parameter[3][@type='org.json.JSONObject'] and parameter[4][@type='java.util.Set&lt;com.evdemex.sdk.EvdemexAssetsQueueItem&gt;']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/evdemex/sdk/IEvdemexCampaignManager;Lcom/evdemex/sdk/EvdemexCampaignDisplayer;Lorg/json/JSONObject;Ljava/util/Set;)V", "")]
		public unsafe EvdemexInAppCampaign (global::Com.Evdemex.Sdk.IEvdemexCampaignManager campaignManager, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer campaignDisplayer, global::Org.Json.JSONObject campaignData, global::System.Collections.Generic.ICollection<global::Com.Evdemex.Sdk.EvdemexAssetsQueueItem> assetsQueue) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object already exists, as when Java itself created
			// an instance of a managed subclass and the runtime is activating its C# side.
			// Creating a second Java object here would leave the first one without a peer.
			if (Handle != IntPtr.Zero)
				return;

			// The set is converted before the try and passed as this local reference, while the
			// other three arguments reuse their wrappers' existing handles. A null argument
			// becomes a JNI null (IntPtr.Zero).
			IntPtr native_assetsQueue = global::Android.Runtime.JavaSet<global::Com.Evdemex.Sdk.EvdemexAssetsQueueItem>.ToLocalJniHandle (assetsQueue);
			try {
				// Four slots, one per parameter in the constructor signature and in the same
				// order. They live on the stack, so the call makes no managed allocation for its
				// arguments.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// The cast to Java.Lang.Object reaches the Handle of an interface-typed argument.
				// An implementation that is not a Java.Lang.Object makes the cast throw
				// InvalidCastException.
				__args [0] = new JniArgumentValue ((campaignManager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) campaignManager).Handle);
				__args [1] = new JniArgumentValue ((campaignDisplayer == null) ? IntPtr.Zero : ((global::Java.Lang.Object) campaignDisplayer).Handle);
				__args [2] = new JniArgumentValue ((campaignData == null) ? IntPtr.Zero : ((global::Java.Lang.Object) campaignData).Handle);
				__args [3] = new JniArgumentValue (native_assetsQueue);
				// Start allocates the Java object and Finish runs its constructor. SetHandle must
				// come between them so the peer owns the new local reference and is registered
				// before any Java code runs. Passing this.GetType() lets a managed subclass get
				// its own Java type instead of a plain EvdemexInAppCampaign.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/evdemex/sdk/IEvdemexCampaignManager;Lcom/evdemex/sdk/EvdemexCampaignDisplayer;Lorg/json/JSONObject;Ljava/util/Set;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/evdemex/sdk/IEvdemexCampaignManager;Lcom/evdemex/sdk/EvdemexCampaignDisplayer;Lorg/json/JSONObject;Ljava/util/Set;)V", this, __args);
			} finally {
				// Deleted in finally so the local reference is freed even if the Java constructor
				// throws. Local references are limited per JNI frame.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_assetsQueue);
				// These KeepAlive calls stop the GC from finalizing the argument wrappers until
				// the Java constructor has returned. Finalizing them could release the Java
				// objects whose raw handles are still in __args.
				GC.KeepAlive (campaignManager);
				GC.KeepAlive (campaignDisplayer);
				GC.KeepAlive (campaignData);
				GC.KeepAlive (assetsQueue);
			}
		}

#pragma warning disable 0168, 0219
		/// <summary>
		/// Cached delegate for the getMessages callback, created on first request and reused
		/// afterwards.
		/// </summary>
		static Delegate cb_getMessages;
		/// <summary>
		/// Named by the third Register argument on the Messages getter. The runtime calls it when
		/// it registers a managed subclass that overrides Messages, and binds the returned delegate
		/// as the Java method's native implementation.
		/// </summary>
		static Delegate GetGetMessagesHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_GetMessages so that a managed exception is
			// handled at the JNI boundary instead of unwinding through Java frames. The cast
			// type's name lists the JNI parameters and the return: P for the env and this pointers
			// and L for an object reference. PP_L therefore takes only env and this and returns a
			// reference.
			if (cb_getMessages == null)
				cb_getMessages = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMessages);
			return cb_getMessages;
		}

		/// <summary>
		/// Entry point from Java. It finds or creates the managed peer for native__this without
		/// taking ownership, since the JNI frame owns that reference. It then runs the C# Messages
		/// getter, which may be a subclass override.
		/// </summary>
		static IntPtr n_GetMessages (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The list is turned into a new local reference, which Java receives as the method's
			// return value and frees with its frame.
			return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage>.ToLocalJniHandle (__this.Messages);
		}
#pragma warning restore 0168, 0219


		/// <summary>
		/// Each read calls Java's getMessages and wraps the returned java.util.List in a new
		/// JavaList. Edits through that wrapper act on the Java list.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> Messages {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexInAppCampaign']/method[@name='getMessages' and count(parameter)=0]"
			[Register ("getMessages", "()Ljava/util/List;", "GetGetMessagesHandler")]
			get {
				const string __id = "getMessages.()Ljava/util/List;";
				try {
					// When this object's type is this class, the call goes through Java's virtual
					// dispatch. When it is a managed subclass, this class's Java implementation is
					// called non-virtually, so an override that calls base does not loop back into
					// itself through n_GetMessages. null stands for the empty argument list.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef hands the returned local reference to the JavaList, which
					// then owns and releases it.
					return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

#pragma warning disable 0168, 0219
		/// <summary>
		/// Callback delegate for addMessage. PPL_V means env, this and one object reference in, and
		/// no return value.
		/// </summary>
		static Delegate cb_addMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_;
		static Delegate GetAddMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_Handler ()
		{
			if (cb_addMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_ == null)
				cb_addMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_);
			return cb_addMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_;
		}

		static void n_AddMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_ (IntPtr jnienv, IntPtr native__this, IntPtr native_message)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The message is wrapped without ownership. If Java passes null, GetObject yields null
			// and the override receives null.
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage message = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (native_message, JniHandleOwnership.DoNotTransfer);
			// Calls the protected virtual method, so a subclass override runs here.
			__this.AddMessage (message);
		}
#pragma warning restore 0168, 0219


		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexInAppCampaign']/method[@name='addMessage' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexMessage']]"
		[Register ("addMessage", "(Lcom/evdemex/sdk/messaging/EvdemexMessage;)V", "GetAddMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_Handler")]
		protected virtual unsafe void AddMessage (global::Com.Evdemex.Sdk.Messaging.EvdemexMessage message)
		{
			// The key joins the Java name to its JNI signature: one argument of the message class
			// and a void (V) return.
			const string __id = "addMessage.(Lcom/evdemex/sdk/messaging/EvdemexMessage;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Passes the wrapper's existing handle, so nothing is created or deleted for this
				// argument. A null message is sent as a JNI null.
				__args [0] = new JniArgumentValue ((message == null) ? IntPtr.Zero : ((global::Java.Lang.Object) message).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Holds the message wrapper alive until after the Java call, because only its raw
				// handle went into __args.
				GC.KeepAlive (message);
			}
		}

#pragma warning disable 0168, 0219
		/// <summary>
		/// PPL_Z means env, this and one reference in, and a JNI boolean out.
		/// </summary>
		static Delegate cb_areAssetsReady_Ljava_util_Set_;
		static Delegate GetAreAssetsReady_Ljava_util_Set_Handler ()
		{
			if (cb_areAssetsReady_Ljava_util_Set_ == null)
				cb_areAssetsReady_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_AreAssetsReady_Ljava_util_Set_);
			return cb_areAssetsReady_Ljava_util_Set_;
		}

		/// <summary>
		/// Called from Java on an instance of a managed subclass. The set of strings is wrapped as
		/// a JavaSet with DoNotTransfer, because the caller's frame owns that reference.
		/// </summary>
		static bool n_AreAssetsReady_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_assetsOnDisk)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.ICollection<string> assetsOnDisk = global::Android.Runtime.JavaSet<string>.FromJniHandle (native_assetsOnDisk, JniHandleOwnership.DoNotTransfer);
			return __this.AreAssetsReady (assetsOnDisk);
		}
#pragma warning restore 0168, 0219


		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexInAppCampaign']/method[@name='areAssetsReady' and count(parameter)=1 and parameter[1][@type='java.util.Set&lt;java.lang.String&gt;']]"
		[Register ("areAssetsReady", "(Ljava/util/Set;)Z", "GetAreAssetsReady_Ljava_util_Set_Handler")]
		public override unsafe bool AreAssetsReady (global::System.Collections.Generic.ICollection<string> assetsOnDisk)
		{
			const string __id = "areAssetsReady.(Ljava/util/Set;)Z";
			// Converted to a java.util.Set local reference before the call. The finally deletes it
			// whether the call returns or throws.
			IntPtr native_assetsOnDisk = global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (assetsOnDisk);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_assetsOnDisk);
				// Returns Java's boolean directly. Because this overrides the base binding,
				// callers holding the base campaign type also reach areAssetsReady on this Java
				// class.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_assetsOnDisk);
				GC.KeepAlive (assetsOnDisk);
			}
		}

#pragma warning disable 0168, 0219
		/// <summary>
		/// PPLLL_L means env, this and three references in, and one reference out.
		/// </summary>
		static Delegate cb_createMessage_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_Lorg_json_JSONObject_Ljava_io_File_;
		static Delegate GetCreateMessage_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_Lorg_json_JSONObject_Ljava_io_File_Handler ()
		{
			if (cb_createMessage_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_Lorg_json_JSONObject_Ljava_io_File_ == null)
				cb_createMessage_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_Lorg_json_JSONObject_Ljava_io_File_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_L) n_CreateMessage_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_Lorg_json_JSONObject_Ljava_io_File_);
			return cb_createMessage_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_Lorg_json_JSONObject_Ljava_io_File_;
		}

		/// <summary>
		/// Each of the three arguments is wrapped without ownership, and a Java null arrives as a
		/// C# null. The result goes back through JNIEnv.ToLocalJniHandle as a new local reference
		/// for Java to return.
		/// </summary>
		static IntPtr n_CreateMessage_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_Lorg_json_JSONObject_Ljava_io_File_ (IntPtr jnienv, IntPtr native__this, IntPtr native_evdemexCampaign, IntPtr native_messageData, IntPtr native_cacheDir)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// This campaign argument is separate from the receiver __this. Each is resolved from
			// its own reference.
			global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign evdemexCampaign = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign> (native_evdemexCampaign, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject messageData = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_messageData, JniHandleOwnership.DoNotTransfer);
			global::Java.IO.File cacheDir = global::Java.Lang.Object.GetObject<global::Java.IO.File> (native_cacheDir, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __ret = __this.CreateMessage (evdemexCampaign, messageData, cacheDir);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0168, 0219


		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexInAppCampaign']/method[@name='createMessage' and count(parameter)=3 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexInAppCampaign'] and parameter[2][@type='org.json.JSONObject'] and parameter[3][@type='java.io.File']]"
		[Register ("createMessage", "(Lcom/evdemex/sdk/messaging/EvdemexInAppCampaign;Lorg/json/JSONObject;Ljava/io/File;)Lcom/evdemex/sdk/messaging/EvdemexMessage;", "GetCreateMessage_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_Lorg_json_JSONObject_Ljava_io_File_Handler")]
		protected virtual unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexMessage CreateMessage (global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign evdemexCampaign, global::Org.Json.JSONObject messageData, global::Java.IO.File cacheDir)
		{
			// Signature order is campaign, JSON data, then File, returning a message. The three
			// __args slots below follow that order.
			const string __id = "createMessage.(Lcom/evdemex/sdk/messaging/EvdemexInAppCampaign;Lorg/json/JSONObject;Ljava/io/File;)Lcom/evdemex/sdk/messaging/EvdemexMessage;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// Each argument passes its wrapper's existing handle, so no local reference is
				// created. That is why the finally needs only KeepAlive calls and no
				// DeleteLocalRef.
				__args [0] = new JniArgumentValue ((evdemexCampaign == null) ? IntPtr.Zero : ((global::Java.Lang.Object) evdemexCampaign).Handle);
				__args [1] = new JniArgumentValue ((messageData == null) ? IntPtr.Zero : ((global::Java.Lang.Object) messageData).Handle);
				__args [2] = new JniArgumentValue ((cacheDir == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cacheDir).Handle);
				// Dispatches the same way as the Messages getter, so a base call from a subclass
				// override reaches Java's createMessage without looping.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned EvdemexMessage reference is handed to its wrapper with
				// TransferLocalRef, so it is not released twice.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (evdemexCampaign);
				GC.KeepAlive (messageData);
				GC.KeepAlive (cacheDir);
			}
		}

#pragma warning disable 0168, 0219
		/// <summary>
		/// PPLLLL_L means env, this and four references in, and one reference out.
		/// </summary>
		static Delegate cb_getMessageForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_;
		static Delegate GetGetMessageForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_Handler ()
		{
			if (cb_getMessageForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_ == null)
				cb_getMessageForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_L) n_GetMessageForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_);
			return cb_getMessageForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_;
		}

		/// <summary>
		/// Each argument is converted with its own helper. The string is read into a C# string, the
		/// two maps are wrapped as JavaDictionary objects, and the Date stays a Java peer.
		/// </summary>
		static IntPtr n_GetMessageForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e, IntPtr native_payload, IntPtr native_now, IntPtr native_campaignDisplayResult)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string e = global::Android.Runtime.JNIEnv.GetString (native_e, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, string> payload = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native_payload, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Date now = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_now, JniHandleOwnership.DoNotTransfer);
			// Keys are Java Integer objects rather than C# ints, so code that reads this map uses
			// Java.Lang.Integer keys.
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result> campaignDisplayResult = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result>.FromJniHandle (native_campaignDisplayResult, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __ret = __this.GetMessageForEvent (e, payload, now, campaignDisplayResult);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0168, 0219


		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexInAppCampaign']/method[@name='getMessageForEvent' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;'] and parameter[3][@type='java.util.Date'] and parameter[4][@type='java.util.Map&lt;java.lang.Integer, com.evdemex.sdk.EvdemexCampaignDisplayer.Result&gt;']]"
		[Register ("getMessageForEvent", "(Ljava/lang/String;Ljava/util/Map;Ljava/util/Date;Ljava/util/Map;)Lcom/evdemex/sdk/messaging/EvdemexMessage;", "GetGetMessageForEvent_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_Handler")]
		public virtual unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexMessage GetMessageForEvent (string e, global::System.Collections.Generic.IDictionary<string, string> payload, global::Java.Util.Date now, global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result> campaignDisplayResult)
		{
			// Three of the four arguments need new local references: the string and both maps. The
			// Date passes its existing handle. For a call with an event string, a two-entry
			// payload and an empty result map, three local references are created here, and the
			// finally deletes all three.
			const string __id = "getMessageForEvent.(Ljava/lang/String;Ljava/util/Map;Ljava/util/Date;Ljava/util/Map;)Lcom/evdemex/sdk/messaging/EvdemexMessage;";
			// NewString creates a Java string holding the C# text, returned as a local reference.
			IntPtr native_e = global::Android.Runtime.JNIEnv.NewString (e);
			IntPtr native_payload = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (payload);
			IntPtr native_campaignDisplayResult = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result>.ToLocalJniHandle (campaignDisplayResult);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_e);
				__args [1] = new JniArgumentValue (native_payload);
				// The Date is passed by its wrapper's handle, and a null Date is sent as a JNI
				// null.
				__args [2] = new JniArgumentValue ((now == null) ? IntPtr.Zero : ((global::Java.Lang.Object) now).Handle);
				__args [3] = new JniArgumentValue (native_campaignDisplayResult);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned message reference goes to its wrapper with TransferLocalRef. If
				// Java returns null, GetObject yields null.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deleted in finally so the three local references are released whether
				// getMessageForEvent returns or throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_e);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_payload);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_campaignDisplayResult);
				// e needs no KeepAlive because it is a C# string, not a peer. Its Java counterpart
				// is native_e.
				GC.KeepAlive (payload);
				GC.KeepAlive (now);
				GC.KeepAlive (campaignDisplayResult);
			}
		}

#pragma warning disable 0168, 0219
		/// <summary>
		/// PPI_L means env, this and a JNI int in, and one reference out.
		/// </summary>
		static Delegate cb_getMessageForId_I;
		static Delegate GetGetMessageForId_IHandler ()
		{
			if (cb_getMessageForId_I == null)
				cb_getMessageForId_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetMessageForId_I);
			return cb_getMessageForId_I;
		}

		/// <summary>
		/// messageId arrives as a plain int, so only the receiver needs wrapping.
		/// </summary>
		static IntPtr n_GetMessageForId_I (IntPtr jnienv, IntPtr native__this, int messageId)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __ret = __this.GetMessageForId (messageId);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0168, 0219


		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexInAppCampaign']/method[@name='getMessageForId' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getMessageForId", "(I)Lcom/evdemex/sdk/messaging/EvdemexMessage;", "GetGetMessageForId_IHandler")]
		public virtual unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexMessage GetMessageForId (int messageId)
		{
			const string __id = "getMessageForId.(I)Lcom/evdemex/sdk/messaging/EvdemexMessage;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// An int goes by value into the JNI argument slot: a messageId of 42 reaches Java
				// as the int 42. Nothing needs deleting or keeping alive afterwards.
				__args [0] = new JniArgumentValue (messageId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// If Java finds no message and returns null, GetObject yields null. Otherwise the
				// wrapper takes over the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

#pragma warning disable 0168, 0219
		/// <summary>
		/// PPL_L means env, this and one reference in, and one reference out.
		/// </summary>
		static Delegate cb_getNextMessage_Ljava_util_Map_;
		static Delegate GetGetNextMessage_Ljava_util_Map_Handler ()
		{
			if (cb_getNextMessage_Ljava_util_Map_ == null)
				cb_getNextMessage_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetNextMessage_Ljava_util_Map_);
			return cb_getNextMessage_Ljava_util_Map_;
		}

		/// <summary>
		/// The display-result map is wrapped without ownership and handed to the protected
		/// GetNextMessage, which may be a subclass override.
		/// </summary>
		static IntPtr n_GetNextMessage_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_campaignDisplayResult)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result> campaignDisplayResult = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result>.FromJniHandle (native_campaignDisplayResult, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __ret = __this.GetNextMessage (campaignDisplayResult);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0168, 0219


		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexInAppCampaign']/method[@name='getNextMessage' and count(parameter)=1 and parameter[1][@type='java.util.Map&lt;java.lang.Integer, com.evdemex.sdk.EvdemexCampaignDisplayer.Result&gt;']]"
		[Register ("getNextMessage", "(Ljava/util/Map;)Lcom/evdemex/sdk/messaging/EvdemexMessage;", "GetGetNextMessage_Ljava_util_Map_Handler")]
		protected virtual unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexMessage GetNextMessage (global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result> campaignDisplayResult)
		{
			const string __id = "getNextMessage.(Ljava/util/Map;)Lcom/evdemex/sdk/messaging/EvdemexMessage;";
			// The map becomes a java.util.Map local reference, held until the finally deletes it.
			IntPtr native_campaignDisplayResult = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result>.ToLocalJniHandle (campaignDisplayResult);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_campaignDisplayResult);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps the returned message with TransferLocalRef, as in the other
				// message-returning methods.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_campaignDisplayResult);
				GC.KeepAlive (campaignDisplayResult);
			}
		}

#pragma warning disable 0168, 0219
		/// <summary>
		/// PP_V means only env and this, with no return value.
		/// </summary>
		static Delegate cb_messageDismissed;
		static Delegate GetMessageDismissedHandler ()
		{
			if (cb_messageDismissed == null)
				cb_messageDismissed = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_MessageDismissed);
			return cb_messageDismissed;
		}

		/// <summary>
		/// Forwards a Java messageDismissed call to the C# method or its override. Nothing is
		/// returned to Java.
		/// </summary>
		static void n_MessageDismissed (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MessageDismissed ();
		}
#pragma warning restore 0168, 0219


		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexInAppCampaign']/method[@name='messageDismissed' and count(parameter)=0]"
		[Register ("messageDismissed", "()V", "GetMessageDismissedHandler")]
		public virtual unsafe void MessageDismissed ()
		{
			const string __id = "messageDismissed.()V";
			try {
				// The method has no arguments, so null replaces an argument array and there is
				// nothing to release afterwards.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

#pragma warning disable 0168, 0219
		/// <summary>
		/// PPL_V callback for setMessages: one list reference in, no return value.
		/// </summary>
		static Delegate cb_setMessages_Ljava_util_List_;
		static Delegate GetSetMessages_Ljava_util_List_Handler ()
		{
			if (cb_setMessages_Ljava_util_List_ == null)
				cb_setMessages_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMessages_Ljava_util_List_);
			return cb_setMessages_Ljava_util_List_;
		}

		static void n_SetMessages_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_messages)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's list is wrapped as a JavaList, so an override that changes it changes the
			// Java list the caller passed.
			global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> messages = global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage>.FromJniHandle (native_messages, JniHandleOwnership.DoNotTransfer);
			__this.SetMessages (messages);
		}
#pragma warning restore 0168, 0219


		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexInAppCampaign']/method[@name='setMessages' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.evdemex.sdk.messaging.EvdemexMessage&gt;']]"
		[Register ("setMessages", "(Ljava/util/List;)V", "GetSetMessages_Ljava_util_List_Handler")]
		protected virtual unsafe void SetMessages (global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> messages)
		{
			const string __id = "setMessages.(Ljava/util/List;)V";
			// The C# list is converted to a java.util.List local reference. The finally deletes it
			// after setMessages returns or throws.
			IntPtr native_messages = global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage>.ToLocalJniHandle (messages);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_messages);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_messages);
				GC.KeepAlive (messages);
			}
		}

#pragma warning disable 0168, 0219
		/// <summary>
		/// PPL_Z callback for supportsOrientation: one reference in, a boolean out.
		/// </summary>
		static Delegate cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
		static Delegate GetSupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler ()
		{
			if (cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ == null)
				cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_SupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_);
			return cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
		}

		static bool n_SupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_orientation)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The orientation argument is wrapped as its C# peer without ownership.
			global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation orientation = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation> (native_orientation, JniHandleOwnership.DoNotTransfer);
			return __this.SupportsOrientation (orientation);
		}
#pragma warning restore 0168, 0219


		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexInAppCampaign']/method[@name='supportsOrientation' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexOrientation']]"
		[Register ("supportsOrientation", "(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Z", "GetSupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler")]
		public override unsafe bool SupportsOrientation (global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation orientation)
		{
			const string __id = "supportsOrientation.(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((orientation == null) ? IntPtr.Zero : ((global::Java.Lang.Object) orientation).Handle);
				// Because this overrides the base binding, a call through the base campaign type
				// also invokes supportsOrientation on this Java class. A null orientation is sent
				// as a JNI null.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			} finally {
				// Keeps the orientation wrapper alive until the Java call returns, because only
				// its raw handle was passed.
				GC.KeepAlive (orientation);
			}
		}

	}
}
