/*
 * Wraps the Java class com/evdemex/sdk/messaging/EvdemexMessage so managed code can create one and
 * read or change its campaign, cache directory, formats, id, name and priority, and can ask about
 * asset readiness and orientation support. Each managed member forwards to the Java method named
 * by its JNI signature string through the shared _members cache, turning arguments into JNI
 * handles and results back into managed wrappers. In the other direction, each Register attribute
 * names a static Get...Handler that lazily builds a delegate over an n_ callback, so Java calls on
 * a managed subclass can reach its override. A constructor must bind the Java handle before any
 * other member is used, because every call dispatches on that handle.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Messaging
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/EvdemexMessage", DoNotGenerateAcw=true)]
	public class EvdemexMessage : global::Java.Lang.Object {

		/// <summary>
		/// One cache per type for the Java class reference and resolved method IDs. Every
		/// invocation below looks up its method here by a "name.signature" key, so each key must
		/// match the Java method exactly or the lookup fails when the member is first used.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/EvdemexMessage", typeof (EvdemexMessage));

		/// <summary>
		/// Raw JNI handle of the Java class, read from the same cache; new hides the same-named
		/// static member of the base type.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Gives the runtime this type's member cache, so the inherited invocation helpers
			// resolve against EvdemexMessage.
			get { return _members; }
		}

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class this binding maps to; this and
		/// ThresholdType below both read _members, so they always describe the same class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// The managed type paired with the Java class above, taken from the same peer-members
			// cache.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java instance that already exists; transfer says whether
		/// this wrapper takes ownership of javaReference or leaves it with the caller.
		/// </summary>
		protected EvdemexMessage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/constructor[@name='EvdemexMessage' and count(parameter)=2 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexInAppCampaign'] and parameter[2][@type='java.io.File']]"
		[Register (".ctor", "(Lcom/evdemex/sdk/messaging/EvdemexInAppCampaign;Ljava/io/File;)V", "")]
		public unsafe EvdemexMessage (global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign campaign, global::Java.IO.File cacheDir) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java peer already exists and is bound to this wrapper
			// (for example when the object is being created from the Java side), so creating
			// another Java object here would leave two peers for one wrapper.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One slot per Java constructor parameter, filled in the same order as the
				// signature string.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null managed argument becomes IntPtr.Zero, which Java receives as null; the
				// cast to Java.Lang.Object only reads the existing handle.
				__args [0] = new JniArgumentValue ((campaign == null) ? IntPtr.Zero : ((global::Java.Lang.Object) campaign).Handle);
				__args [1] = new JniArgumentValue ((cacheDir == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cacheDir).Handle);
				// Passing GetType() lets the runtime choose the Java class that matches the actual
				// managed type, which differs from EvdemexMessage when a subclass is being
				// constructed.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/evdemex/sdk/messaging/EvdemexInAppCampaign;Ljava/io/File;)V", GetType (), __args);
				// The new local reference is bound to this wrapper, which takes ownership of it,
				// before FinishCreateInstance runs. For a subclass the Java constructor body can
				// run in that finishing step, and any callbacks it makes into overridden members
				// need this wrapper to be findable by its handle.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/evdemex/sdk/messaging/EvdemexInAppCampaign;Ljava/io/File;)V", this, __args);
			} finally {
				// Keeps the argument wrappers reachable until the JNI calls have finished using
				// their handles; otherwise the GC could collect them and release the handles while
				// the Java constructor still reads them.
				GC.KeepAlive (campaign);
				GC.KeepAlive (cacheDir);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/constructor[@name='EvdemexMessage' and count(parameter)=3 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexInAppCampaign'] and parameter[2][@type='org.json.JSONObject'] and parameter[3][@type='java.io.File']]"
		[Register (".ctor", "(Lcom/evdemex/sdk/messaging/EvdemexInAppCampaign;Lorg/json/JSONObject;Ljava/io/File;)V", "")]
		public unsafe EvdemexMessage (global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign campaign, global::Org.Json.JSONObject messageData, global::Java.IO.File cacheDir) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early exit as the two-argument constructor: an existing peer must not be
			// replaced.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Three slots, ordered campaign, messageData, cacheDir to match the signature
				// string used in both the start and finish calls.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((campaign == null) ? IntPtr.Zero : ((global::Java.Lang.Object) campaign).Handle);
				// The JSON data follows the same null rule as the other arguments and reaches Java
				// as null when absent.
				__args [1] = new JniArgumentValue ((messageData == null) ? IntPtr.Zero : ((global::Java.Lang.Object) messageData).Handle);
				__args [2] = new JniArgumentValue ((cacheDir == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cacheDir).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/evdemex/sdk/messaging/EvdemexInAppCampaign;Lorg/json/JSONObject;Ljava/io/File;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/evdemex/sdk/messaging/EvdemexInAppCampaign;Lorg/json/JSONObject;Ljava/io/File;)V", this, __args);
			} finally {
				// All three wrappers stay alive until the finally block, covering both the start
				// and finish steps of creation.
				GC.KeepAlive (campaign);
				GC.KeepAlive (messageData);
				GC.KeepAlive (cacheDir);
			}
		}

		/// <summary>
		/// Delegate for the getCacheDir callback, built on the first request and reused afterwards.
		/// </summary>
		static Delegate cb_getCacheDir;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on CacheDir; the runtime asks for it when wiring Java's
		/// getCacheDir to managed code, so that a managed subclass overriding CacheDir is called
		/// when Java invokes getCacheDir.
		/// </summary>
		static Delegate GetGetCacheDirHandler ()
		{
			if (cb_getCacheDir == null)
				cb_getCacheDir = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCacheDir);
			return cb_getCacheDir;
		}

		/// <summary>
		/// Java-to-managed entry point. native__this is the Java object being called; DoNotTransfer
		/// is used because the Java caller still owns that reference.
		/// </summary>
		static IntPtr n_GetCacheDir (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The result goes back as a new local reference, which the Java side then owns.
			return JNIEnv.ToLocalJniHandle (__this.CacheDir);
		}
#pragma warning restore 0169

		public virtual unsafe global::Java.IO.File CacheDir {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='getCacheDir' and count(parameter)=0]"
			[Register ("getCacheDir", "()Ljava/io/File;", "GetGetCacheDirHandler")]
			get {
				// Virtual call, so a Java subclass's getCacheDir runs if there is one;
				// TransferLocalRef makes the returned wrapper take over, and later release, the
				// local reference from the call.
				return global::Java.Lang.Object.GetObject<global::Java.IO.File> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getCacheDir.()Ljava/io/File;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the getCampaign callback, created once and reused.
		/// </summary>
		static Delegate cb_getCampaign;
#pragma warning disable 0169
		static Delegate GetGetCampaignHandler ()
		{
			if (cb_getCampaign == null)
				cb_getCampaign = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCampaign);
			return cb_getCampaign;
		}

		/// <summary>
		/// Finds the managed wrapper for the Java object and reads Campaign through it, so a
		/// managed override of the property is the one that answers.
		/// </summary>
		static IntPtr n_GetCampaign (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Campaign);
		}
#pragma warning restore 0169

		public virtual unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign Campaign {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='getCampaign' and count(parameter)=0]"
			[Register ("getCampaign", "()Lcom/evdemex/sdk/messaging/EvdemexInAppCampaign;", "GetGetCampaignHandler")]
			get {
				// The campaign object comes back wrapped, with this side owning the local
				// reference from the call.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getCampaign.()Lcom/evdemex/sdk/messaging/EvdemexInAppCampaign;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the getFormats callback.
		/// </summary>
		static Delegate cb_getFormats;
#pragma warning disable 0169
		static Delegate GetGetFormatsHandler ()
		{
			if (cb_getFormats == null)
				cb_getFormats = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFormats);
			return cb_getFormats;
		}

		static IntPtr n_GetFormats (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Turns the managed list back into a Java List local reference for the Java caller,
			// since Java cannot take the managed IList directly.
			return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat>.ToLocalJniHandle (__this.Formats);
		}
#pragma warning restore 0169

		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat> Formats {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='getFormats' and count(parameter)=0]"
			[Register ("getFormats", "()Ljava/util/List;", "GetGetFormatsHandler")]
			get {
				// The Java List is exposed as an IList through JavaList, which takes ownership of
				// the local reference from the call.
				return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getFormats.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the getId callback; its shape returns a plain int, so no handle
		/// conversion is needed.
		/// </summary>
		static Delegate cb_getId;
#pragma warning disable 0169
		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetId);
			return cb_getId;
		}

		static int n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The int passes back by value, so unlike the object getters there is no reference to
			// create or own.
			return __this.Id;
		}
#pragma warning restore 0169

		public virtual unsafe int Id {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='getId' and count(parameter)=0]"
			[Register ("getId", "()I", "GetGetIdHandler")]
			get {
				// Primitive return: the Java int arrives directly and involves no reference
				// handling.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getId.()I", this, null);
			}
		}

		/// <summary>
		/// Cached delegate for the getName callback.
		/// </summary>
		static Delegate cb_getName;
#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
			return cb_getName;
		}

		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A managed string cannot be returned as is; it is copied into a new Java string whose
			// local reference Java then owns.
			return JNIEnv.NewString (__this.Name);
		}
#pragma warning restore 0169

		public virtual unsafe string Name {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='getName' and count(parameter)=0]"
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				// GetString reads the Java string into a managed string and, because of
				// TransferLocalRef, deletes the local reference afterwards.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the getPriority callback.
		/// </summary>
		static Delegate cb_getPriority;
#pragma warning disable 0169
		static Delegate GetGetPriorityHandler ()
		{
			if (cb_getPriority == null)
				cb_getPriority = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetPriority);
			return cb_getPriority;
		}

		static int n_GetPriority (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Priority;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setPriority callback, used only when a managed type overrides
		/// the Priority setter.
		/// </summary>
		static Delegate cb_setPriority_I;
#pragma warning disable 0169
		static Delegate GetSetPriority_IHandler ()
		{
			if (cb_setPriority_I == null)
				cb_setPriority_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetPriority_I);
			return cb_setPriority_I;
		}

		static void n_SetPriority_I (IntPtr jnienv, IntPtr native__this, int priority)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Assigning through the property, rather than calling Java, sends Java's setPriority
			// to a managed override of the setter.
			__this.Priority = priority;
		}
#pragma warning restore 0169

		/// <summary>
		/// Priority is the only value here exposed with a public setter; the other fields change
		/// through protected Set methods, so outside code can only read them.
		/// </summary>
		public virtual unsafe int Priority {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='getPriority' and count(parameter)=0]"
			[Register ("getPriority", "()I", "GetGetPriorityHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getPriority.()I", this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='setPriority' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setPriority", "(I)V", "GetSetPriority_IHandler")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The int is passed by value in a single argument slot, so no try/finally cleanup
				// is needed.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPriority.(I)V", this, __args);
			}
		}

		/// <summary>
		/// Cached delegate for the areAssetsReady callback.
		/// </summary>
		static Delegate cb_areAssetsReady_Ljava_util_Set_;
#pragma warning disable 0169
		static Delegate GetAreAssetsReady_Ljava_util_Set_Handler ()
		{
			if (cb_areAssetsReady_Ljava_util_Set_ == null)
				cb_areAssetsReady_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_AreAssetsReady_Ljava_util_Set_);
			return cb_areAssetsReady_Ljava_util_Set_;
		}

		static bool n_AreAssetsReady_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_assetsOnDisk)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming Java Set is wrapped with DoNotTransfer because the Java caller keeps
			// ownership of it for the duration of the call.
			global::System.Collections.Generic.ICollection<string> assetsOnDisk = global::Android.Runtime.JavaSet<string>.FromJniHandle (native_assetsOnDisk, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.AreAssetsReady (assetsOnDisk);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='areAssetsReady' and count(parameter)=1 and parameter[1][@type='java.util.Set&lt;java.lang.String&gt;']]"
		[Register ("areAssetsReady", "(Ljava/util/Set;)Z", "GetAreAssetsReady_Ljava_util_Set_Handler")]
		public virtual unsafe bool AreAssetsReady (global::System.Collections.Generic.ICollection<string> assetsOnDisk)
		{
			// Converts the managed collection into a Java Set local reference, which this method
			// owns and must delete.
			IntPtr native_assetsOnDisk = global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (assetsOnDisk);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_assetsOnDisk);
				// The Java boolean result is returned directly; the local reference is released in
				// finally whether the call returns or throws.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("areAssetsReady.(Ljava/util/Set;)Z", this, __args);
			} finally {
				// Deleting the reference right away stops repeated calls, for example in a loop,
				// from filling the JNI local reference table.
				JNIEnv.DeleteLocalRef (native_assetsOnDisk);
				GC.KeepAlive (assetsOnDisk);
			}
		}

		/// <summary>
		/// Cached delegate for the assetInCache callback.
		/// </summary>
		static Delegate cb_assetInCache_Ljava_util_Set_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetAssetInCache_Ljava_util_Set_Ljava_lang_String_Handler ()
		{
			if (cb_assetInCache_Ljava_util_Set_Ljava_lang_String_ == null)
				cb_assetInCache_Ljava_util_Set_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_AssetInCache_Ljava_util_Set_Ljava_lang_String_);
			return cb_assetInCache_Ljava_util_Set_Ljava_lang_String_;
		}

		static bool n_AssetInCache_Ljava_util_Set_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_assetsOnDisk, IntPtr native_asset)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.ICollection<string> assetsOnDisk = global::Android.Runtime.JavaSet<string>.FromJniHandle (native_assetsOnDisk, JniHandleOwnership.DoNotTransfer);
			// The asset name is copied into a managed string while Java keeps ownership of its
			// reference.
			string asset = JNIEnv.GetString (native_asset, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.AssetInCache (assetsOnDisk, asset);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='assetInCache' and count(parameter)=2 and parameter[1][@type='java.util.Set&lt;java.lang.String&gt;'] and parameter[2][@type='java.lang.String']]"
		[Register ("assetInCache", "(Ljava/util/Set;Ljava/lang/String;)Z", "GetAssetInCache_Ljava_util_Set_Ljava_lang_String_Handler")]
		protected virtual unsafe bool AssetInCache (global::System.Collections.Generic.ICollection<string> assetsOnDisk, string asset)
		{
			// Two separate local references are created here, one for the set and one for the
			// asset name, and both are deleted in finally.
			IntPtr native_assetsOnDisk = global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (assetsOnDisk);
			IntPtr native_asset = JNIEnv.NewString (asset);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_assetsOnDisk);
				__args [1] = new JniArgumentValue (native_asset);
				// Protected on the managed side, yet dispatched virtually, so a Java or managed
				// subclass can replace the cache lookup.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("assetInCache.(Ljava/util/Set;Ljava/lang/String;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_assetsOnDisk);
				JNIEnv.DeleteLocalRef (native_asset);
				// Only the collection is kept alive: the asset name was copied into its own Java
				// string, which does not depend on the managed string after creation.
				GC.KeepAlive (assetsOnDisk);
			}
		}

		/// <summary>
		/// Cached delegate for the getFormat callback.
		/// </summary>
		static Delegate cb_getFormat_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
#pragma warning disable 0169
		static Delegate GetGetFormat_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler ()
		{
			if (cb_getFormat_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ == null)
				cb_getFormat_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetFormat_Lcom_evdemex_sdk_messaging_EvdemexOrientation_);
			return cb_getFormat_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
		}

		static IntPtr n_GetFormat_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_orientation)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The orientation argument is wrapped without taking ownership, since the Java caller
			// still holds it.
			global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation orientation = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation> (native_orientation, JniHandleOwnership.DoNotTransfer);
			// Whatever format the managed GetFormat picks is returned to Java as a new local
			// reference.
			return JNIEnv.ToLocalJniHandle (__this.GetFormat (orientation));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='getFormat' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexOrientation']]"
		[Register ("getFormat", "(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;", "GetGetFormat_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler")]
		public virtual unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat GetFormat (global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation orientation)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The orientation is passed by its existing handle and is not copied; a null
				// orientation reaches Java as null.
				__args [0] = new JniArgumentValue ((orientation == null) ? IntPtr.Zero : ((global::Java.Lang.Object) orientation).Handle);
				JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getFormat.(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;", this, __args);
				// The resulting format object is wrapped with this side taking ownership of the
				// local reference from the call.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the orientation wrapper, and so its handle, valid until the Java call has
				// returned.
				GC.KeepAlive (orientation);
			}
		}

		/// <summary>
		/// Cached delegate for the setCacheDir callback.
		/// </summary>
		static Delegate cb_setCacheDir_Ljava_io_File_;
#pragma warning disable 0169
		static Delegate GetSetCacheDir_Ljava_io_File_Handler ()
		{
			if (cb_setCacheDir_Ljava_io_File_ == null)
				cb_setCacheDir_Ljava_io_File_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCacheDir_Ljava_io_File_);
			return cb_setCacheDir_Ljava_io_File_;
		}

		static void n_SetCacheDir_Ljava_io_File_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cacheDir)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.IO.File cacheDir = global::Java.Lang.Object.GetObject<global::Java.IO.File> (native_cacheDir, JniHandleOwnership.DoNotTransfer);
			// Goes through the virtual SetCacheDir so that a managed override sees Java's
			// assignment.
			__this.SetCacheDir (cacheDir);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='setCacheDir' and count(parameter)=1 and parameter[1][@type='java.io.File']]"
		[Register ("setCacheDir", "(Ljava/io/File;)V", "GetSetCacheDir_Ljava_io_File_Handler")]
		protected virtual unsafe void SetCacheDir (global::Java.IO.File cacheDir)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((cacheDir == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cacheDir).Handle);
				// Void virtual call; a null directory is passed to Java as null.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setCacheDir.(Ljava/io/File;)V", this, __args);
			} finally {
				GC.KeepAlive (cacheDir);
			}
		}

		/// <summary>
		/// Cached delegate for the setCampaign callback.
		/// </summary>
		static Delegate cb_setCampaign_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_;
#pragma warning disable 0169
		static Delegate GetSetCampaign_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_Handler ()
		{
			if (cb_setCampaign_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_ == null)
				cb_setCampaign_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCampaign_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_);
			return cb_setCampaign_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_;
		}

		static void n_SetCampaign_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_ (IntPtr jnienv, IntPtr native__this, IntPtr native_campaign)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign campaign = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign> (native_campaign, JniHandleOwnership.DoNotTransfer);
			// Sends Java's setCampaign to the virtual managed SetCampaign so that an override
			// runs.
			__this.SetCampaign (campaign);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='setCampaign' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexInAppCampaign']]"
		[Register ("setCampaign", "(Lcom/evdemex/sdk/messaging/EvdemexInAppCampaign;)V", "GetSetCampaign_Lcom_evdemex_sdk_messaging_EvdemexInAppCampaign_Handler")]
		protected virtual unsafe void SetCampaign (global::Com.Evdemex.Sdk.Messaging.EvdemexInAppCampaign campaign)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((campaign == null) ? IntPtr.Zero : ((global::Java.Lang.Object) campaign).Handle);
				// The campaign is passed by handle; the wrapper is kept alive in finally until the
				// call has returned.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setCampaign.(Lcom/evdemex/sdk/messaging/EvdemexInAppCampaign;)V", this, __args);
			} finally {
				GC.KeepAlive (campaign);
			}
		}

		/// <summary>
		/// Cached delegate for the setFormats callback.
		/// </summary>
		static Delegate cb_setFormats_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetSetFormats_Ljava_util_List_Handler ()
		{
			if (cb_setFormats_Ljava_util_List_ == null)
				cb_setFormats_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetFormats_Ljava_util_List_);
			return cb_setFormats_Ljava_util_List_;
		}

		static void n_SetFormats_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_formats)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming Java List is exposed to the override as an IList without taking
			// ownership of it.
			global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat> formats = global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat>.FromJniHandle (native_formats, JniHandleOwnership.DoNotTransfer);
			__this.SetFormats (formats);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='setFormats' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;? extends com.evdemex.sdk.messaging.EvdemexMessageFormat&gt;']]"
		[Register ("setFormats", "(Ljava/util/List;)V", "GetSetFormats_Ljava_util_List_Handler")]
		protected virtual unsafe void SetFormats (global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat> formats)
		{
			// Converts the managed list into a Java List local reference owned by this method
			// until finally deletes it.
			IntPtr native_formats = global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat>.ToLocalJniHandle (formats);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_formats);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setFormats.(Ljava/util/List;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_formats);
				// The managed list is kept alive until after the Java call, so its contents stay
				// valid while Java reads the converted reference.
				GC.KeepAlive (formats);
			}
		}

		/// <summary>
		/// Cached delegate for the setId callback.
		/// </summary>
		static Delegate cb_setId_I;
#pragma warning disable 0169
		static Delegate GetSetId_IHandler ()
		{
			if (cb_setId_I == null)
				cb_setId_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetId_I);
			return cb_setId_I;
		}

		static void n_SetId_I (IntPtr jnienv, IntPtr native__this, int id)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Sends Java's setId to the virtual managed SetId.
			__this.SetId (id);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='setId' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setId", "(I)V", "GetSetId_IHandler")]
		protected virtual unsafe void SetId (int id)
		{
			// An int argument needs no reference cleanup, which is why this setter has no
			// try/finally.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (id);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setId.(I)V", this, __args);
		}

		/// <summary>
		/// Cached delegate for the setName callback.
		/// </summary>
		static Delegate cb_setName_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetName_Ljava_lang_String_Handler ()
		{
			if (cb_setName_Ljava_lang_String_ == null)
				cb_setName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetName_Ljava_lang_String_);
			return cb_setName_Ljava_lang_String_;
		}

		static void n_SetName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_name)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a managed string before calling the managed SetName;
			// Java keeps its reference.
			string name = JNIEnv.GetString (native_name, JniHandleOwnership.DoNotTransfer);
			__this.SetName (name);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='setName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setName", "(Ljava/lang/String;)V", "GetSetName_Ljava_lang_String_Handler")]
		protected virtual unsafe void SetName (string name)
		{
			// Creates a Java copy of the name; this method owns that local reference.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setName.(Ljava/lang/String;)V", this, __args);
			} finally {
				// Only the Java copy is deleted here; the managed string needs no KeepAlive
				// because Java never uses it directly.
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		/// <summary>
		/// Cached delegate for the supportsOrientation callback.
		/// </summary>
		static Delegate cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
#pragma warning disable 0169
		static Delegate GetSupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler ()
		{
			if (cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ == null)
				cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_SupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_);
			return cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
		}

		static bool n_SupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_orientation)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation orientation = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation> (native_orientation, JniHandleOwnership.DoNotTransfer);
			// The managed answer, including one from an override, is handed back to Java as a
			// plain boolean.
			bool __ret = __this.SupportsOrientation (orientation);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexMessage']/method[@name='supportsOrientation' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexOrientation']]"
		[Register ("supportsOrientation", "(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Z", "GetSupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler")]
		public virtual unsafe bool SupportsOrientation (global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation orientation)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Orientation goes to Java by its existing handle; a null orientation arrives as
				// null and the Java method decides the result.
				__args [0] = new JniArgumentValue ((orientation == null) ? IntPtr.Zero : ((global::Java.Lang.Object) orientation).Handle);
				// Virtual boolean call: the Java implementation, or a subclass override, decides
				// whether this orientation is supported.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("supportsOrientation.(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Z", this, __args);
			} finally {
				GC.KeepAlive (orientation);
			}
		}

	}
}
