/*
 * Exposes a Java listener object to .NET and lets calls run in both directions. Calling OnEvent
 * from managed code converts the event name and payload dictionary into JNI local references and
 * invokes the Java onEvent method through the shared _members cache. When Java invokes onEvent on
 * an instance of a managed subclass, the runtime gets a delegate from
 * GetOnEvent_Ljava_lang_String_Ljava_util_Map_Handler. The static n_ callback behind that delegate
 * rebuilds the managed arguments and dispatches to the override. Both directions resolve the Java
 * class and method IDs through the one static JniPeerMembers instance, keyed by name and JNI
 * signature strings.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='EvdemexEventListener']"
	[Register ("com/evdemex/sdk/EvdemexEventListener", DoNotGenerateAcw=true)]
	public class EvdemexEventListener : global::Java.Lang.Object, global::Com.Evdemex.Sdk.IEvdemexEventListener {
		/// <summary>
		/// Holds the cached Java class reference and looked-up members that every property and call
		/// below goes through, so the class path string must match the Java type exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexEventListener", typeof (EvdemexEventListener));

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

		protected EvdemexEventListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='EvdemexEventListener']/method[@name='onEvent' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map<java.lang.String, java.lang.String>']]"
		[Register ("onEvent", "(Ljava/lang/String;Ljava/util/Map;)V", "GetOnEvent_Ljava_lang_String_Ljava_util_Map_Handler")]
		public virtual unsafe void OnEvent (string? eventName, global::System.Collections.Generic.IDictionary<string, string>? payload)
		{
			// Both conversions return local references owned by this method, which is why the
			// finally block deletes them even when the Java call throws.
			IntPtr native_eventName = global::Android.Runtime.JNIEnv.NewString (eventName);
			IntPtr native_payload = global::Android.Runtime.JavaDictionary<string, string?>.ToLocalJniHandle (payload);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_eventName);
				__args [1] = new JniArgumentValue (native_payload);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onEvent.(Ljava/lang/String;Ljava/util/Map;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventName);
				JNIEnv.DeleteLocalRef (native_payload);
				// Keeps payload reachable until the Java call has returned, so the collector
				// cannot finalize it while the call is still in progress.
				GC.KeepAlive (payload);
			}
		}

		static Delegate? cb_onEvent_Ljava_lang_String_Ljava_util_Map_;
		/// <summary>
		/// Returns the delegate the runtime registers as the native implementation of onEvent; the
		/// static field caches it, so later requests reuse one delegate and it stays referenced
		/// while Java may call it.
		/// </summary>
		static Delegate GetOnEvent_Ljava_lang_String_Ljava_util_Map_Handler ()
		{
			if (cb_onEvent_Ljava_lang_String_Ljava_util_Map_ == null)
				cb_onEvent_Ljava_lang_String_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnEvent_Ljava_lang_String_Ljava_util_Map_);
			return cb_onEvent_Ljava_lang_String_Ljava_util_Map_;
		}

		static void n_OnEvent_Ljava_lang_String_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventName, IntPtr native_payload)
		{
			// The incoming handles belong to the Java caller, so DoNotTransfer wraps them without
			// taking ownership; GetObject returns the managed peer already registered for this
			// Java object, or makes a wrapper if there is none.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexEventListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var eventName = global::Android.Runtime.JNIEnv.GetString (native_eventName, JniHandleOwnership.DoNotTransfer);
			var payload = global::Android.Runtime.JavaDictionary<string, string?>.FromJniHandle (native_payload, JniHandleOwnership.DoNotTransfer)!;
			__this.OnEvent (eventName, payload);
		}
	}
}
