/*
 * Managed C# wrappers for three Java SDK classes, so C# code can create them and call them over
 * JNI: an invoker for an abstract base class, and two listener classes that receive resource
 * results or errors. Each class holds a static JniPeerMembers table tied to its Java class name,
 * and every JNI lookup resolves through that table. Public constructors create the Java object in
 * three steps: StartCreateInstance, then SetHandle, then FinishCreateInstance. Public virtual
 * methods forward calls to Java by name and signature. For calls coming from Java, the runtime
 * asks for the handler named in each Register attribute and gets a cached delegate over a static
 * n_ method; that method turns raw JNI handles into managed objects and calls the virtual method,
 * so C# overrides receive the callback.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexSDKBase", DoNotGenerateAcw=true)]
	internal class EvdemexSDKBaseInvoker : EvdemexSDKBase {

		/// <summary>
		/// Used by the runtime to wrap a Java EvdemexSDKBase instance whose concrete type has no
		/// managed binding of its own.
		/// </summary>
		public EvdemexSDKBaseInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Ties the Java class path to this invoker's managed type; JniPeerMembers and
		/// ThresholdType both read from this one table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexSDKBase", typeof (EvdemexSDKBaseInvoker));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Reports the managed type recorded in the peer table, not GetType(), so the runtime
			// sees the type tied to the Java class.
			get { return _members.ManagedPeerType; }
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='UIThreadEvdemexUserResourcesDiffListener']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/UIThreadEvdemexUserResourcesDiffListener", DoNotGenerateAcw=true)]
	public class UIThreadEvdemexUserResourcesDiffListener : global::Java.Lang.Object, global::Com.Evdemex.Sdk.IEvdemexUserResourcesDiffListener {
		/// <summary>
		/// Peer table for the diff listener; class_ref, ThresholdClass, the constructor and both
		/// forwarded methods all resolve their JNI class and method IDs through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/UIThreadEvdemexUserResourcesDiffListener", typeof (UIThreadEvdemexUserResourcesDiffListener));

		internal static IntPtr class_ref {
			// Returns the JNI class handle from the peer type in the table; ThresholdClass below
			// returns the same handle.
			get { return _members.JniPeerType.PeerReference.Handle; }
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

		/// <summary>
		/// Used when the runtime wraps an existing Java instance; the handle and its ownership rule
		/// go straight to the base class, and no Java constructor runs.
		/// </summary>
		protected UIThreadEvdemexUserResourcesDiffListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "(Landroid/app/Activity;Lcom/evdemex/sdk/runnable/UIThreadEvdemexResourcesDiffRunnable;)V", "")]
		public unsafe UIThreadEvdemexUserResourcesDiffListener (global::Android.App.Activity context, global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesDiffRunnable uiWork) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when the runtime builds this managed object as the peer of an
			// existing Java instance; returning here stops a second Java object from being
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Two-slot argument buffer on the stack, matching the two parameters in the
				// constructor signature; a null argument is passed as IntPtr.Zero, which Java sees
				// as null.
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((uiWork == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uiWork).Handle);
				// GetType() is passed so that a C# subclass gets an instance of its own Java class
				// rather than the base one. The handle is stored between the start and finish
				// steps, so this object already has its Java peer when the Java constructor runs.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/app/Activity;Lcom/evdemex/sdk/runnable/UIThreadEvdemexResourcesDiffRunnable;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/app/Activity;Lcom/evdemex/sdk/runnable/UIThreadEvdemexResourcesDiffRunnable;)V", this, __args);
			} finally {
				// Only raw handles reach JNI, so these calls keep the managed wrappers, and with
				// them their Java references, alive until the constructor call returns.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (uiWork);
			}
		}

		/// <summary>
		/// Lazily created delegate, shared by all instances; the getter below builds it on first
		/// request and returns the cached one afterwards.
		/// </summary>
		static Delegate cb_onUserResourcesDiffError_Ljava_lang_Exception_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of OnUserResourcesDiffError; the runtime calls it when
		/// it binds the Java method, so Java calls to onUserResourcesDiffError go to the n_ method
		/// below.
		/// </summary>
		static Delegate GetOnUserResourcesDiffError_Ljava_lang_Exception_Handler ()
		{
			if (cb_onUserResourcesDiffError_Ljava_lang_Exception_ == null)
				cb_onUserResourcesDiffError_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnUserResourcesDiffError_Ljava_lang_Exception_);
			return cb_onUserResourcesDiffError_Ljava_lang_Exception_;
		}

		/// <summary>
		/// Entry point from Java. Both handles belong to the JNI caller, hence DoNotTransfer, and
		/// the call goes through the virtual method so that a C# override gets the managed
		/// exception.
		/// </summary>
		static void n_OnUserResourcesDiffError_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_exception)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.UIThreadEvdemexUserResourcesDiffListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var exception = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_exception, JniHandleOwnership.DoNotTransfer);
			__this.OnUserResourcesDiffError (exception);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='UIThreadEvdemexUserResourcesDiffListener']/method[@name='onUserResourcesDiffError' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
		[Register ("onUserResourcesDiffError", "(Ljava/lang/Exception;)V", "GetOnUserResourcesDiffError_Ljava_lang_Exception_Handler")]
		public virtual unsafe void OnUserResourcesDiffError (global::Java.Lang.Exception exception)
		{
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((exception == null) ? IntPtr.Zero : exception.Handle);
				// The lookup key is the Java method name and JNI signature joined by a dot; the
				// call is virtual on the Java side, so an override in the Java object's own class
				// wins.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onUserResourcesDiffError.(Ljava/lang/Exception;)V", this, __args);
			} finally {
				// Keeps the managed exception wrapper reachable until the Java call has returned,
				// because only its handle went into the argument buffer.
				global::System.GC.KeepAlive (exception);
			}
		}

		/// <summary>
		/// Cache for the success callback delegate; it works like the error cache above but takes
		/// five raw pointers: env, this, two maps and a string.
		/// </summary>
		static Delegate cb_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_Handler ()
		{
			if (cb_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ == null)
				cb_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_OnUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_);
			return cb_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_;
		}

		/// <summary>
		/// Wraps both Java maps as string-to-map dictionaries and reads the JSON string, all
		/// without taking ownership of the caller's local references, then dispatches to the
		/// virtual method.
		/// </summary>
		static void n_OnUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_oldResources, IntPtr native_newResources, IntPtr native_resourcesAsJSON)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.UIThreadEvdemexUserResourcesDiffListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var oldResources = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (native_oldResources, JniHandleOwnership.DoNotTransfer);
			var newResources = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (native_newResources, JniHandleOwnership.DoNotTransfer);
			var resourcesAsJSON = JNIEnv.GetString (native_resourcesAsJSON, JniHandleOwnership.DoNotTransfer);
			__this.OnUserResourcesDiffSuccess (oldResources, newResources, resourcesAsJSON);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='UIThreadEvdemexUserResourcesDiffListener']/method[@name='onUserResourcesDiffSuccess' and count(parameter)=3 and parameter[1][@type='java.util.Map&lt;java.lang.String, java.util.Map&lt;java.lang.String, java.lang.String&gt;&gt;'] and parameter[2][@type='java.util.Map&lt;java.lang.String, java.util.Map&lt;java.lang.String, java.lang.String&gt;&gt;'] and parameter[3][@type='java.lang.String']]"
		[Register ("onUserResourcesDiffSuccess", "(Ljava/util/Map;Ljava/util/Map;Ljava/lang/String;)V", "GetOnUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_Handler")]
		public virtual unsafe void OnUserResourcesDiffSuccess (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> oldResources, global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> newResources, string resourcesAsJSON)
		{
			// Each conversion makes a new JNI local reference. These must be deleted in the
			// finally block, because a managed caller may run outside any Java frame that would
			// free them.
			var native_oldResources = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (oldResources);
			var native_newResources = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (newResources);
			IntPtr native_resourcesAsJSON = JNIEnv.NewString (resourcesAsJSON);
			try {
				// The argument order must match the Java signature: old map, new map, JSON string.
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_oldResources);
				__args [1] = new JniArgumentValue (native_newResources);
				__args [2] = new JniArgumentValue (native_resourcesAsJSON);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onUserResourcesDiffSuccess.(Ljava/util/Map;Ljava/util/Map;Ljava/lang/String;)V", this, __args);
			} finally {
				// Runs even if the Java method throws, so the three local references are always
				// released and the local reference table does not fill up when this is called many
				// times.
				JNIEnv.DeleteLocalRef (native_oldResources);
				JNIEnv.DeleteLocalRef (native_newResources);
				JNIEnv.DeleteLocalRef (native_resourcesAsJSON);
				// The dictionaries stay reachable until the JNI call is done, in case their
				// conversion relies on them.
				global::System.GC.KeepAlive (oldResources);
				global::System.GC.KeepAlive (newResources);
			}
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='UIThreadEvdemexUserResourcesListener']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/UIThreadEvdemexUserResourcesListener", DoNotGenerateAcw=true)]
	public class UIThreadEvdemexUserResourcesListener : global::Java.Lang.Object, global::Com.Evdemex.Sdk.IEvdemexUserResourcesListener {
		/// <summary>
		/// Peer table for the plain resources listener; this class follows the same pattern as the
		/// diff listener, but its success callback carries one map instead of two.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/UIThreadEvdemexUserResourcesListener", typeof (UIThreadEvdemexUserResourcesListener));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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

		protected UIThreadEvdemexUserResourcesListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "(Landroid/app/Activity;Lcom/evdemex/sdk/runnable/UIThreadEvdemexResourcesRunnable;)V", "")]
		public unsafe UIThreadEvdemexUserResourcesListener (global::Android.App.Activity context, global::Com.Evdemex.Sdk.Runnable.UIThreadEvdemexResourcesRunnable uiWork) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				var __args = stackalloc JniArgumentValue [2];
				// Reads Handle through IJavaObject instead of casting to Java.Lang.Object; the
				// handle is the same, and null again becomes a Java null.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Android.Runtime.IJavaObject) context).Handle);
				__args [1] = new JniArgumentValue ((uiWork == null) ? IntPtr.Zero : ((global::Android.Runtime.IJavaObject) uiWork).Handle);
				// Same three-step creation as the diff listener: the handle is stored before
				// FinishCreateInstance runs the Java constructor.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/app/Activity;Lcom/evdemex/sdk/runnable/UIThreadEvdemexResourcesRunnable;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/app/Activity;Lcom/evdemex/sdk/runnable/UIThreadEvdemexResourcesRunnable;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (uiWork);
			}
		}

		/// <summary>
		/// Cached delegate for the Java onUserResourcesError callback; it is created on first
		/// request by the getter below.
		/// </summary>
		static Delegate cb_onUserResourcesError_Ljava_lang_Exception_;
#pragma warning disable 0169
		/// <summary>
		/// Found by name from the Register attribute on OnUserResourcesError, so its name must stay
		/// in step with that attribute's third argument.
		/// </summary>
		static Delegate GetOnUserResourcesError_Ljava_lang_Exception_Handler ()
		{
			if (cb_onUserResourcesError_Ljava_lang_Exception_ == null)
				cb_onUserResourcesError_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnUserResourcesError_Ljava_lang_Exception_);
			return cb_onUserResourcesError_Ljava_lang_Exception_;
		}

		/// <summary>
		/// Java-to-managed path for errors: resolve this object and the exception from borrowed
		/// handles, then call the virtual method so overrides run.
		/// </summary>
		static void n_OnUserResourcesError_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_exception)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.UIThreadEvdemexUserResourcesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var exception = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_exception, JniHandleOwnership.DoNotTransfer);
			__this.OnUserResourcesError (exception);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='UIThreadEvdemexUserResourcesListener']/method[@name='onUserResourcesError' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
		[Register ("onUserResourcesError", "(Ljava/lang/Exception;)V", "GetOnUserResourcesError_Ljava_lang_Exception_Handler")]
		public virtual unsafe void OnUserResourcesError (global::Java.Lang.Exception exception)
		{
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((exception == null) ? IntPtr.Zero : ((global::Android.Runtime.IJavaObject) exception).Handle);
				// A virtual Java call through the peer table. For an instance with no override,
				// this runs the Java class's own onUserResourcesError.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onUserResourcesError.(Ljava/lang/Exception;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (exception);
			}
		}

		/// <summary>
		/// Cache for the success delegate, which takes four raw pointers: env, this, the map and
		/// the JSON string.
		/// </summary>
		static Delegate cb_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_Handler ()
		{
			if (cb_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_ == null)
				cb_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_);
			return cb_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts one Java map of string-to-map entries and one Java string without taking
		/// ownership, then passes both to OnUserResourcesSuccess.
		/// </summary>
		static void n_OnUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_resources, IntPtr native_resourcesAsJSON)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.UIThreadEvdemexUserResourcesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var resources = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (native_resources, JniHandleOwnership.DoNotTransfer);
			var resourcesAsJSON = JNIEnv.GetString (native_resourcesAsJSON, JniHandleOwnership.DoNotTransfer);
			__this.OnUserResourcesSuccess (resources, resourcesAsJSON);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='UIThreadEvdemexUserResourcesListener']/method[@name='onUserResourcesSuccess' and count(parameter)=2 and parameter[1][@type='java.util.Map&lt;java.lang.String, java.util.Map&lt;java.lang.String, java.lang.String&gt;&gt;'] and parameter[2][@type='java.lang.String']]"
		[Register ("onUserResourcesSuccess", "(Ljava/util/Map;Ljava/lang/String;)V", "GetOnUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_Handler")]
		public virtual unsafe void OnUserResourcesSuccess (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> resources, string resourcesAsJSON)
		{
			// Both values become new local references; the finally block below deletes each one,
			// whether the Java call returns or throws.
			var native_resources = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (resources);
			IntPtr native_resourcesAsJSON = JNIEnv.NewString (resourcesAsJSON);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_resources);
				__args [1] = new JniArgumentValue (native_resourcesAsJSON);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onUserResourcesSuccess.(Ljava/util/Map;Ljava/lang/String;)V", this, __args);
			} finally {
				// Local references are freed before KeepAlive is reached, and KeepAlive then keeps
				// the managed map alive until this point.
				JNIEnv.DeleteLocalRef (native_resources);
				JNIEnv.DeleteLocalRef (native_resourcesAsJSON);
				global::System.GC.KeepAlive (resources);
			}
		}

	}
}
