/*
 * Wraps a Java enum with three constants so managed code can read them, parse an orientation from
 * an int or a string, and list all values. Every member forwards through the one static _members
 * table. Each names its Java target by a string made of the member name plus its JNI signature.
 * The Java reference that comes back is wrapped in an EvdemexOrientation that takes over that
 * local reference. Strings passed in become Java local references that are freed after the call.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Messaging {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexOrientation']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/EvdemexOrientation", DoNotGenerateAcw=true)]
	public sealed class EvdemexOrientation : global::Java.Lang.Enum {


		/// <summary>
		///  Parses the Android Orientation int into a EvdemexOrientation.
		/// </summary>
		/// <param name="androidOrientation">Android orientation.</param>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexOrientation']/method[@name='parse' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("parse", "(I)Lcom/evdemex/sdk/messaging/EvdemexOrientation;", "")]
		public static unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation Parse (int androidOrientation)
		{
			// The id is the Java method name, a dot, then its JNI signature: (I) takes one int,
			// and the part after it returns this class; it must match the Java method exactly for
			// the lookup through _members to succeed.
			const string __id = "parse.(I)Lcom/evdemex/sdk/messaging/EvdemexOrientation;";
			// One argument slot on the stack, which is why the method is unsafe; the slot lives
			// only for this call.
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (androidOrientation);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// TransferLocalRef hands the local reference from the call to the returned wrapper, so
			// nothing here deletes it.
			return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		///  Parses Orientation path into a EvdemexOrientation.
		/// </summary>
		/// <param name="orientation">Orientation.</param>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexOrientation']/method[@name='parse' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("parse", "(Ljava/lang/String;)Lcom/evdemex/sdk/messaging/EvdemexOrientation;", "")]
		public static unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation Parse (string orientation)
		{
			const string __id = "parse.(Ljava/lang/String;)Lcom/evdemex/sdk/messaging/EvdemexOrientation;";
			// Creates a Java string as a local reference; the finally below deletes it whether the
			// call returns or throws, so repeated parses do not pile up local references.
			IntPtr native_orientation = JNIEnv.NewString (orientation);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_orientation);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_orientation);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexOrientation']/field[@name='Both']"
		[Register ("Both")]
		public static EvdemexOrientation Both {
			get {
				const string __id = "Both.Lcom/evdemex/sdk/messaging/EvdemexOrientation;";
				// Reads the static Java field on each access; nothing is cached in this class.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<EvdemexOrientation> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexOrientation']/field[@name='Landscape']"
		[Register ("Landscape")]
		public static EvdemexOrientation Landscape {
			get {
				const string __id = "Landscape.Lcom/evdemex/sdk/messaging/EvdemexOrientation;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<EvdemexOrientation> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexOrientation']/field[@name='Portrait']"
		[Register ("Portrait")]
		public static EvdemexOrientation Portrait {
			get {
				const string __id = "Portrait.Lcom/evdemex/sdk/messaging/EvdemexOrientation;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<EvdemexOrientation> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexOrientation']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/evdemex/sdk/messaging/EvdemexOrientation;", "")]
		public static unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation ValueOf (string name)
		{
			// Java's enum valueOf looks a constant up by its exact declared name, e.g. Portrait;
			// the string goes through the same create-and-delete local reference steps as Parse.
			const string __id = "valueOf.(Ljava/lang/String;)Lcom/evdemex/sdk/messaging/EvdemexOrientation;";
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexOrientation']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/evdemex/sdk/messaging/EvdemexOrientation;", "")]
		public static unsafe EvdemexOrientation[] Values ()
		{
			const string __id = "values.()[Lcom/evdemex/sdk/messaging/EvdemexOrientation;";
			// values() takes no arguments, so no argument buffer is passed.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// GetArray turns the Java array into a managed array of wrappers and, with
			// TransferLocalRef, takes over the array's local reference.
			return (EvdemexOrientation[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (EvdemexOrientation));
		}

		/// <summary>
		/// Binds the Java class, by its JNI name, to this managed type; every method, field and
		/// class-handle lookup in this class goes through this one shared instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/EvdemexOrientation", typeof (EvdemexOrientation));

		/// <summary>
		/// Hands the shared member table to the Java.Lang.Object base, so calls made through the
		/// base use the same class binding.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The Java class handle and, below, the managed type this wrapper stands for, both taken
		/// from _members.
		/// </summary>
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
		/// Same class handle as ThresholdClass, reachable from elsewhere in this assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer says how the wrapper treats ownership of that
		/// reference. Being internal, it cannot be called from outside the assembly; instances come
		/// from Java through members such as Parse and the static properties.
		/// </summary>
		internal EvdemexOrientation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
