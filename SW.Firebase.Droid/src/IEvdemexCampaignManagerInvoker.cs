/*
 * Lets managed code call a Java object that implements the campaign manager interface, and lets
 * Java calls on that interface reach a managed implementation. The constructor first checks that
 * the handle's object implements the interface. It then keeps a global reference to the object's
 * runtime class in class_ref, and every property and method resolves its Java method ID against
 * that class on first use and caches it in a per-instance field. The static n_ methods run the
 * other way: given a raw JNI this pointer, they find the managed peer, call the matching member
 * and turn the result back into a JNI handle. Dispose releases class_ref, which the lookups depend
 * on.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using IJavaObject = Android.Runtime.IJavaObject;
using IJavaPeerable = Java.Interop.IJavaPeerable;
using JavaException = Java.Interop.JavaException;
using JavaObject = Java.Lang.Object;
using JniHandleOwnership = Android.Runtime.JniHandleOwnership;
using JniObjectReference = Java.Interop.JniObjectReference;
using JniPeerMembers = Java.Interop.JniPeerMembers;
using JValue = Android.Runtime.JValue;
namespace Com.Evdemex.Sdk
{
	/// <summary>
	/// Wraps a Java object that implements com/evdemex/sdk/IEvdemexCampaignManager so managed code can
	/// call it through JNI. DoNotGenerateAcw means no Java callable wrapper is emitted for this
	/// class.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/IEvdemexCampaignManager", DoNotGenerateAcw=true)]
	internal class IEvdemexCampaignManagerInvoker : global::Java.Lang.Object, global::Com.Evdemex.Sdk.IEvdemexCampaignManager {
		/// <summary>
		/// One instance shared by every invoker of this type, binding the Java interface name to
		/// this managed type; java_class_ref, JniPeerMembers and ThresholdType all read from it.
		/// </summary>
		static readonly JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/evdemex/sdk/IEvdemexCampaignManager", typeof (IEvdemexCampaignManagerInvoker));

		/// <summary>
		/// Global reference to the wrapped object's runtime class rather than the interface, set in
		/// the constructor and released in Dispose; each GetMethodID call below resolves against
		/// it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Handle of the interface class itself, read in this class only by Validate for the
		/// instance-of check.
		/// </summary>
		static IntPtr java_class_ref {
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
			// Returns the per-instance runtime class held in class_ref rather than the interface
			// class from _members.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}


		/// <summary>
		/// Turns a raw handle into the interface type; transfer decides what happens to the
		/// caller's reference.
		/// </summary>
		public static global::Com.Evdemex.Sdk.IEvdemexCampaignManager GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexCampaignManager> (handle, transfer)!;
		}

		/// <summary>
		/// Runs while the base constructor's argument is evaluated, so a handle whose object does
		/// not implement the interface throws InvalidCastException before the base is built; the
		/// message names the object's actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format (global::System.Globalization.CultureInfo.CurrentCulture, "Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.evdemex.sdk.IEvdemexCampaignManager"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference and then zeroes it, so a second Dispose skips the
		/// delete rather than freeing the same reference twice, and then hands off to the base
		/// Dispose.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IEvdemexCampaignManagerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is valid only in the current JNI frame.
			// Promoting it to a global reference keeps class_ref usable in later calls, and the
			// local reference is deleted at once so it does not pile up.
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed getAssetsOnDisk path. It stays null until the
		/// handler below is first requested.
		/// </summary>
		static Delegate? cb_getAssetsOnDisk;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once and returns the same one afterwards; the cast fixes its native
		/// shape as (env, this) returning an object handle.
		/// </summary>
		static Delegate GetGetAssetsOnDiskHandler ()
		{
			if (cb_getAssetsOnDisk == null)
				cb_getAssetsOnDisk = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAssetsOnDisk);
			return cb_getAssetsOnDisk;
		}

		/// <summary>
		/// DoNotTransfer leaves the caller's this reference untouched; the managed set is converted
		/// into a new local Java Set handle that goes back to the JNI caller.
		/// </summary>
		static IntPtr n_GetAssetsOnDisk (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexCampaignManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JavaSet<string>.ToLocalJniHandle (__this.AssetsOnDisk);
		}
#pragma warning restore 0169

		/// <summary>
		/// Zero means not yet resolved; once set, the ID is reused for the life of this instance.
		/// </summary>
		IntPtr id_getAssetsOnDisk;
		/// <summary>
		/// Calls getAssetsOnDisk with signature ()Ljava/util/Set;. TransferLocalRef gives the
		/// returned local reference to the set wrapper, so no separate delete is needed here.
		/// </summary>
		public unsafe global::System.Collections.Generic.ICollection<string> AssetsOnDisk {
			get {
				if (id_getAssetsOnDisk == IntPtr.Zero)
					id_getAssetsOnDisk = JNIEnv.GetMethodID (class_ref, "getAssetsOnDisk", "()Ljava/util/Set;");
				return JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getAssetsOnDisk), JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate? cb_getCacheDir;
#pragma warning disable 0169
		static Delegate GetGetCacheDirHandler ()
		{
			if (cb_getCacheDir == null)
				cb_getCacheDir = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCacheDir);
			return cb_getCacheDir;
		}

		static IntPtr n_GetCacheDir (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexCampaignManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.CacheDir);
		}
#pragma warning restore 0169

		IntPtr id_getCacheDir;
		/// <summary>
		/// Same lazy ID lookup and ownership transfer as AssetsOnDisk. A null File from Java comes
		/// back as null.
		/// </summary>
		public unsafe global::Java.IO.File? CacheDir {
			get {
				if (id_getCacheDir == IntPtr.Zero)
					id_getCacheDir = JNIEnv.GetMethodID (class_ref, "getCacheDir", "()Ljava/io/File;");
				return global::Java.Lang.Object.GetObject<global::Java.IO.File> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getCacheDir), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getConfig;
#pragma warning disable 0169
		static Delegate GetGetConfigHandler ()
		{
			if (cb_getConfig == null)
				cb_getConfig = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetConfig);
			return cb_getConfig;
		}

		static IntPtr n_GetConfig (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexCampaignManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Config);
		}
#pragma warning restore 0169

		IntPtr id_getConfig;
		public unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfigBase? Config {
			get {
				if (id_getConfig == IntPtr.Zero)
					id_getConfig = JNIEnv.GetMethodID (class_ref, "getConfig", "()Lcom/evdemex/sdk/config/EvdemexConfigBase;");
				// Returns the Java config object wrapped as EvdemexConfigBase, or null when Java
				// returns null.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Config.EvdemexConfigBase> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getConfig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getInitialisedTime;
#pragma warning disable 0169
		static Delegate GetGetInitialisedTimeHandler ()
		{
			if (cb_getInitialisedTime == null)
				cb_getInitialisedTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInitialisedTime);
			return cb_getInitialisedTime;
		}

		static IntPtr n_GetInitialisedTime (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexCampaignManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.InitialisedTime);
		}
#pragma warning restore 0169

		IntPtr id_getInitialisedTime;
		/// <summary>
		/// Only the method ID is cached here, never the Date, so each read of InitialisedTime or
		/// Now calls into Java again and wraps whatever it returns.
		/// </summary>
		public unsafe global::Java.Util.Date? InitialisedTime {
			get {
				if (id_getInitialisedTime == IntPtr.Zero)
					id_getInitialisedTime = JNIEnv.GetMethodID (class_ref, "getInitialisedTime", "()Ljava/util/Date;");
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getInitialisedTime), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getNow;
#pragma warning disable 0169
		static Delegate GetGetNowHandler ()
		{
			if (cb_getNow == null)
				cb_getNow = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetNow);
			return cb_getNow;
		}

		static IntPtr n_GetNow (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexCampaignManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Now);
		}
#pragma warning restore 0169

		IntPtr id_getNow;
		public unsafe global::Java.Util.Date? Now {
			get {
				if (id_getNow == IntPtr.Zero)
					id_getNow = JNIEnv.GetMethodID (class_ref, "getNow", "()Ljava/util/Date;");
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getNow), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_;
#pragma warning disable 0169
		static Delegate GetButtonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_Handler ()
		{
			if (cb_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ == null)
				cb_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ButtonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_);
			return cb_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_;
		}

		/// <summary>
		/// Both the this pointer and the button argument are borrowed from the JNI caller, hence
		/// DoNotTransfer for each; the button wrapper is passed on unchanged.
		/// </summary>
		static void n_ButtonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexCampaignManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evdemex.Sdk.Messaging.EvdemexButton? p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.ButtonWasPressedByUser (p0);
		}
#pragma warning restore 0169

		IntPtr id_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_;
		/// <summary>
		/// Uses a one-slot argument array on the stack. The JValue is built from the button object
		/// itself, so unlike the string-taking calls no new local reference is made and none has to
		/// be deleted after CallVoidMethod.
		/// </summary>
		public unsafe void ButtonWasPressedByUser (global::Com.Evdemex.Sdk.Messaging.EvdemexButton? p0)
		{
			if (id_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ == IntPtr.Zero)
				id_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ = JNIEnv.GetMethodID (class_ref, "buttonWasPressedByUser", "(Lcom/evdemex/sdk/messaging/EvdemexButton;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_, __args);
		}

		static Delegate? cb_getAppStoreURLForApp_I;
#pragma warning disable 0169
		static Delegate GetGetAppStoreURLForApp_IHandler ()
		{
			if (cb_getAppStoreURLForApp_I == null)
				cb_getAppStoreURLForApp_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetAppStoreURLForApp_I);
			return cb_getAppStoreURLForApp_I;
		}

		/// <summary>
		/// The int arrives as a plain value and is passed straight through; the managed string
		/// result becomes a new Java string handle for the caller.
		/// </summary>
		static IntPtr n_GetAppStoreURLForApp_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexCampaignManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.GetAppStoreURLForApp (p0));
		}
#pragma warning restore 0169

		IntPtr id_getAppStoreURLForApp_I;
		public unsafe string? GetAppStoreURLForApp (int p0)
		{
			if (id_getAppStoreURLForApp_I == IntPtr.Zero)
				id_getAppStoreURLForApp_I = JNIEnv.GetMethodID (class_ref, "getAppStoreURLForApp", "(I)Ljava/lang/String;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getAppStoreURLForApp_I, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_;
#pragma warning disable 0169
		static Delegate GetMessageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_Handler ()
		{
			if (cb_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ == null)
				cb_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_MessageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_);
			return cb_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_;
		}

		/// <summary>
		/// Like the button callback, this borrows both references with DoNotTransfer and forwards
		/// the wrapped message format unchanged.
		/// </summary>
		static void n_MessageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexCampaignManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat? p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.MessageWasShownToUser (p0);
		}
#pragma warning restore 0169

		IntPtr id_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_;
		/// <summary>
		/// Has the same single-object call shape as ButtonWasPressedByUser, with the message
		/// format's handle as the only argument to the void Java method.
		/// </summary>
		public unsafe void MessageWasShownToUser (global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat? p0)
		{
			if (id_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ == IntPtr.Zero)
				id_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ = JNIEnv.GetMethodID (class_ref, "messageWasShownToUser", "(Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_, __args);
		}

	}
}
