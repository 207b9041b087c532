/*
 * Exposes a Java enum of campaign states to C#: three constants plus parse, valueOf and values.
 * Each constant property reads the Java static field on every access and wraps it, so no managed
 * copy is cached. Every call goes through the one _members table for the nested Java class, whose
 * name uses $. String arguments become temporary Java strings that are freed once the call is
 * done.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace Com.Evdemex.Sdk.Messaging
{
	public partial class EvdemexCampaignState {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexCampaignState.Status']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/EvdemexCampaignState$Status", DoNotGenerateAcw=true)]
	public sealed partial class Status : global::Java.Lang.Enum {

		/// <summary>
		/// This table is separate from the outer class's own table, so only the enum's members can
		/// be looked up through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/EvdemexCampaignState$Status", typeof (Status));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexCampaignState.Status']/field[@name='Deleted']"
		[Register ("Deleted")]
		public static global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status Deleted {
			get {
				const string __id = "Deleted.Lcom/evdemex/sdk/messaging/EvdemexCampaignState$Status;";
				// Each read returns a new local reference, and TransferLocalRef makes the wrapper
				// release it, so repeated reads leave no references behind.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status>(__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexCampaignState.Status']/field[@name='Seen']"
		[Register ("Seen")]
		public static global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status Seen {
			get {
				const string __id = "Seen.Lcom/evdemex/sdk/messaging/EvdemexCampaignState$Status;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status>(__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexCampaignState.Status']/field[@name='Unseen']"
		[Register ("Unseen")]
		public static global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status Unseen {
			get {
				const string __id = "Unseen.Lcom/evdemex/sdk/messaging/EvdemexCampaignState$Status;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status>(__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>The peer members associated with this instance.</summary>
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Both threshold members name this enum class and the Status type, which lets the
			// runtime match wrappers to their Java class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only wraps Java objects that already exist. No constructor here creates a new constant,
		/// which matches how Java enums work.
		/// </summary>
		internal Status (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexCampaignState.Status']/method[@name='parse' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("parse", "(Ljava/lang/String;)Lcom/evdemex/sdk/messaging/EvdemexCampaignState$Status;", "")]
		public static unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status Parse (string status)
		{
			const string __id = "parse.(Ljava/lang/String;)Lcom/evdemex/sdk/messaging/EvdemexCampaignState$Status;";
			// NewString copies the C# string into a new Java string, and a null argument becomes
			// Java null. The local reference is deleted in finally after the call has used it,
			// whether or not the call throws.
			IntPtr native_status = JNIEnv.NewString (status);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_status);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// What parse returns for an unmatched string is decided by the Java method. A null
				// Java result comes back here as null.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_status);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexCampaignState.Status']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/evdemex/sdk/messaging/EvdemexCampaignState$Status;", "")]
		public static unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status ValueOf (string name)
		{
			const string __id = "valueOf.(Ljava/lang/String;)Lcom/evdemex/sdk/messaging/EvdemexCampaignState$Status;";
			// A Java enum's valueOf matches the exact constant name and throws for any other name.
			// That Java exception surfaces here as a managed exception.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexCampaignState.Status']/method[@name='values' and count(parameter)=0]"
		[global::Android.Runtime.Register ("values", "()[Lcom/evdemex/sdk/messaging/EvdemexCampaignState$Status;", "")]
		public static unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status[] Values ()
		{
			const string __id = "values.()[Lcom/evdemex/sdk/messaging/EvdemexCampaignState$Status;";
			try {
				// Java's values() returns a fresh array. GetArray copies its elements into a new
				// managed Status[] and frees the array reference under TransferLocalRef, so
				// changing the result has no effect on the Java side.
				return (global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod (__id, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status));
			} finally {
			}
		}

	}
	}
}
#pragma warning restore 1591
