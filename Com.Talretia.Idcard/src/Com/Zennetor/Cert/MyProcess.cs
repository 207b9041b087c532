/*
 * Wraps the Java class com/zennetor/cert/MyProcess, which is created with no arguments, and its
 * single method doProcess, which takes one string. DoProcess passes a .NET call to Java. The n_
 * callback, reached through the cached handler delegate, routes calls made on the Java side into
 * DoProcess, so a managed subclass can override it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zennetor.Cert {
	[global::Android.Runtime.Register ("com/zennetor/cert/MyProcess", DoNotGenerateAcw=true)]
	public class MyProcess : global::Java.Lang.Object {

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

		protected MyProcess (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zennetor/cert/MyProcess", typeof (MyProcess));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zennetor.cert']/class[@name='MyProcess']/constructor[@name='MyProcess' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe MyProcess () : base (global::System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the runtime has already attached a Java object to this peer.
			if (Handle != global::System.IntPtr.Zero)
				return;

			// There are no constructor arguments, so null stands in for the argument array in both
			// creation steps.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		static Delegate cb_doProcess_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetDoProcess_Ljava_lang_String_Handler ()
		{
			if (cb_doProcess_Ljava_lang_String_ == null)
				cb_doProcess_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DoProcess_Ljava_lang_String_);
			return cb_doProcess_Ljava_lang_String_;
		}

		static void n_DoProcess_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_strcmd)
		{
			// GetObject returns the managed peer for native__this, so the call reaches any managed
			// override of DoProcess.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Zennetor.Cert.MyProcess> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string strcmd = JNIEnv.GetString (native_strcmd, JniHandleOwnership.DoNotTransfer);
			__this.DoProcess (strcmd);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.cert']/class[@name='MyProcess']/method[@name='doProcess' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("doProcess", "(Ljava/lang/String;)V", "GetDoProcess_Ljava_lang_String_Handler")]
		public virtual unsafe void DoProcess (string strcmd)
		{
			const string __id = "doProcess.(Ljava/lang/String;)V";

			// A null strcmd becomes a null Java reference. The local reference is released in
			// finally, whether the Java method returns or throws.
			var native_strcmd = JNIEnv.NewString (strcmd);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_strcmd);
				// As in the other bindings, a managed subclass reaches the Java implementation
				// non-virtually here, so calling base from an override does not recurse.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_strcmd);
			}
		}

	}
}
