/*
 * Wraps a Java rewards container so that .NET code can add currencies, items and named objects to
 * it and read the result back as a JSON object. Each wrapper converts its strings to JNI local
 * references and calls the matching Java method or field through the shared _members cache. It
 * then deletes those references in a finally block. Each overridable Java method has a cached
 * delegate getter and a static n_ callback. When Java calls that method on an instance of a
 * managed subclass, the callback turns the raw handles back into .NET values and calls the virtual
 * member, so the subclass override runs. The Rewards property reads and writes the Java rewards
 * field directly instead of going through a method.
 */
using System;
using System.Collections;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexIAPRewards']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexIAPRewards", DoNotGenerateAcw=true)]
	public class EvdemexIAPRewards : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexIAPRewards']/field[@name='rewards']"
		[Register ("rewards")]
		protected global::System.Collections.IDictionary Rewards {
			get {
				// GetObjectValue hands back a new local reference; TransferLocalRef lets the
				// returned dictionary wrapper take it over, so no separate delete is needed on
				// this path.
				return global::Android.Runtime.JavaDictionary.FromJniHandle (_members.InstanceFields.GetObjectValue ("rewards.Ljava/util/Map;", this).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			set {
				// The setter owns the Map reference it creates and deletes it after SetValue,
				// whether or not the store throws; deleting a local reference does not remove the
				// map object that the field now points to.
				IntPtr native_value = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("rewards.Ljava/util/Map;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		/// <summary>
		/// Shared by every member of this class; the member strings passed to it, such as
		/// "addItem.(Ljava/lang/String;J)V", join the Java name to its JNI signature, where J marks
		/// a long argument and V a void return.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexIAPRewards", typeof (EvdemexIAPRewards));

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

		protected EvdemexIAPRewards (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexIAPRewards']/constructor[@name='EvdemexIAPRewards' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe EvdemexIAPRewards () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A managed subclass instance that was created from the Java side already has its
			// handle set when this runs, so returning here avoids making a second Java object for
			// the same peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Construction takes three steps: StartCreateInstance creates the Java object for
				// this.GetType(), SetHandle binds this peer to it and takes over the returned
				// local reference, and FinishCreateInstance completes construction with the same
				// signature.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexIAPRewards']/constructor[@name='EvdemexIAPRewards' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long']]"
		[Register (".ctor", "(Ljava/lang/String;J)V", "")]
		public unsafe EvdemexIAPRewards (string? currencyName, long amount) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Same three-step construction as the parameterless constructor, with the currency
			// name and amount passed as the "(Ljava/lang/String;J)V" arguments; the amount goes by
			// value, so only the string reference needs deleting.
			IntPtr native_currencyName = JNIEnv.NewString (currencyName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_currencyName);
				__args [1] = new JniArgumentValue (amount);
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;J)V", this.GetType (), __args);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;J)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_currencyName);
			}
		}

		static Delegate? cb_getRewardsJSON;
		/// <summary>
		/// Lazily builds the delegate Java uses to reach n_GetRewardsJSON when a managed subclass
		/// overrides RewardsJSON; this method's name is what the Register attribute on that getter
		/// refers to.
		/// </summary>
		static Delegate GetGetRewardsJSONHandler ()
		{
			if (cb_getRewardsJSON == null)
				cb_getRewardsJSON = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRewardsJSON);
			return cb_getRewardsJSON;
		}

		static IntPtr n_GetRewardsJSON (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexIAPRewards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed result goes back to Java as a new local reference, which the Java caller
			// then owns.
			return JNIEnv.ToLocalJniHandle (__this.RewardsJSON);
		}

		/// <summary>
		/// Each access calls Java getRewardsJSON again; no value is kept on the managed side
		/// between reads.
		/// </summary>
		public virtual unsafe global::Org.Json.JSONObject? RewardsJSON {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexIAPRewards']/method[@name='getRewardsJSON' and count(parameter)=0]"
			[Register ("getRewardsJSON", "()Lorg/json/JSONObject;", "GetGetRewardsJSONHandler")]
			get {
				const string __id = "getRewardsJSON.()Lorg/json/JSONObject;";
				try {
					JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef lets the wrapper own the returned reference, and GetObject
					// reuses the peer already registered for that JSONObject when one exists.
					return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate? cb__addCurrency_Ljava_lang_String_J;
#pragma warning disable 0169
		/// <summary>
		/// The underscore-prefixed members bind separate Java methods (_addCurrency, _addItem,
		/// _getRewardsJSON) from their public counterparts; each has its own delegate field, getter
		/// and callback.
		/// </summary>
		static Delegate? Get_addCurrency_Ljava_lang_String_JHandler ()
		{
			if (cb__addCurrency_Ljava_lang_String_J == null)
				cb__addCurrency_Ljava_lang_String_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJ_V) n__addCurrency_Ljava_lang_String_J);
			return cb__addCurrency_Ljava_lang_String_J;
		}

		static void n__addCurrency_Ljava_lang_String_J (IntPtr jnienv, IntPtr native__this, IntPtr native_currencyName, long amount)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexIAPRewards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var currencyName = global::Android.Runtime.JNIEnv.GetString (native_currencyName, JniHandleOwnership.DoNotTransfer);
			// Dispatches through the virtual _addCurrency, so a managed override receives the call
			// with the converted name and the amount unchanged.
			__this._addCurrency (currencyName, amount);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexIAPRewards']/method[@name='_addCurrency' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long']]"
		[Register ("_addCurrency", "(Ljava/lang/String;J)V", "Get_addCurrency_Ljava_lang_String_JHandler")]
		protected virtual unsafe void _addCurrency (string? currencyName, long amount)
		{
			// The name string becomes a local reference owned here; the long amount is passed by
			// value and needs no cleanup.
			IntPtr native_currencyName = JNIEnv.NewString (currencyName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_currencyName);
				__args [1] = new JniArgumentValue (amount);
				// Invokes the Java method virtually when this object's type is exactly this
				// wrapper type, and non-virtually on this Java class for a managed subclass, so a
				// base call from an override reaches Java instead of looping back into the
				// override.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("_addCurrency.(Ljava/lang/String;J)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_currencyName);
			}
		}

		static Delegate? cb__addItem_Ljava_lang_String_J;
