/*
 * Makes a Java class usable from .NET by turning each managed call into a JNI call on the paired
 * Java object, and turning each Java call on a managed subclass back into the managed virtual
 * method. Each public method converts .NET strings into Java local string references. It packs
 * them, with any peer handles, into an argument array in signature order, calls the Java method by
 * its name-plus-signature key through the shared _members table, converts the result, and frees
 * the references in finally. The reverse path runs through per-method static delegates, built
 * lazily by handler getters named in Register attributes, which wrap incoming handles in managed
 * objects and call the virtual method. All instances share the one static _members, which holds
 * the Java class reference and the cached method lookups.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Zennetor.Adaptor {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zennetor.Adaptor']/class[@name='CipherAdaptor']"
	[global::Android.Runtime.Register ("com/zennetor/Adaptor/CipherAdaptor", DoNotGenerateAcw=true)]
	public class CipherAdaptor : global::Java.Lang.Object {


		/// <summary>
		/// Single shared table for this class: it holds the Java class reference for
		/// com/zennetor/Adaptor/CipherAdaptor and caches method lookups keyed by the __id strings
		/// below. Every property and call in this type reads it, so the JNI class name here must
		/// match the one in each Register attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zennetor/Adaptor/CipherAdaptor", typeof (CipherAdaptor));

		/// <summary>
		/// JNI class handle for the Java class, read from the same shared table; new hides the base
		/// class_ref so code in this assembly gets this class rather than the base one.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Lets the base Java.Lang.Object machinery reach this type's member table instead of the
		/// base type's; the attributes only hide it from debugger and editor listings.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Class handle the base object uses for this binding; it comes from _members, so it always
		/// agrees with class_ref.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type paired with the Java class in _members, kept consistent with ThresholdClass
		/// above.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps an existing Java object; transfer says whether this peer
		/// takes over the given reference or leaves it with the caller.
		/// </summary>
		protected CipherAdaptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zennetor.Adaptor']/class[@name='CipherAdaptor']/constructor[@name='CipherAdaptor' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe CipherAdaptor () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passed IntPtr.Zero, so a nonzero handle here means one was already set
			// during base construction; returning keeps that Java object instead of creating a
			// second one.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() rather than typeof(CipherAdaptor) lets a managed subclass get a
			// Java object of its own registered Java type, so Java calls on it reach the
			// subclass's overrides.
			var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The newly created reference is a local one; TransferLocalRef hands it to this peer,
			// which takes ownership of it.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor, signature ()V, on the object allocated above;
			// coming after SetHandle, this order means the handle is already set on this peer by
			// the time the Java constructor runs.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
		/// <summary>
		/// Cached delegate for the Java-to-.NET path of getRecgnPlainParam; it is null until the
		/// handler getter first runs, then reused.
		/// </summary>
		static Delegate cb_getRecgnPlainParam_Ljava_lang_String_;

#pragma warning disable 0169
		static Delegate GetGetRecgnPlainParam_Ljava_lang_String_Handler ()
		{
			// Lazy creation: CreateDelegate wraps the static callback, and the cast's delegate
			// type must match the callback's parameters and return type exactly.
			if (cb_getRecgnPlainParam_Ljava_lang_String_ == null)
				cb_getRecgnPlainParam_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetRecgnPlainParam_Ljava_lang_String_);
			return cb_getRecgnPlainParam_Ljava_lang_String_;
		}

		/// <summary>
		/// Runs when Java invokes getRecgnPlainParam on the Java object of a managed subclass;
		/// jnienv and native__this come from JNI, and native_strsrc is the Java string argument.
		/// </summary>
		static IntPtr n_GetRecgnPlainParam_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_strsrc)
		{
			
			// DoNotTransfer because these references belong to the calling Java frame, which frees
			// them itself; the lookup returns the managed peer for that Java object.
			var __this = global::Java.Lang.Object.GetObject<CipherAdaptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
	        // Copies the Java string into a .NET string; the reference stays owned by Java.
	        string srsrc = Android.Runtime.JNIEnv.GetString(native_strsrc, JniHandleOwnership.DoNotTransfer);

			// Dispatches through the virtual method so a subclass override runs; ToLocalJniHandle
			// gives Java a new local reference to the returned peer's object, which the Java
			// caller then owns.
			IntPtr __ret = JNIEnv.ToLocalJniHandle ( __this.GetRecgnPlainParam (srsrc));
			return __ret;		
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.Adaptor']/class[@name='CipherAdaptor']/method[@name='getRecgnPlainParam' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getRecgnPlainParam", "(Ljava/lang/String;)Lcom/zennetor/Adaptor/RecgnParam;", "GetGetRecgnPlainParam_Ljava_lang_String_Handler")]
		public virtual unsafe RecgnParam GetRecgnPlainParam (string strsrc)
		{
			// Lookup key made of the Java method name, a dot, then the JNI signature: one String
			// in, a com/zennetor/Adaptor/RecgnParam out. The member table caches the method ID
			// under this key, so name and signature must match the Java class exactly.
			const string __id = "getRecgnPlainParam.(Ljava/lang/String;)Lcom/zennetor/Adaptor/RecgnParam;";
			// Creates a Java string as a local reference; it is freed in finally because local
			// references are held until freed or until the native frame returns, and repeated
			// calls from one .NET thread would otherwise accumulate them.
			IntPtr native_strsrc = JNIEnv.NewString (strsrc);
			try {
				// One slot per Java parameter, filled in signature order; stackalloc keeps the
				// array only for the duration of this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_strsrc);
				// Virtual invoke on this peer: when this is a managed subclass, the call is made
				// nonvirtually on the declared Java class, so an override calling base reaches the
				// Java code instead of looping back through n_GetRecgnPlainParam.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// TransferLocalRef makes the managed RecgnParam peer own the returned local
				// reference, so no separate delete is needed for the result.
				return global::Java.Lang.Object.GetObject<RecgnParam> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs even if the Java method throws, so the argument string is freed on every
				// path.
				JNIEnv.DeleteLocalRef (native_strsrc);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getUserName on a managed subclass, built once by the
		/// getter below.
		/// </summary>
		static Delegate cb_getUserName_Ljava_lang_String_;

#pragma warning disable 0169
		/// <summary>
		/// Handler getter named in the Register attribute of GetUserName.
		/// </summary>
		static Delegate GetGetUserName_Ljava_lang_String_Handler ()
		{
			if (cb_getUserName_Ljava_lang_String_ == null)
				cb_getUserName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetUserName_Ljava_lang_String_);
			return cb_getUserName_Ljava_lang_String_;
		}

		/// <summary>
		/// Same pattern as the getRecgnPlainParam callback, but the string result is turned into a
		/// new Java string with NewString, and that local reference is returned to the Java caller.
		/// </summary>
		static IntPtr n_GetUserName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_username)
		{
			
			var __this = global::Java.Lang.Object.GetObject<CipherAdaptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
	        string rusername = Android.Runtime.JNIEnv.GetString(native_username, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.GetUserName (rusername));
			return __ret;		
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.Adaptor']/class[@name='CipherAdaptor']/method[@name='getUserName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getUserName", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetUserName_Ljava_lang_String_Handler")]
		public virtual unsafe string GetUserName (string username)
		{
			// Key for getUserName, which takes and returns a java.lang.String.
			const string __id = "getUserName.(Ljava/lang/String;)Ljava/lang/String;";
			IntPtr native_username = JNIEnv.NewString (username);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_username);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Copies the returned Java string into a .NET string and, through
				// TransferLocalRef, releases the local reference it arrived in.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_username);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getVerifyPlainParam, whose result is a VerifyParam
		/// peer.
		/// </summary>
		static Delegate cb_getVerifyPlainParam_Ljava_lang_String_;

#pragma warning disable 0169
		/// <summary>
		/// Handler getter named in the Register attribute of GetVerifyPlainParam.
		/// </summary>
		static Delegate GetGetVerifyPlainParam_Ljava_lang_String_Handler ()
		{
			if (cb_getVerifyPlainParam_Ljava_lang_String_ == null)
				cb_getVerifyPlainParam_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetVerifyPlainParam_Ljava_lang_String_);
			return cb_getVerifyPlainParam_Ljava_lang_String_;
		}

		static IntPtr n_GetVerifyPlainParam_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_strsrc)
		{
			
			var __this = global::Java.Lang.Object.GetObject<CipherAdaptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
	        
	        string srsrc = Android.Runtime.JNIEnv.GetString(native_strsrc, JniHandleOwnership.DoNotTransfer);

			// As in the getRecgnPlainParam callback, the returned VerifyParam peer goes back to
			// Java as a new local reference.
			IntPtr __ret = JNIEnv.ToLocalJniHandle ( __this.GetVerifyPlainParam (srsrc));
			return __ret;		
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.Adaptor']/class[@name='CipherAdaptor']/method[@name='getVerifyPlainParam' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getVerifyPlainParam", "(Ljava/lang/String;)Lcom/zennetor/Adaptor/VerifyParam;", "GetGetVerifyPlainParam_Ljava_lang_String_Handler")]
		public virtual unsafe VerifyParam GetVerifyPlainParam (string strsrc)
		{
			// Same shape as getRecgnPlainParam, but the signature's return type is
			// com/zennetor/Adaptor/VerifyParam, so the result below is wrapped as VerifyParam.
			const string __id = "getVerifyPlainParam.(Ljava/lang/String;)Lcom/zennetor/Adaptor/VerifyParam;";
			IntPtr native_strsrc = JNIEnv.NewString (strsrc);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_strsrc);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<VerifyParam> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_strsrc);
			}
		}

		/// <summary>
		/// Cached delegate for receiveDecode, the only method here with a boolean result: six
		/// strings and a DataPlain in.
		/// </summary>
		static Delegate cb_receiveDecode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_;
#pragma warning disable 0169
		static Delegate GetReceiveDecode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_Handler ()
		{
			if (cb_receiveDecode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_ == null)
				cb_receiveDecode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLLLL_Z) n_ReceiveDecode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_);
			return cb_receiveDecode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_;
		}

		/// <summary>
		/// Converts six Java string arguments and one DataPlain reference, none owned here, then
		/// forwards them in the same order to ReceiveDecode; the bool goes back to Java as the Z
		/// result.
		/// </summary>
		static bool n_ReceiveDecode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_ (IntPtr jnienv, IntPtr native__this, IntPtr native_username, IntPtr native_mycert, IntPtr native_certkey, IntPtr native_otherpubkey, IntPtr native_paramdata, IntPtr native_signdata, IntPtr native_param)
		{
			
			var __this = global::Java.Lang.Object.GetObject<CipherAdaptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
	        string rusername = Android.Runtime.JNIEnv.GetString(native_username, JniHandleOwnership.DoNotTransfer);
	        string rmycert = Android.Runtime.JNIEnv.GetString(native_mycert, JniHandleOwnership.DoNotTransfer);
	        string rcertkey = Android.Runtime.JNIEnv.GetString(native_certkey, JniHandleOwnership.DoNotTransfer);
	        string rotherpubkey = Android.Runtime.JNIEnv.GetString(native_otherpubkey, JniHandleOwnership.DoNotTransfer);
	        string rparamdata = Android.Runtime.JNIEnv.GetString(native_paramdata, JniHandleOwnership.DoNotTransfer);
	        string rsigndata = Android.Runtime.JNIEnv.GetString(native_signdata, JniHandleOwnership.DoNotTransfer);
	        // Wraps the Java DataPlain argument in its managed peer, reusing an existing peer for
	        // that object when there is one.
	        DataPlain param = global::Java.Lang.Object.GetObject<DataPlain> (native_param, JniHandleOwnership.DoNotTransfer);
			
			// Virtual call, so a subclass override of ReceiveDecode decides the result Java
			// receives.
			bool __ret = __this.ReceiveDecode (rusername, rmycert, rcertkey, rotherpubkey, rparamdata, rsigndata, param);
			return __ret;		
		}
#pragma warning restore 0169


		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.Adaptor']/class[@name='CipherAdaptor']/method[@name='receiveDecode' and count(parameter)=7 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String'] and parameter[7][@type='com.zennetor.Adaptor.DataPlain']]"
		[Register ("receiveDecode", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/zennetor/Adaptor/DataPlain;)Z", "GetReceiveDecode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_Handler")]
		public virtual unsafe bool ReceiveDecode (string username, string mycert, string certkey, string otherpubkey, string paramdata, string signdata, DataPlain param)
		{
			// The signature ends in Z, so the Java method returns boolean; the argument order
			// username, mycert, certkey, otherpubkey, paramdata, signdata, DataPlain is fixed by
			// it.
			const string __id = "receiveDecode.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/zennetor/Adaptor/DataPlain;)Z";
			IntPtr native_username = JNIEnv.NewString (username);
			IntPtr native_mycert = JNIEnv.NewString (mycert);
			IntPtr native_certkey = JNIEnv.NewString (certkey);
			IntPtr native_otherpubkey = JNIEnv.NewString (otherpubkey);
			IntPtr native_paramdata = JNIEnv.NewString (paramdata);
			IntPtr native_signdata = JNIEnv.NewString (signdata);
			try {
				// Seven slots, indexes 0 to 6, matching the seven parameters in the signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (native_username);
				__args [1] = new JniArgumentValue (native_mycert);
				__args [2] = new JniArgumentValue (native_certkey);
				__args [3] = new JniArgumentValue (native_otherpubkey);
				__args [4] = new JniArgumentValue (native_paramdata);
				__args [5] = new JniArgumentValue (native_signdata);
				// A null param is passed as a null Java reference; otherwise the peer's own handle
				// is passed without a new reference, which is why it is not deleted in finally.
				__args [6] = new JniArgumentValue ((param == null) ? IntPtr.Zero : param.Handle);
				// Boolean variant of the virtual invoke, with the same nonvirtual handling for
				// subclasses as the object-returning calls.
				bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __ret;
			} finally {
				// Frees exactly the six strings created above; param's handle belongs to its peer
				// and is left alone.
				JNIEnv.DeleteLocalRef (native_username);
				JNIEnv.DeleteLocalRef (native_mycert);
				JNIEnv.DeleteLocalRef (native_certkey);
				JNIEnv.DeleteLocalRef (native_otherpubkey);
				JNIEnv.DeleteLocalRef (native_paramdata);
				JNIEnv.DeleteLocalRef (native_signdata);
				// Keeps the param peer reachable until the Java call has returned, so it cannot be
				// collected and its handle released while Java still uses the raw handle taken
				// from it at index 6.
				GC.KeepAlive (param);
			}
		}

		/// <summary>
		/// Cached delegate for receiveDecodeOnce, which takes three strings and a DataPlain and
		/// returns nothing.
		/// </summary>
		static Delegate cb_receiveDecodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_;
#pragma warning disable 0169
		static Delegate GetReceiveDecodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_Handler ()
		{
			if (cb_receiveDecodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_ == null)
				cb_receiveDecodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_V) n_ReceiveDecodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_);
			return cb_receiveDecodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_;
		}

		/// <summary>
		/// Void callback: nothing is returned to Java, so only the four arguments are converted
		/// before the call.
		/// </summary>
		static void n_ReceiveDecodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_ (IntPtr jnienv, IntPtr native__this, IntPtr native_username, IntPtr native_passwordMD5, IntPtr native_paramdata, IntPtr native_param)
		{
			
			var __this = global::Java.Lang.Object.GetObject<CipherAdaptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
	        string rusername = Android.Runtime.JNIEnv.GetString(native_username, JniHandleOwnership.DoNotTransfer);
	        string rpasswordMD5 = Android.Runtime.JNIEnv.GetString(native_passwordMD5, JniHandleOwnership.DoNotTransfer);
	        string rparamdata = Android.Runtime.JNIEnv.GetString(native_paramdata, JniHandleOwnership.DoNotTransfer);
	        DataPlain param = global::Java.Lang.Object.GetObject<DataPlain> (native_param, JniHandleOwnership.DoNotTransfer);
			
			// The virtual call runs any subclass override; the callback returns nothing to Java,
			// matching the V in the signature.
			__this.ReceiveDecodeOnce (rusername, rpasswordMD5, rparamdata, param);
		}
#pragma warning restore 0169


		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.Adaptor']/class[@name='CipherAdaptor']/method[@name='receiveDecodeOnce' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.zennetor.Adaptor.DataPlain']]"
		[Register ("receiveDecodeOnce", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/zennetor/Adaptor/DataPlain;)V", "GetReceiveDecodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPlain_Handler")]
		public virtual unsafe void ReceiveDecodeOnce (string username, string passwordMD5, string paramdata, DataPlain param)
		{
			// The signature ends in V, so the call below uses the void invoke and there is no
			// result to convert.
			const string __id = "receiveDecodeOnce.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/zennetor/Adaptor/DataPlain;)V";
			IntPtr native_username = JNIEnv.NewString (username);
			IntPtr native_passwordMD5 = JNIEnv.NewString (passwordMD5);
			IntPtr native_paramdata = JNIEnv.NewString (paramdata);
			try {
				// Four slots: three strings, then the DataPlain handle last.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_username);
				__args [1] = new JniArgumentValue (native_passwordMD5);
				__args [2] = new JniArgumentValue (native_paramdata);
				__args [3] = new JniArgumentValue ((param == null) ? IntPtr.Zero : param.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_username);
				JNIEnv.DeleteLocalRef (native_passwordMD5);
				JNIEnv.DeleteLocalRef (native_paramdata);
				// As in ReceiveDecode, keeps param alive until Java is done with its handle.
				GC.KeepAlive (param);
			}
		}

		/// <summary>
		/// Cached delegate for sentEncode: five strings and a DataPackage in, no result.
		/// </summary>
		static Delegate cb_sentEncode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_;
#pragma warning disable 0169
		static Delegate GetSentEncode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_Handler ()
		{
			if (cb_sentEncode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_ == null)
				cb_sentEncode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLLL_V) n_SentEncode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_);
			return cb_sentEncode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_;
		}

		/// <summary>
		/// Converts the five string arguments and the DataPackage reference without taking
		/// ownership, then forwards them in order to SentEncode.
		/// </summary>
		static void n_SentEncode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_ (IntPtr jnienv, IntPtr native__this, IntPtr native_username, IntPtr native_mycert, IntPtr native_certkey, IntPtr native_otherpubkey, IntPtr native_strsrc, IntPtr native_data)
		{
			
			var __this = global::Java.Lang.Object.GetObject<CipherAdaptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
	        string rusername = Android.Runtime.JNIEnv.GetString(native_username, JniHandleOwnership.DoNotTransfer);
	        string rmycert = Android.Runtime.JNIEnv.GetString(native_mycert, JniHandleOwnership.DoNotTransfer);
	        string rcertkey = Android.Runtime.JNIEnv.GetString(native_certkey, JniHandleOwnership.DoNotTransfer);
	        string rotherpubkey = Android.Runtime.JNIEnv.GetString(native_otherpubkey, JniHandleOwnership.DoNotTransfer);
	        string rstrsrc = Android.Runtime.JNIEnv.GetString(native_strsrc, JniHandleOwnership.DoNotTransfer);
	        // Wraps the Java DataPackage argument in its managed peer; it is the last parameter in
	        // both the JNI and managed lists.
	        DataPackage data = global::Java.Lang.Object.GetObject<DataPackage> (native_data, JniHandleOwnership.DoNotTransfer);
			
			__this.SentEncode (rusername, rmycert, rcertkey, rotherpubkey, rstrsrc, data);
		}
#pragma warning restore 0169


		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.Adaptor']/class[@name='CipherAdaptor']/method[@name='sentEncode' and count(parameter)=6 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='com.zennetor.Adaptor.DataPackage']]"
		[Register ("sentEncode", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/zennetor/Adaptor/DataPackage;)V", "GetSentEncode_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_Handler")]
		public virtual unsafe void SentEncode (string username, string mycert, string certkey, string otherpubkey, string strsrc, DataPackage data)
		{
			// The argument order username, mycert, certkey, otherpubkey, strsrc, then DataPackage
			// is fixed by this signature and must match the slots filled below.
			const string __id = "sentEncode.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/zennetor/Adaptor/DataPackage;)V";
			IntPtr native_username = JNIEnv.NewString (username);
			IntPtr native_mycert = JNIEnv.NewString (mycert);
			IntPtr native_certkey = JNIEnv.NewString (certkey);
			IntPtr native_otherpubkey = JNIEnv.NewString (otherpubkey);
			IntPtr native_strsrc = JNIEnv.NewString (strsrc);
			try {
				// Six slots; index 5 holds the DataPackage handle.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (native_username);
				__args [1] = new JniArgumentValue (native_mycert);
				__args [2] = new JniArgumentValue (native_certkey);
				__args [3] = new JniArgumentValue (native_otherpubkey);
				__args [4] = new JniArgumentValue (native_strsrc);
				// Null data becomes a null Java reference; a non-null one passes the peer's own
				// handle, which is not deleted in finally.
				__args [5] = new JniArgumentValue ((data == null) ? IntPtr.Zero : data.Handle);
				// Void virtual invoke; any Java exception propagates after finally has freed the
				// strings.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_username);
				JNIEnv.DeleteLocalRef (native_mycert);
				JNIEnv.DeleteLocalRef (native_certkey);
				JNIEnv.DeleteLocalRef (native_otherpubkey);
				JNIEnv.DeleteLocalRef (native_strsrc);
				// Keeps data reachable until the Java call returns, since only its raw handle was
				// passed.
				GC.KeepAlive (data);
			}
		}

		/// <summary>
		/// Cached delegate for sentEncodeOnce: three strings and a DataPackage in, no result.
		/// </summary>
		static Delegate cb_sentEncodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_;
#pragma warning disable 0169
		static Delegate GetSentEncodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_Handler ()
		{
			if (cb_sentEncodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_ == null)
				cb_sentEncodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_V) n_SentEncodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_);
			return cb_sentEncodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_;
		}

		static void n_SentEncodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_ (IntPtr jnienv, IntPtr native__this, IntPtr native_username, IntPtr native_passwordMD5, IntPtr native_strsrc, IntPtr native_data)
		{
			
			var __this = global::Java.Lang.Object.GetObject<CipherAdaptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
	        string rusername = Android.Runtime.JNIEnv.GetString(native_username, JniHandleOwnership.DoNotTransfer);
	        string rpasswordMD5 = Android.Runtime.JNIEnv.GetString(native_passwordMD5, JniHandleOwnership.DoNotTransfer);
	        string rstrsrc = Android.Runtime.JNIEnv.GetString(native_strsrc, JniHandleOwnership.DoNotTransfer);
	        DataPackage data = global::Java.Lang.Object.GetObject<DataPackage> (native_data, JniHandleOwnership.DoNotTransfer);
			
			// Forwards the converted arguments to the virtual SentEncodeOnce, so a subclass
			// override receives them.
			__this.SentEncodeOnce (rusername, rpasswordMD5, rstrsrc, data);
		}
#pragma warning restore 0169


		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.Adaptor']/class[@name='CipherAdaptor']/method[@name='sentEncodeOnce' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.zennetor.Adaptor.DataPackage']]"
		[Register ("sentEncodeOnce", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/zennetor/Adaptor/DataPackage;)V", "GetSentEncodeOnce_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Lcom_zennetor_Adaptor_DataPackage_Handler")]
		public virtual unsafe void SentEncodeOnce (string username, string passwordMD5, string strsrc, DataPackage data)
		{
			// Same parameter layout as receiveDecodeOnce, except the fourth argument is a
			// DataPackage rather than a DataPlain.
			const string __id = "sentEncodeOnce.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/zennetor/Adaptor/DataPackage;)V";
			IntPtr native_username = JNIEnv.NewString (username);
			IntPtr native_passwordMD5 = JNIEnv.NewString (passwordMD5);
			IntPtr native_strsrc = JNIEnv.NewString (strsrc);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_username);
				__args [1] = new JniArgumentValue (native_passwordMD5);
				__args [2] = new JniArgumentValue (native_strsrc);
				// Null-checked like the other peer arguments: IntPtr.Zero for null, otherwise the
				// peer's handle.
				__args [3] = new JniArgumentValue ((data == null) ? IntPtr.Zero : data.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_username);
				JNIEnv.DeleteLocalRef (native_passwordMD5);
				JNIEnv.DeleteLocalRef (native_strsrc);
				// Keeps data alive until the Java method has finished with its handle.
				GC.KeepAlive (data);
			}
		}

		/// <summary>
		/// Cached delegate for setRecgnPlainParam, which takes four strings and returns a string.
		/// </summary>
		static Delegate cb_setRecgnPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetRecgnPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_setRecgnPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_setRecgnPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_L) n_SetRecgnPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_setRecgnPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the four Java string arguments without taking ownership of them.
		/// </summary>
		static IntPtr n_SetRecgnPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_imgfilename, IntPtr native_type, IntPtr native_option, IntPtr native_password)
		{
			
			var __this = global::Java.Lang.Object.GetObject<CipherAdaptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
	        
	        string rimgfilename = Android.Runtime.JNIEnv.GetString(native_imgfilename, JniHandleOwnership.DoNotTransfer);
	        string rtype = Android.Runtime.JNIEnv.GetString(native_type, JniHandleOwnership.DoNotTransfer);
	        string roption = Android.Runtime.JNIEnv.GetString(native_option, JniHandleOwnership.DoNotTransfer);
	        string rpassword = Android.Runtime.JNIEnv.GetString(native_password, JniHandleOwnership.DoNotTransfer);

			// The .NET result becomes a new Java string returned as a local reference, which the
			// Java caller then owns.
			IntPtr __ret = JNIEnv.NewString (__this.SetRecgnPlainParam (rimgfilename, rtype, roption, rpassword));
			return __ret;		
		}
#pragma warning restore 0169


		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.Adaptor']/class[@name='CipherAdaptor']/method[@name='setRecgnPlainParam' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register ("setRecgnPlainParam", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetSetRecgnPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string SetRecgnPlainParam (string imgfilename, string type, string option, string password)
		{
			// Four String parameters and a String result; the order imgfilename, type, option,
			// password comes from this signature.
			const string __id = "setRecgnPlainParam.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;";
			IntPtr native_imgfilename = JNIEnv.NewString (imgfilename);
			IntPtr native_type = JNIEnv.NewString (type);
			IntPtr native_option = JNIEnv.NewString (option);
			IntPtr native_password = JNIEnv.NewString (password);
			try {
				// Slots 0 to 3 follow the signature order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_imgfilename);
				__args [1] = new JniArgumentValue (native_type);
				__args [2] = new JniArgumentValue (native_option);
				__args [3] = new JniArgumentValue (native_password);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Copies the Java result into a .NET string and releases its local reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_imgfilename);
				JNIEnv.DeleteLocalRef (native_type);
				JNIEnv.DeleteLocalRef (native_option);
				JNIEnv.DeleteLocalRef (native_password);
			}
		}

		/// <summary>
		/// Cached delegate for setVerifyPlainParam: three strings in, a string out.
		/// </summary>
		static Delegate cb_setVerifyPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetVerifyPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_setVerifyPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_setVerifyPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_L) n_SetVerifyPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_setVerifyPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Same string-in, string-out pattern as the setRecgnPlainParam callback, with three
		/// arguments.
		/// </summary>
		static IntPtr n_SetVerifyPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_datasource, IntPtr native_param, IntPtr native_password)
		{
			
			var __this = global::Java.Lang.Object.GetObject<CipherAdaptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
	        
	        string rdatasource = Android.Runtime.JNIEnv.GetString(native_datasource, JniHandleOwnership.DoNotTransfer);
	        string rparam = Android.Runtime.JNIEnv.GetString(native_param, JniHandleOwnership.DoNotTransfer);
	        string rpassword = Android.Runtime.JNIEnv.GetString(native_password, JniHandleOwnership.DoNotTransfer);

			// Returns the override's result to Java as a new local string reference.
			IntPtr __ret = JNIEnv.NewString (__this.SetVerifyPlainParam (rdatasource, rparam, rpassword));
			return __ret;		
		}
#pragma warning restore 0169


		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.Adaptor']/class[@name='CipherAdaptor']/method[@name='setVerifyPlainParam' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("setVerifyPlainParam", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetSetVerifyPlainParam_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string SetVerifyPlainParam (string datasource, string param, string password)
		{
			// Three String parameters, datasource, param and password, and a String result.
			const string __id = "setVerifyPlainParam.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;";
			IntPtr native_datasource = JNIEnv.NewString (datasource);
			IntPtr native_param = JNIEnv.NewString (param);
			IntPtr native_password = JNIEnv.NewString (password);
			try {
				// Three slots in signature order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_datasource);
				__args [1] = new JniArgumentValue (native_param);
				__args [2] = new JniArgumentValue (native_password);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Converts and releases the returned string as in SetRecgnPlainParam; finally then
				// frees the three argument strings.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_datasource);
				JNIEnv.DeleteLocalRef (native_param);
				JNIEnv.DeleteLocalRef (native_password);
			}
		}

	}
}
