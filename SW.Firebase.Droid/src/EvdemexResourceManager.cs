/*
 * Wraps one Java object in a managed peer and carries calls across JNI in both directions. Managed
 * callers use the public and protected virtual members. These turn .NET strings and objects into
 * JNI references, pack them into a stack argument block, invoke the Java method named by a
 * "name.(signature)" key through the shared static _members table, and then release the
 * references. When Java calls an overridden method, control reaches the static n_ callbacks, which
 * the runtime finds through the handler name in each Register attribute; each handler builds its
 * wrapping delegate once and caches it in a static field. The callbacks rebuild the receiver and
 * arguments from raw handles and call the same virtual members, so a managed override answers Java
 * callers too. An instance needs a Java handle, from the public constructor or the handle
 * constructor, before any member is used.
 */
using System;
using Android.Runtime;
using Java.Interop;
using System.Collections.Generic;

namespace Com.Evdemex.Sdk {
	/// <summary>
	/// The attribute binds this class to the Java class path shown. DoNotGenerateAcw tells the
	/// build not to emit a Java wrapper class for it, because the named Java class is used as it
	/// is.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexResourceManager", DoNotGenerateAcw=true)]
	public class EvdemexResourceManager : global::Java.Lang.Object {

		/// <summary>
		/// Cached callback delegate for Java's getABTestDetails. It is null until
		/// GetGetABTestDetailsHandler first runs, and the same delegate is reused after that.
		/// </summary>
		static Delegate cb_getABTestDetails;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on the ABTestDetails getter names this method. The runtime calls
		/// it by that name when it connects Java's getABTestDetails to a managed override.
		/// </summary>
		static Delegate GetGetABTestDetailsHandler ()
		{
			// CreateDelegate wraps n_GetABTestDetails so that a managed exception thrown inside it
			// is passed to the Java caller instead of escaping through native frames.
			if (cb_getABTestDetails == null)
				cb_getABTestDetails = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetABTestDetails);
			return cb_getABTestDetails;
		}

		/// <summary>
		/// Entry point when Java calls getABTestDetails on an object whose managed type overrides
		/// the property. jnienv and native__this are the raw JNI environment and receiver handles.
		/// </summary>
		static IntPtr n_GetABTestDetails (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the receiver reference owned by the JVM. GetObject only finds
			// or creates the managed peer and never deletes this handle.
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the virtual property, so an override supplies the value. The managed list is
			// converted to a new local Java reference, which the JVM takes over as the return
			// value.
			return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.EvdemexABTestDetails>.ToLocalJniHandle (__this.ABTestDetails);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback delegate for Java's getResources, filled the first time
		/// GetGetResourcesHandler runs.
		/// </summary>
		static Delegate cb_getResources;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on the Resources getter points here. The delegate is built once,
		/// in the same way as for ABTestDetails.
		/// </summary>
		static Delegate GetGetResourcesHandler ()
		{
			if (cb_getResources == null)
				cb_getResources = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetResources);
			return cb_getResources;
		}

		static IntPtr n_GetResources (IntPtr jnienv, IntPtr native__this)
		{
			// Looks up the managed peer for the Java receiver without taking ownership of its
			// reference.
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Goes through the Resources property rather than _getResources, so only an override
			// of that property changes what Java's getResources returns here. The dictionary is
			// handed back as a local Java map reference.
			return global::Android.Runtime.JavaDictionary<string, global::Com.Evdemex.Sdk.EvdemexResource>.ToLocalJniHandle (__this.Resources);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback delegate for the protected _getAttributeAsBoolean. The Func shape (env,
		/// this, string, string, bool) to bool mirrors the JNI signature
		/// (Ljava/lang/String;Ljava/lang/String;Z)Z.
		/// </summary>
		static Delegate cb__getAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_Z;
#pragma warning disable 0169
		static Delegate Get_getAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_ZHandler ()
		{
			// The delegate is built only on the first call. Later calls return the stored one.
			if (cb__getAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_Z == null)
				cb__getAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool, bool>) n__getAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_Z);
			return cb__getAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_Z;
		}