#pragma warning disable 0169
		static Delegate? Get_addItem_Ljava_lang_String_JHandler ()
		{
			if (cb__addItem_Ljava_lang_String_J == null)
				cb__addItem_Ljava_lang_String_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJ_V) n__addItem_Ljava_lang_String_J);
			return cb__addItem_Ljava_lang_String_J;
		}

		static void n__addItem_Ljava_lang_String_J (IntPtr jnienv, IntPtr native__this, IntPtr native_resourceName, long quantity)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexIAPRewards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var resourceName = global::Android.Runtime.JNIEnv.GetString (native_resourceName, JniHandleOwnership.DoNotTransfer);
			__this._addItem (resourceName, quantity);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexIAPRewards']/method[@name='_addItem' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long']]"
		[Register ("_addItem", "(Ljava/lang/String;J)V", "Get_addItem_Ljava_lang_String_JHandler")]
		protected virtual unsafe void _addItem (string? resourceName, long quantity)
		{
			// Same marshalling as _addCurrency, carrying a resource name and quantity to the Java
			// _addItem method.
			IntPtr native_resourceName = JNIEnv.NewString (resourceName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_resourceName);
				__args [1] = new JniArgumentValue (quantity);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("_addItem.(Ljava/lang/String;J)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceName);
			}
		}

		static Delegate? cb__getRewardsJSON;
