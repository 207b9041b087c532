/*
 * Exposes the Java class com/talretia/lisence/EncryptFile to .NET with four methods: EncryptFiles,
 * EncryptString, GetChineseFieldBase64 and IntToByte. Each public method turns its arguments into
 * JNI values, makes a virtual call to the Java method of the same signature and turns the result
 * back. Java strings made for arguments are deleted in finally blocks. The n_* callbacks handle
 * the reverse direction: Java calls a managed override, and the callback turns the JNI arguments
 * into .NET values first. The class keeps no state of its own beyond the shared _members
 * descriptor, and a Java instance must be created before any method is called.
 */
using System;
using Android.Runtime;
using Java.Interop;
using System.Diagnostics.CodeAnalysis;

namespace Com.Talretia.Lisence 
{
	[global::Android.Runtime.Register ("com/talretia/lisence/EncryptFile", DoNotGenerateAcw=true)]
	public partial class EncryptFile : global::Java.Lang.Object {

		/// <summary>
		/// JNI class handle for EncryptFile from the shared descriptor.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Routes the base object's member lookups through this class's descriptor.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The Java class paired with this wrapper, as seen by the base object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type registered with the descriptor, the counterpart of ThresholdClass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. Ownership of javaReference follows the transfer
		/// argument.
		/// </summary>
		protected EncryptFile (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe EncryptFile () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java peer is already attached, so one managed object never
			// ends up with two Java objects.
			if (Handle != IntPtr.Zero)
				return;

			try {

				// Creates the Java instance for the actual runtime type and attaches its handle.
				// The handle must be attached before FinishCreateInstance runs the no-argument
				// Java constructor.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Lazily filled delegate used by Java to reach an EncryptFiles override.
		/// </summary>
		static Delegate? cb_encryptFiles_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_;
		static Delegate GetEncryptFiles_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_Handler ()
		{
			if (cb_encryptFiles_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_ is null)
				cb_encryptFiles_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_I) n_EncryptFiles_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_);
			return cb_encryptFiles_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry. Both strings and the File are borrowed from the Java caller
		/// (DoNotTransfer). num, srcfile and destfile can each arrive null and are passed on as is.
		/// The managed int result returns to Java directly.
		/// </summary>
		static int n_EncryptFiles_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_num, IntPtr native_srcfile, IntPtr native_destfile)
		{
			global::Com.Talretia.Lisence.EncryptFile __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.EncryptFile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer) !;
			string? num = JNIEnv.GetString (native_num, JniHandleOwnership.DoNotTransfer);
			global::Java.IO.File? srcfile = global::Java.Lang.Object.GetObject<global::Java.IO.File> (native_srcfile, JniHandleOwnership.DoNotTransfer);
			string? destfile = JNIEnv.GetString (native_destfile, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.EncryptFiles (num, srcfile, destfile);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='EncryptFile']/method[@name='encryptFiles' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.io.File'] and parameter[3][@type='java.lang.String']]"
		[Register ("encryptFiles", "(Ljava/lang/String;Ljava/io/File;Ljava/lang/String;)I", "GetEncryptFiles_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_Handler")]
		public virtual unsafe int EncryptFiles (string num, global::Java.IO.File srcfile, string? destfile)
		{
			// Both strings become temporary Java local references. destfile is nullable in the
			// signature, and num is passed the same way without a check.
			IntPtr native_num = JNIEnv.NewString (num);
			IntPtr native_destfile = JNIEnv.NewString (destfile);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_num);
				// A null srcfile is sent as a zero handle. Otherwise the File wrapper's existing
				// handle is used, with no new reference made.
				__args [1] = new JniArgumentValue ((srcfile == null) ? IntPtr.Zero : ((global::Java.Lang.Object) srcfile).Handle);
				__args [2] = new JniArgumentValue (native_destfile);
				// Virtual call, so a Java subclass's encryptFiles override is the one that runs.
				// Its int result is returned unchanged.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("encryptFiles.(Ljava/lang/String;Ljava/io/File;Ljava/lang/String;)I", this, __args);
				return __rm;
			} finally {
				// Frees both string references and keeps srcfile alive to this point. This runs
				// whether the Java call returns or throws.
				JNIEnv.DeleteLocalRef (native_num);
				JNIEnv.DeleteLocalRef (native_destfile);
				GC.KeepAlive (srcfile);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for the encryptString callback, built on first use.
		/// </summary>
		static Delegate? cb_encryptString_Ljava_lang_String_Ljava_lang_String_;
		static Delegate GetEncryptString_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_encryptString_Ljava_lang_String_Ljava_lang_String_ is null)
				cb_encryptString_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_EncryptString_Ljava_lang_String_Ljava_lang_String_);
			return cb_encryptString_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Turns both borrowed Java strings into .NET strings and calls the virtual EncryptString.
		/// The .NET result is wrapped in a new Java string for the caller.
		/// </summary>
		static IntPtr n_EncryptString_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_num, IntPtr native_src)
		{
			global::Com.Talretia.Lisence.EncryptFile __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.EncryptFile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer) !;
			string? num = JNIEnv.GetString (native_num, JniHandleOwnership.DoNotTransfer);
			string? src = JNIEnv.GetString (native_src, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.EncryptString (num, src));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='EncryptFile']/method[@name='encryptString' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("encryptString", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetEncryptString_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string EncryptString (string num, string src)
		{
			// Makes one temporary Java string per argument, in parameter order, matching the two
			// argument slots below.
			IntPtr native_num = JNIEnv.NewString (num);
			IntPtr native_src = JNIEnv.NewString (src);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_num);
				__args [1] = new JniArgumentValue (native_src);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("encryptString.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// The returned local reference is released inside GetString. The null-forgiving
				// operator only silences the nullability warning and does not stop a null from
				// coming back.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef) !;
			} finally {
				JNIEnv.DeleteLocalRef (native_num);
				JNIEnv.DeleteLocalRef (native_src);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Lazily created delegate through which Java reaches a GetChineseFieldBase64 override.
		/// </summary>
		static Delegate? cb_getChineseFieldBase64_Ljava_lang_String_;
		static Delegate GetGetChineseFieldBase64_Ljava_lang_String_Handler ()
		{
			if (cb_getChineseFieldBase64_Ljava_lang_String_ is null)
				cb_getChineseFieldBase64_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetChineseFieldBase64_Ljava_lang_String_);
			return cb_getChineseFieldBase64_Ljava_lang_String_;
		}

		/// <summary>
		/// Unwraps the calling object and the borrowed string argument, then sends the override's
		/// result back as a new Java string.
		/// </summary>
		static IntPtr n_GetChineseFieldBase64_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_src)
		{
			global::Com.Talretia.Lisence.EncryptFile __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.EncryptFile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer) !;
			string? src = JNIEnv.GetString (native_src, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.GetChineseFieldBase64 (src));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='EncryptFile']/method[@name='getChineseFieldBase64' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getChineseFieldBase64", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetChineseFieldBase64_Ljava_lang_String_Handler")]
		public virtual unsafe string GetChineseFieldBase64 (string? src)
		{
			// src is nullable and is forwarded to Java unchecked. The temporary reference is
			// deleted in the finally block below.
			IntPtr native_src = JNIEnv.NewString (src);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_src);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getChineseFieldBase64.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// Turns the Java result into a .NET string and releases the returned local
				// reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef) !;
			} finally {
				JNIEnv.DeleteLocalRef (native_src);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for the intToByte callback.
		/// </summary>
		static Delegate? cb_intToByte_I;
		static Delegate GetIntToByte_IHandler ()
		{
			if (cb_intToByte_I is null)
				cb_intToByte_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_IntToByte_I);
			return cb_intToByte_I;
		}

		/// <summary>
		/// Java-to-managed entry. The managed byte[] from the override is turned into a new Java
		/// byte[] reference for the caller.
		/// </summary>
		static IntPtr n_IntToByte_I (IntPtr jnienv, IntPtr native__this, int number)
		{
			global::Com.Talretia.Lisence.EncryptFile __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.EncryptFile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer) !;
			return JNIEnv.NewArray (__this.IntToByte (number));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='EncryptFile']/method[@name='intToByte' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("intToByte", "(I)[B", "GetIntToByte_IHandler")]
		public virtual unsafe byte [] IntToByte (int number)
		{
			// One int slot on the stack. No Java objects are made for the argument, so nothing
			// needs deleting and no try/finally is used.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (number);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("intToByte.(I)[B", this, __args);
			// GetArray turns the returned Java byte[] into a managed byte[] and takes ownership of
			// the local reference.
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		/// <summary>
		/// Descriptor shared by all EncryptFile members. The JNI name has to match the Java class
		/// path exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/lisence/EncryptFile", typeof (EncryptFile));
	}
}