		/// <summary>
		/// Java passes the two strings as raw references and the boolean by value, so only the
		/// strings need converting before the virtual call.
		/// </summary>
		static bool n__getAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_resourceId, IntPtr native_attributeId, bool defaultValue)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer applies because both string references belong to the calling Java
			// frame. They are copied into .NET strings here but not deleted.
			string resourceId = JNIEnv.GetString (native_resourceId, JniHandleOwnership.DoNotTransfer);
			string attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			// A virtual call, so a managed subclass override of _getAttributeAsBoolean gives the
			// answer that Java receives.
			bool __ret = __this._getAttributeAsBoolean (resourceId, attributeId, defaultValue);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='_getAttributeAsBoolean' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='boolean']]"
		[Register ("_getAttributeAsBoolean", "(Ljava/lang/String;Ljava/lang/String;Z)Z", "Get_getAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_ZHandler")]
		protected virtual unsafe bool _getAttributeAsBoolean (string resourceId, string attributeId, bool defaultValue)
		{
			// Each NewString creates a new local JNI reference. Local references come from a
			// limited per-frame table, so the finally block deletes both after the call, whether
			// Java returns or throws.
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			try {
				// One stack slot per Java parameter, in signature order, that vanishes when the
				// method returns. For example, _getAttributeAsBoolean("r1", "a1", true) puts the
				// reference for "r1" in slot 0, the one for "a1" in slot 1 and the boolean true in
				// slot 2.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_resourceId);
				__args [1] = new JniArgumentValue (native_attributeId);
				__args [2] = new JniArgumentValue (defaultValue);
				// The key joins the Java method name with its JNI signature, and _members resolves
				// and caches the method ID under it. Both parts must match the Java class exactly
				// or the lookup fails at run time. How defaultValue affects the result is decided
				// by the Java method.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("_getAttributeAsBoolean.(Ljava/lang/String;Ljava/lang/String;Z)Z", this, __args);
				return __rm;
			} finally {
				// Runs after the Java call ends in either way, so neither string reference
				// outlives this method.
				JNIEnv.DeleteLocalRef (native_resourceId);
				JNIEnv.DeleteLocalRef (native_attributeId);
			}
		}

		/// <summary>
		/// Cached callback delegate for the protected _getAttributeAsFloat. Its Func shape carries
		/// float in and out, as the F codes in the signature require.
		/// </summary>
		static Delegate cb__getAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_F;
#pragma warning disable 0169
		/// <summary>
		/// Handler named by the Register attribute on _getAttributeAsFloat. It builds the delegate
		/// on first use and returns the cached one afterwards.
		/// </summary>
		static Delegate Get_getAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_FHandler ()
		{
			if (cb__getAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_F == null)
				cb__getAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, float, float>) n__getAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_F);
			return cb__getAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_F;
		}

		/// <summary>
		/// Same flow as the boolean callback. The float default arrives by value and the float
		/// result goes back by value.
		/// </summary>
		static float n__getAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_F (IntPtr jnienv, IntPtr native__this, IntPtr native_resourceId, IntPtr native_attributeId, float defaultValue)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string resourceId = JNIEnv.GetString (native_resourceId, JniHandleOwnership.DoNotTransfer);
			string attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			// Virtual dispatch lets a managed override answer the Java caller.
			float __ret = __this._getAttributeAsFloat (resourceId, attributeId, defaultValue);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='_getAttributeAsFloat' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='float']]"
		[Register ("_getAttributeAsFloat", "(Ljava/lang/String;Ljava/lang/String;F)F", "Get_getAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_FHandler")]
		protected virtual unsafe float _getAttributeAsFloat (string resourceId, string attributeId, float defaultValue)
		{
			// Two local string references are made here and released in the finally block below.
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			try {
				// Three argument slots, in the order of the Java parameters: resource id,
				// attribute id, default value.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_resourceId);
				__args [1] = new JniArgumentValue (native_attributeId);
				__args [2] = new JniArgumentValue (defaultValue);
				// InvokeVirtualSingleMethod matches the float return letter F at the end of the
				// signature. The call helper has to agree with that return type.
				var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod ("_getAttributeAsFloat.(Ljava/lang/String;Ljava/lang/String;F)F", this, __args);
				return __rm;
			} finally {
				// Deletes the local references created above, on success and on a Java exception
				// alike.
				JNIEnv.DeleteLocalRef (native_resourceId);
				JNIEnv.DeleteLocalRef (native_attributeId);
			}
		}

		static Delegate cb__getAttributeAsInt_Ljava_lang_String_Ljava_lang_String_I;
