/*
 * Exposes the Java class com/evdemex/sdk/runnable/UIThreadEvdemexResourcesDiffRunnable to C# as an
 * abstract peer. Its run and setData calls are forwarded to Java, and its two diff callbacks can
 * be implemented in C#. Calls from C# go through the shared _members table, which resolves Java
 * methods by name and signature string. Calls from Java land in the static n_ connectors, which
 * find the managed peer, convert JNI arguments to dictionaries, strings or exceptions, and call
 * the C# member. The internal Invoker gives the runtime a concrete type for wrapping Java
 * instances and forwards both abstract callbacks back to Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Runnable {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.runnable']/class[@name='UIThreadEvdemexResourcesDiffRunnable']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/runnable/UIThreadEvdemexResourcesDiffRunnable", DoNotGenerateAcw=true)]
	public abstract partial class UIThreadEvdemexResourcesDiffRunnable : global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexRunnable, global::Com.Evdemex.Sdk.IEvdemexUserResourcesDiffListener {
		/// <summary>
		/// Hides the base class's class_ref so this type reports the JNI class handle of its own
		/// Java class rather than its parent's; ThresholdClass below returns it.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns this type's member table, so member lookups made through the base classes
		/// resolve against this Java class rather than the parent's.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {return _members;}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the declaring Java class and managed type. When
		/// the actual managed type differs, as with a C# subclass, virtual calls go non-virtually
		/// to this Java class, so a Java method does not bounce back into the C# override and
		/// recurse.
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
   /// The table is keyed by the Java class name and this managed type and caches method IDs looked
   /// up by the "name.signature" strings below. Each such string must match the Java method
   /// exactly, or the lookup fails at call time.
   /// </summary>
   static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/runnable/UIThreadEvdemexResourcesDiffRunnable", typeof (UIThreadEvdemexResourcesDiffRunnable));

		/// <summary>
		/// Wraps an existing Java object; transfer says whether this peer takes over the JNI
		/// reference it is given. The runtime and the Invoker below construct through here.
		/// </summary>
		protected UIThreadEvdemexResourcesDiffRunnable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk.runnable']/class[@name='UIThreadEvdemexResourcesDiffRunnable']/constructor[@name='UIThreadEvdemexResourcesDiffRunnable' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe UIThreadEvdemexResourcesDiffRunnable () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already present when the Java side created the object first and the
			// runtime is attaching this managed peer to it; in that case no second Java object may
			// be created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing GetType() makes the runtime create the Java class registered for the
				// actual managed type, so a C# subclass gets its own Java counterpart rather than
				// an instance of this abstract Java class.
				var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// TransferLocalRef hands the new local reference to this peer. SetHandle must
				// precede FinishCreateInstance, because the latter runs the Java no-argument
				// constructor on the object this handle refers to.
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Holds the connector delegate for Java's run(); keeping it in a static keeps it reachable
		/// for as long as native code may call through it.
		/// </summary>
		static Delegate cb_run;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Run; the runtime asks for it when a C# subclass
		/// overrides Run. The delegate is built on the first request and reused afterward.
		/// </summary>
		static Delegate GetRunHandler ()
		{
			if (cb_run == null)
				cb_run = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Run);
			return cb_run;
		}

		/// <summary>
		/// Entry point when Java calls run() on an object backed by a C# subclass. DoNotTransfer is
		/// used because the JNI reference belongs to the Java caller's frame, not to the peer.
		/// </summary>
		private static void n_Run (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesDiffRunnable __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesDiffRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Run ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.runnable']/class[@name='UIThreadEvdemexResourcesDiffRunnable']/method[@name='run' and count(parameter)=0]"
		[global::Android.Runtime.Register ("run", "()V", "GetRunHandler")]
		public override unsafe void Run ()
		{
			const string __id = "run.()V";
			// Null arguments are enough because run takes no parameters; dispatch is virtual, or
			// non-virtual to this Java class when the caller is a C# subclass, as the threshold
			// members decide.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// Connector cache for Java's setData, filled by the handler below in the same lazy way as
		/// cb_run.
		/// </summary>
		static Delegate cb_setData_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetData_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_Handler ()
		{
			if (cb_setData_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ == null)
				cb_setData_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_SetData_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_);
			return cb_setData_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts both Java maps to dictionaries of string-keyed dictionaries and the third
		/// argument to a C# string, so a C# override of SetData receives the same three values Java
		/// passed, in the same order.
		/// </summary>
		private static void n_SetData_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_oldResourcesValues, IntPtr native_newResourcesValues, IntPtr native_resourcesAsJSON)
		{
			global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesDiffRunnable __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesDiffRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> oldResourcesValues = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (native_oldResourcesValues, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> newResourcesValues = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (native_newResourcesValues, JniHandleOwnership.DoNotTransfer);
			string resourcesAsJSON = global::Android.Runtime.JNIEnv.GetString (native_resourcesAsJSON, JniHandleOwnership.DoNotTransfer);
			__this.SetData (oldResourcesValues, newResourcesValues, resourcesAsJSON);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.runnable']/class[@name='UIThreadEvdemexResourcesDiffRunnable']/method[@name='setData' and count(parameter)=3 and parameter[1][@type='java.util.Map'] and parameter[2][@type='java.util.Map'] and parameter[3][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setData", "(Ljava/util/Map;Ljava/util/Map;Ljava/lang/String;)V", "GetSetData_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_Handler")]
		public virtual unsafe void SetData (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> oldResourcesValues, global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> newResourcesValues, string resourcesAsJSON)
		{
			// Two java.util.Map parameters and a String, returning void; the argument order below
			// must match this signature.
			const string __id = "setData.(Ljava/util/Map;Ljava/util/Map;Ljava/lang/String;)V";
			// Each of the three arguments becomes a JNI local reference that exists only for this
			// call; all three are deleted in the finally block.
			IntPtr native_oldResourcesValues = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (oldResourcesValues);
			IntPtr native_newResourcesValues = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (newResourcesValues);
			IntPtr native_resourcesAsJSON = JNIEnv.NewString (resourcesAsJSON);
			try {
				// The three slots follow the Java parameter order; the buffer lives on the stack
				// and needs no cleanup.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_oldResourcesValues);
				__args [1] = new JniArgumentValue (native_newResourcesValues);
				__args [2] = new JniArgumentValue (native_resourcesAsJSON);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Local references are deleted even when the Java call throws, since a thread can
				// hold only a limited number of them.
				JNIEnv.DeleteLocalRef (native_oldResourcesValues);
				JNIEnv.DeleteLocalRef (native_newResourcesValues);
				JNIEnv.DeleteLocalRef (native_resourcesAsJSON);
				// KeepAlive stops the collector from finalizing the managed dictionaries while
				// their JNI handles are still in use by the call; the JSON text is not guarded
				// because NewString gave Java its own string object.
				global::System.GC.KeepAlive (oldResourcesValues);
				global::System.GC.KeepAlive (newResourcesValues);
			}
		}

		/// <summary>
		/// Connector cache for onUserResourcesDiffError, built lazily by the handler below.
		/// </summary>
		static Delegate cb_onUserResourcesDiffError_Ljava_lang_Exception_;
#pragma warning disable 0169
		static Delegate GetOnUserResourcesDiffError_Ljava_lang_Exception_Handler ()
		{
			if (cb_onUserResourcesDiffError_Ljava_lang_Exception_ == null)
				cb_onUserResourcesDiffError_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnUserResourcesDiffError_Ljava_lang_Exception_);
			return cb_onUserResourcesDiffError_Ljava_lang_Exception_;
		}

		/// <summary>
		/// Called from Java with the exception; GetObject finds or creates the managed
		/// Java.Lang.Exception wrapper for it before the abstract handler runs.
		/// </summary>
		private static void n_OnUserResourcesDiffError_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesDiffRunnable __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesDiffRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Exception p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnUserResourcesDiffError (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Connector cache for onUserResourcesDiffSuccess, built lazily by the handler below.
		/// </summary>
		static Delegate cb_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_Handler ()
		{
			if (cb_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ == null)
				cb_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_);
			return cb_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_;
		}

		/// <summary>
		/// Mirrors the setData connector: two maps followed by a string, converted in that order
		/// before the abstract handler runs.
		/// </summary>
		private static void n_OnUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesDiffRunnable __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesDiffRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0 = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p1 = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer);
			string p2 = global::Android.Runtime.JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.OnUserResourcesDiffSuccess (p0, p1, p2);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.runnable']/class[@name='UIThreadEvdemexResourcesDiffRunnable']/method[@name='onUserResourcesDiffError' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
		[global::Android.Runtime.Register ("onUserResourcesDiffError", "(Ljava/lang/Exception;)V", "GetOnUserResourcesDiffError_Ljava_lang_Exception_Handler")]
		public abstract void OnUserResourcesDiffError (global::Java.Lang.Exception p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.runnable']/class[@name='UIThreadEvdemexResourcesDiffRunnable']/method[@name='onUserResourcesDiffSuccess' and count(parameter)=3 and parameter[1][@type='java.util.Map'] and parameter[2][@type='java.util.Map'] and parameter[3][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("onUserResourcesDiffSuccess", "(Ljava/util/Map;Ljava/util/Map;Ljava/lang/String;)V", "GetOnUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_Handler")]
		public abstract void OnUserResourcesDiffSuccess (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0, global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p1, string p2);
	}

	[global::Android.Runtime.Register ("com/evdemex/sdk/runnable/UIThreadEvdemexResourcesDiffRunnable", DoNotGenerateAcw=true)]
	internal partial class UIThreadEvdemexResourcesDiffRunnableInvoker : global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesDiffRunnable {

		/// <summary>
		/// The runtime uses this constructor to wrap a Java instance when the requested managed
		/// type is the abstract class, which cannot itself be instantiated.
		/// </summary>
		public UIThreadEvdemexResourcesDiffRunnableInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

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
		/// Uses the same Java class name but the Invoker type, so calls on an Invoker are never
		/// treated as coming from a C# subclass.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/runnable/UIThreadEvdemexResourcesDiffRunnable", typeof (UIThreadEvdemexResourcesDiffRunnableInvoker));

		[global::Android.Runtime.Register ("onUserResourcesDiffError", "(Ljava/lang/Exception;)V", "GetOnUserResourcesDiffError_Ljava_lang_Exception_Handler")]
		public override unsafe void OnUserResourcesDiffError (global::Java.Lang.Exception p0)
		{
			const string __id = "onUserResourcesDiffError.(Ljava/lang/Exception;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null exception is sent as a zero handle, which Java sees as null; otherwise
				// the exception's existing handle is passed, so no new reference is created and
				// none is deleted afterward.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) p0).Handle);
				// InvokeAbstractVoidMethod always dispatches virtually, so the wrapped Java
				// object's own implementation runs.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps the exception wrapper, and so its handle, valid until Java returns.
				global::System.GC.KeepAlive (p0);
			}
		}

		[global::Android.Runtime.Register ("onUserResourcesDiffSuccess", "(Ljava/util/Map;Ljava/util/Map;Ljava/lang/String;)V", "GetOnUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_Handler")]
		public override unsafe void OnUserResourcesDiffSuccess (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0, global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p1, string p2)
		{
			const string __id = "onUserResourcesDiffSuccess.(Ljava/util/Map;Ljava/util/Map;Ljava/lang/String;)V";
			// As in SetData, both dictionaries and the string become local references released in
			// the finally block.
			IntPtr native_p0 = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (p0);
			IntPtr native_p1 = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
				// Only the dictionaries need KeepAlive; the string's Java copy was created by
				// NewString.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}
	}
}
