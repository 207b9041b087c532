/*
 * Exposes an existing Java class to C# through JNI: every property, constructor and method here
 * forwards to a Java member that the shared `_members` table finds by a "name.signature" string.
 * The pattern is the same throughout. Values are converted into local JNI references, the Java
 * member is invoked, and then the local references are deleted and managed arguments are kept
 * alive in `finally`. Each overridable method comes in three parts: a cached static delegate, a
 * `Get…Handler` factory named in its `Register` attribute, and an `n_…` static that Java calls
 * into. The `n_…` static rebuilds the managed peer and calls the public virtual member, so
 * overrides in managed subclasses run when Java code calls these methods.
 */
using System;
using Android.Runtime;
using System.Collections.Generic;
using Java.Interop;
using Java.Lang;
using Java.Text;
using Java.Util.Concurrent;
using Org.Json;

namespace Com.Evdemex.Sdk.QA
{
	/// <summary>
	/// `DoNotGenerateAcw = true` means no Android callable wrapper is emitted for this type itself.
	/// The Java class named here must already exist in the app's Java code.
	/// </summary>
	[Register("com/evdemex/sdk/qa/EvdemexQAUser", DoNotGenerateAcw = true)]
	public class EvdemexQAUser : Java.Lang.Object
	{
		/// <summary>
		/// Reads and writes the Java instance field directly, not through a Java getter or setter.
		/// Each get returns a wrapper over the current Java object, and each set replaces the
		/// field's reference.
		/// </summary>
		[Register("restClientExecutor")]
		protected IExecutorService RestClientExecutor
		{
			get
			{
				// The key is "fieldName.JNI type descriptor". If it does not match the Java field
				// exactly, the lookup fails at runtime, not at build time.
				var __v = _members.InstanceFields.GetObjectValue("restClientExecutor.Ljava/util/concurrent/ExecutorService;", this);
				// `TransferLocalRef` hands the local reference returned by the field read to the
				// wrapper, so it is not deleted separately here.
				return global::Java.Lang.Object.GetObject<IExecutorService>(__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set
			{
				// Converts the managed wrapper to a fresh local reference. A null value yields a
				// zero handle, which stores Java null in the field.
				IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
				try
				{
					// The reference type is given only so `JniObjectReference` can carry the raw
					// handle; ownership stays with `native_value`, which the `finally` block
					// frees.
					_members.InstanceFields.SetValue("restClientExecutor.Ljava/util/concurrent/ExecutorService;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
				}
				finally
				{
					// Deleting the local reference after the store is required. Otherwise each
					// assignment would hold one more slot in the thread's local reference table
					// until control returns to Java.
					JNIEnv.DeleteLocalRef(native_value);
				}
			}
		}

		/// <summary>
		/// Copies a Java string in or out on every access. The C# string is a copy, so changing the
		/// field from Java afterwards is not reflected in strings already read.
		/// </summary>
		[Register("userId")]
		protected string UserId
		{
			get
			{
				var __v = _members.InstanceFields.GetObjectValue("userId.Ljava/lang/String;", this);
				// Converts the Java string to a managed string and releases the local reference in
				// the same step.
				return JNIEnv.GetString(__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set
			{
				// Creates a new Java string for the value; a null C# string becomes a zero handle,
				// so the Java field is set to null.
				IntPtr native_value = JNIEnv.NewString(value);
				try
				{
					_members.InstanceFields.SetValue("userId.Ljava/lang/String;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
				}
				finally
				{
					JNIEnv.DeleteLocalRef(native_value);
				}
			}
		}

		[Register("apiKey")]
		protected string ApiKey
		{
			get
			{
				var __v = _members.InstanceFields.GetObjectValue("apiKey.Ljava/lang/String;", this);
				return JNIEnv.GetString(__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set
			{
				IntPtr native_value = JNIEnv.NewString(value);
				try
				{
					_members.InstanceFields.SetValue("apiKey.Ljava/lang/String;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
				}
				finally
				{
					JNIEnv.DeleteLocalRef(native_value);
				}
			}
		}

		/// <summary>
		/// `SimpleDateFormat` is a Java object, so the getter returns a wrapper over the same
		/// instance the Java class uses, not a copy.
		/// </summary>
		[Register("deviceTimeFormat")]
		protected SimpleDateFormat DeviceTimeFormat
		{
			get
			{
				var __v = _members.InstanceFields.GetObjectValue("deviceTimeFormat.Ljava/text/SimpleDateFormat;", this);
				return global::Java.Lang.Object.GetObject<SimpleDateFormat>(__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set
			{
				IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
				try
				{
					_members.InstanceFields.SetValue("deviceTimeFormat.Ljava/text/SimpleDateFormat;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
				}
				finally
				{
					JNIEnv.DeleteLocalRef(native_value);
				}
			}
		}

		/// <summary>
		/// A C# const is copied into calling assemblies at build time. Editing this number changes
		/// only what C# callers read, never the value Java code uses.
		/// </summary>
		[Register("QA_API_VERSION")]
		public const int QaApiVersion = 1;

		/// <summary>
		/// Primitive `int` field: the value is read and written directly with no JNI reference, so
		/// there is nothing to free.
		/// </summary>
		[Register("appId")]
		protected int AppId
		{
			get
			{
				// The "appId.I" key uses the JNI descriptor `I` for `int`; the descriptor must
				// agree with the Java field's declared type.
				return _members.InstanceFields.GetInt32Value("appId.I", this);
			}
			set
			{
				_members.InstanceFields.SetValue("appId.I", this, value);
			}
		}

		/// <summary>
		/// Same rule as the other constants: the Java side keeps its own value and ignores this
		/// copy.
		/// </summary>
		[Register("REST_SESSION_INTERVAL")]
		protected const long RestSessionInterval = 1000L;

		[Register("REST_TRIGGER_INTERVAL")]
		protected const long RestTriggerInterval = 500L;

		/// <summary>
		/// Handle of the Java class object, resolved from the class name in `_members`; it is
		/// shared by all instances.
		/// </summary>
		internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

		/// <summary>
		/// Tells the base class which member table to use when it performs field and method lookups
		/// for this type.
		/// </summary>
		public override JniPeerMembers JniPeerMembers => _members;

		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		/// <summary>
		/// The base compares an instance's runtime type with this type. A managed subclass then
		/// gets its calls routed so that an override calling into Java does not dispatch back into
		/// itself.
		/// </summary>
		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		/// <summary>
		/// Used when a Java object that already exists is surfaced to C#. `transfer` says whether
		/// this wrapper takes over the passed reference.
		/// </summary>
		protected EvdemexQAUser(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// The `Register` signature must list the five Java parameter types in the same order as
		/// the `__args` slots filled below.
		/// </summary>
		[Register(".ctor", "(ILjava/lang/String;Ljava/lang/String;Lcom/evdemex/sdk/rest/IRESTClient;Lorg/json/JSONObject;)V", "")]
		public unsafe EvdemexQAUser(int appId, string apiKey, string userId, Com.Evdemex.Sdk.Rest.IRESTClient restClient, Org.Json.JSONObject jsonQa) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle here means a Java object has already been bound to this managed
			// instance before the body ran. Creating a second Java object would orphan the first,
			// so construction stops.
			if (Handle != IntPtr.Zero)
				return;
			IntPtr native_apiKey = JNIEnv.NewString(apiKey);
			IntPtr native_userId = JNIEnv.NewString(userId);
			try
			{
				// Stack-allocated argument block; it lives only until the method returns, which
				// covers both create calls.
				JniArgumentValue* __args = stackalloc JniArgumentValue[5];
				__args[0] = new JniArgumentValue(appId);
				__args[1] = new JniArgumentValue(native_apiKey);
				__args[2] = new JniArgumentValue(native_userId);
				// `restClient` must be an implementation that derives from `Java.Lang.Object`,
				// otherwise this cast throws `InvalidCastException`. A null argument is passed to
				// Java as null.
				__args[3] = new JniArgumentValue(((global::Java.Lang.Object) restClient) == null ? IntPtr.Zero : ((global::Java.Lang.Object) restClient).Handle);
				__args[4] = new JniArgumentValue(((global::Java.Lang.Object) jsonQa) == null ? IntPtr.Zero : ((global::Java.Lang.Object) jsonQa).Handle);
				// Passing `GetType()` lets a managed subclass be created as its own Java
				// counterpart class instead of the base Java class.
				var __r = _members.InstanceMethods.StartCreateInstance("(ILjava/lang/String;Ljava/lang/String;Lcom/evdemex/sdk/rest/IRESTClient;Lorg/json/JSONObject;)V", GetType(), __args);
				// The handle must be attached before `FinishCreateInstance`, so that Java
				// callbacks during the constructor can find this managed peer.
				SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the same five arguments. Steps 153 to 155 must
				// stay in this order.
				_members.InstanceMethods.FinishCreateInstance("(ILjava/lang/String;Ljava/lang/String;Lcom/evdemex/sdk/rest/IRESTClient;Lorg/json/JSONObject;)V", this, __args);
			}
			finally
			{
				// Only the two strings created above are deleted; the handles of `restClient` and
				// `jsonQa` belong to their own wrappers.
				JNIEnv.DeleteLocalRef(native_apiKey);
				JNIEnv.DeleteLocalRef(native_userId);
				// Keeps the wrappers reachable until Java has finished with their raw handles;
				// otherwise a collection during the call could release the underlying references.
				GC.KeepAlive(restClient);
				GC.KeepAlive(jsonQa);
			}
		}

		/// <summary>
		/// Static and read-only: each access calls the Java static method again and wraps the
		/// returned `Set`. Elements are exposed as `EvdemexQAUser` wrappers.
		/// </summary>
		public static unsafe global::System.Collections.Generic.ICollection<EvdemexQAUser> BindedListeners
		{
			[Register("getBindedListeners", "()Ljava/util/Set;", "")]
			get
			{
				// The `null` argument list matches the `()` signature. The returned local
				// reference is owned by the `JavaSet` wrapper.
				return global::Android.Runtime.JavaSet<EvdemexQAUser>.FromJniHandle(_members.StaticMethods.InvokeObjectMethod("getBindedListeners.()Ljava/util/Set;", null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for Java to call. It stays null until the handler factory first runs,
		/// and is then reused for every later registration.
		/// </summary>
		static Delegate cb_isLogging;
#pragma warning disable 0169
		static Delegate GetIsLoggingHandler()
		{
			if (cb_isLogging == null)
				cb_isLogging = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z) n_IsLogging);
			return cb_isLogging;
		}

		/// <summary>
		/// Entry point from Java. `DoNotTransfer` is used because the JNI caller still owns
		/// `native__this`.
		/// </summary>
		static bool n_IsLogging(IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<EvdemexQAUser>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsLogging;
		}
#pragma warning restore 0169

		/// <summary>
		/// The getter invokes the Java method, not the field. An override in a subclass is what
		/// Java reaches through `n_IsLogging`.
		/// </summary>
		public unsafe virtual bool IsLogging
		{
			[Register("isLogging", "()Z", "GetIsLoggingHandler")]
			get
			{
				// `InvokeVirtual…` dispatches virtually for this exact type. For subclasses it
				// uses the Threshold properties to call the Java implementation non-virtually,
				// which avoids looping back into the override.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod("isLogging.()Z", this, null);
			}
		}

		static Delegate cb_isResetDevice;
#pragma warning disable 0169
		static Delegate GetIsResetDeviceHandler()
		{
			if (cb_isResetDevice == null)
				cb_isResetDevice = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z) n_IsResetDevice);
			return cb_isResetDevice;
		}

		static bool n_IsResetDevice(IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<EvdemexQAUser>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsResetDevice;
		}
#pragma warning restore 0169

		public unsafe virtual bool IsResetDevice
		{
			[Register("isResetDevice", "()Z", "GetIsResetDeviceHandler")]
			get
			{
				return _members.InstanceMethods.InvokeVirtualBooleanMethod("isResetDevice.()Z", this, null);
			}
		}

		/// <summary>
		/// Same lazy caching as `cb_isLogging`, here for the no-argument `void` method.
		/// </summary>
		static Delegate cb_bindToServices;
#pragma warning disable 0169
		static Delegate GetBindToServicesHandler()
		{
			if (cb_bindToServices == null)
				cb_bindToServices = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_BindToServices);
			return cb_bindToServices;
		}

		/// <summary>
		/// Rebuilds the managed peer and calls the virtual method, so subclass overrides of
		/// `BindToServices` run when Java calls `bindToServices()`.
		/// </summary>
		static void n_BindToServices(IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<EvdemexQAUser>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).BindToServices();
		}
#pragma warning restore 0169

		[Register("bindToServices", "()V", "GetBindToServicesHandler")]
		public virtual unsafe void BindToServices()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod("bindToServices.()V", this, null);
		}

		static Delegate cb_logDeviceInfo_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetLogDeviceInfo_Lorg_json_JSONObject_Handler()
		{
			if (cb_logDeviceInfo_Lorg_json_JSONObject_ == null)
				cb_logDeviceInfo_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V) n_LogDeviceInfo_Lorg_json_JSONObject_);
			return cb_logDeviceInfo_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Both references belong to the JNI caller, so neither wrapper takes ownership of them.
		/// </summary>
		static void n_LogDeviceInfo_Lorg_json_JSONObject_(IntPtr jnienv, IntPtr native__this, IntPtr native_deviceJson)
		{
			var __this = global::Java.Lang.Object.GetObject<EvdemexQAUser>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var deviceJson = global::Java.Lang.Object.GetObject<Org.Json.JSONObject>(native_deviceJson, JniHandleOwnership.DoNotTransfer);
			__this.LogDeviceInfo(deviceJson);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the JSON object by handle. Java receives the same object, not a copy, so
		/// Java-side edits are visible through `deviceJson`.
		/// </summary>
		[Register("logDeviceInfo", "(Lorg/json/JSONObject;)V", "GetLogDeviceInfo_Lorg_json_JSONObject_Handler")]
		public virtual unsafe void LogDeviceInfo(Org.Json.JSONObject deviceJson)
		{
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				// A null `deviceJson` is sent to Java as null.
				__args[0] = new JniArgumentValue(((global::Java.Lang.Object) deviceJson) == null ? IntPtr.Zero : ((global::Java.Lang.Object) deviceJson).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod("logDeviceInfo.(Lorg/json/JSONObject;)V", this, __args);
			}
			finally
			{
				// Nothing is deleted here because no local reference was created; only the wrapper
				// must survive the call.
				GC.KeepAlive(deviceJson);
			}
		}

		static Delegate cb_talkSession_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetTalkSession_Ljava_util_Map_Handler()
		{
			if (cb_talkSession_Ljava_util_Map_ == null)
				cb_talkSession_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V) n_TalkSession_Ljava_util_Map_);
			return cb_talkSession_Ljava_util_Map_;
		}

		/// <summary>
		/// Converts the incoming Java `Map` into a dictionary with `Integer` keys and string values
		/// before calling the managed override.
		/// </summary>
		static void n_TalkSession_Ljava_util_Map_(IntPtr jnienv, IntPtr native__this, IntPtr native_campaignsDownloaded)
		{
			var __this = global::Java.Lang.Object.GetObject<EvdemexQAUser>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var campaignsDownloaded = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, string>.FromJniHandle(native_campaignsDownloaded, JniHandleOwnership.DoNotTransfer);
			__this.TalkSession(campaignsDownloaded);
		}
#pragma warning restore 0169

		/// <summary>
		/// Entries must have `Java.Lang.Integer` keys so they match the Java `Map` keys this method
		/// is bound to.
		/// </summary>
		[Register("talkSession", "(Ljava/util/Map;)V", "GetTalkSession_Ljava_util_Map_Handler")]
		public virtual unsafe void TalkSession(global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, string> campaignsDownloaded)
		{
			// Produces a local reference to a Java `Map` for the dictionary; this reference is
			// owned here and freed in `finally`.
			IntPtr native_campaignsDownloaded = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, string>.ToLocalJniHandle(campaignsDownloaded);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args[0] = new JniArgumentValue(native_campaignsDownloaded);
				_members.InstanceMethods.InvokeVirtualVoidMethod("talkSession.(Ljava/util/Map;)V", this, __args);
			}
			finally
			{
				// The map reference is deleted first, and then the dictionary is kept alive until
				// after the call.
				JNIEnv.DeleteLocalRef(native_campaignsDownloaded);
				GC.KeepAlive(campaignsDownloaded);
			}
		}

		/// <summary>
		/// There are two `trigger` overloads in Java, so each has its own delegate field and
		/// handler, told apart by the JNI signature in the name.
		/// </summary>
		static Delegate cb_trigger_Ljava_lang_String_Lcom_evdemex_sdk_conversations_EvdemexConversation_Ljava_util_Map_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetTrigger_Ljava_lang_String_Lcom_evdemex_sdk_conversations_EvdemexConversation_Ljava_util_Map_Ljava_util_Map_Handler()
		{
			if (cb_trigger_Ljava_lang_String_Lcom_evdemex_sdk_conversations_EvdemexConversation_Ljava_util_Map_Ljava_util_Map_ == null)
				cb_trigger_Ljava_lang_String_Lcom_evdemex_sdk_conversations_EvdemexConversation_Ljava_util_Map_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLLLL_V) n_Trigger_Ljava_lang_String_Lcom_evdemex_sdk_conversations_EvdemexConversation_Ljava_util_Map_Ljava_util_Map_);
			return cb_trigger_Ljava_lang_String_Lcom_evdemex_sdk_conversations_EvdemexConversation_Ljava_util_Map_Ljava_util_Map_;
		}

		/// <summary>
		/// Unpacks four arguments: a string, a conversation wrapper and two integer-keyed maps.
		/// Argument order must match the Java signature exactly.
		/// </summary>
		static void n_Trigger_Ljava_lang_String_Lcom_evdemex_sdk_conversations_EvdemexConversation_Ljava_util_Map_Ljava_util_Map_(IntPtr jnienv, IntPtr native__this, IntPtr native_e, IntPtr native_conversationShown, IntPtr native_campaignDisplayResults, IntPtr native_campaignConversations)
		{
			var __this = global::Java.Lang.Object.GetObject<EvdemexQAUser>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var e = JNIEnv.GetString(native_e, JniHandleOwnership.DoNotTransfer);
			var conversationShown = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Conversations.EvdemexConversation>(native_conversationShown, JniHandleOwnership.DoNotTransfer);
			// Wraps the Java map without copying it and without taking ownership of the caller's
			// reference.
			var campaignDisplayResults = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, EvdemexCampaignDisplayer.Result>.FromJniHandle(native_campaignDisplayResults, JniHandleOwnership.DoNotTransfer);
			var campaignConversations = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Java.Lang.Integer>.FromJniHandle(native_campaignConversations, JniHandleOwnership.DoNotTransfer);
			__this.Trigger(e, conversationShown, campaignDisplayResults, campaignConversations);
		}
#pragma warning restore 0169

		/// <summary>
		/// Overload for `EvdemexConversation`. C# picks this one or the `EvdemexMessage` overload
		/// from the static type of the second argument. A null literal there is ambiguous without a
		/// cast.
		/// </summary>
		[Register("trigger", "(Ljava/lang/String;Lcom/evdemex/sdk/conversations/EvdemexConversation;Ljava/util/Map;Ljava/util/Map;)V", "GetTrigger_Ljava_lang_String_Lcom_evdemex_sdk_conversations_EvdemexConversation_Ljava_util_Map_Ljava_util_Map_Handler")]
		public virtual unsafe void Trigger(string e, Com.Evdemex.Sdk.Conversations.EvdemexConversation conversationShown, global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, EvdemexCampaignDisplayer.Result> campaignDisplayResults, global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Java.Lang.Integer> campaignConversations)
		{
			// Three local references are created before the `try`. The last two are JNI handles
			// for the dictionaries.
			IntPtr native_e = JNIEnv.NewString(e);
			IntPtr native_campaignDisplayResults = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, EvdemexCampaignDisplayer.Result>.ToLocalJniHandle(campaignDisplayResults);
			IntPtr native_campaignConversations = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Java.Lang.Integer>.ToLocalJniHandle(campaignConversations);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[4];
				__args[0] = new JniArgumentValue(native_e);
				__args[1] = new JniArgumentValue(((global::Java.Lang.Object) conversationShown) == null ? IntPtr.Zero : ((global::Java.Lang.Object) conversationShown).Handle);
				__args[2] = new JniArgumentValue(native_campaignDisplayResults);
				__args[3] = new JniArgumentValue(native_campaignConversations);
				// The full signature string selects the conversation overload; reusing the message
				// overload's string would call the other Java method.
				_members.InstanceMethods.InvokeVirtualVoidMethod("trigger.(Ljava/lang/String;Lcom/evdemex/sdk/conversations/EvdemexConversation;Ljava/util/Map;Ljava/util/Map;)V", this, __args);
			}
			finally
			{
				// Every local reference created above is deleted even if the Java call throws.
				JNIEnv.DeleteLocalRef(native_e);
				JNIEnv.DeleteLocalRef(native_campaignDisplayResults);
				JNIEnv.DeleteLocalRef(native_campaignConversations);
				// `conversationShown` is passed by its existing handle, so it is kept alive
				// instead of being deleted.
				GC.KeepAlive(conversationShown);
				GC.KeepAlive(campaignDisplayResults);
				GC.KeepAlive(campaignConversations);
			}
		}

		/// <summary>
		/// Same callback wiring as the conversation overload. Only the second parameter type
		/// differs: `EvdemexMessage`.
		/// </summary>
		static Delegate cb_trigger_Ljava_lang_String_Lcom_evdemex_sdk_messaging_EvdemexMessage_Ljava_util_Map_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetTrigger_Ljava_lang_String_Lcom_evdemex_sdk_messaging_EvdemexMessage_Ljava_util_Map_Ljava_util_Map_Handler()
		{
			if (cb_trigger_Ljava_lang_String_Lcom_evdemex_sdk_messaging_EvdemexMessage_Ljava_util_Map_Ljava_util_Map_ == null)
				cb_trigger_Ljava_lang_String_Lcom_evdemex_sdk_messaging_EvdemexMessage_Ljava_util_Map_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLLLL_V) n_Trigger_Ljava_lang_String_Lcom_evdemex_sdk_messaging_EvdemexMessage_Ljava_util_Map_Ljava_util_Map_);
			return cb_trigger_Ljava_lang_String_Lcom_evdemex_sdk_messaging_EvdemexMessage_Ljava_util_Map_Ljava_util_Map_;
		}

		static void n_Trigger_Ljava_lang_String_Lcom_evdemex_sdk_messaging_EvdemexMessage_Ljava_util_Map_Ljava_util_Map_(IntPtr jnienv, IntPtr native__this, IntPtr native_e, IntPtr native_messageShown, IntPtr native_campaignDisplayResults, IntPtr native_campaignMessages)
		{
			var __this = global::Java.Lang.Object.GetObject<EvdemexQAUser>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var e = JNIEnv.GetString(native_e, JniHandleOwnership.DoNotTransfer);
			var messageShown = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Messaging.EvdemexMessage>(native_messageShown, JniHandleOwnership.DoNotTransfer);
			var campaignDisplayResults = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, EvdemexCampaignDisplayer.Result>.FromJniHandle(native_campaignDisplayResults, JniHandleOwnership.DoNotTransfer);
			var campaignMessages = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Java.Lang.Integer>.FromJniHandle(native_campaignMessages, JniHandleOwnership.DoNotTransfer);
			__this.Trigger(e, messageShown, campaignDisplayResults, campaignMessages);
		}
#pragma warning restore 0169

		/// <summary>
		/// Mirrors the conversation overload step for step; changes to one overload's argument
		/// handling usually need the same change in the other.
		/// </summary>
		[Register("trigger", "(Ljava/lang/String;Lcom/evdemex/sdk/messaging/EvdemexMessage;Ljava/util/Map;Ljava/util/Map;)V", "GetTrigger_Ljava_lang_String_Lcom_evdemex_sdk_messaging_EvdemexMessage_Ljava_util_Map_Ljava_util_Map_Handler")]
		public virtual unsafe void Trigger(string e, Com.Evdemex.Sdk.Messaging.EvdemexMessage messageShown, global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, EvdemexCampaignDisplayer.Result> campaignDisplayResults, global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Java.Lang.Integer> campaignMessages)
		{
			IntPtr native_e = JNIEnv.NewString(e);
			IntPtr native_campaignDisplayResults = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, EvdemexCampaignDisplayer.Result>.ToLocalJniHandle(campaignDisplayResults);
			IntPtr native_campaignMessages = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Java.Lang.Integer>.ToLocalJniHandle(campaignMessages);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[4];
				__args[0] = new JniArgumentValue(native_e);
				__args[1] = new JniArgumentValue(((global::Java.Lang.Object) messageShown) == null ? IntPtr.Zero : ((global::Java.Lang.Object) messageShown).Handle);
				__args[2] = new JniArgumentValue(native_campaignDisplayResults);
				__args[3] = new JniArgumentValue(native_campaignMessages);
				_members.InstanceMethods.InvokeVirtualVoidMethod("trigger.(Ljava/lang/String;Lcom/evdemex/sdk/messaging/EvdemexMessage;Ljava/util/Map;Ljava/util/Map;)V", this, __args);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_e);
				JNIEnv.DeleteLocalRef(native_campaignDisplayResults);
				JNIEnv.DeleteLocalRef(native_campaignMessages);
				GC.KeepAlive(messageShown);
				GC.KeepAlive(campaignDisplayResults);
				GC.KeepAlive(campaignMessages);
			}
		}

