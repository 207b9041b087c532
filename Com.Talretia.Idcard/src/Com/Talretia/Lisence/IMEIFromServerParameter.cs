/*
 * Wraps a Java object holding three string fields (ServerDeviceid, server and sn) as .NET
 * properties. Each get or set goes straight to the Java field over JNI through the shared _members
 * descriptor, so the Java object is the only store. Setters create a temporary Java string and
 * delete it after assignment. The class has no methods of its own, so it serves only to carry
 * these values.
 */
using System;
using Android.Runtime;
using Java.Interop;
using System.Diagnostics.CodeAnalysis;

namespace Com.Talretia.Lisence 
{
	[global::Android.Runtime.Register ("com/talretia/lisence/IMEIFromServerParameter", DoNotGenerateAcw=true)]
	public partial class IMEIFromServerParameter : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talretia.lisence']/class[@name='IMEIFromServerParameter']/field[@name='ServerDeviceid']"
		[Register ("ServerDeviceid")]
		public string ServerDeviceid {
			// Reads the Java ServerDeviceid field on each access. GetString releases the local
			// reference it is given.
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("ServerDeviceid.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef) !;
			}
			set {
				// The temporary Java string is deleted in finally after SetValue, so repeated
				// assignments do not pile up local references.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("ServerDeviceid.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talretia.lisence']/class[@name='IMEIFromServerParameter']/field[@name='server']"
		[Register ("server")]
		public string Server {
			get {
				// Each read goes to the Java server field, with no managed copy kept between
				// reads.
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("server.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef) !;
			}
			set {
				// Same create, store, delete order as the other setters. The field keeps its own
				// reference after the local one is freed.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("server.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talretia.lisence']/class[@name='IMEIFromServerParameter']/field[@name='sn']"
		[Register ("sn")]
		public string Sn {
			get {
				// Reads the Java sn field through JNI.
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("sn.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef) !;
			}
			set {
				// The local reference is deleted in finally only after SetValue has stored it.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("sn.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// JNI class handle for IMEIFromServerParameter, from the shared descriptor.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Points the base object's lookups at this class's descriptor.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The Java class this wrapper stands for, as reported to the base object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type registered with _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java instance. transfer decides whether the wrapper owns
		/// javaReference.
		/// </summary>
		protected IMEIFromServerParameter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe IMEIFromServerParameter () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early if a Java peer is already attached, so a second Java object is never
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {

				// Creates the Java object for the runtime type and attaches its handle before the
				// Java no-argument constructor runs. All fields start with whatever that Java
				// constructor leaves in them.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Descriptor used by every field access above. Its JNI name must match the Java class path
		/// exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/lisence/IMEIFromServerParameter", typeof (IMEIFromServerParameter));
	}
}
