/*
 * Binds the Java SettingPage class as a concrete peer that is created from a source object and
 * started with a request code. Unlike AllRequest, it implements no managed interface here. It
 * shares the same pattern: a two-step Java construction, a virtual Start that Java can route back
 * into a managed override through n_Start_I, and a static class handle used for dispatch.
 */
#nullable restore
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Runtime.Setting {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.runtime.setting']/class[@name='SettingPage']"
	[global::Android.Runtime.Register ("com/selrania/permission/runtime/setting/SettingPage", DoNotGenerateAcw=true)]
	public class SettingPage : global::Java.Lang.Object {
		/// <summary>
		/// Attaches to an existing Java object instead of creating one.
		/// </summary>
		protected SettingPage (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/selrania/permission/runtime/setting/SettingPage", typeof (SettingPage));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Dispatch is resolved against the static SettingPage class, so no per-instance class
		/// reference is kept or freed.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.runtime.setting']/class[@name='SettingPage']/constructor[@name='SettingPage' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/selrania/permission/source/Source;)V", "")]
		public unsafe SettingPage (global::Com.Selrania.Permission.Source.Source? source) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java object is already attached to this peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((source == null) ? IntPtr.Zero : ((global::Java.Lang.Object) source).Handle);
				// Creating for this.GetType() rather than the fixed class lets a managed subclass
				// get its own Java counterpart before the constructor runs.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/selrania/permission/source/Source;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/selrania/permission/source/Source;)V", this, __args);
			} finally {
				// Keeps source reachable until the Java constructor has consumed its handle.
				global::System.GC.KeepAlive (source);
			}
		}

		static Delegate? cb_start_I;
#pragma warning disable 0169
		static Delegate GetStart_IHandler ()
		{
			if (cb_start_I == null)
				cb_start_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_Start_I);
			return cb_start_I;
		}

		/// <summary>
		/// Java-side calls arrive here with a borrowed receiver handle and the request code as a
		/// plain int.
		/// </summary>
		static void n_Start_I (IntPtr jnienv, IntPtr native__this, int requestCode)
		{
			global::Com.Selrania.Permission.Runtime.Setting.SettingPage __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Runtime.Setting.SettingPage> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.Start (requestCode);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.runtime.setting']/class[@name='SettingPage']/method[@name='start' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("start", "(I)V", "GetStart_IHandler")]
		public virtual unsafe void Start (int requestCode)
		{
			const string __id = "start.(I)V";

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (requestCode);
			// The virtual call also reaches a managed override, through the handler named in the
			// Register attribute.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

	}

}
