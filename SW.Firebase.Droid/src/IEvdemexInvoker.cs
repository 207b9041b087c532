/*
 * Wraps a Java object that implements the IEvdemex interface so managed code can call it, and also
 * provides the static native callbacks Java uses to reach a managed implementation of that
 * interface. A managed call first looks up and caches a JNI method ID against the object's runtime
 * class. It then turns strings, maps and objects into JNI references and packs them into a
 * stack-allocated JValue array in signature order. It makes the call and finally deletes the local
 * references it created. The opposite path enters through an n_ method, which finds the managed
 * peer for the Java object, converts each raw argument back into a managed value and invokes the
 * interface member on it. The constructor must capture class_ref before any member runs, because
 * every method ID lookup depends on it, and Dispose releases that global reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {

	/// <summary>
	/// Binds this type to the Java interface com.evdemex.sdk.IEvdemex. DoNotGenerateAcw means no
	/// Java-side class is emitted for it. The type only wraps Java objects that already implement
	/// the interface and is never instantiated from Java as a new class.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/IEvdemex", DoNotGenerateAcw=true)]
	internal class IEvdemexInvoker : global::Java.Lang.Object, global::Com.Evdemex.Sdk.IEvdemex {

		/// <summary>
		/// Global reference to the concrete Java class of the wrapped object, made in the
		/// constructor from GetObjectClass and released in Dispose. Every GetMethodID call below
		/// resolves against this class rather than against the interface class, so each cached
		/// method ID belongs to the class whose instance is in Handle.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// This is the interface class held by the static peer members. It is used only by
		/// Validate, to check that a handle implements IEvdemex before it is wrapped.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				// The class handle is read from the shared static peer members, so no reference is
				// made or deleted here. Unlike class_ref, no instance owns it and Dispose leaves
				// it alone.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object the static peer members declared at the end of the
		/// class, so base-class operations use the JNI type name registered there together with the
		/// managed type IEvdemexInvoker.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the runtime class captured in the constructor, not the interface class. After
		/// Dispose has run this is IntPtr.Zero.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Reports the managed type held by _members, which is IEvdemexInvoker itself, as passed to
		/// the XAPeerMembers constructor at the bottom of the class.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Turns a raw JNI handle into the interface-typed view, reusing an existing managed peer
		/// when the runtime already has one. transfer decides who deletes the handle afterwards:
		/// DoNotTransfer leaves it with the caller, while TransferLocalRef lets the wrapper release
		/// it. The new modifier hides the inherited GetObject so that this overload returns
		/// IEvdemex directly.
		/// </summary>
		public static new global::Com.Evdemex.Sdk.IEvdemex GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// IsInstanceOf succeeds for any class that implements the interface, so a handle whose
			// class implements IEvdemex passes. Any other object raises InvalidCastException, and
			// the message names its real Java class through GetClassNameFromInstance next to the
			// expected interface name.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.evdemex.sdk.IEvdemex"));
			// The handle is returned unchanged so the check can sit inline in the base constructor
			// call. No reference is created or deleted here.
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Only a nonzero class_ref is deleted, and the field is zeroed straight after. A
			// second Dispose call therefore finds zero and does not delete the same global
			// reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			// The base call runs last, after class_ref is released, and the base class then
			// handles Handle according to the ownership chosen at construction.
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs before the base constructor stores the handle, so Handle below always
		/// refers to an IEvdemex instance.
		/// </summary>
		public IEvdemexInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Handle is valid here because the base constructor has already stored the validated
			// handle. GetObjectClass returns a local reference, which is good only inside the
			// current JNI frame.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// Promoting the class to a global reference lets it outlive the current call and serve
			// later calls, on any thread, until Dispose deletes it.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local reference is no longer needed once the global copy exists. Deleting it
			// frees its slot in the JNI local reference table, which has limited capacity.
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		/// <summary>
		/// Caches the marshaling delegate for the six-argument iapPlay callback. The field is
		/// static and filled on first request, so all instances share one delegate, and holding it
		/// here keeps it reachable while native code may still call through it.
		/// </summary>
		static Delegate cb_iapPlay_Ljava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate on the first call and returns the cached one afterwards. The cast
		/// names the JNI shape: the two P's stand for the JNI environment and the Java this
		/// pointer, then L, D, L, L, L, L give the six parameters, and V gives the void return.
		/// These letters match the parameter list of the n_ method it wraps.
		/// JNINativeWrapper.CreateDelegate wraps the target so that managed exceptions are handled
		/// at the native boundary instead of escaping into the JVM.
		/// </summary>
		static Delegate GetIapPlay_Ljava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_iapPlay_Ljava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_iapPlay_Ljava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLDLLLL_V) n_IapPlay_Ljava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Ljava_lang_String_Ljava_lang_String_);
			return cb_iapPlay_Ljava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point Java reaches when iapPlay is called on a Java object whose implementation is
		/// managed. Each argument arrives as a raw JNI value: references come as IntPtr, and the
		/// double p1 is already a plain double that needs no conversion.
		/// </summary>
		static void n_IapPlay_Ljava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, double p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4, IntPtr native_p5)
		{
			// DoNotTransfer is used for native__this and for every argument, because those
			// references belong to the JVM for the length of the call and the managed wrappers
			// must not delete them.
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			// The rewards argument stays a Java-backed wrapper object instead of being copied into
			// managed data. A null reference comes back as null.
			global::Com.Evdemex.Sdk.EvdemexIAPRewards p3 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexIAPRewards> (native_p3, JniHandleOwnership.DoNotTransfer);
			string p4 = JNIEnv.GetString (native_p4, JniHandleOwnership.DoNotTransfer);
			string p5 = JNIEnv.GetString (native_p5, JniHandleOwnership.DoNotTransfer);
			// Calls the interface member on the managed peer, so control continues in whichever C#
			// class implements IEvdemex for that Java object.
			__this.IapPlay (p0, p1, p2, p3, p4, p5);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the jmethodID for the six-argument iapPlay. It starts at
		/// IntPtr.Zero and is filled on the first managed call. Because the lookup uses this
		/// instance's class_ref, the cache is kept per instance rather than shared.
		/// </summary>
		IntPtr id_iapPlay_Ljava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// The argument order and types must match the JNI signature string exactly: String,
		/// double, String, EvdemexIAPRewards, String, String, returning void. GetMethodID fails for
		/// any mismatch.
		/// </summary>
		public unsafe void IapPlay (string p0, double p1, string p2, global::Com.Evdemex.Sdk.EvdemexIAPRewards p3, string p4, string p5)
		{
			// The descriptor decodes by JNI rules: Ljava/lang/String; is a String, D is a double,
			// the com/evdemex/sdk/EvdemexIAPRewards entry is that class, and the trailing V is a
			// void return. The lookup runs only while the field is zero, so later calls skip it.
			if (id_iapPlay_Ljava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_iapPlay_Ljava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "iapPlay", "(Ljava/lang/String;DLjava/lang/String;Lcom/evdemex/sdk/EvdemexIAPRewards;Ljava/lang/String;Ljava/lang/String;)V");
			// Each managed string becomes a new Java string held by a local reference. p3 is not
			// converted because it is already a Java object with its own handle.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			IntPtr native_p4 = JNIEnv.NewString (p4);
			IntPtr native_p5 = JNIEnv.NewString (p5);
			// The array lives on the stack for this call only, which is why the method is marked
			// unsafe. Its six slots must line up one for one with the six parameters in the
			// descriptor above.
			JValue* __args = stackalloc JValue [6];
			__args [0] = new JValue (native_p0);
			// The double goes straight into its JValue slot, and no reference is created for it.
			__args [1] = new JValue (p1);
			__args [2] = new JValue (native_p2);
			// The rewards object is stored through its existing handle with no new reference made,
			// so nothing is deleted for slot 3 after the call.
			__args [3] = new JValue (p3);
			__args [4] = new JValue (native_p4);
			__args [5] = new JValue (native_p5);
			// Invokes the method on Handle, the wrapped Java object. The JVM reads the arguments
			// from the stack array during the call, so the array does not need to outlive this
			// method.
			JNIEnv.CallVoidMethod  (Handle, id_iapPlay_Ljava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Ljava_lang_String_Ljava_lang_String_, __args);
			// The four strings created above are released here, in any order, once Java has
			// returned. Without these deletes each call would leave four local references alive
			// until the current JNI frame ends, which adds up when the method is called many times
			// from one native frame.
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p2);
			JNIEnv.DeleteLocalRef (native_p4);
			JNIEnv.DeleteLocalRef (native_p5);
		}

		/// <summary>
		/// Delegate cache for the five-argument iapPlay callback. It is separate from the
		/// six-argument one because the two overloads have different JNI shapes.
		/// </summary>
		static Delegate cb_iapPlay_Ljava_lang_String_DLjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// The cast _JniMarshal_PPLDLLL_V has one L fewer than the other overload's handler: five
		/// parameters, with the double still in second place.
		/// </summary>
		static Delegate GetIapPlay_Ljava_lang_String_DLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_iapPlay_Ljava_lang_String_DLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_iapPlay_Ljava_lang_String_DLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLDLLL_V) n_IapPlay_Ljava_lang_String_DLjava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_iapPlay_Ljava_lang_String_DLjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Same flow as the six-argument callback, except that the fourth Java parameter,
		/// native_p3, is a String here. It is copied with GetString instead of being wrapped as an
		/// object.
		/// </summary>
		static void n_IapPlay_Ljava_lang_String_DLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, double p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			// Each string conversion uses DoNotTransfer, so the Java strings stay owned by the
			// caller and only their contents are copied into managed strings.
			string p3 = JNIEnv.GetString (native_p3, JniHandleOwnership.DoNotTransfer);
			string p4 = JNIEnv.GetString (native_p4, JniHandleOwnership.DoNotTransfer);
			__this.IapPlay (p0, p1, p2, p3, p4);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for the five-argument overload. It cannot share the other overload's
		/// field, because each descriptor yields its own method ID.
		/// </summary>
		IntPtr id_iapPlay_Ljava_lang_String_DLjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// Signature: String, double, String, String, String, returning void. This overload differs
		/// from the one above only by the missing EvdemexIAPRewards, so the method name alone cannot
		/// tell them apart.
		/// </summary>
		public unsafe void IapPlay (string p0, double p1, string p2, string p3, string p4)
		{
			// Decoded, the descriptor reads String, double, String, String, String, returning
			// void; the D in second place is the only primitive.
			if (id_iapPlay_Ljava_lang_String_DLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_iapPlay_Ljava_lang_String_DLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "iapPlay", "(Ljava/lang/String;DLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			IntPtr native_p4 = JNIEnv.NewString (p4);
			// Five slots, in descriptor order. In the other overload slot 3 is passed by its
			// existing handle; here slot 3 holds one of the four strings converted above, all four
			// of which are released after the call.
			JValue* __args = stackalloc JValue [5];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (native_p2);
			__args [3] = new JValue (native_p3);
			__args [4] = new JValue (native_p4);
			JNIEnv.CallVoidMethod  (Handle, id_iapPlay_Ljava_lang_String_DLjava_lang_String_Ljava_lang_String_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p2);
			JNIEnv.DeleteLocalRef (native_p3);
			JNIEnv.DeleteLocalRef (native_p4);
		}

		static Delegate cb_onTokenRefresh;
#pragma warning disable 0169
		/// <summary>
		/// The _JniMarshal_PP_V shape has just the two pointers and a void return, because
		/// onTokenRefresh takes no arguments.
		/// </summary>
		static Delegate GetOnTokenRefreshHandler ()
		{
			if (cb_onTokenRefresh == null)
				cb_onTokenRefresh = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnTokenRefresh);
			return cb_onTokenRefresh;
		}

		/// <summary>
		/// With nothing to convert, this callback only resolves the managed peer and forwards the
		/// call to it.
		/// </summary>
		static void n_OnTokenRefresh (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnTokenRefresh ();
		}
#pragma warning restore 0169

		IntPtr id_onTokenRefresh;
		public void OnTokenRefresh ()
		{
			// The descriptor ()V has no parameters, so no JValue array is built. That is also why
			// this method, unlike most of the argument-passing ones, is not marked unsafe.
			if (id_onTokenRefresh == IntPtr.Zero)
				id_onTokenRefresh = JNIEnv.GetMethodID (class_ref, "onTokenRefresh", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_onTokenRefresh);
		}

		static Delegate cb_setRegistrationId_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// One reference parameter and a void return give the _JniMarshal_PPL_V shape. Several
		/// other single-object callbacks in this class share the same shape.
		/// </summary>
		static Delegate GetSetRegistrationId_Ljava_lang_String_Handler ()
		{
			if (cb_setRegistrationId_Ljava_lang_String_ == null)
				cb_setRegistrationId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetRegistrationId_Ljava_lang_String_);
			return cb_setRegistrationId_Ljava_lang_String_;
		}

		static void n_SetRegistrationId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The registration id is copied out of the Java string, which stays owned by the JVM
			// caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetRegistrationId (p0);
		}
#pragma warning restore 0169

		IntPtr id_setRegistrationId_Ljava_lang_String_;
		public unsafe void SetRegistrationId (string p0)
		{
			// Resolves setRegistrationId with descriptor (Ljava/lang/String;)V once per instance;
			// later calls reuse the cached ID.
			if (id_setRegistrationId_Ljava_lang_String_ == IntPtr.Zero)
				id_setRegistrationId_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setRegistrationId", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod  (Handle, id_setRegistrationId_Ljava_lang_String_, __args);
			// The one local reference made for p0 is deleted right after the call, so this method
			// leaves no references behind.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_getApiKey;
#pragma warning disable 0169
		static Delegate GetGetApiKeyHandler ()
		{
			// The _PP_L shape means no parameters and a reference result, which matches getApiKey
			// returning a String.
			if (cb_getApiKey == null)
				cb_getApiKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetApiKey);
			return cb_getApiKey;
		}

		static IntPtr n_GetApiKey (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed ApiKey is turned into a new Java string. The local reference returned
			// here becomes the Java method's return value, so this callback does not delete it.
			return JNIEnv.NewString (__this.ApiKey);
		}
#pragma warning restore 0169

		IntPtr id_getApiKey;
		public unsafe string ApiKey {
			get {
				if (id_getApiKey == IntPtr.Zero)
					id_getApiKey = JNIEnv.GetMethodID (class_ref, "getApiKey", "()Ljava/lang/String;");
				// CallObjectMethod returns a local reference to the Java string. With
				// TransferLocalRef, GetString takes ownership, copies the text into a managed
				// string and releases the reference, so the getter leaves nothing behind.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getApiKey), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getCacheDir;
#pragma warning disable 0169
		static Delegate GetGetCacheDirHandler ()
		{
			if (cb_getCacheDir == null)
				cb_getCacheDir = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCacheDir);
			return cb_getCacheDir;
		}

		static IntPtr n_GetCacheDir (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives a local reference for the managed File value, which Java
			// receives as the method's return value.
			return JNIEnv.ToLocalJniHandle (__this.CacheDir);
		}
#pragma warning restore 0169

		IntPtr id_getCacheDir;
		public unsafe global::Java.IO.File CacheDir {
			get {
				if (id_getCacheDir == IntPtr.Zero)
					id_getCacheDir = JNIEnv.GetMethodID (class_ref, "getCacheDir", "()Ljava/io/File;");
				// The returned reference is handed to a Java.IO.File wrapper under
				// TransferLocalRef, so the wrapper, not this getter, is in charge of releasing it.
				return global::Java.Lang.Object.GetObject<global::Java.IO.File> (JNIEnv.CallObjectMethod  (Handle, id_getCacheDir), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getConfig;
#pragma warning disable 0169
		static Delegate GetGetConfigHandler ()
		{
			if (cb_getConfig == null)
				cb_getConfig = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetConfig);
			return cb_getConfig;
		}

		static IntPtr n_GetConfig (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed Config, typed only as Java.Lang.Object, is turned into a local reference
			// that Java receives as the return value.
			return JNIEnv.ToLocalJniHandle (__this.Config);
		}
#pragma warning restore 0169

		IntPtr id_getConfig;
		/// <summary>
		/// The Java method returns EvdemexConfigBase, but the property exposes it only as
		/// Java.Lang.Object. Callers have to cast for any config-specific member.
		/// </summary>
		public unsafe global::Java.Lang.Object Config {
			get {
				if (id_getConfig == IntPtr.Zero)
					id_getConfig = JNIEnv.GetMethodID (class_ref, "getConfig", "()Lcom/evdemex/sdk/config/EvdemexConfigBase;");
				// The descriptor's config class is used only to find the method. The result is
				// wrapped as a plain Java.Lang.Object, with the returned reference owned by that
				// wrapper.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod  (Handle, id_getConfig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getCustomButtonListener;
#pragma warning disable 0169
		static Delegate GetGetCustomButtonListenerHandler ()
		{
			if (cb_getCustomButtonListener == null)
				cb_getCustomButtonListener = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCustomButtonListener);
			return cb_getCustomButtonListener;
		}

		static IntPtr n_GetCustomButtonListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Hands the managed peer's custom button listener back to Java as a new local
			// reference, which becomes the return value.
			return JNIEnv.ToLocalJniHandle (__this.CustomButtonListener);
		}
#pragma warning restore 0169

		static Delegate cb_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_;
#pragma warning disable 0169
		static Delegate GetSetCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_Handler ()
		{
			if (cb_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_ == null)
				cb_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_);
			return cb_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_;
		}

		static void n_SetCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming listener without taking ownership and assigns it through the
			// property. A Java-side setCustomButtonListener call on a managed implementation
			// therefore ends in that class's property setter.
			__this.CustomButtonListener = p0;
		}
#pragma warning restore 0169

		IntPtr id_getCustomButtonListener;
		/// <summary>
		/// Getter and setter cache their IDs separately, because getCustomButtonListener and
		/// setCustomButtonListener are distinct Java methods with distinct descriptors.
		/// </summary>
		IntPtr id_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_;
		public unsafe global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListener CustomButtonListener {
			get {
				if (id_getCustomButtonListener == IntPtr.Zero)
					id_getCustomButtonListener = JNIEnv.GetMethodID (class_ref, "getCustomButtonListener", "()Lcom/evdemex/sdk/messaging/EvdemexCustomButtonListener;");
				// Wraps the returned listener reference with TransferLocalRef, so the wrapper owns
				// it; a null Java result yields null.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListener> (JNIEnv.CallObjectMethod  (Handle, id_getCustomButtonListener), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_ == IntPtr.Zero)
					id_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_ = JNIEnv.GetMethodID (class_ref, "setCustomButtonListener", "(Lcom/evdemex/sdk/messaging/EvdemexCustomButtonListener;)V");
				JValue* __args = stackalloc JValue [1];
				// A null listener is passed as IntPtr.Zero, which JNI treats as Java null. A
				// non-null value is cast to Java.Lang.Object to reach its Handle, so an
				// implementation that does not derive from Java.Lang.Object makes this cast throw
				// InvalidCastException before any Java call.
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				// The listener's existing handle is passed, not a new reference, so unlike the
				// string arguments elsewhere nothing is deleted after this call.
				JNIEnv.CallVoidMethod  (Handle, id_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_, __args);
			}
		}

		static Delegate cb_getDeviceInfo;
#pragma warning disable 0169
		static Delegate GetGetDeviceInfoHandler ()
		{
			if (cb_getDeviceInfo == null)
				cb_getDeviceInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDeviceInfo);
			return cb_getDeviceInfo;
		}

		static IntPtr n_GetDeviceInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeviceInfo);
		}
#pragma warning restore 0169

		IntPtr id_getDeviceInfo;
		public unsafe global::Org.Json.JSONObject DeviceInfo {
			get {
				if (id_getDeviceInfo == IntPtr.Zero)
					id_getDeviceInfo = JNIEnv.GetMethodID (class_ref, "getDeviceInfo", "()Lorg/json/JSONObject;");
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (JNIEnv.CallObjectMethod  (Handle, id_getDeviceInfo), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getDismissButtonListener;
#pragma warning disable 0169
		static Delegate GetGetDismissButtonListenerHandler ()
		{
			if (cb_getDismissButtonListener == null)
				cb_getDismissButtonListener = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDismissButtonListener);
			return cb_getDismissButtonListener;
		}

		static IntPtr n_GetDismissButtonListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same pattern as the custom button getter callback: the managed dismiss listener goes
			// back to Java as a fresh local reference used as the return value.
			return JNIEnv.ToLocalJniHandle (__this.DismissButtonListener);
		}
#pragma warning restore 0169

		static Delegate cb_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_;
#pragma warning disable 0169
		static Delegate GetSetDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_Handler ()
		{
			if (cb_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_ == null)
				cb_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_);
			return cb_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_;
		}

		static void n_SetDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The Java listener is wrapped with DoNotTransfer and stored through the property
			// setter of the managed implementation.
			__this.DismissButtonListener = p0;
		}
#pragma warning restore 0169

		IntPtr id_getDismissButtonListener;
		/// <summary>
		/// Separate caches again, one for getDismissButtonListener and one for
		/// setDismissButtonListener.
		/// </summary>
		IntPtr id_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_;
		public unsafe global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener DismissButtonListener {
			get {
				if (id_getDismissButtonListener == IntPtr.Zero)
					id_getDismissButtonListener = JNIEnv.GetMethodID (class_ref, "getDismissButtonListener", "()Lcom/evdemex/sdk/messaging/EvdemexDismissButtonListener;");
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener> (JNIEnv.CallObjectMethod  (Handle, id_getDismissButtonListener), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_ == IntPtr.Zero)
					id_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_ = JNIEnv.GetMethodID (class_ref, "setDismissButtonListener", "(Lcom/evdemex/sdk/messaging/EvdemexDismissButtonListener;)V");
				JValue* __args = stackalloc JValue [1];
				// Null maps to IntPtr.Zero; any other value must be a Java.Lang.Object for the
				// cast to succeed, and its handle is passed without creating a reference.
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				JNIEnv.CallVoidMethod  (Handle, id_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_, __args);
			}
		}

		static Delegate cb_getExternalUserId;
#pragma warning disable 0169
		static Delegate GetGetExternalUserIdHandler ()
		{
			if (cb_getExternalUserId == null)
				cb_getExternalUserId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetExternalUserId);
			return cb_getExternalUserId;
		}

		static IntPtr n_GetExternalUserId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed ExternalUserId is copied into a new Java string, whose local reference
			// is returned to Java rather than deleted.
			return JNIEnv.NewString (__this.ExternalUserId);
		}
#pragma warning restore 0169

		IntPtr id_getExternalUserId;
		public unsafe string ExternalUserId {
			get {
				if (id_getExternalUserId == IntPtr.Zero)
					id_getExternalUserId = JNIEnv.GetMethodID (class_ref, "getExternalUserId", "()Ljava/lang/String;");
				// Descriptor ()Ljava/lang/String;: no parameters and a String result, which
				// GetString copies and whose reference it then releases.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getExternalUserId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getInitialisedTime;
#pragma warning disable 0169
		static Delegate GetGetInitialisedTimeHandler ()
		{
			if (cb_getInitialisedTime == null)
				cb_getInitialisedTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInitialisedTime);
			return cb_getInitialisedTime;
		}

		static IntPtr n_GetInitialisedTime (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed Date is handed back as a local reference for Java's return value.
			return JNIEnv.ToLocalJniHandle (__this.InitialisedTime);
		}
#pragma warning restore 0169

		IntPtr id_getInitialisedTime;
		public unsafe global::Java.Util.Date InitialisedTime {
			get {
				if (id_getInitialisedTime == IntPtr.Zero)
					id_getInitialisedTime = JNIEnv.GetMethodID (class_ref, "getInitialisedTime", "()Ljava/util/Date;");
				// The Java Date comes back as a Java.Util.Date wrapper that owns the returned
				// reference; no conversion to a managed date type happens here.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallObjectMethod  (Handle, id_getInitialisedTime), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getInstallButtonListener;
#pragma warning disable 0169
		static Delegate GetGetInstallButtonListenerHandler ()
		{
			if (cb_getInstallButtonListener == null)
				cb_getInstallButtonListener = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInstallButtonListener);
			return cb_getInstallButtonListener;
		}

		static IntPtr n_GetInstallButtonListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed install button listener to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.InstallButtonListener);
		}
#pragma warning restore 0169

		static Delegate cb_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_;
#pragma warning disable 0169
		static Delegate GetSetInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_Handler ()
		{
			if (cb_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_ == null)
				cb_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_);
			return cb_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_;
		}

		static void n_SetInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The incoming install listener is wrapped without taking ownership and assigned
			// through the property.
			__this.InstallButtonListener = p0;
		}
#pragma warning restore 0169

		IntPtr id_getInstallButtonListener;
		/// <summary>
		/// Getter and setter use different Java methods, getInstallButtonListener and
		/// setInstallButtonListener, so each keeps its own ID cache.
		/// </summary>
		IntPtr id_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_;
		public unsafe global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListener InstallButtonListener {
			get {
				if (id_getInstallButtonListener == IntPtr.Zero)
					id_getInstallButtonListener = JNIEnv.GetMethodID (class_ref, "getInstallButtonListener", "()Lcom/evdemex/sdk/messaging/EvdemexInstallButtonListener;");
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListener> (JNIEnv.CallObjectMethod  (Handle, id_getInstallButtonListener), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_ == IntPtr.Zero)
					id_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_ = JNIEnv.GetMethodID (class_ref, "setInstallButtonListener", "(Lcom/evdemex/sdk/messaging/EvdemexInstallButtonListener;)V");
				JValue* __args = stackalloc JValue [1];
				// Same null and cast rule as the other listener setters: null becomes a Java null,
				// and anything else passes its existing Handle.
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				JNIEnv.CallVoidMethod  (Handle, id_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_, __args);
			}
		}

		static Delegate cb_isStarted;
#pragma warning disable 0169
		static Delegate GetIsStartedHandler ()
		{
			// The _PP_Z shape returns Z, the JNI boolean, so no reference is involved in either
			// direction.
			if (cb_isStarted == null)
				cb_isStarted = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsStarted);
			return cb_isStarted;
		}

		static bool n_IsStarted (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The bool is returned as is; there is nothing to allocate or release.
			return __this.IsStarted;
		}
#pragma warning restore 0169

		IntPtr id_isStarted;
		public unsafe bool IsStarted {
			get {
				if (id_isStarted == IntPtr.Zero)
					id_isStarted = JNIEnv.GetMethodID (class_ref, "isStarted", "()Z");
				// CallBooleanMethod returns a value rather than a reference, so, unlike the string
				// and object getters, no ownership flag is needed.
				return JNIEnv.CallBooleanMethod  (Handle, id_isStarted);
			}
		}

		static Delegate cb_getLanguage;
#pragma warning disable 0169
		static Delegate GetGetLanguageHandler ()
		{
			if (cb_getLanguage == null)
				cb_getLanguage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLanguage);
			return cb_getLanguage;
		}

		static IntPtr n_GetLanguage (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the managed Language into a new Java string, whose local reference is the
			// callback's return value.
			return JNIEnv.NewString (__this.Language);
		}
#pragma warning restore 0169

		IntPtr id_getLanguage;
		public unsafe string Language {
			get {
				if (id_getLanguage == IntPtr.Zero)
					id_getLanguage = JNIEnv.GetMethodID (class_ref, "getLanguage", "()Ljava/lang/String;");
				// The property has only a getter, which returns a String. Changing the language
				// goes through SetLanguage, which takes a Locale instead.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getLanguage), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getMessageCenterCampaigns;
#pragma warning disable 0169
		static Delegate GetGetMessageCenterCampaignsHandler ()
		{
			if (cb_getMessageCenterCampaigns == null)
				cb_getMessageCenterCampaigns = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMessageCenterCampaigns);
			return cb_getMessageCenterCampaigns;
		}

		static IntPtr n_GetMessageCenterCampaigns (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// JavaList<EvdemexBaseCampaign>.ToLocalJniHandle turns the managed list into a Java
			// List and returns a local reference to it for Java's return value.
			return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign>.ToLocalJniHandle (__this.MessageCenterCampaigns);
		}
#pragma warning restore 0169

		IntPtr id_getMessageCenterCampaigns;
		public unsafe global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> MessageCenterCampaigns {
			get {
				if (id_getMessageCenterCampaigns == IntPtr.Zero)
					id_getMessageCenterCampaigns = JNIEnv.GetMethodID (class_ref, "getMessageCenterCampaigns", "()Ljava/util/List;");
				// The descriptor returns a raw java.util.List with no element type, because JNI
				// descriptors carry no generic arguments. The EvdemexBaseCampaign element type
				// comes only from the JavaList wrapper built over the returned reference.
				return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getMessageCenterCampaigns), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getResourceManager;
#pragma warning disable 0169
		static Delegate GetGetResourceManagerHandler ()
		{
			if (cb_getResourceManager == null)
				cb_getResourceManager = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetResourceManager);
			return cb_getResourceManager;
		}

		static IntPtr n_GetResourceManager (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed resource manager to Java as a local reference.
			return JNIEnv.ToLocalJniHandle (__this.ResourceManager);
		}
#pragma warning restore 0169

		IntPtr id_getResourceManager;
		public unsafe global::Com.Evdemex.Sdk.EvdemexResourceManager ResourceManager {
			get {
				if (id_getResourceManager == IntPtr.Zero)
					id_getResourceManager = JNIEnv.GetMethodID (class_ref, "getResourceManager", "()Lcom/evdemex/sdk/EvdemexResourceManager;");
				// The returned reference is wrapped as an EvdemexResourceManager under
				// TransferLocalRef, so the wrapper owns it.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (JNIEnv.CallObjectMethod  (Handle, id_getResourceManager), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getUserId;
#pragma warning disable 0169
		static Delegate GetGetUserIdHandler ()
		{
			if (cb_getUserId == null)
				cb_getUserId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetUserId);
			return cb_getUserId;
		}

		static IntPtr n_GetUserId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the managed UserId into a Java string returned to the caller.
			return JNIEnv.NewString (__this.UserId);
		}
#pragma warning restore 0169

		IntPtr id_getUserId;
		public unsafe string UserId {
			get {
				if (id_getUserId == IntPtr.Zero)
					id_getUserId = JNIEnv.GetMethodID (class_ref, "getUserId", "()Ljava/lang/String;");
				// Reads getUserId with descriptor ()Ljava/lang/String; and copies the result into
				// a managed string, releasing the reference.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getUserId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_;
#pragma warning disable 0169
		static Delegate GetButtonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_Handler ()
		{
			if (cb_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ == null)
				cb_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ButtonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_);
			return cb_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_;
		}

		static void n_ButtonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The button is wrapped as a Java-backed object under DoNotTransfer and passed on to
			// the managed implementation unchanged.
			global::Com.Evdemex.Sdk.Messaging.EvdemexButton p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ButtonWasPressedByUser (p0);
		}
#pragma warning restore 0169

		IntPtr id_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_;
		public unsafe void ButtonWasPressedByUser (global::Com.Evdemex.Sdk.Messaging.EvdemexButton p0)
		{
			if (id_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ == IntPtr.Zero)
				id_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ = JNIEnv.GetMethodID (class_ref, "buttonWasPressedByUser", "(Lcom/evdemex/sdk/messaging/EvdemexButton;)V");
			JValue* __args = stackalloc JValue [1];
			// The button is stored through the JValue object constructor, which reads its handle;
			// no local reference is created, so none is deleted.
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_, __args);
		}

		static Delegate cb_currencyGiven_Ljava_lang_String_D;
#pragma warning disable 0169
		static Delegate GetCurrencyGiven_Ljava_lang_String_DHandler ()
		{
			if (cb_currencyGiven_Ljava_lang_String_D == null)
				cb_currencyGiven_Ljava_lang_String_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLD_V) n_CurrencyGiven_Ljava_lang_String_D);
			return cb_currencyGiven_Ljava_lang_String_D;
		}

		static void n_CurrencyGiven_Ljava_lang_String_D (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, double p1)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// Only p0 needs converting; p1 arrives as a plain double.
			__this.CurrencyGiven (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_currencyGiven_Ljava_lang_String_D;
		public unsafe void CurrencyGiven (string p0, double p1)
		{
			if (id_currencyGiven_Ljava_lang_String_D == IntPtr.Zero)
				id_currencyGiven_Ljava_lang_String_D = JNIEnv.GetMethodID (class_ref, "currencyGiven", "(Ljava/lang/String;D)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			// Slot 1 takes the double by value. Only native_p0 is a reference, and it is released
			// after the call.
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_currencyGiven_Ljava_lang_String_D, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_event_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetEvent_Ljava_lang_String_Handler ()
		{
			if (cb_event_Ljava_lang_String_ == null)
				cb_event_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Event_Ljava_lang_String_);
			return cb_event_Ljava_lang_String_;
		}

		static void n_Event_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// Forwards to the single-argument Event overload on the managed peer; the two-argument
			// overload has its own callback below.
			__this.Event (p0);
		}
#pragma warning restore 0169

		IntPtr id_event_Ljava_lang_String_;
		public unsafe void Event (string p0)
		{
			if (id_event_Ljava_lang_String_ == IntPtr.Zero)
				id_event_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "event", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod  (Handle, id_event_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_event_Ljava_lang_String_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetEvent_Ljava_lang_String_Ljava_util_Map_Handler ()
		{
			if (cb_event_Ljava_lang_String_Ljava_util_Map_ == null)
				cb_event_Ljava_lang_String_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Event_Ljava_lang_String_Ljava_util_Map_);
			return cb_event_Ljava_lang_String_Ljava_util_Map_;
		}

		static void n_Event_Ljava_lang_String_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// JavaDictionary<string, string>.FromJniHandle wraps the incoming Java Map without
			// taking ownership, so the managed side reads the Java map through the IDictionary
			// interface.
			global::System.Collections.Generic.IDictionary<string, string> p1 = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Event (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_event_Ljava_lang_String_Ljava_util_Map_;
		public unsafe void Event (string p0, global::System.Collections.Generic.IDictionary<string, string> p1)
		{
			if (id_event_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
				id_event_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "event", "(Ljava/lang/String;Ljava/util/Map;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// ToLocalJniHandle builds a Java Map for the managed dictionary and returns a local
			// reference to it, which is released after the call along with the string.
			IntPtr native_p1 = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod  (Handle, id_event_Ljava_lang_String_Ljava_util_Map_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static Delegate cb_flushToDisk;
#pragma warning disable 0169
		static Delegate GetFlushToDiskHandler ()
		{
			// No arguments and no result, so the PP_V shape, like the other parameterless void
			// callbacks.
			if (cb_flushToDisk == null)
				cb_flushToDisk = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_FlushToDisk);
			return cb_flushToDisk;
		}

		static void n_FlushToDisk (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FlushToDisk ();
		}
#pragma warning restore 0169

		IntPtr id_flushToDisk;
		public void FlushToDisk ()
		{
			if (id_flushToDisk == IntPtr.Zero)
				id_flushToDisk = JNIEnv.GetMethodID (class_ref, "flushToDisk", "()V");
			// Looks up flushToDisk with descriptor ()V and calls it on the wrapped object with no
			// argument array.
			JNIEnv.CallVoidMethod  (Handle, id_flushToDisk);
		}

		static Delegate cb_getAppStoreURLForApp_I;
#pragma warning disable 0169
		static Delegate GetGetAppStoreURLForApp_IHandler ()
		{
			if (cb_getAppStoreURLForApp_I == null)
				cb_getAppStoreURLForApp_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetAppStoreURLForApp_I);
			return cb_getAppStoreURLForApp_I;
		}

		static IntPtr n_GetAppStoreURLForApp_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The int arrives directly; the returned managed string is copied into a new Java
			// string and handed back as the return value.
			return JNIEnv.NewString (__this.GetAppStoreURLForApp (p0));
		}
#pragma warning restore 0169

		IntPtr id_getAppStoreURLForApp_I;
		public unsafe string GetAppStoreURLForApp (int p0)
		{
			if (id_getAppStoreURLForApp_I == IntPtr.Zero)
				id_getAppStoreURLForApp_I = JNIEnv.GetMethodID (class_ref, "getAppStoreURLForApp", "(I)Ljava/lang/String;");
			JValue* __args = stackalloc JValue [1];
			// The int goes straight into the single JValue slot. The String result is then copied
			// and its reference released by GetString under TransferLocalRef.
			__args [0] = new JValue (p0);
			return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getAppStoreURLForApp_I, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
#pragma warning disable 0169
		static Delegate GetGetMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler ()
		{
			if (cb_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ == null)
				cb_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_);
			return cb_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
		}

		static IntPtr n_GetMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The orientation is wrapped without ownership, and the managed list result is turned
			// into a Java List local reference for the return value.
			return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign>.ToLocalJniHandle (__this.GetMessageCenterCampaigns (p0));
		}
#pragma warning restore 0169

		IntPtr id_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
		public unsafe global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> GetMessageCenterCampaigns (global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation p0)
		{
			if (id_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ == IntPtr.Zero)
				id_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ = JNIEnv.GetMethodID (class_ref, "getMessageCenterCampaigns", "(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Ljava/util/List;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The orientation is passed by its existing handle, and the returned Java List is
			// wrapped as a JavaList of EvdemexBaseCampaign that owns the reference.
			return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_;
#pragma warning disable 0169
		static Delegate GetGetUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_Handler ()
		{
			if (cb_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_ == null)
				cb_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_GetUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_);
			return cb_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_;
		}

		static void n_GetUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The listener is wrapped under DoNotTransfer and handed to the managed
			// GetUserResources.
			global::Com.Evdemex.Sdk.IEvdemexUserResourcesListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexUserResourcesListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.GetUserResources (p0);
		}
#pragma warning restore 0169

		IntPtr id_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_;
		public unsafe void GetUserResources (global::Com.Evdemex.Sdk.IEvdemexUserResourcesListener p0)
		{
			if (id_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_ == IntPtr.Zero)
				id_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_ = JNIEnv.GetMethodID (class_ref, "getUserResources", "(Lcom/evdemex/sdk/EvdemexUserResourcesListener;)V");
			JValue* __args = stackalloc JValue [1];
			// A null listener becomes a Java null; otherwise the listener must be a
			// Java.Lang.Object for the cast to reach its Handle.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_, __args);
		}

		static Delegate cb_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_;
#pragma warning disable 0169
		static Delegate GetGetUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_Handler ()
		{
			if (cb_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_ == null)
				cb_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_GetUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_);
			return cb_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_;
		}

		static void n_GetUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same shape as the user resources callback, but wraps the argument as the diff
			// listener interface.
			global::Com.Evdemex.Sdk.IEvdemexUserResourcesDiffListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexUserResourcesDiffListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.GetUserResourcesDiff (p0);
		}
#pragma warning restore 0169

		IntPtr id_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_;
		public unsafe void GetUserResourcesDiff (global::Com.Evdemex.Sdk.IEvdemexUserResourcesDiffListener p0)
		{
			if (id_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_ == IntPtr.Zero)
				id_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_ = JNIEnv.GetMethodID (class_ref, "getUserResourcesDiff", "(Lcom/evdemex/sdk/EvdemexUserResourcesDiffListener;)V");
			JValue* __args = stackalloc JValue [1];
			// Passes the diff listener by its existing handle, or zero for null, with no reference
			// to release afterwards.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_, __args);
		}

		static Delegate cb_handleDeeplink_Landroid_os_Bundle_;
#pragma warning disable 0169
		static Delegate GetHandleDeeplink_Landroid_os_Bundle_Handler ()
		{
			if (cb_handleDeeplink_Landroid_os_Bundle_ == null)
				cb_handleDeeplink_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_HandleDeeplink_Landroid_os_Bundle_);
			return cb_handleDeeplink_Landroid_os_Bundle_;
		}

		static void n_HandleDeeplink_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Bundle arrives as a Java reference and is wrapped as an Android.OS.Bundle
			// without taking ownership.
			global::Android.OS.Bundle p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.HandleDeeplink (p0);
		}
#pragma warning restore 0169

		IntPtr id_handleDeeplink_Landroid_os_Bundle_;
		public unsafe void HandleDeeplink (global::Android.OS.Bundle p0)
		{
			if (id_handleDeeplink_Landroid_os_Bundle_ == IntPtr.Zero)
				id_handleDeeplink_Landroid_os_Bundle_ = JNIEnv.GetMethodID (class_ref, "handleDeeplink", "(Landroid/os/Bundle;)V");
			JValue* __args = stackalloc JValue [1];
			// Passes the bundle's handle, or zero when p0 is null, so no local reference is
			// created or deleted.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_handleDeeplink_Landroid_os_Bundle_, __args);
		}

		static Delegate cb_handleDeferredDeeplink_Landroid_os_Bundle_;
#pragma warning disable 0169
		static Delegate GetHandleDeferredDeeplink_Landroid_os_Bundle_Handler ()
		{
			if (cb_handleDeferredDeeplink_Landroid_os_Bundle_ == null)
				cb_handleDeferredDeeplink_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_HandleDeferredDeeplink_Landroid_os_Bundle_);
			return cb_handleDeferredDeeplink_Landroid_os_Bundle_;
		}

		static void n_HandleDeferredDeeplink_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same as the deeplink callback above, but forwards to HandleDeferredDeeplink.
			global::Android.OS.Bundle p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.HandleDeferredDeeplink (p0);
		}
#pragma warning restore 0169

		IntPtr id_handleDeferredDeeplink_Landroid_os_Bundle_;
		public unsafe void HandleDeferredDeeplink (global::Android.OS.Bundle p0)
		{
			if (id_handleDeferredDeeplink_Landroid_os_Bundle_ == IntPtr.Zero)
				id_handleDeferredDeeplink_Landroid_os_Bundle_ = JNIEnv.GetMethodID (class_ref, "handleDeferredDeeplink", "(Landroid/os/Bundle;)V");
			JValue* __args = stackalloc JValue [1];
			// Descriptor (Landroid/os/Bundle;)V with method name handleDeferredDeeplink; the
			// bundle travels by its existing handle.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_handleDeferredDeeplink_Landroid_os_Bundle_, __args);
		}

		static Delegate cb_iap_ILjava_lang_String_DLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetIap_ILjava_lang_String_DLjava_lang_String_Handler ()
		{
			if (cb_iap_ILjava_lang_String_DLjava_lang_String_ == null)
				cb_iap_ILjava_lang_String_DLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILDL_V) n_Iap_ILjava_lang_String_DLjava_lang_String_);
			return cb_iap_ILjava_lang_String_DLjava_lang_String_;
		}

		static void n_Iap_ILjava_lang_String_DLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, double p2, IntPtr native_p3)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string p3 = JNIEnv.GetString (native_p3, JniHandleOwnership.DoNotTransfer);
			// Only the two strings need converting; the int p0 and double p2 arrive as plain
			// values.
			__this.Iap (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		IntPtr id_iap_ILjava_lang_String_DLjava_lang_String_;
		public unsafe void Iap (int p0, string p1, double p2, string p3)
		{
			if (id_iap_ILjava_lang_String_DLjava_lang_String_ == IntPtr.Zero)
				id_iap_ILjava_lang_String_DLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "iap", "(ILjava/lang/String;DLjava/lang/String;)V");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			JValue* __args = stackalloc JValue [4];
			// Slot 0 takes the int by value, so only slots 1 and 3 hold references created here,
			// and those two are the ones deleted after the call.
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (native_p3);
			JNIEnv.CallVoidMethod  (Handle, id_iap_ILjava_lang_String_DLjava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p3);
		}

		static Delegate cb_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_;
#pragma warning disable 0169
		static Delegate GetIap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Handler ()
		{
			if (cb_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_ == null)
				cb_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILDLL_V) n_Iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_);
			return cb_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_;
		}

		static void n_Iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, double p2, IntPtr native_p3, IntPtr native_p4)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string p3 = JNIEnv.GetString (native_p3, JniHandleOwnership.DoNotTransfer);
			// The rewards object is wrapped under DoNotTransfer and passed to the five-argument
			// managed Iap.
			global::Com.Evdemex.Sdk.EvdemexIAPRewards p4 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexIAPRewards> (native_p4, JniHandleOwnership.DoNotTransfer);
			__this.Iap (p0, p1, p2, p3, p4);
		}
#pragma warning restore 0169

		IntPtr id_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_;
		/// <summary>
		/// Adds EvdemexIAPRewards as a fifth parameter after the four used by the other iap overload.
		/// </summary>
		public unsafe void Iap (int p0, string p1, double p2, string p3, global::Com.Evdemex.Sdk.EvdemexIAPRewards p4)
		{
			if (id_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_ == IntPtr.Zero)
				id_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_ = JNIEnv.GetMethodID (class_ref, "iap", "(ILjava/lang/String;DLjava/lang/String;Lcom/evdemex/sdk/EvdemexIAPRewards;)V");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			JValue* __args = stackalloc JValue [5];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (native_p3);
			// Slot 4 holds the rewards object through its own handle, so after the call only the
			// two strings are deleted, not three references.
			__args [4] = new JValue (p4);
			JNIEnv.CallVoidMethod  (Handle, id_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p3);
		}

		static Delegate cb_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_;
#pragma warning disable 0169
		static Delegate GetIdentify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_Handler ()
		{
			if (cb_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_ == null)
				cb_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_);
			return cb_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_;
		}

		static void n_Identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The identity response argument is wrapped as the IEvdemexIdentityResponse interface
			// without taking ownership.
			global::Com.Evdemex.Sdk.IEvdemexIdentityResponse p1 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexIdentityResponse> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Identify (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_;
		public unsafe void Identify (string p0, global::Com.Evdemex.Sdk.IEvdemexIdentityResponse p1)
		{
			if (id_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_ == IntPtr.Zero)
				id_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_ = JNIEnv.GetMethodID (class_ref, "identify", "(Ljava/lang/String;Lcom/evdemex/sdk/EvdemexIdentityResponse;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			// The response callback object is passed by handle, or as zero for null. Only the
			// string in slot 0 is a new reference and is released after the call.
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_;
#pragma warning disable 0169
		static Delegate GetMessageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_Handler ()
		{
			if (cb_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ == null)
				cb_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_MessageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_);
			return cb_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_;
		}

		static void n_MessageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the message format argument and forwards it to the managed
			// MessageWasShownToUser.
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.MessageWasShownToUser (p0);
		}
#pragma warning restore 0169

		IntPtr id_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_;
		public unsafe void MessageWasShownToUser (global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat p0)
		{
			if (id_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ == IntPtr.Zero)
				id_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ = JNIEnv.GetMethodID (class_ref, "messageWasShownToUser", "(Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;)V");
			JValue* __args = stackalloc JValue [1];
			// The message format is stored through the JValue object constructor, so it adds no
			// reference that would need deleting.
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_, __args);
		}

		static Delegate cb_purchase_Ljava_lang_String_Ljava_lang_String_II;
#pragma warning disable 0169
		static Delegate GetPurchase_Ljava_lang_String_Ljava_lang_String_IIHandler ()
		{
			// The _PPLLII_V shape is two references followed by two ints, matching purchase's
			// (String, String, int, int).
			if (cb_purchase_Ljava_lang_String_Ljava_lang_String_II == null)
				cb_purchase_Ljava_lang_String_Ljava_lang_String_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLII_V) n_Purchase_Ljava_lang_String_Ljava_lang_String_II);
			return cb_purchase_Ljava_lang_String_Ljava_lang_String_II;
		}

		static void n_Purchase_Ljava_lang_String_Ljava_lang_String_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2, int p3)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			// The two strings are copied out; the two ints p2 and p3 are passed through unchanged.
			__this.Purchase (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		IntPtr id_purchase_Ljava_lang_String_Ljava_lang_String_II;
		public unsafe void Purchase (string p0, string p1, int p2, int p3)
		{
			if (id_purchase_Ljava_lang_String_Ljava_lang_String_II == IntPtr.Zero)
				id_purchase_Ljava_lang_String_Ljava_lang_String_II = JNIEnv.GetMethodID (class_ref, "purchase", "(Ljava/lang/String;Ljava/lang/String;II)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			// Slots 2 and 3 take the ints by value, so only the two strings in slots 0 and 1 are
			// deleted after the call.
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			JNIEnv.CallVoidMethod  (Handle, id_purchase_Ljava_lang_String_Ljava_lang_String_II, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static Delegate cb_refreshCampaignsAndResources;
#pragma warning disable 0169
		static Delegate GetRefreshCampaignsAndResourcesHandler ()
		{
			if (cb_refreshCampaignsAndResources == null)
				cb_refreshCampaignsAndResources = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_RefreshCampaignsAndResources);
			return cb_refreshCampaignsAndResources;
		}

		static void n_RefreshCampaignsAndResources (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RefreshCampaignsAndResources ();
		}
#pragma warning restore 0169

		IntPtr id_refreshCampaignsAndResources;
		public void RefreshCampaignsAndResources ()
		{
			if (id_refreshCampaignsAndResources == IntPtr.Zero)
				id_refreshCampaignsAndResources = JNIEnv.GetMethodID (class_ref, "refreshCampaignsAndResources", "()V");
			// Calls refreshCampaignsAndResources with descriptor ()V; there are no arguments to
			// marshal and no result to convert.
			JNIEnv.CallVoidMethod  (Handle, id_refreshCampaignsAndResources);
		}

		static Delegate cb_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_;
#pragma warning disable 0169
		static Delegate GetRemoveMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Handler ()
		{
			if (cb_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ == null)
				cb_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_);
			return cb_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_;
		}

		static void n_RemoveMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the campaign as an EvdemexBaseCampaign without taking ownership and forwards
			// it.
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RemoveMessageCenterCampaign (p0);
		}
#pragma warning restore 0169

		IntPtr id_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_;
		public unsafe void RemoveMessageCenterCampaign (global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign p0)
		{
			if (id_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ == IntPtr.Zero)
				id_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ = JNIEnv.GetMethodID (class_ref, "removeMessageCenterCampaign", "(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;)V");
			JValue* __args = stackalloc JValue [1];
			// The campaign is passed by its own handle, and nothing is released after the call.
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_, __args);
		}

		static Delegate cb_sendQueuedEvents;
#pragma warning disable 0169
		static Delegate GetSendQueuedEventsHandler ()
		{
			if (cb_sendQueuedEvents == null)
				cb_sendQueuedEvents = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SendQueuedEvents);
			return cb_sendQueuedEvents;
		}

		static void n_SendQueuedEvents (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SendQueuedEvents ();
		}
#pragma warning restore 0169

		IntPtr id_sendQueuedEvents;
		public void SendQueuedEvents ()
		{
			if (id_sendQueuedEvents == IntPtr.Zero)
				id_sendQueuedEvents = JNIEnv.GetMethodID (class_ref, "sendQueuedEvents", "()V");
			// Parameterless void call on the wrapped object; only the method ID needs a first-time
			// lookup.
			JNIEnv.CallVoidMethod  (Handle, id_sendQueuedEvents);
		}

		static Delegate cb_sessionEnd;
#pragma warning disable 0169
		static Delegate GetSessionEndHandler ()
		{
			if (cb_sessionEnd == null)
				cb_sessionEnd = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SessionEnd);
			return cb_sessionEnd;
		}

		static void n_SessionEnd (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SessionEnd ();
		}
#pragma warning restore 0169

		IntPtr id_sessionEnd;
		public void SessionEnd ()
		{
			if (id_sessionEnd == IntPtr.Zero)
				id_sessionEnd = JNIEnv.GetMethodID (class_ref, "sessionEnd", "()V");
			// Same parameterless pattern as the other ()V calls, here with the sessionEnd method
			// name.
			JNIEnv.CallVoidMethod  (Handle, id_sessionEnd);
		}

		static Delegate cb_sessionStart;
#pragma warning disable 0169
		static Delegate GetSessionStartHandler ()
		{
			if (cb_sessionStart == null)
				cb_sessionStart = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SessionStart);
			return cb_sessionStart;
		}

		static void n_SessionStart (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SessionStart ();
		}
#pragma warning restore 0169

		IntPtr id_sessionStart;
		public void SessionStart ()
		{
			if (id_sessionStart == IntPtr.Zero)
				id_sessionStart = JNIEnv.GetMethodID (class_ref, "sessionStart", "()V");
			// Same parameterless pattern with the sessionStart method name; no argument array and
			// no references to clean up.
			JNIEnv.CallVoidMethod  (Handle, id_sessionStart);
		}

		static Delegate cb_setCustomPayloadForConversationInput_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetSetCustomPayloadForConversationInput_Ljava_util_Map_Handler ()
		{
			if (cb_setCustomPayloadForConversationInput_Ljava_util_Map_ == null)
				cb_setCustomPayloadForConversationInput_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCustomPayloadForConversationInput_Ljava_util_Map_);
			return cb_setCustomPayloadForConversationInput_Ljava_util_Map_;
		}

		static void n_SetCustomPayloadForConversationInput_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Uses the non-generic JavaDictionary, so the managed side receives an untyped
			// IDictionary rather than string-to-string pairs.
			global::System.Collections.IDictionary p0 = global::Android.Runtime.JavaDictionary.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetCustomPayloadForConversationInput (p0);
		}
#pragma warning restore 0169

		IntPtr id_setCustomPayloadForConversationInput_Ljava_util_Map_;
		public unsafe void SetCustomPayloadForConversationInput (global::System.Collections.IDictionary p0)
		{
			if (id_setCustomPayloadForConversationInput_Ljava_util_Map_ == IntPtr.Zero)
				id_setCustomPayloadForConversationInput_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "setCustomPayloadForConversationInput", "(Ljava/util/Map;)V");
			// The untyped dictionary is converted to a Java Map local reference, passed in the
			// only slot and deleted after the call.
			IntPtr native_p0 = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod  (Handle, id_setCustomPayloadForConversationInput_Ljava_util_Map_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_setLanguage_Ljava_util_Locale_;
#pragma warning disable 0169
		static Delegate GetSetLanguage_Ljava_util_Locale_Handler ()
		{
			if (cb_setLanguage_Ljava_util_Locale_ == null)
				cb_setLanguage_Ljava_util_Locale_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetLanguage_Ljava_util_Locale_);
			return cb_setLanguage_Ljava_util_Locale_;
		}

		static void n_SetLanguage_Ljava_util_Locale_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Locale arrives as a Java reference and is wrapped as Java.Util.Locale without
			// taking ownership.
			global::Java.Util.Locale p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Locale> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetLanguage (p0);
		}
#pragma warning restore 0169

		IntPtr id_setLanguage_Ljava_util_Locale_;
		public unsafe void SetLanguage (global::Java.Util.Locale p0)
		{
			if (id_setLanguage_Ljava_util_Locale_ == IntPtr.Zero)
				id_setLanguage_Ljava_util_Locale_ = JNIEnv.GetMethodID (class_ref, "setLanguage", "(Ljava/util/Locale;)V");
			JValue* __args = stackalloc JValue [1];
			// Passes the Locale's handle, or zero for null. This is the only way to change the
			// language, since the Language property has no setter.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setLanguage_Ljava_util_Locale_, __args);
		}

		static Delegate cb_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_;
#pragma warning disable 0169
		static Delegate GetSetMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_Handler ()
		{
			if (cb_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_ == null)
				cb_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_);
			return cb_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_;
		}

		static void n_SetMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the message listener and forwards it. Unlike the button listeners, the message
			// listener has only this setter, with no matching getter.
			global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetMessageListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_;
		public unsafe void SetMessageListener (global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListener p0)
		{
			if (id_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_ == IntPtr.Zero)
				id_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_ = JNIEnv.GetMethodID (class_ref, "setMessageListener", "(Lcom/evdemex/sdk/messaging/EvdemexMessageListener;)V");
			JValue* __args = stackalloc JValue [1];
			// A null listener becomes a Java null; any other value is cast to Java.Lang.Object and
			// passed by its existing handle.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_, __args);
		}

		static Delegate cb_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_;
#pragma warning disable 0169
		static Delegate GetSetResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_Handler ()
		{
			if (cb_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_ == null)
				cb_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_);
			return cb_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_;
		}

		static void n_SetResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming resources listener under DoNotTransfer and forwards it to the
			// managed SetResourcesListener.
			global::Com.Evdemex.Sdk.IEvdemexResourcesListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexResourcesListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetResourcesListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_;
		public unsafe void SetResourcesListener (global::Com.Evdemex.Sdk.IEvdemexResourcesListener p0)
		{
			if (id_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_ == IntPtr.Zero)
				id_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_ = JNIEnv.GetMethodID (class_ref, "setResourcesListener", "(Lcom/evdemex/sdk/EvdemexResourcesListener;)V");
			JValue* __args = stackalloc JValue [1];
			// Same null and cast rule as the other listener setters, passing the listener's handle
			// without creating a reference.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_, __args);
		}

		static Delegate cb_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_;
#pragma warning disable 0169
		static Delegate GetShowMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Handler ()
		{
			if (cb_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ == null)
				cb_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_ShowMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_);
			return cb_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_;
		}

		static bool n_ShowMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The managed bool result is returned directly to Java; no reference is made for it.
			return __this.ShowMessageCenterCampaign (p0);
		}
#pragma warning restore 0169

		IntPtr id_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_;
		public unsafe bool ShowMessageCenterCampaign (global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign p0)
		{
			if (id_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ == IntPtr.Zero)
				id_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ = JNIEnv.GetMethodID (class_ref, "showMessageCenterCampaign", "(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The campaign is passed by handle, and CallBooleanMethod returns the Java boolean as
			// a managed bool with no ownership handling.
			return JNIEnv.CallBooleanMethod  (Handle, id_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_, __args);
		}

		static Delegate cb_shutdown;
#pragma warning disable 0169
		static Delegate GetShutdownHandler ()
		{
			if (cb_shutdown == null)
				cb_shutdown = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Shutdown);
			return cb_shutdown;
		}

		static void n_Shutdown (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Shutdown ();
		}
#pragma warning restore 0169

		IntPtr id_shutdown;
		public void Shutdown ()
		{
			if (id_shutdown == IntPtr.Zero)
				id_shutdown = JNIEnv.GetMethodID (class_ref, "shutdown", "()V");
			// Parameterless void call using the shutdown method name and descriptor ()V.
			JNIEnv.CallVoidMethod  (Handle, id_shutdown);
		}

		static Delegate cb_start_Landroid_app_Activity_;
#pragma warning disable 0169
		static Delegate GetStart_Landroid_app_Activity_Handler ()
		{
			if (cb_start_Landroid_app_Activity_ == null)
				cb_start_Landroid_app_Activity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Start_Landroid_app_Activity_);
			return cb_start_Landroid_app_Activity_;
		}

		static void n_Start_Landroid_app_Activity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p0 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Start (p0);
		}
#pragma warning restore 0169

		IntPtr id_start_Landroid_app_Activity_;
		public unsafe void Start (global::Android.App.Activity p0)
		{
			if (id_start_Landroid_app_Activity_ == IntPtr.Zero)
				id_start_Landroid_app_Activity_ = JNIEnv.GetMethodID (class_ref, "start", "(Landroid/app/Activity;)V");
			JValue* __args = stackalloc JValue [1];
			// The Activity is passed by its handle, or zero for null; a non-null value must be a
			// Java.Lang.Object, which every Activity wrapper is.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_start_Landroid_app_Activity_, __args);
		}

		static Delegate cb_start_Landroid_app_Activity_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetStart_Landroid_app_Activity_Ljava_lang_String_Handler ()
		{
			if (cb_start_Landroid_app_Activity_Ljava_lang_String_ == null)
				cb_start_Landroid_app_Activity_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Start_Landroid_app_Activity_Ljava_lang_String_);
			return cb_start_Landroid_app_Activity_Ljava_lang_String_;
		}

		static void n_Start_Landroid_app_Activity_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p0 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Start (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_start_Landroid_app_Activity_Ljava_lang_String_;
		public unsafe void Start (global::Android.App.Activity p0, string p1)
		{
			if (id_start_Landroid_app_Activity_Ljava_lang_String_ == IntPtr.Zero)
				id_start_Landroid_app_Activity_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "start", "(Landroid/app/Activity;Ljava/lang/String;)V");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			// Slot 0 carries the Activity by handle, and slot 1 the new string reference, which is
			// the only one deleted after the call.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod  (Handle, id_start_Landroid_app_Activity_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static Delegate cb_userUpdate_Ljava_lang_String_Ljava_util_Date_;
#pragma warning disable 0169
		static Delegate GetUserUpdate_Ljava_lang_String_Ljava_util_Date_Handler ()
		{
			if (cb_userUpdate_Ljava_lang_String_Ljava_util_Date_ == null)
				cb_userUpdate_Ljava_lang_String_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_UserUpdate_Ljava_lang_String_Ljava_util_Date_);
			return cb_userUpdate_Ljava_lang_String_Ljava_util_Date_;
		}

		static void n_UserUpdate_Ljava_lang_String_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The Date argument is wrapped as Java.Util.Date without taking ownership and passed
			// to the two-argument UserUpdate.
			global::Java.Util.Date p1 = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.UserUpdate (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_userUpdate_Ljava_lang_String_Ljava_util_Date_;
		public unsafe void UserUpdate (string p0, global::Java.Util.Date p1)
		{
			if (id_userUpdate_Ljava_lang_String_Ljava_util_Date_ == IntPtr.Zero)
				id_userUpdate_Ljava_lang_String_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "userUpdate", "(Ljava/lang/String;Ljava/util/Date;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			// The Date goes by its existing handle, or zero for null; only the string in slot 0 is
			// released afterwards.
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_userUpdate_Ljava_lang_String_Ljava_util_Date_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_userUpdate_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetUserUpdate_Ljava_util_Map_Handler ()
		{
			if (cb_userUpdate_Ljava_util_Map_ == null)
				cb_userUpdate_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UserUpdate_Ljava_util_Map_);
			return cb_userUpdate_Ljava_util_Map_;
		}

		static void n_UserUpdate_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemex __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming Java Map as a string-to-string dictionary without taking
			// ownership, unlike the untyped dictionary used by the conversation payload callback.
			global::System.Collections.Generic.IDictionary<string, string> p0 = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UserUpdate (p0);
		}
#pragma warning restore 0169

		IntPtr id_userUpdate_Ljava_util_Map_;
		public unsafe void UserUpdate (global::System.Collections.Generic.IDictionary<string, string> p0)
		{
			if (id_userUpdate_Ljava_util_Map_ == IntPtr.Zero)
				id_userUpdate_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "userUpdate", "(Ljava/util/Map;)V");
			// Converts the dictionary into a Java Map local reference. It is the only reference
			// made here and is deleted after the call.
			IntPtr native_p0 = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod  (Handle, id_userUpdate_Ljava_util_Map_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Static peer members naming the JNI type com/evdemex/sdk/IEvdemex and the managed
		/// IEvdemexInvoker. Being a static field, it is initialized before the constructor's
		/// Validate call first reads java_class_ref, so the interface class is available even for
		/// the first instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/IEvdemex", typeof (IEvdemexInvoker));
	}
}
