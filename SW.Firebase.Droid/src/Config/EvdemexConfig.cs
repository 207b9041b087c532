/*
 * Exposes a Java configuration class to managed code as a peer object with two boolean properties,
 * each of which forwards reads and writes to the matching Java getter and setter through JNI.
 * Calls also run the other way: when Java invokes one of those methods on an instance, a
 * registered handler delegate finds the managed peer and routes the call to the same virtual
 * property, so a managed override is what Java reaches. Every member resolves its Java class and
 * methods through one shared static member table keyed by the class name.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using Java.IO;
using Java.Lang;
using Object = Java.Lang.Object;
using String = System.String;

namespace Com.Evdemex.Sdk.Config {
	/// <summary>
	/// Maps this type to the named Java class; DoNotGenerateAcw means no Java callable wrapper is
	/// produced for this class itself, because the Java class already exists.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/config/EvdemexConfig", DoNotGenerateAcw=true)]
	public class EvdemexConfig : global::Com.Evdemex.Sdk.Config.EvdemexConfigBase {
		/// <summary>
		/// Shared by every instance and static member here; it holds the Java class reference and
		/// resolves methods from the "name.signature" strings used below.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/config/EvdemexConfig", typeof (EvdemexConfig));

		/// <summary>
		/// Raw JNI handle of the Java class, for code that needs the class reference directly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType, tells the runtime which Java class and managed type
			// this level of the hierarchy stands for, so it can tell when an instance is really a
			// managed subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps an existing Java object; transfer decides whether this peer
		/// takes ownership of that reference.
		/// </summary>
		protected EvdemexConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Handler delegates are created on first request by the Get…Handler methods below and
		/// reused after that.
		/// </summary>
		static Delegate cb_isGAIDLoggingEnabled;
		static Delegate cb_setGAIDLoggingEnabled_Z;
		static Delegate cb_isPushRegistrationAutomatic;
		static Delegate cb_setPushRegistrationAutomatic_Z;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.config']/class[@name='EvdemexConfig']/constructor[@name='EvdemexConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe EvdemexConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// A non-zero Handle means the peer is already attached to a Java object, so no second
			// Java instance is created.
			if (Handle != IntPtr.Zero)
				return;
			
			try {
				// Passing GetType() rather than this class lets a managed subclass get its own
				// generated Java class instead of plain EvdemexConfig.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
				// The peer takes ownership of the local reference returned by StartCreateInstance.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs after SetHandle so that the Java object under construction already maps to
				// this peer.
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Supplied to the runtime when it registers a native implementation for the Java getter
		/// named in the Register attribute below.
		/// </summary>
		static Delegate GetIsGAIDLoggingEnabledHandler ()
		{
			if (cb_isGAIDLoggingEnabled == null)
				cb_isGAIDLoggingEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsGAIDLoggingEnabled);
			return cb_isGAIDLoggingEnabled;
		}

		static bool n_IsGAIDLoggingEnabled (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer finds the existing peer without taking ownership of native__this; the
			// virtual property is then read, so an override runs.
			global::Com.Evdemex.Sdk.Config.EvdemexConfig __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Config.EvdemexConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GAIDLoggingEnabled;
		}

		static Delegate GetSetGAIDLoggingEnabled_ZHandler ()
		{
			if (cb_setGAIDLoggingEnabled_Z == null)
				cb_setGAIDLoggingEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetGAIDLoggingEnabled_Z);
			return cb_setGAIDLoggingEnabled_Z;
		}

		/// <summary>
		/// Java-to-managed entry point for the setter; like the getter's, it writes through the
		/// virtual property.
		/// </summary>
		static void n_SetGAIDLoggingEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			global::Com.Evdemex.Sdk.Config.EvdemexConfig __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Config.EvdemexConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.GAIDLoggingEnabled = enabled;
		}

		public virtual unsafe bool GAIDLoggingEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.config']/class[@name='EvdemexConfig']/method[@name='isGAIDLoggingEnabled' and count(parameter)=0]"
			[Register ("isGAIDLoggingEnabled", "()Z", "GetIsGAIDLoggingEnabledHandler")]
			get {
				const string __id = "isGAIDLoggingEnabled.()Z";
				try {
					// For a managed subclass instance this calls this class's Java method
					// non-virtually, so an override that calls base does not loop back into
					// itself.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.config']/class[@name='EvdemexConfig']/method[@name='setGAIDLoggingEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setGAIDLoggingEnabled", "(Z)V", "GetSetGAIDLoggingEnabled_ZHandler")]
			set {
				const string __id = "setGAIDLoggingEnabled.(Z)V";
				// A one-element argument block on the stack holds the boolean for the duration of
				// the call only.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Same lazy pattern as the GAID handlers, here for the push-registration getter.
		/// </summary>
		static Delegate GetIsPushRegistrationAutomaticHandler ()
		{
			if (cb_isPushRegistrationAutomatic == null)
				cb_isPushRegistrationAutomatic = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsPushRegistrationAutomatic);
			return cb_isPushRegistrationAutomatic;
		}

		static bool n_IsPushRegistrationAutomatic (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Config.EvdemexConfig __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Config.EvdemexConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.PushRegistrationAutomatic;
		}

		static Delegate GetSetPushRegistrationAutomatic_ZHandler ()
		{
			if (cb_setPushRegistrationAutomatic_Z == null)
				cb_setPushRegistrationAutomatic_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetPushRegistrationAutomatic_Z);
			return cb_setPushRegistrationAutomatic_Z;
		}

		/// <summary>
		/// Routes a Java call to the setter into the virtual managed property, reaching any
		/// override.
		/// </summary>
		static void n_SetPushRegistrationAutomatic_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			global::Com.Evdemex.Sdk.Config.EvdemexConfig __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Config.EvdemexConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PushRegistrationAutomatic = enabled;
		}

		public virtual unsafe bool PushRegistrationAutomatic {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.config']/class[@name='EvdemexConfig']/method[@name='isPushRegistrationAutomatic' and count(parameter)=0]"
			[Register ("isPushRegistrationAutomatic", "()Z", "GetIsPushRegistrationAutomaticHandler")]
			get {
				const string __id = "isPushRegistrationAutomatic.()Z";
				try {
					// Dispatches like the GAID getter above, with the same protection against
					// recursion through base calls.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.config']/class[@name='EvdemexConfig']/method[@name='setPushRegistrationAutomatic' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setPushRegistrationAutomatic", "(Z)V", "GetSetPushRegistrationAutomatic_ZHandler")]
			set {
				const string __id = "setPushRegistrationAutomatic.(Z)V";
				// Packs the new value as the single JNI argument expected by the "(Z)V" signature.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

	}
}
