/*
 * Wraps the Java class com/evdemex/sdk/EvdemexResource so managed code can build one from a string
 * dictionary, read and replace its attributes map field, list its attribute keys and read typed
 * attribute values by id. Calls from managed code go through the static _members table, which
 * looks up Java fields, constructors and methods by name plus JNI signature and runs them on this
 * object's handle. For each bound method, a lazily created callback delegate and an n_ function
 * form the reverse path: Java calls the n_ function, which finds the managed peer, converts the
 * arguments and calls the virtual managed member, so overrides in managed subclasses are reached
 * from Java. Strings and maps that cross the boundary become JNI local references, and each method
 * frees its own in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResource']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexResource", DoNotGenerateAcw=true)]
	public partial class EvdemexResource : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResource']/field[@name='attributes']"
		[Register ("attributes")]
		protected IDictionary Attributes {
			// Reads the Java field directly by name and signature, not through a getter.
			// TransferLocalRef hands the returned local reference to the JavaDictionary wrapper,
			// so this getter does not delete it itself.
			get { return global::Android.Runtime.JavaDictionary.FromJniHandle (_members.InstanceFields.GetObjectValue ("attributes.Ljava/util/Map;", this).Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				// The managed dictionary is turned into a java.util.Map local reference before it
				// can be stored in the Java field.
				var __v = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (value);
				try {
					// Once SetValue has stored the map in the field, the Java object holds its own
					// reference to it, so the local reference is no longer needed.
					_members.InstanceFields.SetValue ("attributes.Ljava/util/Map;", this, new JniObjectReference (__v));
				} finally {
					// Runs even if SetValue throws, so a failed assignment does not leak a JNI
					// local reference.
					JNIEnv.DeleteLocalRef (__v);
				}
			}
		}
		/// <summary>
		/// Hides the base member and returns the JNI class handle that _members resolved for
		/// com/evdemex/sdk/EvdemexResource.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the Java.Lang.Object base the shared lookup table of this class rather than its
		/// own.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification = "Must match Java API")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The base class compares the runtime type with this threshold class and type when
		/// deciding how to dispatch into Java for this object and for managed subclasses.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification = "Must match Java API")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification = "Must match Java API")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java instance under the ownership rule in transfer, without calling
		/// any Java constructor.
		/// </summary>
		protected EvdemexResource (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Shared by all instances, and used by every field access, constructor call and method
		/// call in this class. Lookups are keyed by the name-plus-signature strings held in the
		/// __id constants.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexResource", typeof (EvdemexResource));
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResource']/constructor[@name='EvdemexResource' and count(parameter)=1 and parameter[1][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;']]"
		[Register (".ctor", "(Ljava/util/Map;)V", "")]
		public unsafe EvdemexResource (System.Collections.Generic.IDictionary<string, string> attributes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java constructor that takes one java.util.Map and returns void.
			const string __id = "(Ljava/util/Map;)V";

			// A non-zero handle means the Java object already exists, for example when Java
			// created it and the managed peer is being attached, so creating a second Java object
			// must be skipped.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Converts the managed dictionary, e.g. {"a" → "1"}, into a java.util.Map local
			// reference that can be passed as the single constructor argument.
			IntPtr native_attributes = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (attributes);
			try {

				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_attributes);
				// Passes the runtime type, so a managed subclass is handled as that subclass and
				// not as the base Java class.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// The handle is bound to this peer before FinishCreateInstance, so the object
				// already has its Java identity while construction is completed.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction with the same signature and arguments that were given to
				// StartCreateInstance.
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps the caller's dictionary reachable until this point, so a Java-backed
				// dictionary cannot be collected while its converted handle is still in use.
				global::System.GC.KeepAlive (attributes);
				// Frees the converted map's local reference whether construction succeeded or
				// threw.
				JNIEnv.DeleteLocalRef (native_attributes);
			}
		}



		/// <summary>
		/// Cached delegate that routes Java calls to getAttributeKeys into n_GetAttributeKeys. It
		/// is built on first request and reused afterwards.
		/// </summary>
		static Delegate cb_getAttributeKeys;

		static Delegate GetGetAttributeKeysHandler ()
		{
			// Built only on the first request; later calls return the same delegate.
			if (cb_getAttributeKeys == null)
				cb_getAttributeKeys = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAttributeKeys);
			return cb_getAttributeKeys;
		}

		/// <summary>
		/// Entry point from Java. It resolves the managed peer and calls the virtual AttributeKeys
		/// property, so a managed override supplies the result.
		/// </summary>
		static IntPtr n_GetAttributeKeys (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because Java owns the reference to the object being called,
			// and the callback must not release it.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed collection is converted into a new java.util.Set local reference, which
			// is returned to Java as the method result.
			return JavaSet<string>.ToLocalJniHandle (__this.AttributeKeys);
		}
		/// <summary>
		/// Lists the attribute keys by calling the Java getAttributeKeys method, which returns a
		/// java.util.Set viewed here as a string collection.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.ICollection<string> AttributeKeys {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResource']/method[@name='getAttributeKeys' and count(parameter)=0]"
			[Register ("getAttributeKeys", "()Ljava/util/Set;", "GetGetAttributeKeysHandler")]
			get {
				const string __id = "getAttributeKeys.()Ljava/util/Set;";
				try {
					// Virtual invocation, so a Java subclass override of getAttributeKeys is
					// honoured. The returned local reference is handed to the JavaSet wrapper.
					return global::Android.Runtime.JavaSet<string>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback delegate for the protected _getAttributeAsBoolean. It is created lazily by the
		/// handler named in that method's Register attribute.
		/// </summary>
		static Delegate cb__getAttributeAsBoolean_Ljava_lang_String_Z;

		static Delegate Get_getAttributeAsBoolean_Ljava_lang_String_ZHandler ()
		{
			if (cb__getAttributeAsBoolean_Ljava_lang_String_Z == null)
				cb__getAttributeAsBoolean_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_Z) n__getAttributeAsBoolean_Ljava_lang_String_Z);
			return cb__getAttributeAsBoolean_Ljava_lang_String_Z;
		}

		/// <summary>
		/// Java-to-managed path for _getAttributeAsBoolean. The boolean default arrives by value,
		/// and only the id string needs converting.
		/// </summary>
		static bool n__getAttributeAsBoolean_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_attributeId, bool defaultValue)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a managed string without taking ownership of the
			// caller's reference.
			var attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual member, so a managed subclass override decides the result.
			bool __ret = __this._getAttributeAsBoolean (attributeId, defaultValue);
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResource']/method[@name='_getAttributeAsBoolean' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
		[Register ("_getAttributeAsBoolean", "(Ljava/lang/String;Z)Z", "Get_getAttributeAsBoolean_Ljava_lang_String_ZHandler")]
		protected virtual unsafe bool _getAttributeAsBoolean (string attributeId, bool defaultValue)
		{
			// Names a Java method that is distinct from the public getAttributeAsBoolean even
			// though both have the same (String, boolean) signature.
			const string __id = "_getAttributeAsBoolean.(Ljava/lang/String;Z)Z";
			// Each call creates a new Java string from the id, and the finally block below deletes
			// it.
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_attributeId);
				__args [1] = new JniArgumentValue (defaultValue);
				// The Java method's boolean result is returned unchanged. defaultValue is passed
				// through as given.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			} finally {
				// Frees the id string's local reference whether or not the Java call threw.
				JNIEnv.DeleteLocalRef (native_attributeId);
			}
		}

		/// <summary>
		/// Cached callback delegate for the protected _getAttributeAsFloat, created on first
		/// request.
		/// </summary>
		static Delegate cb__getAttributeAsFloat_Ljava_lang_String_F;

		static Delegate Get_getAttributeAsFloat_Ljava_lang_String_FHandler ()
		{
			if (cb__getAttributeAsFloat_Ljava_lang_String_F == null)
				cb__getAttributeAsFloat_Ljava_lang_String_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLF_F) n__getAttributeAsFloat_Ljava_lang_String_F);
			return cb__getAttributeAsFloat_Ljava_lang_String_F;
		}

		/// <summary>
		/// Same path as the boolean callback, but for a float default and result.
		/// </summary>
		static float n__getAttributeAsFloat_Ljava_lang_String_F (IntPtr jnienv, IntPtr native__this, IntPtr native_attributeId, float defaultValue)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			float __ret = __this._getAttributeAsFloat (attributeId, defaultValue);
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResource']/method[@name='_getAttributeAsFloat' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='float']]"
		[Register ("_getAttributeAsFloat", "(Ljava/lang/String;F)F", "Get_getAttributeAsFloat_Ljava_lang_String_FHandler")]
		protected virtual unsafe float _getAttributeAsFloat (string attributeId, float defaultValue)
		{
			// JNI descriptor F marks a float argument and a float return value.
			const string __id = "_getAttributeAsFloat.(Ljava/lang/String;F)F";
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_attributeId);
				__args [1] = new JniArgumentValue (defaultValue);
				// Uses the Single invoker because a Java float maps to the managed float.
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_attributeId);
			}
		}

		/// <summary>
		/// Cached callback delegate for the protected _getAttributeAsInt.
		/// </summary>
		static Delegate cb__getAttributeAsInt_Ljava_lang_String_I;

		static Delegate Get_getAttributeAsInt_Ljava_lang_String_IHandler ()
		{
			if (cb__getAttributeAsInt_Ljava_lang_String_I == null)
				cb__getAttributeAsInt_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_I) n__getAttributeAsInt_Ljava_lang_String_I);
			return cb__getAttributeAsInt_Ljava_lang_String_I;
		}

		/// <summary>
		/// Reverse path for _getAttributeAsInt. Both the default value and the result cross the
		/// boundary as plain 32-bit ints.
		/// </summary>
		static int n__getAttributeAsInt_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_attributeId, int defaultValue)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			int __ret = __this._getAttributeAsInt (attributeId, defaultValue);
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResource']/method[@name='_getAttributeAsInt' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[Register ("_getAttributeAsInt", "(Ljava/lang/String;I)I", "Get_getAttributeAsInt_Ljava_lang_String_IHandler")]
		protected virtual unsafe int _getAttributeAsInt (string attributeId, int defaultValue)
		{
			const string __id = "_getAttributeAsInt.(Ljava/lang/String;I)I";
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_attributeId);
				__args [1] = new JniArgumentValue (defaultValue);
				// Returns whatever int the Java method produces. For example, id "size" with
				// default 0 gives Java's answer for that id.
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_attributeId);
			}
		}

		/// <summary>
		/// Cached callback delegate for the protected _getAttributeAsString, which is the only
		/// protected getter whose result is an object.
		/// </summary>
		static Delegate cb__getAttributeAsString_Ljava_lang_String_Ljava_lang_String_;

		static Delegate Get_getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb__getAttributeAsString_Ljava_lang_String_Ljava_lang_String_ == null)
				cb__getAttributeAsString_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n__getAttributeAsString_Ljava_lang_String_Ljava_lang_String_);
			return cb__getAttributeAsString_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Both string arguments arrive as Java references owned by the caller, and the result must
		/// go back to Java as a new reference.
		/// </summary>
		static IntPtr n__getAttributeAsString_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_attributeId, IntPtr native_defaultValue)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			// The default value is a string here, so it is converted just like the id.
			var defaultValue = JNIEnv.GetString (native_defaultValue, JniHandleOwnership.DoNotTransfer);
			string __ret = __this._getAttributeAsString (attributeId, defaultValue);
			// Turns the managed result into a new Java string local reference, which Java receives
			// as the return value.
			return JNIEnv.NewString (__ret);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResource']/method[@name='_getAttributeAsString' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("_getAttributeAsString", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "Get_getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Handler")]
		protected virtual unsafe string _getAttributeAsString (string attributeId, string defaultValue)
		{
			// Takes two String arguments and returns a String, so both arguments and the result
			// need conversion.
			const string __id = "_getAttributeAsString.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;";
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			// A second local reference is created for the default value, which means two
			// references must be freed below.
			IntPtr native_defaultValue = JNIEnv.NewString (defaultValue);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_attributeId);
				__args [1] = new JniArgumentValue (native_defaultValue);
				// The Java result comes back as an object reference, not a primitive.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// TransferLocalRef lets GetString release the returned reference after copying it
				// into a managed string.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_attributeId);
				// Both argument references are released here, and the release also runs when the
				// call throws.
				JNIEnv.DeleteLocalRef (native_defaultValue);
			}
		}

		/// <summary>
		/// Cached callback delegate for the public GetAttributeAsBoolean, which is separate from
		/// the one for the protected variant.
		/// </summary>
		static Delegate cb_getAttributeAsBoolean_Ljava_lang_String_Z;

		static Delegate GetGetAttributeAsBoolean_Ljava_lang_String_ZHandler ()
		{
			if (cb_getAttributeAsBoolean_Ljava_lang_String_Z == null)
				cb_getAttributeAsBoolean_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_Z) n_GetAttributeAsBoolean_Ljava_lang_String_Z);
			return cb_getAttributeAsBoolean_Ljava_lang_String_Z;
		}

		/// <summary>
		/// Reverse path for the public boolean getter. It dispatches to GetAttributeAsBoolean, so
		/// managed overrides of the public member are what Java reaches.
		/// </summary>
		static bool n_GetAttributeAsBoolean_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_attributeId, bool defaultValue)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.GetAttributeAsBoolean (attributeId, defaultValue);
			return __ret;
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResource']/method[@name='getAttributeAsBoolean' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
		[Register ("getAttributeAsBoolean", "(Ljava/lang/String;Z)Z", "GetGetAttributeAsBoolean_Ljava_lang_String_ZHandler")]
		public virtual unsafe bool GetAttributeAsBoolean (string attributeId, bool defaultValue)
		{
			// Java method getAttributeAsBoolean, with the same descriptor as
			// _getAttributeAsBoolean but a different name.
			const string __id = "getAttributeAsBoolean.(Ljava/lang/String;Z)Z";
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_attributeId);
				__args [1] = new JniArgumentValue (defaultValue);
				// Virtual invocation, so a Java subclass that overrides getAttributeAsBoolean is
				// honoured.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_attributeId);
			}
		}

		/// <summary>
		/// Cached callback delegate for the public GetAttributeAsFloat.
		/// </summary>
		static Delegate cb_getAttributeAsFloat_Ljava_lang_String_F;

		static Delegate GetGetAttributeAsFloat_Ljava_lang_String_FHandler ()
		{
			if (cb_getAttributeAsFloat_Ljava_lang_String_F == null)
				cb_getAttributeAsFloat_Ljava_lang_String_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLF_F) n_GetAttributeAsFloat_Ljava_lang_String_F);
			return cb_getAttributeAsFloat_Ljava_lang_String_F;
		}

		static float n_GetAttributeAsFloat_Ljava_lang_String_F (IntPtr jnienv, IntPtr native__this, IntPtr native_attributeId, float defaultValue)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			// The float default passes straight through to the managed override, and its result
			// returns unchanged.
			float __ret = __this.GetAttributeAsFloat (attributeId, defaultValue);
			return __ret;
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResource']/method[@name='getAttributeAsFloat' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='float']]"
		[Register ("getAttributeAsFloat", "(Ljava/lang/String;F)F", "GetGetAttributeAsFloat_Ljava_lang_String_FHandler")]
		public virtual unsafe float GetAttributeAsFloat (string attributeId, float defaultValue)
		{
			// Public float getter. It follows the same steps as _getAttributeAsFloat but calls
			// getAttributeAsFloat.
			const string __id = "getAttributeAsFloat.(Ljava/lang/String;F)F";
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_attributeId);
				__args [1] = new JniArgumentValue (defaultValue);
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_attributeId);
			}
		}

		/// <summary>
		/// Cached callback delegate for the public GetAttributeAsInt.
		/// </summary>
		static Delegate cb_getAttributeAsInt_Ljava_lang_String_I;

		static Delegate GetGetAttributeAsInt_Ljava_lang_String_IHandler ()
		{
			if (cb_getAttributeAsInt_Ljava_lang_String_I == null)
				cb_getAttributeAsInt_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_I) n_GetAttributeAsInt_Ljava_lang_String_I);
			return cb_getAttributeAsInt_Ljava_lang_String_I;
		}

		static int n_GetAttributeAsInt_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_attributeId, int defaultValue)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			// The managed override's int is returned to Java as is.
			int __ret = __this.GetAttributeAsInt (attributeId, defaultValue);
			return __ret;
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResource']/method[@name='getAttributeAsInt' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[Register ("getAttributeAsInt", "(Ljava/lang/String;I)I", "GetGetAttributeAsInt_Ljava_lang_String_IHandler")]
		public virtual unsafe int GetAttributeAsInt (string attributeId, int defaultValue)
		{
			// Public int getter bound to Java getAttributeAsInt with an (String, int) int
			// signature.
			const string __id = "getAttributeAsInt.(Ljava/lang/String;I)I";
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_attributeId);
				__args [1] = new JniArgumentValue (defaultValue);
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_attributeId);
			}
		}

		/// <summary>
		/// Cached callback delegate for the public GetAttributeAsString.
		/// </summary>
		static Delegate cb_getAttributeAsString_Ljava_lang_String_Ljava_lang_String_;

		static Delegate GetGetAttributeAsString_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getAttributeAsString_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getAttributeAsString_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_GetAttributeAsString_Ljava_lang_String_Ljava_lang_String_);
			return cb_getAttributeAsString_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed path for the public string getter. It converts two incoming strings and
		/// one outgoing string.
		/// </summary>
		static IntPtr n_GetAttributeAsString_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_attributeId, IntPtr native_defaultValue)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			var defaultValue = JNIEnv.GetString (native_defaultValue, JniHandleOwnership.DoNotTransfer);
			string __ret = __this.GetAttributeAsString (attributeId, defaultValue);
			// Java takes over the new local reference created for the returned string.
			return JNIEnv.NewString (__ret);
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResource']/method[@name='getAttributeAsString' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("getAttributeAsString", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetAttributeAsString_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string GetAttributeAsString (string attributeId, string defaultValue)
		{
			// Public string getter bound to Java getAttributeAsString. Its argument and result
			// handling matches the protected _getAttributeAsString.
			const string __id = "getAttributeAsString.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;";
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			IntPtr native_defaultValue = JNIEnv.NewString (defaultValue);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_attributeId);
				__args [1] = new JniArgumentValue (native_defaultValue);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Copies the Java result into a managed string and releases the returned local
				// reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_attributeId);
				// Frees the default-value reference last, after the id reference, so both are
				// released on success and on failure.
				JNIEnv.DeleteLocalRef (native_defaultValue);
			}
		}

	}
}