#pragma warning disable 0169
		/// <summary>
		/// Built once on the first request from the runtime, then reused.
		/// </summary>
		static Delegate Get_getAttributeAsInt_Ljava_lang_String_Ljava_lang_String_IHandler ()
		{
			if (cb__getAttributeAsInt_Ljava_lang_String_Ljava_lang_String_I == null)
				cb__getAttributeAsInt_Ljava_lang_String_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, int>) n__getAttributeAsInt_Ljava_lang_String_Ljava_lang_String_I);
			return cb__getAttributeAsInt_Ljava_lang_String_Ljava_lang_String_I;
		}

		/// <summary>
		/// Converts only the two string references. The int default needs no conversion.
		/// </summary>
		static int n__getAttributeAsInt_Ljava_lang_String_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_resourceId, IntPtr native_attributeId, int defaultValue)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string resourceId = JNIEnv.GetString (native_resourceId, JniHandleOwnership.DoNotTransfer);
			string attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			// A managed override of _getAttributeAsInt decides the value returned to Java.
			int __ret = __this._getAttributeAsInt (resourceId, attributeId, defaultValue);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='_getAttributeAsInt' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int']]"
		[Register ("_getAttributeAsInt", "(Ljava/lang/String;Ljava/lang/String;I)I", "Get_getAttributeAsInt_Ljava_lang_String_Ljava_lang_String_IHandler")]
		protected virtual unsafe int _getAttributeAsInt (string resourceId, string attributeId, int defaultValue)
		{
			// Local string references for the Java call. They are freed in the finally block so
			// repeated calls do not fill the local reference table.
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_resourceId);
				__args [1] = new JniArgumentValue (native_attributeId);
				__args [2] = new JniArgumentValue (defaultValue);
				// The signature "(Ljava/lang/String;Ljava/lang/String;I)I" reads as two String
				// parameters and an int parameter, returning int. The slots above follow that
				// order.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("_getAttributeAsInt.(Ljava/lang/String;Ljava/lang/String;I)I", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
				JNIEnv.DeleteLocalRef (native_attributeId);
			}
		}

		/// <summary>
		/// Cached callback delegate for the protected _getAttributeAsString. Here all three
		/// parameters and the result are references, so every argument is an IntPtr.
		/// </summary>
		static Delegate cb__getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the cached delegate, building it on the first call.
		/// </summary>
		static Delegate Get_getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb__getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb__getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n__getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb__getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Unlike the numeric callbacks, the default value is also a Java string. Three handles are
		/// read as .NET strings before the virtual call.
		/// </summary>
		static IntPtr n__getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_resourceId, IntPtr native_attributeId, IntPtr native_defaultValue)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string resourceId = JNIEnv.GetString (native_resourceId, JniHandleOwnership.DoNotTransfer);
			string attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			// Read without taking ownership, like the two id strings.
			string defaultValue = JNIEnv.GetString (native_defaultValue, JniHandleOwnership.DoNotTransfer);
			string __ret = __this._getAttributeAsString (resourceId, attributeId, defaultValue);
			// NewString makes a new local reference that is not deleted here, because returning it
			// hands it to the JVM.
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='_getAttributeAsString' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("_getAttributeAsString", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "Get_getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		protected virtual unsafe string _getAttributeAsString (string resourceId, string attributeId, string defaultValue)
		{
			// Three local references this time, including one for defaultValue. All three are
			// released in the finally block.
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			IntPtr native_defaultValue = JNIEnv.NewString (defaultValue);
			try {
				// Slot order matches the signature: resource id, attribute id, default value.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_resourceId);
				__args [1] = new JniArgumentValue (native_attributeId);
				__args [2] = new JniArgumentValue (native_defaultValue);
				// InvokeVirtualObjectMethod is used because the Java result is an object
				// reference, here a java.lang.String.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("_getAttributeAsString.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// TransferLocalRef lets GetString delete the returned local reference after
				// copying its characters, so the result needs no separate DeleteLocalRef.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only the three argument references are freed here. The result reference was
				// already handed over above.
				JNIEnv.DeleteLocalRef (native_resourceId);
				JNIEnv.DeleteLocalRef (native_attributeId);
				JNIEnv.DeleteLocalRef (native_defaultValue);
			}
		}

		/// <summary>
		/// Cached callback delegate for the protected _getResource, which takes one string and
		/// returns an object reference.
		/// </summary>
		static Delegate cb__getResource_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Handler named by the Register attribute on _getResource. It creates the delegate once.
		/// </summary>
		static Delegate Get_getResource_Ljava_lang_String_Handler ()
		{
			if (cb__getResource_Ljava_lang_String_ == null)
				cb__getResource_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n__getResource_Ljava_lang_String_);
			return cb__getResource_Ljava_lang_String_;
		}

		/// <summary>
		/// Java passes only the receiver and one string reference.
		/// </summary>
		static IntPtr n__getResource_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_resourceId)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string resourceId = JNIEnv.GetString (native_resourceId, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new local reference to the Java side of the returned
			// managed object, and the JVM owns that reference once it is returned.
			return JNIEnv.ToLocalJniHandle ( __this._getResource (resourceId));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='_getResource' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("_getResource", "(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexResource;", "Get_getResource_Ljava_lang_String_Handler")]
		protected virtual unsafe global::Com.Evdemex.Sdk.EvdemexResource _getResource (string resourceId)
		{
			// The single local string reference is released in the finally block after the call.
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceId);
				// The signature's return part names the Java class of the result, so
				// InvokeVirtualObjectMethod returns a reference to that type.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("_getResource.(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexResource;", this, __args);
				// GetObject with TransferLocalRef takes ownership of the returned local reference.
				// It yields the existing managed peer for that Java object or a new wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResource> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		/// <summary>
		/// Cached callback delegate for the protected _getResources. It is separate from
		/// cb_getResources because Java has distinct _getResources and getResources methods.
		/// </summary>
		static Delegate cb__getResources;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on _getResources. It returns the same delegate after the
		/// first call.
		/// </summary>
		static Delegate Get_getResourcesHandler ()
		{
			if (cb__getResources == null)
				cb__getResources = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n__getResources);
			return cb__getResources;
		}

		/// <summary>
		/// Calls the protected _getResources, not the Resources property. An override of one does
		/// not change what the other Java method returns.
		/// </summary>
		static IntPtr n__getResources (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed dictionary into a local Java map reference returned to the JVM.
			return global::Android.Runtime.JavaDictionary<string, global::Com.Evdemex.Sdk.EvdemexResource>.ToLocalJniHandle (__this._getResources ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='_getResources' and count(parameter)=0]"
		[Register ("_getResources", "()Ljava/util/Map;", "Get_getResourcesHandler")]
		protected virtual unsafe global::System.Collections.Generic.IDictionary<string, global::Com.Evdemex.Sdk.EvdemexResource> _getResources ()
		{
			// The key is a const because this method has no arguments to vary. The Java method
			// takes none, so null is passed in place of an argument block.
			const string __id = "_getResources.()Ljava/util/Map;";
			try {
				// No local references are created before this call, so the finally block below has
				// nothing to release.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// FromJniHandle wraps the returned Java map as an IDictionary and takes over its
				// local reference.
				return global::Android.Runtime.JavaDictionary<string, global::Com.Evdemex.Sdk.EvdemexResource>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Cached callback delegate for the protected _setResourcesFromJSON. It is an Action
		/// because the Java method returns void.
		/// </summary>
		static Delegate cb__setResourcesFromJSON_Lorg_json_JSONArray_;
#pragma warning disable 0169
		/// <summary>
		/// Built once when the runtime first asks for it.
		/// </summary>
		static Delegate Get_setResourcesFromJSON_Lorg_json_JSONArray_Handler ()
		{
			if (cb__setResourcesFromJSON_Lorg_json_JSONArray_ == null)
				cb__setResourcesFromJSON_Lorg_json_JSONArray_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n__setResourcesFromJSON_Lorg_json_JSONArray_);
			return cb__setResourcesFromJSON_Lorg_json_JSONArray_;
		}

		/// <summary>
		/// Java passes a JSON array reference, which is wrapped as a managed JSONArray.
		/// </summary>
		static void n__setResourcesFromJSON_Lorg_json_JSONArray_ (IntPtr jnienv, IntPtr native__this, IntPtr native_jsonResources)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer keeps the array reference owned by the Java caller. The wrapper does
			// not delete it.
			Org.Json.JSONArray jsonResources = global::Java.Lang.Object.GetObject<Org.Json.JSONArray> (native_jsonResources, JniHandleOwnership.DoNotTransfer);
			__this._setResourcesFromJSON (jsonResources);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='_setResourcesFromJSON' and count(parameter)=1 and parameter[1][@type='org.json.JSONArray']]"
		[Register ("_setResourcesFromJSON", "(Lorg/json/JSONArray;)V", "Get_setResourcesFromJSON_Lorg_json_JSONArray_Handler")]
		protected virtual unsafe void _setResourcesFromJSON (global::Org.Json.JSONArray jsonResources)
		{
			// No new JNI reference is made here. The wrapper's existing handle is passed directly,
			// which is why the finally block deletes nothing.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null argument becomes a zero handle, so the Java method receives null.
				__args [0] = new JniArgumentValue ((jsonResources == null) ? IntPtr.Zero : ((global::Java.Lang.Object) jsonResources).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("_setResourcesFromJSON.(Lorg/json/JSONArray;)V", this, __args);
			} finally {
				// Keeps the managed wrapper reachable until the Java call has finished. Without
				// this, the wrapper could be collected during the call and its handle released
				// while Java still reads it.
				GC.KeepAlive (jsonResources);
			}
		}

		/// <summary>
		/// Cached callback delegate for the public getAttributeAsBoolean. The Java class has both
		/// this method and _getAttributeAsBoolean with the same signature, and each keeps its own
		/// key, cache field and callback.
		/// </summary>
		static Delegate cb_getAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_Z;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on GetAttributeAsBoolean names this handler.
		/// </summary>
		static Delegate GetGetAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_ZHandler ()
		{
			if (cb_getAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_Z == null)
				cb_getAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool, bool>) n_GetAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_Z);
			return cb_getAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_Z;
		}

		/// <summary>
		/// Entry from Java for the public getAttributeAsBoolean when a managed subclass overrides
		/// it.
		/// </summary>
		static bool n_GetAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_resourceId, IntPtr native_attributeId, bool defaultValue)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string resourceId = JNIEnv.GetString (native_resourceId, JniHandleOwnership.DoNotTransfer);
			string attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			// Only overrides of the public GetAttributeAsBoolean affect Java callers of
			// getAttributeAsBoolean. The protected variant is reached through its own callback.
			bool __ret = __this.GetAttributeAsBoolean (resourceId, attributeId, defaultValue);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='getAttributeAsBoolean' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='boolean']]"
		[Register ("getAttributeAsBoolean", "(Ljava/lang/String;Ljava/lang/String;Z)Z", "GetGetAttributeAsBoolean_Ljava_lang_String_Ljava_lang_String_ZHandler")]
		public virtual unsafe bool GetAttributeAsBoolean (string resourceId, string attributeId, bool defaultValue)
		{
			// Local references for the two ids, freed in the finally block after the call.
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_resourceId);
				__args [1] = new JniArgumentValue (native_attributeId);
				__args [2] = new JniArgumentValue (defaultValue);
				// "(Ljava/lang/String;Ljava/lang/String;Z)Z" reads as two String parameters and a
				// boolean parameter, returning boolean. The boolean result needs no conversion.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("getAttributeAsBoolean.(Ljava/lang/String;Ljava/lang/String;Z)Z", this, __args);
				return __rm;
			} finally {
				// Releases both local references even when the Java method throws.
				JNIEnv.DeleteLocalRef (native_resourceId);
				JNIEnv.DeleteLocalRef (native_attributeId);
			}
		}

		/// <summary>
		/// Cached callback delegate for the public getAttributeAsFloat.
		/// </summary>
		static Delegate cb_getAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_F;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on the first request and reuses it afterwards.
		/// </summary>
		static Delegate GetGetAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_FHandler ()
		{
			if (cb_getAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_F == null)
				cb_getAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, float, float>) n_GetAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_F);
			return cb_getAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_F;
		}

		/// <summary>
		/// Only the two id strings are converted. The float default and result pass by value.
		/// </summary>
		static float n_GetAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_F (IntPtr jnienv, IntPtr native__this, IntPtr native_resourceId, IntPtr native_attributeId, float defaultValue)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string resourceId = JNIEnv.GetString (native_resourceId, JniHandleOwnership.DoNotTransfer);
			string attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			// A managed override of the public GetAttributeAsFloat answers the Java caller.
			float __ret = __this.GetAttributeAsFloat (resourceId, attributeId, defaultValue);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='getAttributeAsFloat' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='float']]"
		[Register ("getAttributeAsFloat", "(Ljava/lang/String;Ljava/lang/String;F)F", "GetGetAttributeAsFloat_Ljava_lang_String_Ljava_lang_String_FHandler")]
		public virtual unsafe float GetAttributeAsFloat (string resourceId, string attributeId, float defaultValue)
		{
			// Same pattern as the protected float method, but it targets the public Java method
			// getAttributeAsFloat.
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_resourceId);
				__args [1] = new JniArgumentValue (native_attributeId);
				__args [2] = new JniArgumentValue (defaultValue);
				// The key differs from the protected variant only in the method name, and that
				// name selects which Java method runs.
				var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod ("getAttributeAsFloat.(Ljava/lang/String;Ljava/lang/String;F)F", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
				JNIEnv.DeleteLocalRef (native_attributeId);
			}
		}

		/// <summary>
		/// Cached callback delegate for the public getAttributeAsInt.
		/// </summary>
		static Delegate cb_getAttributeAsInt_Ljava_lang_String_Ljava_lang_String_I;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on GetAttributeAsInt. The delegate is created once.
		/// </summary>
		static Delegate GetGetAttributeAsInt_Ljava_lang_String_Ljava_lang_String_IHandler ()
		{
			if (cb_getAttributeAsInt_Ljava_lang_String_Ljava_lang_String_I == null)
				cb_getAttributeAsInt_Ljava_lang_String_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, int>) n_GetAttributeAsInt_Ljava_lang_String_Ljava_lang_String_I);
			return cb_getAttributeAsInt_Ljava_lang_String_Ljava_lang_String_I;
		}

		/// <summary>
		/// Reads the two id strings without taking ownership. The int default passes unchanged.
		/// </summary>
		static int n_GetAttributeAsInt_Ljava_lang_String_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_resourceId, IntPtr native_attributeId, int defaultValue)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string resourceId = JNIEnv.GetString (native_resourceId, JniHandleOwnership.DoNotTransfer);
			string attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			// Dispatches virtually to the public GetAttributeAsInt.
			int __ret = __this.GetAttributeAsInt (resourceId, attributeId, defaultValue);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='getAttributeAsInt' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int']]"
		[Register ("getAttributeAsInt", "(Ljava/lang/String;Ljava/lang/String;I)I", "GetGetAttributeAsInt_Ljava_lang_String_Ljava_lang_String_IHandler")]
		public virtual unsafe int GetAttributeAsInt (string resourceId, string attributeId, int defaultValue)
		{
			// Two local references, released in the finally block.
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_resourceId);
				__args [1] = new JniArgumentValue (native_attributeId);
				__args [2] = new JniArgumentValue (defaultValue);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("getAttributeAsInt.(Ljava/lang/String;Ljava/lang/String;I)I", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
				JNIEnv.DeleteLocalRef (native_attributeId);
			}
		}

		/// <summary>
		/// Cached callback delegate for the public getAttributeAsString, where all three arguments
		/// are string references.
		/// </summary>
		static Delegate cb_getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once and then returns the stored one.
		/// </summary>
		static Delegate GetGetAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_getAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts all three string handles before calling the public virtual method.
		/// </summary>
		static IntPtr n_GetAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_resourceId, IntPtr native_attributeId, IntPtr native_defaultValue)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string resourceId = JNIEnv.GetString (native_resourceId, JniHandleOwnership.DoNotTransfer);
			string attributeId = JNIEnv.GetString (native_attributeId, JniHandleOwnership.DoNotTransfer);
			string defaultValue = JNIEnv.GetString (native_defaultValue, JniHandleOwnership.DoNotTransfer);
			string __ret = __this.GetAttributeAsString (resourceId, attributeId, defaultValue);
			// The new local string reference for the result is returned to the JVM, which then
			// owns it.
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='getAttributeAsString' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("getAttributeAsString", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetAttributeAsString_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string GetAttributeAsString (string resourceId, string attributeId, string defaultValue)
		{
			// The defaultValue string also needs a local reference, released with the other two.
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			IntPtr native_attributeId = JNIEnv.NewString (attributeId);
			IntPtr native_defaultValue = JNIEnv.NewString (defaultValue);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_resourceId);
				__args [1] = new JniArgumentValue (native_attributeId);
				__args [2] = new JniArgumentValue (native_defaultValue);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getAttributeAsString.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// GetString copies the Java result, and TransferLocalRef deletes the returned
				// reference after the copy.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
				JNIEnv.DeleteLocalRef (native_attributeId);
				JNIEnv.DeleteLocalRef (native_defaultValue);
			}
		}

		/// <summary>
		/// Cached callback delegate for the public getResource.
		/// </summary>
		static Delegate cb_getResource_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on GetResource, and created on first use.
		/// </summary>
		static Delegate GetGetResource_Ljava_lang_String_Handler ()
		{
			if (cb_getResource_Ljava_lang_String_ == null)
				cb_getResource_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetResource_Ljava_lang_String_);
			return cb_getResource_Ljava_lang_String_;
		}

		/// <summary>
		/// Wraps the receiver and reads the id string without taking ownership of either reference.
		/// </summary>
		static IntPtr n_GetResource_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_resourceId)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string resourceId = JNIEnv.GetString (native_resourceId, JniHandleOwnership.DoNotTransfer);
			// Returns a local reference to the Java side of the managed result, owned by the JVM
			// after return.
			return JNIEnv.ToLocalJniHandle ( __this.GetResource (resourceId));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='getResource' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getResource", "(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexResource;", "GetGetResource_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Evdemex.Sdk.EvdemexResource GetResource (string resourceId)
		{
			// A single local string reference, deleted in the finally block.
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getResource.(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexResource;", this, __args);
				// Takes ownership of the returned reference and gives back the matching managed
				// peer.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResource> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		/// <summary>
		/// Cached callback delegate for setABTestDetailsFromJSON. It is an Action because the Java
		/// method returns void.
		/// </summary>
		static Delegate cb_setABTestDetailsFromJSON_Lorg_json_JSONObject_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on SetABTestDetailsFromJSON points here. The delegate is built
		/// once.
		/// </summary>
		static Delegate GetSetABTestDetailsFromJSON_Lorg_json_JSONObject_Handler ()
		{
			if (cb_setABTestDetailsFromJSON_Lorg_json_JSONObject_ == null)
				cb_setABTestDetailsFromJSON_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetABTestDetailsFromJSON_Lorg_json_JSONObject_);
			return cb_setABTestDetailsFromJSON_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Java passes a JSON object reference, which is wrapped without taking ownership.
		/// </summary>
		static void n_SetABTestDetailsFromJSON_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_abTestInfoCollectionJson)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Org.Json.JSONObject abTestInfoCollectionJson = global::Java.Lang.Object.GetObject<Org.Json.JSONObject> (native_abTestInfoCollectionJson, JniHandleOwnership.DoNotTransfer);
			// A managed override of SetABTestDetailsFromJSON receives the wrapped object.
			__this.SetABTestDetailsFromJSON (abTestInfoCollectionJson);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='setABTestDetailsFromJSON' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
		[Register ("setABTestDetailsFromJSON", "(Lorg/json/JSONObject;)V", "GetSetABTestDetailsFromJSON_Lorg_json_JSONObject_Handler")]
		public virtual unsafe void SetABTestDetailsFromJSON (global::Org.Json.JSONObject abTestInfoCollectionJson)
		{
			// The object's own handle is passed, so no local reference is created or deleted here.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null argument is sent as a zero handle, which Java sees as null.
				__args [0] = new JniArgumentValue ((abTestInfoCollectionJson == null) ? IntPtr.Zero : ((global::Java.Lang.Object) abTestInfoCollectionJson).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setABTestDetailsFromJSON.(Lorg/json/JSONObject;)V", this, __args);
			} finally {
				// Keeps the JSON wrapper alive until the Java call returns, so its handle stays
				// valid throughout.
				GC.KeepAlive (abTestInfoCollectionJson);
			}
		}

		/// <summary>
		/// Cached callback delegate for the public setResourcesFromJSON, separate from the
		/// protected _setResourcesFromJSON one.
		/// </summary>
		static Delegate cb_setResourcesFromJSON_Lorg_json_JSONArray_;
#pragma warning disable 0169
		/// <summary>
		/// Built once and reused for later requests.
		/// </summary>
		static Delegate GetSetResourcesFromJSON_Lorg_json_JSONArray_Handler ()
		{
			if (cb_setResourcesFromJSON_Lorg_json_JSONArray_ == null)
				cb_setResourcesFromJSON_Lorg_json_JSONArray_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetResourcesFromJSON_Lorg_json_JSONArray_);
			return cb_setResourcesFromJSON_Lorg_json_JSONArray_;
		}

		/// <summary>
		/// Wraps the receiver and the JSON array from their raw handles.
		/// </summary>
		static void n_SetResourcesFromJSON_Lorg_json_JSONArray_ (IntPtr jnienv, IntPtr native__this, IntPtr native_jsonResources)
		{
			global::Com.Evdemex.Sdk.EvdemexResourceManager __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Org.Json.JSONArray jsonResources = global::Java.Lang.Object.GetObject<Org.Json.JSONArray> (native_jsonResources, JniHandleOwnership.DoNotTransfer);
			// Calls the public virtual method, so only its override affects Java callers of
			// setResourcesFromJSON.
			__this.SetResourcesFromJSON (jsonResources);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexResourceManager']/method[@name='setResourcesFromJSON' and count(parameter)=1 and parameter[1][@type='org.json.JSONArray']]"
		[Register ("setResourcesFromJSON", "(Lorg/json/JSONArray;)V", "GetSetResourcesFromJSON_Lorg_json_JSONArray_Handler")]
		public virtual unsafe void SetResourcesFromJSON (global::Org.Json.JSONArray jsonResources)
		{
			// Passes the array's existing handle, or zero for null, with no new references to
			// release.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((jsonResources == null) ? IntPtr.Zero : ((global::Java.Lang.Object) jsonResources).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setResourcesFromJSON.(Lorg/json/JSONArray;)V", this, __args);
			} finally {
				// Holds the array wrapper reachable until the Java method has returned.
				GC.KeepAlive (jsonResources);
			}
		}

		/// <summary>
		/// Each read calls Java getABTestDetails again and wraps the result. Nothing is cached on
		/// the managed side, so two reads give two wrapper lists.
		/// </summary>
		public virtual unsafe IList<global::Com.Evdemex.Sdk.EvdemexABTestDetails> ABTestDetails {
			[Android.Runtime.Register ("getABTestDetails", "()Ljava/util/List;", "GetGetABTestDetailsHandler")]
			get {
				const string __id = "getABTestDetails.()Ljava/util/List;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// FromJniHandle wraps the returned Java list and takes over its local
					// reference.
					return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.EvdemexABTestDetails>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Each read calls Java getResources again and wraps the returned map. This property and
		/// the protected _getResources reach different Java methods.
		/// </summary>
		public virtual unsafe IDictionary<string, global::Com.Evdemex.Sdk.EvdemexResource> Resources {
			[Android.Runtime.Register ("getResources", "()Ljava/util/Map;", "GetGetResourcesHandler")]
			get {
				const string __id = "getResources.()Ljava/util/Map;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Wraps the returned Java map as an IDictionary and takes ownership of its
					// local reference.
					return global::Android.Runtime.JavaDictionary<string, global::Com.Evdemex.Sdk.EvdemexResource>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// One table per class, shared by all instances. It holds the Java class reference and
		/// caches the method IDs looked up by the "name.(signature)" keys above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexResourceManager", typeof (EvdemexResourceManager));

		/// <summary>
		/// Gives the base class this table, so the shared peer machinery uses this Java class and
		/// its method cache.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the Java class and managed type at which this
		/// binding stops. The runtime uses them when a managed subclass is involved in a call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists, such as receivers and
		/// results passed through GetObject above. transfer tells the wrapper whether it takes over
		/// the given reference.
		/// </summary>
		protected EvdemexResourceManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor;
#pragma warning disable 0169
		/// <summary>
		/// Registers this constructor against the Java no-argument constructor ()V.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe EvdemexResourceManager () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle can already be set when this peer is being bound to a Java object that was
			// created first, for example by Java. In that case no second Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			// StartCreateInstance allocates a Java instance of the class that matches GetType(),
			// so a managed subclass gets its own Java class rather than this one.
			var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle is stored before the Java constructor runs, so a callback from that
			// constructor into an overridden method finds this peer. TransferLocalRef lets the
			// wrapper take over the local reference.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor on the new instance. It must come after
			// SetHandle.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
#pragma warning restore 0169

		/// <summary>
		/// Hides the base class_ref with new and returns this class's JNI class handle from the
		/// shared table.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
	}
}
