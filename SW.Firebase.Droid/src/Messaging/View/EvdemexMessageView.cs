/*
 * Binds an existing Java RelativeLayout subclass that is built from an activity, a message, a
 * format and four int settings. Its int and float Java fields are exposed as protected properties
 * that read or write the Java field on every access, so nothing is cached on the managed side.
 * Format and InitializeLayout can be overridden in managed subclasses. Java calls the static n_
 * callbacks, which find the managed peer and call the virtual member, while the default
 * implementations call the Java methods. All lookups go through the static _members table keyed by
 * the Java class name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Messaging.View
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexMessageView']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/view/EvdemexMessageView", DoNotGenerateAcw=true)]
	public class EvdemexMessageView : global::Android.Widget.RelativeLayout {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexMessageView']/field[@name='defaultBackgroundColor']"
		[Register ("defaultBackgroundColor")]
		protected int DefaultBackgroundColor {
			get {
				return _members.InstanceFields.GetInt32Value ("defaultBackgroundColor.I", this);
			}
			set {
				// Writes straight into the Java object's field, so Java code reading it sees the
				// new value.
				_members.InstanceFields.SetValue ("defaultBackgroundColor.I", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexMessageView']/field[@name='inAppMessageClickColor']"
		[Register ("inAppMessageClickColor")]
		protected int InAppMessageClickColor {
			get {
				return _members.InstanceFields.GetInt32Value ("inAppMessageClickColor.I", this);
			}
			set {
				_members.InstanceFields.SetValue ("inAppMessageClickColor.I", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexMessageView']/field[@name='inAppMessageFocusColor']"
		[Register ("inAppMessageFocusColor")]
		protected int InAppMessageFocusColor {
			get {
				return _members.InstanceFields.GetInt32Value ("inAppMessageFocusColor.I", this);
			}
			set {
				_members.InstanceFields.SetValue ("inAppMessageFocusColor.I", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexMessageView']/field[@name='minSampleSize']"
		[Register ("minSampleSize")]
		protected int MinSampleSize {
			get {
				return _members.InstanceFields.GetInt32Value ("minSampleSize.I", this);
			}
			set {
				_members.InstanceFields.SetValue ("minSampleSize.I", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexMessageView']/field[@name='scale']"
		[Register ("scale")]
		protected float Scale {
			get {
				// F marks a float field, which is why this uses GetSingleValue. The type letter
				// must match the Java field for the lookup to succeed.
				return _members.InstanceFields.GetSingleValue ("scale.F", this);
			}
			set {
				_members.InstanceFields.SetValue ("scale.F", this, value);
			}
		}

		/// <summary>
		/// Constructs the Java view through its seven-argument constructor. The arguments are
		/// filled in the same order as the signature string.
		/// </summary>
		[Register (".ctor", "(Lcom/evdemex/sdk/messaging/ui/EvdemexInAppMessageActivity;Lcom/evdemex/sdk/messaging/EvdemexMessage;Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;IIII)V", "")]
		public unsafe EvdemexMessageView (global::Com.Evdemex.Sdk.Messaging.UI.EvdemexInAppMessageActivity activity, global::Com.Evdemex.Sdk.Messaging.EvdemexMessage message, global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat format, int minSampleSize, int defaultBackgroundColor, int inAppMessageFocusColor, int inAppMessageClickColor) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				// Any null object argument goes to Java as null.
				__args [0] = new JniArgumentValue ((activity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activity).Handle);
				__args [1] = new JniArgumentValue ((message == null) ? IntPtr.Zero : ((global::Java.Lang.Object) message).Handle);
				__args [2] = new JniArgumentValue ((format == null) ? IntPtr.Zero : ((global::Java.Lang.Object) format).Handle);
				// The ints are copied by value into the argument block, so only the three object
				// arguments need GC.KeepAlive below.
				__args [3] = new JniArgumentValue (minSampleSize);
				__args [4] = new JniArgumentValue (defaultBackgroundColor);
				__args [5] = new JniArgumentValue (inAppMessageFocusColor);
				__args [6] = new JniArgumentValue (inAppMessageClickColor);
				// GetType() selects the Java class, so a managed subclass gets an instance of its
				// own Java class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/evdemex/sdk/messaging/ui/EvdemexInAppMessageActivity;Lcom/evdemex/sdk/messaging/EvdemexMessage;Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;IIII)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/evdemex/sdk/messaging/ui/EvdemexInAppMessageActivity;Lcom/evdemex/sdk/messaging/EvdemexMessage;Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;IIII)V", this, __args);
			} finally {
				// Keeps each object wrapper alive until FinishCreateInstance has used the handles
				// stored in __args.
				GC.KeepAlive (activity);
				GC.KeepAlive (message);
				GC.KeepAlive (format);
			}
		}

		/// <summary>
		/// Wraps a Java view that already exists. transfer decides whether this wrapper owns
		/// javaReference.
		/// </summary>
		protected EvdemexMessageView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static Delegate cb_getFormat;
#pragma warning disable 0169
		static Delegate GetGetFormatHandler ()
		{
			if (cb_getFormat == null)
				cb_getFormat = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFormat);
			return cb_getFormat;
		}

		static IntPtr n_GetFormat (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.View.EvdemexMessageView __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.View.EvdemexMessageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns a fresh local reference for Java to own. A null Format becomes IntPtr.Zero.
			return JNIEnv.ToLocalJniHandle (__this.Format);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexMessageView']/method[@name='getFormat' and count(parameter)=0]"
		public unsafe virtual global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat Format {
			[Register ("getFormat", "()Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;", "GetGetFormatHandler")]
			get {
				const string __id = "getFormat.()Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;";
				// When the instance is a managed subclass, this calls the Java getFormat of this
				// class non-virtually, so an override calling base.Format does not loop back into
				// itself.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate cb_initializeLayout_Landroid_content_Context_Lcom_evdemex_sdk_messaging_EvdemexMessage_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_;
#pragma warning disable 0169
		/// <summary>
		/// Looked up by name from InitializeLayout's Register attribute. It creates the callback
		/// delegate once and caches it.
		/// </summary>
		static Delegate GetInitializeLayout_Landroid_content_Context_Lcom_evdemex_sdk_messaging_EvdemexMessage_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_Handler ()
		{
			if (cb_initializeLayout_Landroid_content_Context_Lcom_evdemex_sdk_messaging_EvdemexMessage_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ == null)
				cb_initializeLayout_Landroid_content_Context_Lcom_evdemex_sdk_messaging_EvdemexMessage_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_InitializeLayout_Landroid_content_Context_Lcom_evdemex_sdk_messaging_EvdemexMessage_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_);
			return cb_initializeLayout_Landroid_content_Context_Lcom_evdemex_sdk_messaging_EvdemexMessage_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_;
		}

		static void n_InitializeLayout_Landroid_content_Context_Lcom_evdemex_sdk_messaging_EvdemexMessage_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_message, IntPtr native_format)
		{
			global::Com.Evdemex.Sdk.Messaging.View.EvdemexMessageView __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.View.EvdemexMessageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// context may be null, while message and format are asserted non-null. None of the
			// three handles changes ownership.
			global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessage message = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (native_message, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat format = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat> (native_format, JniHandleOwnership.DoNotTransfer)!;
			// Dispatches through the virtual, so a managed override of InitializeLayout runs when
			// Java calls initializeLayout.
			__this.InitializeLayout (context, message, format);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexMessageView']/method[@name='initializeLayout' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.evdemex.sdk.messaging.EvdemexMessage'] and parameter[3][@type='com.evdemex.sdk.messaging.EvdemexMessageFormat']]"
		[Register ("initializeLayout", "(Landroid/content/Context;Lcom/evdemex/sdk/messaging/EvdemexMessage;Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;)V", "GetInitializeLayout_Landroid_content_Context_Lcom_evdemex_sdk_messaging_EvdemexMessage_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_Handler")]
		protected unsafe virtual void InitializeLayout (global::Android.Content.Context? context, global::Com.Evdemex.Sdk.Messaging.EvdemexMessage message, global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat format)
		{
			// Protected, so only subclasses can call it. It forwards the three arguments to the
			// Java initializeLayout method.
			const string __id = "initializeLayout.(Landroid/content/Context;Lcom/evdemex/sdk/messaging/EvdemexMessage;Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((message == null) ? IntPtr.Zero : ((global::Java.Lang.Object) message).Handle);
				__args [2] = new JniArgumentValue ((format == null) ? IntPtr.Zero : ((global::Java.Lang.Object) format).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps all three object wrappers alive until the Java call has returned.
				GC.KeepAlive (context);
				GC.KeepAlive (message);
				GC.KeepAlive (format);
			}
		}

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
		/// Peer table for this Java class. The field keys and method signatures above are resolved
		/// against it and must match the Java declarations.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/view/EvdemexMessageView", typeof (EvdemexMessageView));
	}
}