		/// <summary>
		/// Callback wiring for the two-string failure method.
		/// </summary>
		static Delegate cb_triggerFailure_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetTriggerFailure_Ljava_lang_String_Ljava_lang_String_Handler()
		{
			if (cb_triggerFailure_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_triggerFailure_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLL_V) n_TriggerFailure_Ljava_lang_String_Ljava_lang_String_);
			return cb_triggerFailure_Ljava_lang_String_Ljava_lang_String_;
		}

		static void n_TriggerFailure_Ljava_lang_String_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_e, IntPtr native_globalReason)
		{
			var __this = global::Java.Lang.Object.GetObject<EvdemexQAUser>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var e = JNIEnv.GetString(native_e, JniHandleOwnership.DoNotTransfer);
			var globalReason = JNIEnv.GetString(native_globalReason, JniHandleOwnership.DoNotTransfer);
			__this.TriggerFailure(e, globalReason);
		}
#pragma warning restore 0169

		/// <summary>
		/// Both arguments are plain strings, so there are no wrappers to keep alive.
		/// </summary>
		[Register("triggerFailure", "(Ljava/lang/String;Ljava/lang/String;)V", "GetTriggerFailure_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void TriggerFailure(string e, string globalReason)
		{
			// Both Java strings are created before the `try`. A null C# string is passed to Java
			// as null.
			IntPtr native_e = JNIEnv.NewString(e);
			IntPtr native_globalReason = JNIEnv.NewString(globalReason);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[2];
				__args[0] = new JniArgumentValue(native_e);
				__args[1] = new JniArgumentValue(native_globalReason);
				_members.InstanceMethods.InvokeVirtualVoidMethod("triggerFailure.(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_e);
				JNIEnv.DeleteLocalRef(native_globalReason);
			}
		}

		/// <summary>
		/// Same caching as `cb_bindToServices`, for the unbinding counterpart.
		/// </summary>
		static Delegate cb_unbindToServices;
#pragma warning disable 0169
		static Delegate GetUnbindToServicesHandler()
		{
			if (cb_unbindToServices == null)
				cb_unbindToServices = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_UnbindToServices);
			return cb_unbindToServices;
		}

		static void n_UnbindToServices(IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<EvdemexQAUser>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).UnbindToServices();
		}
#pragma warning restore 0169

		/// <summary>
		/// Invokes the Java `unbindToServices()`. A subclass override is reached from Java through
		/// `n_UnbindToServices`.
		/// </summary>
		[Register("unbindToServices", "()V", "GetUnbindToServicesHandler")]
		public virtual unsafe void UnbindToServices()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod("unbindToServices.()V", this, null);
		}

		/// <summary>
		/// All field, method and constructor lookups above go through this table, built from the
		/// JNI class name and the managed type. If the class name does not match the Java class,
		/// every member fails to resolve at runtime.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers("com/evdemex/sdk/qa/EvdemexQAUser", typeof(EvdemexQAUser));
	}
}
