/*
 * Exposes a Java enum with two constants, Auto and Managed, as a sealed .NET type. Each constant
 * property reads the static Java field on every access and returns the managed peer for that
 * object. ValueOf and Values call the enum's static valueOf and values methods. All lookups go
 * through the class-wide _members cache.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexInitMode']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexInitMode", DoNotGenerateAcw=true)]
	public sealed class EvdemexInitMode : global::Java.Lang.Enum {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexInitMode']/field[@name='AUTO']"
		[Register ("AUTO")]
		public static global::Com.Evdemex.Sdk.EvdemexInitMode Auto {
			get {
				// GetObjectValue yields a fresh local reference on each read; TransferLocalRef
				// hands it to GetObject, which returns the peer already registered for that
				// constant when one exists.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexInitMode> (_members.StaticFields.GetObjectValue ("AUTO.Lcom/evdemex/sdk/EvdemexInitMode;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexInitMode']/field[@name='MANAGED']"
		[Register ("MANAGED")]
		public static global::Com.Evdemex.Sdk.EvdemexInitMode Managed {
			get {
				// Same lookup as Auto, reading the MANAGED static field instead.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexInitMode> (_members.StaticFields.GetObjectValue ("MANAGED.Lcom/evdemex/sdk/EvdemexInitMode;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexInitMode", typeof (EvdemexInitMode));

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

		/// <summary>
		/// Internal, so only the runtime can wrap existing Java constants; .NET code cannot create
		/// new enum values.
		/// </summary>
		internal EvdemexInitMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexInitMode']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexInitMode;", "")]
		public static unsafe global::Com.Evdemex.Sdk.EvdemexInitMode ValueOf (string? name)
		{
			// A name that matches no constant makes Java valueOf throw, and that surfaces here as
			// an exception rather than a null result.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexInitMode;", __args);
				// The returned local reference is taken over by the wrapper, while the name
				// reference is freed in the finally block.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexInitMode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexInitMode']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/evdemex/sdk/EvdemexInitMode;", "")]
		public static unsafe global::Com.Evdemex.Sdk.EvdemexInitMode[] Values ()
		{
			// Takes no arguments, so null is passed for the argument pointer.
			const string __id = "values.()[Lcom/evdemex/sdk/EvdemexInitMode;";
			try {
				JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// GetArray builds a new .NET array of EvdemexInitMode peers and takes over the
				// returned local reference; the element order follows the Java declaration order
				// that values() uses.
				return (global::Com.Evdemex.Sdk.EvdemexInitMode[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (EvdemexInitMode));
			} finally {
			}
		}

	}
}
