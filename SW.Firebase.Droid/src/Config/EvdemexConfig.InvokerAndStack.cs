/*
 * Exposes two Java types to managed code: an invoker for the abstract config base class and a
 * wrapper for the stack enum. Each keeps one static JniPeerMembers keyed by the Java class name.
 * Its overrides and static accessors look up fields and methods through it, by name-and-descriptor
 * strings, at call time. Returned Java references go to GetObject or GetArray with
 * TransferLocalRef, so the wrapper releases them.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Config {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.config']/class[@name='EvdemexConfigBase']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/config/EvdemexConfigBase", DoNotGenerateAcw=true)]
	internal class EvdemexConfigBaseInvoker : EvdemexConfigBase {

		/// <summary>
		/// Called by the runtime when a Java object typed as the abstract EvdemexConfigBase must be
		/// wrapped; the handle and ownership come from that call.
		/// </summary>
		public EvdemexConfigBaseInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Binds this invoker to the Java class so member lookups resolve against EvdemexConfigBase
		/// rather than a subclass.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/config/EvdemexConfigBase", typeof (EvdemexConfigBaseInvoker));

		/// <summary>
		/// Returning the invoker's own _members makes inherited JNI helpers look members up on the
		/// abstract base class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}

	/// <summary>
	/// Has no public constructor. Instances come only from the EU and US getters, ValueOf or
	/// Values, and each wraps a reference produced on the Java side.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/config/EvdemexStack", DoNotGenerateAcw=true)]
	public sealed class EvdemexStack : global::Java.Lang.Enum {
		[global::Android.Runtime.Register ("EU")]
		public static global::Com.Evdemex.Sdk.Config.EvdemexStack Eu {
			get {
				// The id joins the field name and its JNI type descriptor with a dot. If either
				// stops matching the Java class, the static field lookup fails at run time.
				const string __id = "EU.Lcom/evdemex/sdk/config/EvdemexStack;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// GetObjectValue yields a local reference, and TransferLocalRef hands it to
				// GetObject, which becomes responsible for deleting it.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Config.EvdemexStack> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register ("US")]
		public static global::Com.Evdemex.Sdk.Config.EvdemexStack Us {
			get {
				const string __id = "US.Lcom/evdemex/sdk/config/EvdemexStack;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Config.EvdemexStack> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Shared by the static getters, ValueOf, Values and the instance overrides below, all of
		/// which look up against the Java enum class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/config/EvdemexStack", typeof (EvdemexStack));

		/// <summary>
		/// Hides the inherited member of the same name and gives the raw JNI handle of the enum's
		/// Java class, the same value ThresholdClass returns.
		/// </summary>
		internal static new IntPtr
		class_ref {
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

		internal EvdemexStack (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.config']/class[@name='EvdemexStack']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/evdemex/sdk/config/EvdemexStack;", "")]
		public static unsafe global::Com.Evdemex.Sdk.Config.EvdemexStack ValueOf (string name)
		{
			// NewString makes a local Java string from name, and the finally block deletes it
			// whether valueOf returns or throws.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				// A one-slot argument buffer on the stack, valid only for this call, which is why
				// the method is unsafe.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// Java's valueOf throws for a name that matches no constant, such as "XX". The
				// exception propagates after native_name is released.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/evdemex/sdk/config/EvdemexStack;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Config.EvdemexStack> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.config']/class[@name='EvdemexStack']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/evdemex/sdk/config/EvdemexStack;", "")]
		public static unsafe global::Com.Evdemex.Sdk.Config.EvdemexStack[] Values ()
		{
			const string __id = "values.()[Lcom/evdemex/sdk/config/EvdemexStack;";
			// values takes no arguments, so null is passed for the argument buffer.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// GetArray takes ownership of the returned array's local reference and converts it
			// into a managed array of enum wrappers.
			return (global::Com.Evdemex.Sdk.Config.EvdemexStack[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Evdemex.Sdk.Config.EvdemexStack));
		}
	}
}
