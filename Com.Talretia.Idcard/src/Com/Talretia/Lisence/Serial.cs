/*
 * Exposes the Java class com/talretia/lisence/Serial to .NET as a managed peer. Each public method
 * packs its arguments into JNI values, calls the Java method with the same signature through the
 * shared _members table, converts the result back and frees the local references it made. Calls
 * also run the other way: for each method, a static handler getter named in its Register attribute
 * lazily builds a delegate to an n_ callback. That callback finds the managed peer for the Java
 * object and calls the virtual C# method, so an override in a managed subclass answers Java
 * callers. Apart from the JNI handle, the only state kept in C# is the cached delegates.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Lisence {
	[Register ("com/talretia/lisence/Serial", DoNotGenerateAcw=true)]
	public class Serial : global::Java.Lang.Object {

		/// <summary>
		/// Lookup table for the Java class, keyed by its JNI name and this managed type. Every
		/// constructor and method call below resolves its Java member through it, so the name must
		/// match the Java class exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/lisence/Serial", typeof (Serial));

		/// <summary>
		/// Raw JNI handle of the Java class for other code in the assembly; it reads the same
		/// reference that ThresholdClass returns.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give Java.Lang.Object the Java class and managed type
		/// that mark this class's dispatch boundary. Both come from _members, so they stay in step.
		/// </summary>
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
		/// Wraps a Java object that already exists; transfer says whether this wrapper takes over
		/// the given reference or leaves it with the caller.
		/// </summary>
		protected Serial (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public unsafe Serial () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means one was already bound during base construction, so a second
			// Java instance is not created.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() rather than typeof(Serial) lets a managed subclass get a Java instance of
			// its own registered type. The handle is owned by this object before
			// FinishCreateInstance runs the Java ()V constructor on it.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed calls of Base64; it is built on the first request
		/// and reused afterwards.
		/// </summary>
		static Delegate cb_Base64_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetBase64_Ljava_lang_String_Handler ()
		{
			if (cb_Base64_Ljava_lang_String_ == null)
				cb_Base64_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Base64_Ljava_lang_String_);
			return cb_Base64_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point for Java callers. Both references are borrowed (DoNotTransfer), the string
		/// is converted, the virtual method runs, and its result goes back as a new Java string.
		/// </summary>
		static IntPtr n_Base64_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_bno)
		{
			global::Com.Talretia.Lisence.Serial __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.Serial> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? bno = JNIEnv.GetString (native_bno, JniHandleOwnership.DoNotTransfer)!;
			var __ret = JNIEnv.NewString (__this.Base64 (bno));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='Serial']/method[@name='Base64' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("Base64", "(Ljava/lang/String;)Ljava/lang/String;", "GetBase64_Ljava_lang_String_Handler")]
		public unsafe virtual string? Base64 (string? bno)
		{
			// Local reference for the argument; the finally block deletes it even when the Java
			// call throws, so repeated calls do not fill the JNI local reference table.
			IntPtr native_bno = JNIEnv.NewString (bno);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_bno);
				// The member is looked up by "name.signature", and the signature must match the
				// Java method or the lookup fails at run time.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("Base64.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// TransferLocalRef lets GetString free the returned reference after copying its
				// text; a null Java result gives null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_bno);
			}
		}

		static Delegate cb_RandomLetter_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetRandomLetter_Ljava_lang_String_Handler ()
		{
			if (cb_RandomLetter_Ljava_lang_String_ == null)
				cb_RandomLetter_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_RandomLetter_Ljava_lang_String_);
			return cb_RandomLetter_Ljava_lang_String_;
		}

		static IntPtr n_RandomLetter_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_n)
		{
			global::Com.Talretia.Lisence.Serial __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.Serial> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? n = JNIEnv.GetString (native_n, JniHandleOwnership.DoNotTransfer)!;
			// The managed string array from the override is copied into a new Java String[] for
			// the caller.
			var __ret = JNIEnv.NewArray (__this.RandomLetter (n));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='Serial']/method[@name='RandomLetter' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("RandomLetter", "(Ljava/lang/String;)[Ljava/lang/String;", "GetRandomLetter_Ljava_lang_String_Handler")]
		public unsafe virtual string?[]? RandomLetter (string? n)
		{
			IntPtr native_n = JNIEnv.NewString (n);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_n);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("RandomLetter.(Ljava/lang/String;)[Ljava/lang/String;", this, __args);
				// Copies each element of the returned Java String[] into a managed array and frees
				// the Java array reference; null stays null.
				return (string?[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (string));
			} finally {
				JNIEnv.DeleteLocalRef (native_n);
			}
		}

		static Delegate cb_SerialNO_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSerialNO_Ljava_lang_String_Handler ()
		{
			if (cb_SerialNO_Ljava_lang_String_ == null)
				cb_SerialNO_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SerialNO_Ljava_lang_String_);
			return cb_SerialNO_Ljava_lang_String_;
		}

		static IntPtr n_SerialNO_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_id)
		{
			global::Com.Talretia.Lisence.Serial __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.Serial> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? id = JNIEnv.GetString (native_id, JniHandleOwnership.DoNotTransfer)!;
			var __ret = JNIEnv.NewString (__this.SerialNO (id));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='Serial']/method[@name='SerialNO' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("SerialNO", "(Ljava/lang/String;)Ljava/lang/String;", "GetSerialNO_Ljava_lang_String_Handler")]
		public unsafe virtual string? SerialNO (string? id)
		{
			IntPtr native_id = JNIEnv.NewString (id);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_id);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("SerialNO.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_id);
			}
		}

		static Delegate cb_getCharAndNumr_I;
#pragma warning disable 0169
		static Delegate GetGetCharAndNumr_IHandler ()
		{
			if (cb_getCharAndNumr_I == null)
				cb_getCharAndNumr_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetCharAndNumr_I);
			return cb_getCharAndNumr_I;
		}

		static IntPtr n_GetCharAndNumr_I (IntPtr jnienv, IntPtr native__this, int length)
		{
			global::Com.Talretia.Lisence.Serial __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.Serial> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The int crosses JNI as a plain value, so unlike the string callbacks nothing needs
			// converting on the way in.
			return JNIEnv.NewString (__this.GetCharAndNumr (length));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='Serial']/method[@name='getCharAndNumr' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("getCharAndNumr", "(I)Ljava/lang/String;", "GetGetCharAndNumr_IHandler")]
		public unsafe virtual string? GetCharAndNumr (int length)
		{
			// The Java name starts lowercase (getCharAndNumr) while the C# name is capitalised;
			// the id must use the Java spelling.
			const string __id = "getCharAndNumr.(I)Ljava/lang/String;";

			// An int is passed by value, so there is no local reference to free and no try/finally
			// is needed.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (length);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
