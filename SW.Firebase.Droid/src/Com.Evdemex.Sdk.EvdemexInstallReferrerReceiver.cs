/*
 * Binds a Java broadcast receiver class to .NET as a BroadcastReceiver subclass, so that it can be
 * created from managed code and its onReceive can be called or overridden. Calling OnReceive
 * passes the context and intent handles to the Java onReceive method. When Java invokes onReceive
 * on an instance of a managed subclass, the handler getter supplies the delegate. The n_ callback
 * then wraps the handles and calls the override. Like the other bindings, the class resolves its
 * Java class and methods through the static _members cache.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexInstallReferrerReceiver']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexInstallReferrerReceiver", DoNotGenerateAcw=true)]
	public class EvdemexInstallReferrerReceiver : global::Android.Content.BroadcastReceiver {
		/// <summary>
		/// Every member lookup in this class goes through this cache, keyed by the Java class path
		/// given here.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexInstallReferrerReceiver", typeof (EvdemexInstallReferrerReceiver));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java receiver object that already exists; transfer decides
		/// whether this peer takes ownership of the reference.
		/// </summary>
		protected EvdemexInstallReferrerReceiver (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexInstallReferrerReceiver']/constructor[@name='EvdemexInstallReferrerReceiver' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe EvdemexInstallReferrerReceiver () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already present means the Java object came first and activated this
			// peer, so no new Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Creates the Java object for the actual runtime type, so a managed subclass gets
				// its own Java counterpart; the local reference is then taken over before
				// construction is finished.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		static Delegate? cb_onReceive_Landroid_content_Context_Landroid_content_Intent_;
		/// <summary>
		/// The static field holds the single delegate for onReceive, so it is created once and
		/// stays referenced while Java may call it.
		/// </summary>
		static Delegate GetOnReceive_Landroid_content_Context_Landroid_content_Intent_Handler ()
		{
			if (cb_onReceive_Landroid_content_Context_Landroid_content_Intent_ == null)
				cb_onReceive_Landroid_content_Context_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnReceive_Landroid_content_Context_Landroid_content_Intent_);
			return cb_onReceive_Landroid_content_Context_Landroid_content_Intent_;
		}

		static void n_OnReceive_Landroid_content_Context_Landroid_content_Intent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_intent)
		{
			// The receiver, Context and Intent handles belong to the Java caller; DoNotTransfer
			// wraps them without deleting them.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexInstallReferrerReceiver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer)!;
			var intent = global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (native_intent, JniHandleOwnership.DoNotTransfer)!;
			__this.OnReceive (context, intent);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexInstallReferrerReceiver']/method[@name='onReceive' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.content.Intent']]"
		[Register ("onReceive", "(Landroid/content/Context;Landroid/content/Intent;)V", "GetOnReceive_Landroid_content_Context_Landroid_content_Intent_Handler")]
		public override unsafe void OnReceive (global::Android.Content.Context? context, global::Android.Content.Intent? intent)
		{
			// The combined name and signature identify the Java onReceive method in the _members
			// cache.
			const string __id = "onReceive.(Landroid/content/Context;Landroid/content/Intent;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null argument is passed as a null handle; otherwise the wrapper's existing
				// handle is used directly, so no local reference is created and none needs
				// deleting.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((intent == null) ? IntPtr.Zero : ((global::Java.Lang.Object) intent).Handle);
				// Calls virtually for this exact type and non-virtually on the Java class for a
				// managed subclass, so base.OnReceive from an override reaches the Java code
				// instead of recursing.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// These keep the managed wrappers reachable until the Java call returns, since
				// only their raw handles were passed and the collector cannot see that use.
				GC.KeepAlive (context);
				GC.KeepAlive (intent);
			}
		}

	}
}
