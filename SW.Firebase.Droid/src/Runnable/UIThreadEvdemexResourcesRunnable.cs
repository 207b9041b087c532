/*
 * Exposes the Java class com/evdemex/sdk/runnable/UIThreadEvdemexResourcesRunnable to C# as an
 * abstract peer that forwards run and setData to Java and lets C# implement onUserResourcesError
 * and onUserResourcesSuccess. Unlike the diff runnable, setData and the success callback carry a
 * single resource map plus a string. Calls from C# resolve Java methods through the shared
 * _members table, while calls from Java enter through static n_ connectors that convert JNI
 * arguments and call the C# member. The internal Invoker wraps Java instances of the abstract type
 * and forwards the two callbacks back to Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Runnable {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.runnable']/class[@name='UIThreadEvdemexResourcesRunnable']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/runnable/UIThreadEvdemexResourcesRunnable", DoNotGenerateAcw=true)]
	public abstract partial class UIThreadEvdemexResourcesRunnable : global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexRunnable, global::Com.Evdemex.Sdk.IEvdemexUserResourcesListener {
		/// <summary>
		/// Hides the base class_ref so this type reports the handle of its own Java class;
		/// ThresholdClass returns it.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns this type's member table, so lookups made through the base classes resolve
		/// against this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {return _members;}
		}

		/// <summary>
		/// When the actual managed type differs from ThresholdType, virtual calls go non-virtually
		/// to this Java class, which keeps a Java method from calling back into a C# override in a
		/// loop.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get {return _members.ManagedPeerType;}
		}

   /// <summary>
   /// Method IDs are cached by "name.signature" strings; each string below must match the Java
   /// declaration exactly, or the lookup fails at call time.
   /// </summary>
   static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/runnable/UIThreadEvdemexResourcesRunnable", typeof (UIThreadEvdemexResourcesRunnable));

		/// <summary>
		/// Wraps an existing Java object; transfer decides whether this peer takes over the given
		/// JNI reference.
		/// </summary>
		protected UIThreadEvdemexResourcesRunnable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk.runnable']/class[@name='UIThreadEvdemexResourcesRunnable']/constructor[@name='UIThreadEvdemexResourcesRunnable' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe UIThreadEvdemexResourcesRunnable () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already exists when Java created the object first and the runtime is
			// attaching this peer; no second Java object may be made then.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType() selects the Java class registered for the actual managed type, so a C#
				// subclass gets its own Java counterpart.
				var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The peer takes over the local reference before FinishCreateInstance runs the
				// Java no-argument constructor on that object.
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Static so the connector delegate stays reachable while native code may call through it.
		/// </summary>
		static Delegate cb_run;
#pragma warning disable 0169
		/// <summary>
		/// The runtime asks for this handler, named in Run's Register attribute, when a C# subclass
		/// overrides Run; the delegate is built once and reused.
		/// </summary>
		static Delegate GetRunHandler ()
		{
			if (cb_run == null)
				cb_run = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Run);
			return cb_run;
		}

		/// <summary>
		/// DoNotTransfer because the JNI reference belongs to the calling Java frame.
		/// </summary>
		private static void n_Run (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesRunnable __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Run ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.runnable']/class[@name='UIThreadEvdemexResourcesRunnable']/method[@name='run' and count(parameter)=0]"
		[global::Android.Runtime.Register ("run", "()V", "GetRunHandler")]
		public override unsafe void Run ()
		{
			const string __id = "run.()V";
			// Run takes no parameters, so no argument buffer is passed.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// Connector cache for Java's two-argument setData.
		/// </summary>
		static Delegate cb_setData_Ljava_util_Map_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetData_Ljava_util_Map_Ljava_lang_String_Handler ()
		{
			if (cb_setData_Ljava_util_Map_Ljava_lang_String_ == null)
				cb_setData_Ljava_util_Map_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_SetData_Ljava_util_Map_Ljava_lang_String_);
			return cb_setData_Ljava_util_Map_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java map to a dictionary of string-keyed dictionaries and the second
		/// argument to a C# string before calling SetData.
		/// </summary>
		private static void n_SetData_Ljava_util_Map_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_resources, IntPtr native_resourcesAsJSON)
		{
			global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesRunnable __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> resources = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (native_resources, JniHandleOwnership.DoNotTransfer);
			string resourcesAsJSON = global::Android.Runtime.JNIEnv.GetString (native_resourcesAsJSON, JniHandleOwnership.DoNotTransfer);
			__this.SetData (resources, resourcesAsJSON);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.runnable']/class[@name='UIThreadEvdemexResourcesRunnable']/method[@name='setData' and count(parameter)=2 and parameter[1][@type='java.util.Map'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setData", "(Ljava/util/Map;Ljava/lang/String;)V", "GetSetData_Ljava_util_Map_Ljava_lang_String_Handler")]
		public virtual unsafe void SetData (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> resources, string resourcesAsJSON)
		{
			// One java.util.Map and one String, returning void; argument order below must match.
			const string __id = "setData.(Ljava/util/Map;Ljava/lang/String;)V";
			// Both arguments become local references that exist only for this call and are deleted
			// in the finally block.
			IntPtr native_resources = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (resources);
			IntPtr native_resourcesAsJSON = JNIEnv.NewString (resourcesAsJSON);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_resources);
				__args [1] = new JniArgumentValue (native_resourcesAsJSON);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deleted even when the Java call throws, since a thread can hold only a limited
				// number of local references.
				JNIEnv.DeleteLocalRef (native_resources);
				JNIEnv.DeleteLocalRef (native_resourcesAsJSON);
				// Keeps the managed dictionary from being finalized while its JNI handle is in
				// use; the string is not guarded because NewString gave Java its own copy.
				global::System.GC.KeepAlive (resources);
			}
		}

		/// <summary>
		/// Connector cache for onUserResourcesError, built lazily by the handler below.
		/// </summary>
		static Delegate cb_onUserResourcesError_Ljava_lang_Exception_;
#pragma warning disable 0169
		static Delegate GetOnUserResourcesError_Ljava_lang_Exception_Handler ()
		{
			if (cb_onUserResourcesError_Ljava_lang_Exception_ == null)
				cb_onUserResourcesError_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnUserResourcesError_Ljava_lang_Exception_);
			return cb_onUserResourcesError_Ljava_lang_Exception_;
		}

		/// <summary>
		/// GetObject finds or creates the managed exception wrapper for the Java exception before
		/// the abstract handler runs.
		/// </summary>
		private static void n_OnUserResourcesError_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesRunnable __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Exception p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnUserResourcesError (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Connector cache for onUserResourcesSuccess, built lazily by the handler below.
		/// </summary>
		static Delegate cb_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_Handler ()
		{
			if (cb_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_ == null)
				cb_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_);
			return cb_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the map and then the string, in Java parameter order, before the abstract
		/// handler runs.
		/// </summary>
		private static void n_OnUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesRunnable __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0 = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnUserResourcesSuccess (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.runnable']/class[@name='UIThreadEvdemexResourcesRunnable']/method[@name='onUserResourcesError' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
		[global::Android.Runtime.Register ("onUserResourcesError", "(Ljava/lang/Exception;)V", "GetOnUserResourcesError_Ljava_lang_Exception_Handler")]
		public abstract void OnUserResourcesError (global::Java.Lang.Exception p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.runnable']/class[@name='UIThreadEvdemexResourcesRunnable']/method[@name='onUserResourcesSuccess' and count(parameter)=2 and parameter[1][@type='java.util.Map'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("onUserResourcesSuccess", "(Ljava/util/Map;Ljava/lang/String;)V", "GetOnUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_Handler")]
		public abstract void OnUserResourcesSuccess (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0, string p1);
	}

	[global::Android.Runtime.Register ("com/evdemex/sdk/runnable/UIThreadEvdemexResourcesRunnable", DoNotGenerateAcw=true)]
	internal partial class UIThreadEvdemexResourcesRunnableInvoker : global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesRunnable {

		/// <summary>
		/// Used by the runtime to wrap a Java instance when the requested managed type is the
		/// abstract class.
		/// </summary>
		public UIThreadEvdemexResourcesRunnableInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Keyed to the Invoker type, so calls on an Invoker are never treated as coming from a C#
		/// subclass.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/runnable/UIThreadEvdemexResourcesRunnable", typeof (UIThreadEvdemexResourcesRunnableInvoker));

		[global::Android.Runtime.Register ("onUserResourcesError", "(Ljava/lang/Exception;)V", "GetOnUserResourcesError_Ljava_lang_Exception_Handler")]
		public override unsafe void OnUserResourcesError (global::Java.Lang.Exception p0)
		{
			const string __id = "onUserResourcesError.(Ljava/lang/Exception;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null exception becomes a zero handle, seen by Java as null; otherwise the
				// existing handle is passed and no reference needs deleting.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) p0).Handle);
				// Always dispatches virtually, so the wrapped Java object's implementation runs.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps the exception wrapper and its handle valid until Java returns.
				global::System.GC.KeepAlive (p0);
			}
		}

		[global::Android.Runtime.Register ("onUserResourcesSuccess", "(Ljava/util/Map;Ljava/lang/String;)V", "GetOnUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_Handler")]
		public override unsafe void OnUserResourcesSuccess (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0, string p1)
		{
			const string __id = "onUserResourcesSuccess.(Ljava/util/Map;Ljava/lang/String;)V";
			// Both arguments become local references released in the finally block; only the
			// dictionary needs KeepAlive afterward.
			IntPtr native_p0 = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
				global::System.GC.KeepAlive (p0);
			}
		}
	}
}
