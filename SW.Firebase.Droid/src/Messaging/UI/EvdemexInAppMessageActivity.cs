/*
 * Lets managed code create and drive an existing Java activity class through JNI: it can construct
 * the activity, read its format, and call three button-press notifications and one impression
 * notification. Every member goes through the static _members table, which names the Java class
 * and finds methods by their encoded name-and-signature strings. Calls run in both directions.
 * Each public virtual member invokes the matching Java method, and each also has a cached delegate
 * plus a static n_ callback so Java can call a managed override. Because the Register attribute
 * sets DoNotGenerateAcw, the Java class must already exist in the app; this type only binds to it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Messaging.UI
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging.ui']/class[@name='EvdemexInAppMessageActivity']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/ui/EvdemexInAppMessageActivity", DoNotGenerateAcw=true)]
	public class EvdemexInAppMessageActivity : global::Android.App.Activity {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging.ui']/class[@name='EvdemexInAppMessageActivity']/field[@name='MESSAGE_ID_KEY']"
		[Register ("MESSAGE_ID_KEY")]
		public const string MessageIdKey = (string) "message_id";

		/// <summary>
		/// Creates a new Java instance and binds this wrapper to it. The base gets IntPtr.Zero, so
		/// no handle is attached until the JNI calls below finish.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe EvdemexInAppMessageActivity () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already present when the object was created from the Java side and this
			// constructor runs during activation; returning here stops a second Java object from
			// being made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// StartCreateInstance picks the Java class from GetType(), so a managed subclass
				// allocates an instance of its own Java class rather than this one.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The wrapper takes over the returned local reference, and from here on it owns
				// the handle.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java no-argument constructor on the object just allocated. Splitting
				// allocation from construction lets the peer be registered with its handle before
				// the Java constructor runs.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists, such as one returned
		/// through GetObject. transfer says whether this wrapper takes ownership of javaReference.
		/// </summary>
		protected EvdemexInAppMessageActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed getFormat callback. It is created on first
		/// request and reused after that.
		/// </summary>
		static Delegate cb_getFormat;
#pragma warning disable 0169
		/// <summary>
		/// Looked up by name through the getter's Register attribute when a managed subclass
		/// overrides Format. No C# code here calls it.
		/// </summary>
		static Delegate GetGetFormatHandler ()
		{
			if (cb_getFormat == null)
				cb_getFormat = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFormat);
			return cb_getFormat;
		}

		/// <summary>
		/// Entry point Java calls for getFormat. It turns the raw this pointer back into the
		/// managed peer and reads the virtual Format, so a managed override is what answers.
		/// </summary>
		static IntPtr n_GetFormat (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because native__this belongs to the JNI call frame and the wrapper
			// must not delete it.
			global::Com.Evdemex.Sdk.Messaging.UI.EvdemexInAppMessageActivity __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.UI.EvdemexInAppMessageActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Hands Java a new local reference that Java then owns. A null Format becomes
			// IntPtr.Zero, which is Java null.
			return JNIEnv.ToLocalJniHandle (__this.Format);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.ui']/class[@name='EvdemexInAppMessageActivity']/method[@name='getFormat' and count(parameter)=0]"
		public unsafe virtual global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat Format {
			[Register ("getFormat", "()Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;", "GetGetFormatHandler")]
			get {
				const string __id = "getFormat.()Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;";
				// Invokes getFormat on the Java object. When the instance's runtime type is a
				// managed subclass, the helper calls this class's Java method non-virtually, so an
				// override that calls base.Format does not re-enter itself.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef gives the returned local reference to GetObject, which releases
				// it, so repeated reads do not pile up local references.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Cached delegate for the custom-button callback, created once on demand.
		/// </summary>
		static Delegate cb_notifyOfCustomButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_;
#pragma warning disable 0169
		static Delegate GetNotifyOfCustomButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_Handler ()
		{
			if (cb_notifyOfCustomButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_ == null)
				cb_notifyOfCustomButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_NotifyOfCustomButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_);
			return cb_notifyOfCustomButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_;
		}

		/// <summary>
		/// Java-side entry for notifyOfCustomButtonPress. The button may be null, so it is resolved
		/// without the non-null assertion used for this.
		/// </summary>
		static void n_NotifyOfCustomButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_ (IntPtr jnienv, IntPtr native__this, IntPtr native_button)
		{
			global::Com.Evdemex.Sdk.Messaging.UI.EvdemexInAppMessageActivity __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.UI.EvdemexInAppMessageActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evdemex.Sdk.Messaging.EvdemexButton? button = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.NotifyOfCustomButtonPress (button);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.ui']/class[@name='EvdemexInAppMessageActivity']/method[@name='notifyOfCustomButtonPress' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexButton']]"
		[Register ("notifyOfCustomButtonPress", "(Lcom/evdemex/sdk/messaging/EvdemexButton;)V", "GetNotifyOfCustomButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_Handler")]
		public unsafe virtual void NotifyOfCustomButtonPress (global::Com.Evdemex.Sdk.Messaging.EvdemexButton? button)
		{
			const string __id = "notifyOfCustomButtonPress.(Lcom/evdemex/sdk/messaging/EvdemexButton;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null button goes to Java as IntPtr.Zero, which Java sees as null.
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the button wrapper reachable until the Java call returns. Without it, the
				// collector could finalize the wrapper and release the handle stored in __args
				// while the call is still running.
				GC.KeepAlive (button);
			}
		}

		static Delegate cb_notifyOfDismissButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_;
#pragma warning disable 0169
		static Delegate GetNotifyOfDismissButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_Handler ()
		{
			if (cb_notifyOfDismissButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_ == null)
				cb_notifyOfDismissButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_NotifyOfDismissButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_);
			return cb_notifyOfDismissButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_;
		}

		/// <summary>
		/// Same shape as the custom-button path: resolve the peer and the nullable button, then
		/// call the virtual so any managed override runs.
		/// </summary>
		static void n_NotifyOfDismissButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_ (IntPtr jnienv, IntPtr native__this, IntPtr native_button)
		{
			global::Com.Evdemex.Sdk.Messaging.UI.EvdemexInAppMessageActivity __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.UI.EvdemexInAppMessageActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evdemex.Sdk.Messaging.EvdemexButton? button = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.NotifyOfDismissButtonPress (button);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.ui']/class[@name='EvdemexInAppMessageActivity']/method[@name='notifyOfDismissButtonPress' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexButton']]"
		[Register ("notifyOfDismissButtonPress", "(Lcom/evdemex/sdk/messaging/EvdemexButton;)V", "GetNotifyOfDismissButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_Handler")]
		public unsafe virtual void NotifyOfDismissButtonPress (global::Com.Evdemex.Sdk.Messaging.EvdemexButton? button)
		{
			const string __id = "notifyOfDismissButtonPress.(Lcom/evdemex/sdk/messaging/EvdemexButton;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The button handle lives only in this stack block, so the KeepAlive in finally is
				// what keeps it valid during the call.
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (button);
			}
		}

		static Delegate cb_notifyOfImpression_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_;
#pragma warning disable 0169
		static Delegate GetNotifyOfImpression_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_Handler ()
		{
			if (cb_notifyOfImpression_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ == null)
				cb_notifyOfImpression_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_NotifyOfImpression_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_);
			return cb_notifyOfImpression_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_;
		}

		/// <summary>
		/// Java-side entry for notifyOfImpression. Here the argument is typed non-nullable,
		/// matching NotifyOfImpression's parameter, unlike the nullable button callbacks.
		/// </summary>
		static void n_NotifyOfImpression_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ (IntPtr jnienv, IntPtr native__this, IntPtr native_format)
		{
			global::Com.Evdemex.Sdk.Messaging.UI.EvdemexInAppMessageActivity __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.UI.EvdemexInAppMessageActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat format = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat> (native_format, JniHandleOwnership.DoNotTransfer)!;
			__this.NotifyOfImpression (format);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.ui']/class[@name='EvdemexInAppMessageActivity']/method[@name='notifyOfImpression' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexMessageFormat']]"
		[Register ("notifyOfImpression", "(Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;)V", "GetNotifyOfImpression_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_Handler")]
		public unsafe virtual void NotifyOfImpression (global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat format)
		{
			const string __id = "notifyOfImpression.(Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Although the parameter is declared non-nullable, a null format is still passed
				// as Java null rather than rejected here.
				__args [0] = new JniArgumentValue ((format == null) ? IntPtr.Zero : ((global::Java.Lang.Object) format).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (format);
			}
		}

		static Delegate cb_notifyOfInstallButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_;
#pragma warning disable 0169
		static Delegate GetNotifyOfInstallButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_Handler ()
		{
			if (cb_notifyOfInstallButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_ == null)
				cb_notifyOfInstallButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_NotifyOfInstallButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_);
			return cb_notifyOfInstallButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_;
		}

		/// <summary>
		/// Install-button callback, built the same way as the custom and dismiss callbacks.
		/// </summary>
		static void n_NotifyOfInstallButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_ (IntPtr jnienv, IntPtr native__this, IntPtr native_button)
		{
			global::Com.Evdemex.Sdk.Messaging.UI.EvdemexInAppMessageActivity __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.UI.EvdemexInAppMessageActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evdemex.Sdk.Messaging.EvdemexButton? button = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (native_button, JniHandleOwnership.DoNotTransfer);
			__this.NotifyOfInstallButtonPress (button);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.ui']/class[@name='EvdemexInAppMessageActivity']/method[@name='notifyOfInstallButtonPress' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexButton']]"
		[Register ("notifyOfInstallButtonPress", "(Lcom/evdemex/sdk/messaging/EvdemexButton;)V", "GetNotifyOfInstallButtonPress_Lcom_evdemex_sdk_messaging_EvdemexButton_Handler")]
		public unsafe virtual void NotifyOfInstallButtonPress (global::Com.Evdemex.Sdk.Messaging.EvdemexButton? button)
		{
			const string __id = "notifyOfInstallButtonPress.(Lcom/evdemex/sdk/messaging/EvdemexButton;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (button);
			}
		}

		/// <summary>
		/// Hides the inherited class_ref so code in this assembly gets the JNI class handle for
		/// this Java class rather than for Activity.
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
		/// One table per type, built from the JNI class name and the managed type. Method IDs are
		/// found from it by their encoded strings, so every string above must match the Java
		/// signature exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/ui/EvdemexInAppMessageActivity", typeof (EvdemexInAppMessageActivity));
	}
}
