/*
 * Wraps a Java notification-builder class so .NET code can create it, call its methods and read
 * its int field, and so a managed subclass can override those methods. Every call goes through the
 * static `_members` table. It looks up JNI fields and methods by name and signature, turns .NET
 * arguments into JNI handles, and wraps the returned handles as managed objects. For each
 * overridable Java method there is a cached delegate, a handler that creates it, and a static `n_`
 * callback. Through these, Java can call a managed override: the callback finds the managed peer
 * for the Java object and calls the matching virtual member.
 */
using System;
using Android.Runtime;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Java.Util;
using Android.App;

namespace Com.Evdemex.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationBuilder']"
	[global::Android.Runtime.Register("com/evdemex/sdk/EvdemexNotificationBuilder", DoNotGenerateAcw=true)]
	public class EvdemexNotificationBuilder : global::Java.Lang.Object
	{


		/// <summary>
		/// Reads and writes the Java instance field `requestCode` of JNI type `I` (int) on every
		/// access. Nothing is cached on the managed side, so a value changed from Java is seen at
		/// once.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute("requestCode")]
		protected int RequestCode
		{
			// The key `"requestCode.I"` is the field name plus its JNI type. If either part does
			// not match the Java field, the lookup fails at run time.
			get { return _members.InstanceFields.GetInt32Value("requestCode.I", this); }
			set { _members.InstanceFields.SetValue("requestCode.I", this, value); }
		}
		/// <summary>
		/// JNI class handle taken from the shared peer-member table. It is the same value
		/// `ThresholdClass` returns.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base `Java.Lang.Object` the lookup table for this class, so its field and
		/// method resolution uses this Java class rather than a parent's.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The class handle the runtime compares against when it decides how to dispatch virtual
		/// calls on this wrapper.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type the `InvokeVirtual*` helpers compare with the instance's runtime type.
		/// When a managed subclass is involved, a call that reaches this base wrapper is dispatched
		/// non-virtually. That keeps an override that calls `base` from looping back into itself.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime when it wraps an existing Java object rather than creating one.
		/// `transfer` says whether this wrapper takes over the given reference or leaves it with
		/// the caller.
		/// </summary>
		protected EvdemexNotificationBuilder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Lcom/evdemex/sdk/EvdemexNotificationConfig;)V", "")]
		public unsafe EvdemexNotificationBuilder (global::Android.Content.Context context, global::Com.Evdemex.Sdk.EvdemexNotificationConfig config)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI constructor signature taking a Context and a EvdemexNotificationConfig and
			// returning void. If it does not match a real Java constructor, the lookup fails at
			// run time.
			const string __id = "(Landroid/content/Context;Lcom/evdemex/sdk/EvdemexNotificationConfig;)V";

			// A non-zero handle means a Java object already backs this instance, for example when
			// Java created the object and the runtime is activating its managed peer. Building a
			// second Java object here would lose that link, so the constructor stops.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// The two JNI arguments live on the stack only for this call. A null managed
				// argument becomes `IntPtr.Zero`, which Java sees as null.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((config == null) ? IntPtr.Zero : ((global::Java.Lang.Object) config).Handle);
				// Starts creation for the runtime type of `this`, which may be a managed subclass
				// rather than this class. The call returns a local reference to the new Java
				// object.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// Binds the new Java object to this wrapper before `FinishCreateInstance` runs.
				// This way, a callback made from inside the Java constructor can already find the
				// managed peer. `TransferLocalRef` makes the wrapper responsible for the local
				// reference.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction with the same signature and arguments used by
				// `StartCreateInstance`. The two calls have to stay paired and in this order.
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps the managed wrappers of both arguments reachable until the JNI call has
				// returned. Otherwise a collection could release the Java objects behind the raw
				// handles still held in `__args`.
				GC.KeepAlive (context);
				GC.KeepAlive (config);
			}
		}

		/// <summary>
		/// Delegate for the `getNotificationDetails` callback. It is created once and then reused
		/// for the life of the process.
		/// </summary>
		static Delegate cb_getNotificationDetails;
