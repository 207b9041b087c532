/*
 * Wraps the Java class com/zennetor/cert/CertBuilder, which is constructed from a Cert peer, and
 * exposes its three void methods caCertBuilder, serverCertBuilder and userCertBuilder. Calls go
 * both ways. The public virtual method passes a .NET call to Java. The n_ callback, reached
 * through the handler named in the method's Register attribute, carries a Java call back into .NET
 * so that a managed subclass override receives it. Handler delegates are created on first request
 * and cached in static fields shared by all instances.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zennetor.Cert {
	[global::Android.Runtime.Register ("com/zennetor/cert/CertBuilder", DoNotGenerateAcw=true)]
	public class CertBuilder : global::Java.Lang.Object {

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never), global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never), global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never), global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a CertBuilder that already exists in Java.
		/// </summary>
		protected CertBuilder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zennetor/cert/CertBuilder", typeof (CertBuilder));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zennetor.cert']/class[@name='CertBuilder']/constructor[@name='CertBuilder' and count(parameter)=1 and parameter[1][@type='com.zennetor.cert.Cert']]"
		[Register (".ctor", "(Lcom/zennetor/cert/Cert;)V", "")]
		public unsafe CertBuilder (global::Com.Zennetor.Cert.Cert cert) : base (global::System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Already bound to a Java object, so the Java constructor must not run a second time.
			if (Handle != global::System.IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The Cert is passed as its existing JNI reference. No new local reference is
				// made, so nothing needs deleting afterwards.
				__args [0] = new JniArgumentValue (cert);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/zennetor/cert/Cert;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/zennetor/cert/Cert;)V", this, __args);
			} finally {
				// Keeps the Cert wrapper, and with it its Java reference, alive until the Java
				// constructor has returned.
				global::System.GC.KeepAlive (cert);
			}
		}

		/// <summary>
		/// Cached handler delegate; it stays null until the runtime first asks for it.
		/// </summary>
		static Delegate cb_caCertBuilder_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetCaCertBuilder_Ljava_lang_String_Handler ()
		{
			// JNINativeWrapper wraps the callback with exception handling, so a managed exception
			// is not left to unwind through the JNI frame.
			if (cb_caCertBuilder_Ljava_lang_String_ == null)
				cb_caCertBuilder_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_CaCertBuilder_Ljava_lang_String_);
			return cb_caCertBuilder_Ljava_lang_String_;
		}

		static void n_CaCertBuilder_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cmdfile)
		{
			// DoNotTransfer because the JNI arguments belong to the Java caller. GetObject finds
			// or creates the managed peer for the Java object.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Zennetor.Cert.CertBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converted without taking ownership, so the caller's string reference is left
			// untouched.
			string cmdfile = JNIEnv.GetString (native_cmdfile, JniHandleOwnership.DoNotTransfer);
			__this.CaCertBuilder (cmdfile);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.cert']/class[@name='CertBuilder']/method[@name='caCertBuilder' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("caCertBuilder", "(Ljava/lang/String;)V", "GetCaCertBuilder_Ljava_lang_String_Handler")]
		public virtual unsafe void CaCertBuilder (string cmdfile)
		{
			// The id joins the method name and JNI signature and is used to look up and cache the
			// Java method ID.
			const string __id = "caCertBuilder.(Ljava/lang/String;)V";

			var native_cmdfile = JNIEnv.NewString (cmdfile);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_cmdfile);
				// Calls the Java method virtually on a plain CertBuilder and non-virtually from a
				// managed subclass, so an override that calls base reaches the Java code instead
				// of looping back into itself.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_cmdfile);
			}
		}

		static Delegate cb_serverCertBuilder_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetServerCertBuilder_Ljava_lang_String_Handler ()
		{
			if (cb_serverCertBuilder_Ljava_lang_String_ == null)
				cb_serverCertBuilder_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ServerCertBuilder_Ljava_lang_String_);
			return cb_serverCertBuilder_Ljava_lang_String_;
		}

		static void n_ServerCertBuilder_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cmdfile)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Zennetor.Cert.CertBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string cmdfile = JNIEnv.GetString (native_cmdfile, JniHandleOwnership.DoNotTransfer);
			__this.ServerCertBuilder (cmdfile);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.cert']/class[@name='CertBuilder']/method[@name='serverCertBuilder' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("serverCertBuilder", "(Ljava/lang/String;)V", "GetServerCertBuilder_Ljava_lang_String_Handler")]
		public virtual unsafe void ServerCertBuilder (string cmdfile)
		{
			const string __id = "serverCertBuilder.(Ljava/lang/String;)V";

			// cmdfile becomes a Java string only for the length of this call and is released in
			// finally.
			var native_cmdfile = JNIEnv.NewString (cmdfile);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_cmdfile);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_cmdfile);
			}
		}

		static Delegate cb_userCertBuilder;
#pragma warning disable 0169
		static Delegate GetUserCertBuilderHandler ()
		{
			if (cb_userCertBuilder == null)
				cb_userCertBuilder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_UserCertBuilder);
			return cb_userCertBuilder;
		}

		/// <summary>
		/// Takes only the environment and the instance, matching the ()V signature.
		/// </summary>
		static void n_UserCertBuilder (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Zennetor.Cert.CertBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.UserCertBuilder ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.cert']/class[@name='CertBuilder']/method[@name='userCertBuilder' and count(parameter)=0]"
		[Register ("userCertBuilder", "()V", "GetUserCertBuilderHandler")]
		public virtual unsafe void UserCertBuilder ()
		{
			const string __id = "userCertBuilder.()V";
			// The argument pointer is null because the Java method takes no parameters.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

	}
}
