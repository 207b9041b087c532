/*
 * Wraps the Java class com/talretia/lisence/ModeAuthFileOperate. Its ReadAuthFile and
 * testReadAuthFile methods each take one string and return a ModeAuthFileResult, and it also
 * exposes a static main. Managed calls convert the string to a JNI local reference, invoke through
 * the cached _members lookup, and wrap the returned Java object. Calls from Java into a managed
 * subclass arrive through the n_ methods, found via each Register connector, and dispatch to the
 * virtual methods.
 */
#nullable restore
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Lisence {
	/// <java-name>com/talretia/lisence/ModeAuthFileOperate</java-name>
	[Register ("com/talretia/lisence/ModeAuthFileOperate", DoNotGenerateAcw=true)]
	public partial class ModeAuthFileOperate : global::Java.Lang.Object {
		/// <summary>
		/// Built by the handler on first request and then reused, so the delegate is created only
		/// once.
		/// </summary>
		static Delegate cb_ReadAuthFile_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetReadAuthFile_Ljava_lang_String_Handler ()
		{
			if (cb_ReadAuthFile_Ljava_lang_String_ == null)
				cb_ReadAuthFile_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_ReadAuthFile_Ljava_lang_String_);
			return cb_ReadAuthFile_Ljava_lang_String_;
		}

		/// <summary>
		/// The managed result here is an object rather than a string, so ToLocalJniHandle gives
		/// Java a new local reference to that object's Java peer.
		/// </summary>
		static IntPtr n_ReadAuthFile_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_resultString)
		{
			global::Com.Talretia.Lisence.ModeAuthFileOperate __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.ModeAuthFileOperate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string resultString = JNIEnv.GetString (native_resultString, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.ReadAuthFile (resultString));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// The Java name is testReadAuthFile; the managed TestReadAuthFile differs only in the case
		/// of its first letter.
		/// </summary>
		static Delegate cb_testReadAuthFile_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetTestReadAuthFile_Ljava_lang_String_Handler ()
		{
			if (cb_testReadAuthFile_Ljava_lang_String_ == null)
				cb_testReadAuthFile_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_TestReadAuthFile_Ljava_lang_String_);
			return cb_testReadAuthFile_Ljava_lang_String_;
		}

		static IntPtr n_TestReadAuthFile_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_filePath)
		{
			global::Com.Talretia.Lisence.ModeAuthFileOperate __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.ModeAuthFileOperate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string filePath = JNIEnv.GetString (native_filePath, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.TestReadAuthFile (filePath));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method lookups are keyed by the name.signature strings below. These must match the Java
		/// declarations exactly, return type included.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/lisence/ModeAuthFileOperate", typeof (ModeAuthFileOperate));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The invoke helpers compare against this threshold and call non-virtually for managed
		/// subclasses, which keeps base calls from recursing into overrides.
		/// </summary>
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

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java object, taking or leaving the
		/// reference according to transfer.
		/// </summary>
		protected ModeAuthFileOperate (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ModeAuthFileOperate']/constructor[@name='ModeAuthFileOperate' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ModeAuthFileOperate () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already present when the object is being attached to an existing Java
			// instance, so construction stops here.
			if (Handle != IntPtr.Zero)
				return;
			const string __id = "()V";
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The wrapper takes ownership of the local reference before FinishCreateInstance
			// completes the ()V construction.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ModeAuthFileOperate']/method[@name='ReadAuthFile' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("ReadAuthFile", "(Ljava/lang/String;)Lcom/talretia/lisence/ModeAuthFileResult;", "GetReadAuthFile_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Talretia.Lisence.ModeAuthFileResult? ReadAuthFile (string? resultString)
		{
			// Freed in the finally block whatever the Java call does.
			IntPtr native_resultString = JNIEnv.NewString (resultString);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resultString);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("ReadAuthFile.(Ljava/lang/String;)Lcom/talretia/lisence/ModeAuthFileResult;", this, __args);
				// GetObject reuses the managed wrapper already registered for that Java object or
				// creates a ModeAuthFileResult wrapper, and it takes ownership of the returned
				// local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.ModeAuthFileResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_resultString);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ModeAuthFileOperate']/method[@name='main' and count(parameter)=1 and parameter[1][@type='java.lang.String[]']]"
		[Register ("main", "([Ljava/lang/String;)V", "")]
		public static unsafe void Main (string[]? args)
		{
			// NewArray copies the managed strings into a new Java String array.
			IntPtr native_args = JNIEnv.NewArray (args);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_args);
				// This is a static call, so no instance and no threshold check are involved.
				_members.StaticMethods.InvokeVoidMethod ("main.([Ljava/lang/String;)V", __args);
			} finally {
				if (args != null) {
					// Copying back after the call makes any element the Java method replaced
					// visible in the managed array, before the local reference is freed.
					JNIEnv.CopyArray (native_args, args);
					JNIEnv.DeleteLocalRef (native_args);
				}
				// Keeps the managed array reachable until the native call and the copy-back have
				// finished.
				GC.KeepAlive (args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ModeAuthFileOperate']/method[@name='testReadAuthFile' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("testReadAuthFile", "(Ljava/lang/String;)Lcom/talretia/lisence/ModeAuthFileResult;", "GetTestReadAuthFile_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Talretia.Lisence.ModeAuthFileResult? TestReadAuthFile (string? filePath)
		{
			// Follows the same pattern as ReadAuthFile but calls testReadAuthFile. The string
			// reference is deleted in finally even if Java throws.
			IntPtr native_filePath = JNIEnv.NewString (filePath);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_filePath);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("testReadAuthFile.(Ljava/lang/String;)Lcom/talretia/lisence/ModeAuthFileResult;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.ModeAuthFileResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_filePath);
			}
		}
	}
}