#pragma warning disable 0169
		static Delegate? Get_getRewardsJSONHandler ()
		{
			if (cb__getRewardsJSON == null)
				cb__getRewardsJSON = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n__getRewardsJSON);
			return cb__getRewardsJSON;
		}

		static IntPtr n__getRewardsJSON (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexIAPRewards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the JSONObject returned by the managed override as a local reference for the
			// Java caller.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this._getRewardsJSON ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexIAPRewards']/method[@name='_getRewardsJSON' and count(parameter)=0]"
		[Register ("_getRewardsJSON", "()Lorg/json/JSONObject;", "Get_getRewardsJSONHandler")]
		protected virtual unsafe global::Org.Json.JSONObject? _getRewardsJSON ()
		{
			const string __id = "_getRewardsJSON.()Lorg/json/JSONObject;";
			try {
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned reference is taken over by the wrapper, matching the public
				// RewardsJSON getter.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate? cb_addCurrency_Ljava_lang_String_J;
		/// <summary>
		/// Handler for the public addCurrency; like the other getters here, it creates the delegate
		/// only on the first request and returns the cached one afterwards.
		/// </summary>
		static Delegate GetAddCurrency_Ljava_lang_String_JHandler ()
		{
			if (cb_addCurrency_Ljava_lang_String_J == null)
				cb_addCurrency_Ljava_lang_String_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJ_V) n_AddCurrency_Ljava_lang_String_J);
			return cb_addCurrency_Ljava_lang_String_J;
		}

		static void n_AddCurrency_Ljava_lang_String_J (IntPtr jnienv, IntPtr native__this, IntPtr native_currencyName, long amount)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexIAPRewards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var currencyName = global::Android.Runtime.JNIEnv.GetString (native_currencyName, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual AddCurrency, so a subclass override handles a Java-side
			// addCurrency call.
			__this.AddCurrency (currencyName, amount);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexIAPRewards']/method[@name='addCurrency' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long']]"
		[Register ("addCurrency", "(Ljava/lang/String;J)V", "GetAddCurrency_Ljava_lang_String_JHandler")]
		public virtual unsafe void AddCurrency (string? currencyName, long amount)
		{
			IntPtr native_currencyName = JNIEnv.NewString (currencyName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_currencyName);
				__args [1] = new JniArgumentValue (amount);
				// The string reference is released in the finally block even if the Java method
				// throws, so repeated calls do not pile up local references.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addCurrency.(Ljava/lang/String;J)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_currencyName);
			}
		}

		static Delegate? cb_addItem_Ljava_lang_String_J;
		static Delegate GetAddItem_Ljava_lang_String_JHandler ()
		{
			if (cb_addItem_Ljava_lang_String_J == null)
				cb_addItem_Ljava_lang_String_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJ_V) n_AddItem_Ljava_lang_String_J);
			return cb_addItem_Ljava_lang_String_J;
		}

		static void n_AddItem_Ljava_lang_String_J (IntPtr jnienv, IntPtr native__this, IntPtr native_resourceName, long quantity)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexIAPRewards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var resourceName = global::Android.Runtime.JNIEnv.GetString (native_resourceName, JniHandleOwnership.DoNotTransfer);
			// Routes a Java-side addItem call to the virtual AddItem, letting a managed override
			// handle it.
			__this.AddItem (resourceName, quantity);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexIAPRewards']/method[@name='addItem' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long']]"
		[Register ("addItem", "(Ljava/lang/String;J)V", "GetAddItem_Ljava_lang_String_JHandler")]
		public virtual unsafe void AddItem (string? resourceName, long quantity)
		{
			IntPtr native_resourceName = JNIEnv.NewString (resourceName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_resourceName);
				__args [1] = new JniArgumentValue (quantity);
				// Uses the same signature as addCurrency, but targets the separate Java addItem
				// method by name.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addItem.(Ljava/lang/String;J)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceName);
			}
		}

		/// <summary>
		/// AddObject and CheckParameters share one three-argument shape (name, quantity, type), and
		/// their delegates use the PPLJL marshalling type to match it.
		/// </summary>
		static Delegate? cb_addObject_Ljava_lang_String_JLjava_lang_String_;
		static Delegate GetAddObject_Ljava_lang_String_JLjava_lang_String_Handler ()
		{
			if (cb_addObject_Ljava_lang_String_JLjava_lang_String_ == null)
				cb_addObject_Ljava_lang_String_JLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJL_V) n_AddObject_Ljava_lang_String_JLjava_lang_String_);
			return cb_addObject_Ljava_lang_String_JLjava_lang_String_;
		}

		static void n_AddObject_Ljava_lang_String_JLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_name, long quantity, IntPtr native_type)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexIAPRewards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var name = global::Android.Runtime.JNIEnv.GetString (native_name, JniHandleOwnership.DoNotTransfer);
			// Both strings come from the Java caller and are read without taking ownership;
			// quantity arrives as a plain long.
			var type = global::Android.Runtime.JNIEnv.GetString (native_type, JniHandleOwnership.DoNotTransfer);
			__this.AddObject (name, quantity, type);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexIAPRewards']/method[@name='addObject' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long'] and parameter[3][@type='java.lang.String']]"
		[Register ("addObject", "(Ljava/lang/String;JLjava/lang/String;)V", "GetAddObject_Ljava_lang_String_JLjava_lang_String_Handler")]
		protected virtual unsafe void AddObject (string? name, long quantity, string? type)
		{
			IntPtr native_name = JNIEnv.NewString (name);
			IntPtr native_type = JNIEnv.NewString (type);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_name);
				__args [1] = new JniArgumentValue (quantity);
				__args [2] = new JniArgumentValue (native_type);
				// The argument order must follow the JNI signature exactly: string, long, string.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addObject.(Ljava/lang/String;JLjava/lang/String;)V", this, __args);
			} finally {
				// Both string references are deleted here regardless of how the Java call ends.
				JNIEnv.DeleteLocalRef (native_name);
				JNIEnv.DeleteLocalRef (native_type);
			}
		}

		static Delegate? cb_checkParameters_Ljava_lang_String_JLjava_lang_String_;
		static Delegate GetCheckParameters_Ljava_lang_String_JLjava_lang_String_Handler ()
		{
			if (cb_checkParameters_Ljava_lang_String_JLjava_lang_String_ == null)
				cb_checkParameters_Ljava_lang_String_JLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJL_Z) n_CheckParameters_Ljava_lang_String_JLjava_lang_String_);
			return cb_checkParameters_Ljava_lang_String_JLjava_lang_String_;
		}

		/// <summary>
		/// Returns the override's bool straight back to Java as the JNI boolean result.
		/// </summary>
		static bool n_CheckParameters_Ljava_lang_String_JLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_name, long quantity, IntPtr native_type)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexIAPRewards> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var name = global::Android.Runtime.JNIEnv.GetString (native_name, JniHandleOwnership.DoNotTransfer);
			var type = global::Android.Runtime.JNIEnv.GetString (native_type, JniHandleOwnership.DoNotTransfer);
			return __this.CheckParameters (name, quantity, type);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexIAPRewards']/method[@name='checkParameters' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long'] and parameter[3][@type='java.lang.String']]"
		[Register ("checkParameters", "(Ljava/lang/String;JLjava/lang/String;)Z", "GetCheckParameters_Ljava_lang_String_JLjava_lang_String_Handler")]
		protected virtual unsafe bool CheckParameters (string? name, long quantity, string? type)
		{
			IntPtr native_name = JNIEnv.NewString (name);
			IntPtr native_type = JNIEnv.NewString (type);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_name);
				__args [1] = new JniArgumentValue (quantity);
				__args [2] = new JniArgumentValue (native_type);
				// Returning inside the try block still runs the finally block, so both local
				// references are deleted after the boolean has been read.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("checkParameters.(Ljava/lang/String;JLjava/lang/String;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
				JNIEnv.DeleteLocalRef (native_type);
			}
		}
	}
}