#pragma warning disable 0169
		/// <summary>
		/// The `Register` attribute on the getter names this handler. It builds the delegate on
		/// first request and returns the same instance afterwards. `JNINativeWrapper` wraps the
		/// callback so managed exceptions are handled at the JNI boundary instead of escaping into
		/// Java.
		/// </summary>
		static Delegate GetGetNotificationDetailsHandler ()
		{
			if (cb_getNotificationDetails == null)
				cb_getNotificationDetails = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNotificationDetails);
			return cb_getNotificationDetails;
		}

		/// <summary>
		/// Entry point Java uses when a managed subclass overrides the getter. It looks up the
		/// managed peer without taking ownership of the Java reference, reads the virtual property,
		/// and returns the result as a new local JNI reference for Java to use.
		/// </summary>
		static IntPtr n_GetNotificationDetails (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.NotificationDetails);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationBuilder']/method[@name='getNotificationDetails' and count(parameter)=0]"
		public virtual unsafe global::Com.Evdemex.Sdk.EvdemexNotificationDetails NotificationDetails {
			// Ties the getter to the Java method name, its JNI signature (no parameters, returns
			// the details type) and the handler method above.
			[global::Android.Runtime.Register ("getNotificationDetails", "()Lcom/evdemex/sdk/EvdemexNotificationDetails;", "GetGetNotificationDetailsHandler")]
			get {
				const string __id = "getNotificationDetails.()Lcom/evdemex/sdk/EvdemexNotificationDetails;";
				try {
					// The method takes no parameters, so `null` is passed as the argument array.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The wrapper takes ownership of the returned local reference. A null Java
					// result gives a null managed object.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationDetails> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate for the `getNotificationId` callback, filled the first time the handler is
		/// asked for it.
		/// </summary>
		static Delegate cb_getNotificationId;
#pragma warning disable 0169
		static Delegate GetGetNotificationIdHandler ()
		{
			if (cb_getNotificationId == null)
				cb_getNotificationId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetNotificationId);
			return cb_getNotificationId;
		}

		static int n_GetNotificationId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// An int crosses JNI by value, so it is returned as is, with no handle conversion or
			// reference handling.
			return __this.NotificationId;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationBuilder']/method[@name='getNotificationId' and count(parameter)=0]"
		public virtual unsafe int NotificationId {
			// Maps the getter to the Java method `getNotificationId` with signature `()I`: no
			// arguments, int result.
			[global::Android.Runtime.Register ("getNotificationId", "()I", "GetGetNotificationIdHandler")]
			get {
				const string __id = "getNotificationId.()I";
				try {
					// Calls the Java method as an int-returning instance method. No object
					// wrapping or reference cleanup is needed for the result.
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate for the `getNow` callback, built lazily by `GetGetNowHandler`.
		/// </summary>
		static Delegate cb_getNow;
#pragma warning disable 0169
		static Delegate GetGetNowHandler ()
		{
			if (cb_getNow == null)
				cb_getNow = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNow);
			return cb_getNow;
		}

		static IntPtr n_GetNow (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The `Date` returned by a managed override is turned into a local JNI reference for
			// Java. A null `Now` becomes a null Java reference.
			return JNIEnv.ToLocalJniHandle (__this.Now);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationBuilder']/method[@name='getNow' and count(parameter)=0]"
		protected virtual unsafe Java.Util.Date Now {
			// `Now` is protected and virtual, so a subclass can supply the time the Java side
			// reads through `getNow`.
			[global::Android.Runtime.Register ("getNow", "()Ljava/util/Date;", "GetGetNowHandler")]
			get {
				const string __id = "getNow.()Ljava/util/Date;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Wraps the returned `java.util.Date` and takes over its local reference.
					return global::Java.Lang.Object.GetObject<Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate for the `createButtonIntent` callback, keyed in its name by the two parameter
		/// types so overloads stay apart.
		/// </summary>
		static Delegate cb_createButtonIntent_Landroid_content_Context_Landroid_os_Bundle_;
#pragma warning disable 0169
		static Delegate GetCreateButtonIntent_Landroid_content_Context_Landroid_os_Bundle_Handler ()
		{
			if (cb_createButtonIntent_Landroid_content_Context_Landroid_os_Bundle_ == null)
				cb_createButtonIntent_Landroid_content_Context_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateButtonIntent_Landroid_content_Context_Landroid_os_Bundle_);
			return cb_createButtonIntent_Landroid_content_Context_Landroid_os_Bundle_;
		}

		/// <summary>
		/// Java passes the context and bundle as raw handles that it still owns. They are wrapped
		/// with `DoNotTransfer`, so no managed code releases them.
		/// </summary>
		static IntPtr n_CreateButtonIntent_Landroid_content_Context_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_msg)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle msg = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_msg, JniHandleOwnership.DoNotTransfer);
			// The intent built by the managed override goes back to Java as a new local reference.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.CreateButtonIntent (context, msg));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationBuilder']/method[@name='createButtonIntent' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.os.Bundle']]"
		[global::Android.Runtime.Register ("createButtonIntent", "(Landroid/content/Context;Landroid/os/Bundle;)Landroid/content/Intent;", "GetCreateButtonIntent_Landroid_content_Context_Landroid_os_Bundle_Handler")]
		public virtual unsafe global::Android.Content.Intent CreateButtonIntent (global::Android.Content.Context context, global::Android.OS.Bundle msg)
		{
			// The lookup key is the method name followed by its full JNI signature. Both
			// parameters and the return type have to match the Java method exactly.
			const string __id = "createButtonIntent.(Landroid/content/Context;Landroid/os/Bundle;)Landroid/content/Intent;";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				// A null context or bundle is sent to Java as a null reference rather than being
				// rejected here.
				__args [0] = new global::Java.Interop.JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((msg == null) ? IntPtr.Zero : ((global::Java.Lang.Object) msg).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The resulting `Intent` wrapper takes over the local reference Java returned.
				return global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps both argument wrappers alive until the Java call has finished, because
				// only their raw handles were placed in `__args`.
				GC.KeepAlive (context);
				GC.KeepAlive (msg);
			}
		}

		/// <summary>
		/// Delegate for the `createIntent` callback, which takes a bundle, a string and a second
		/// bundle.
		/// </summary>
		static Delegate cb_createIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_;
#pragma warning disable 0169
		static Delegate GetCreateIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_Handler ()
		{
			if (cb_createIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_ == null)
				cb_createIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_);
			return cb_createIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_;
		}

		static IntPtr n_CreateIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_msg, IntPtr native_campaignType, IntPtr native_eventPayload)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle msg = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_msg, JniHandleOwnership.DoNotTransfer);
			// Java strings arrive as handles and are copied into .NET strings. The bundles are
			// wrapped, not copied.
			string campaignType = JNIEnv.GetString (native_campaignType, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle eventPayload = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_eventPayload, JniHandleOwnership.DoNotTransfer);
			// The managed override's intent is converted into a local JNI reference, which is the
			// value Java receives.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.CreateIntent (msg, campaignType, eventPayload));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationBuilder']/method[@name='createIntent' and count(parameter)=3 and parameter[1][@type='android.os.Bundle'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='android.os.Bundle']]"
		[global::Android.Runtime.Register ("createIntent", "(Landroid/os/Bundle;Ljava/lang/String;Landroid/os/Bundle;)Landroid/content/Intent;", "GetCreateIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_Handler")]
		protected virtual unsafe global::Android.Content.Intent CreateIntent (global::Android.OS.Bundle msg, string campaignType, global::Android.OS.Bundle eventPayload)
		{
			const string __id = "createIntent.(Landroid/os/Bundle;Ljava/lang/String;Landroid/os/Bundle;)Landroid/content/Intent;";
			// A .NET string has no JNI handle of its own, so a Java string is created here as a
			// local reference. This method owns that reference and releases it in `finally`.
			IntPtr native_campaignType = JNIEnv.NewString (campaignType);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [3];
				__args [0] = new global::Java.Interop.JniArgumentValue ((msg == null) ? IntPtr.Zero : ((global::Java.Lang.Object) msg).Handle);
				// Only the string is passed through the local handle made above. The bundles go by
				// their existing wrapper handles.
				__args [1] = new global::Java.Interop.JniArgumentValue (native_campaignType);
				__args [2] = new global::Java.Interop.JniArgumentValue ((eventPayload == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventPayload).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the local reference to the temporary Java string, so repeated calls on one
				// thread do not build up entries in the JNI local-reference table. This runs even
				// if the Java call throws.
				JNIEnv.DeleteLocalRef (native_campaignType);
				// Only the bundle wrappers need to be kept alive. The string's Java copy is
				// already owned and released by this method.
				GC.KeepAlive (msg);
				GC.KeepAlive (eventPayload);
			}
		}

		/// <summary>
		/// Delegate for the `createPendingIntent` callback. It has the same three-parameter shape
		/// as the `createIntent` one.
		/// </summary>
		static Delegate cb_createPendingIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_;
#pragma warning disable 0169
		static Delegate GetCreatePendingIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_Handler ()
		{
			if (cb_createPendingIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_ == null)
				cb_createPendingIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_CreatePendingIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_);
			return cb_createPendingIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_;
		}

		static IntPtr n_CreatePendingIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_msg, IntPtr native_campaignType, IntPtr native_eventPayload)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle msg = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_msg, JniHandleOwnership.DoNotTransfer);
			string campaignType = JNIEnv.GetString (native_campaignType, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle eventPayload = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_eventPayload, JniHandleOwnership.DoNotTransfer);
			// Runs the managed override and hands the resulting `PendingIntent` back to Java as a
			// local reference.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.CreatePendingIntent (msg, campaignType, eventPayload));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationBuilder']/method[@name='createPendingIntent' and count(parameter)=3 and parameter[1][@type='android.os.Bundle'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='android.os.Bundle']]"
		[global::Android.Runtime.Register ("createPendingIntent", "(Landroid/os/Bundle;Ljava/lang/String;Landroid/os/Bundle;)Landroid/app/PendingIntent;", "GetCreatePendingIntent_Landroid_os_Bundle_Ljava_lang_String_Landroid_os_Bundle_Handler")]
		protected virtual unsafe global::Android.App.PendingIntent CreatePendingIntent (global::Android.OS.Bundle msg, string campaignType, global::Android.OS.Bundle eventPayload)
		{
			// Same parameters as `createIntent` but a different return type. The signature has to
			// say `PendingIntent` or the lookup fails.
			const string __id = "createPendingIntent.(Landroid/os/Bundle;Ljava/lang/String;Landroid/os/Bundle;)Landroid/app/PendingIntent;";
			// Creates a temporary Java string for `campaignType`. The `finally` block below
			// deletes it.
			IntPtr native_campaignType = JNIEnv.NewString (campaignType);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [3];
				__args [0] = new global::Java.Interop.JniArgumentValue ((msg == null) ? IntPtr.Zero : ((global::Java.Lang.Object) msg).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue (native_campaignType);
				__args [2] = new global::Java.Interop.JniArgumentValue ((eventPayload == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventPayload).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps the returned `PendingIntent` and takes over its local reference.
				return global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases the temporary string reference, then keeps the bundle wrappers alive
				// until this point.
				JNIEnv.DeleteLocalRef (native_campaignType);
				GC.KeepAlive (msg);
				GC.KeepAlive (eventPayload);
			}
		}

		/// <summary>
		/// Delegate for the `downloadBitmapImageFromUrl` callback, keyed by its single string
		/// parameter.
		/// </summary>
		static Delegate cb_downloadBitmapImageFromUrl_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetDownloadBitmapImageFromUrl_Ljava_lang_String_Handler ()
		{
			if (cb_downloadBitmapImageFromUrl_Ljava_lang_String_ == null)
				cb_downloadBitmapImageFromUrl_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DownloadBitmapImageFromUrl_Ljava_lang_String_);
			return cb_downloadBitmapImageFromUrl_Ljava_lang_String_;
		}

		static IntPtr n_DownloadBitmapImageFromUrl_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mediaUrl)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the URL from the Java string handle, which Java still owns, into a .NET
			// string before calling the override.
			string mediaUrl = JNIEnv.GetString (native_mediaUrl, JniHandleOwnership.DoNotTransfer);
			// The bitmap from the managed override goes back to Java as a new local reference. A
			// null bitmap becomes a null Java reference.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.DownloadBitmapImageFromUrl (mediaUrl));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationBuilder']/method[@name='downloadBitmapImageFromUrl' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("downloadBitmapImageFromUrl", "(Ljava/lang/String;)Landroid/graphics/Bitmap;", "GetDownloadBitmapImageFromUrl_Ljava_lang_String_Handler")]
		protected virtual unsafe global::Android.Graphics.Bitmap DownloadBitmapImageFromUrl (string mediaUrl)
		{
			// This method and the two cache and URL image methods below share one shape: string
			// in, `Bitmap` out, with a temporary Java string for the argument.
			const string __id = "downloadBitmapImageFromUrl.(Ljava/lang/String;)Landroid/graphics/Bitmap;";
			// The Java string made for the URL is owned here and released in `finally`, even if
			// the Java call throws.
			IntPtr native_mediaUrl = JNIEnv.NewString (mediaUrl);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_mediaUrl);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps the returned `Bitmap` and takes over its local reference. A null result
				// stays null.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_mediaUrl);
			}
		}

		/// <summary>
		/// Delegate for the `getImageFromCache` callback, created once on first use.
		/// </summary>
		static Delegate cb_getImageFromCache_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetImageFromCache_Ljava_lang_String_Handler ()
		{
			if (cb_getImageFromCache_Ljava_lang_String_ == null)
				cb_getImageFromCache_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetImageFromCache_Ljava_lang_String_);
			return cb_getImageFromCache_Ljava_lang_String_;
		}

		static IntPtr n_GetImageFromCache_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_url)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The URL arrives as a Java string handle. It is copied without taking ownership, so
			// Java keeps responsibility for it.
			string url = JNIEnv.GetString (native_url, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetImageFromCache (url));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationBuilder']/method[@name='getImageFromCache' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getImageFromCache", "(Ljava/lang/String;)Landroid/graphics/Bitmap;", "GetGetImageFromCache_Ljava_lang_String_Handler")]
		protected virtual unsafe global::Android.Graphics.Bitmap GetImageFromCache (string url)
		{
			// Same signature shape as `downloadBitmapImageFromUrl` but a different Java method
			// name. The name part of the key is what tells the two apart.
			const string __id = "getImageFromCache.(Ljava/lang/String;)Landroid/graphics/Bitmap;";
			IntPtr native_url = JNIEnv.NewString (url);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_url);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned local reference passes to the `Bitmap` wrapper.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deletes the temporary string reference, because this method created it.
				JNIEnv.DeleteLocalRef (native_url);
			}
		}

		/// <summary>
		/// Delegate for the `getImageFromUrl` callback, built lazily by its handler.
		/// </summary>
		static Delegate cb_getImageFromUrl_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetImageFromUrl_Ljava_lang_String_Handler ()
		{
			if (cb_getImageFromUrl_Ljava_lang_String_ == null)
				cb_getImageFromUrl_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetImageFromUrl_Ljava_lang_String_);
			return cb_getImageFromUrl_Ljava_lang_String_;
		}

		static IntPtr n_GetImageFromUrl_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_url)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string url = JNIEnv.GetString (native_url, JniHandleOwnership.DoNotTransfer);
			// Calls the managed override and converts its bitmap into a local JNI reference for
			// Java.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetImageFromUrl (url));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationBuilder']/method[@name='getImageFromUrl' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getImageFromUrl", "(Ljava/lang/String;)Landroid/graphics/Bitmap;", "GetGetImageFromUrl_Ljava_lang_String_Handler")]
		protected virtual unsafe global::Android.Graphics.Bitmap GetImageFromUrl (string url)
		{
			// Third method with the string-to-`Bitmap` signature. Only the Java method name
			// differs from the two before it.
			const string __id = "getImageFromUrl.(Ljava/lang/String;)Landroid/graphics/Bitmap;";
			IntPtr native_url = JNIEnv.NewString (url);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_url);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps the returned `Bitmap` and takes over its local reference.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases the temporary URL string once the call is done or has failed.
				JNIEnv.DeleteLocalRef (native_url);
			}
		}

		/// <summary>
		/// Shared lookup table that every field access, constructor call and method call in this
		/// class goes through. It binds the JNI class path to this managed type, so the path has to
		/// match the Java class exactly. Being static and readonly, it is created once when the
		/// type initializes and used by all instances.
		/// </summary>
		static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexNotificationBuilder", typeof (EvdemexNotificationBuilder));
	}
}
