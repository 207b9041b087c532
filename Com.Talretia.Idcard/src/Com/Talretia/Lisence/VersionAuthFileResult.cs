/*
 * Exposes five public fields of a Java object as C# properties: three string arrays and two
 * strings. Each getter reads the Java field again on every access through the shared _members
 * table. Each setter builds a new Java value from the managed one, stores it in the field and
 * deletes its own local reference. Nothing beyond the object handle is kept on the managed side,
 * so Java code that changes a field and C# code that reads it see the same value.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Lisence {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.talretia.lisence']/class[@name='VersionAuthFileResult']"
	[global::Android.Runtime.Register ("com/talretia/lisence/VersionAuthFileResult", DoNotGenerateAcw=true)]
	public partial class VersionAuthFileResult : global::Java.Lang.Object {

		/// <summary>
		/// Getter and setter use the same identifier, made of the Java field name, a dot and the
		/// JNI type of String[]. The name must match the Java field exactly, including its case.
		/// </summary>
		[global::Android.Runtime.Register ("IDTypes")]
		public global::System.Collections.Generic.IList<string?>? IDTypes {
			get {
				const string __id = "IDTypes.[Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// FromJniHandle takes over the local reference from the field read; a field
				// holding null gives null.
				return global::Android.Runtime.JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "IDTypes.[Ljava/lang/String;";
				// ToLocalJniHandle builds a Java String[] from the list. After SetValue the Java
				// field holds its own reference to that array, so the local reference can be
				// deleted in finally.
				IntPtr native_value = global::Android.Runtime.JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.Register ("androidPlatform")]
		public string? AndroidPlatform {
			get {
				const string __id = "androidPlatform.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Every read goes back to the Java field, so a string read earlier does not follow
				// later changes made by Java code.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "androidPlatform.Ljava/lang/String;";
				// A null value gives a zero handle, which stores Java null in the field.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.Register ("devcode")]
		public string? Devcode {
			get {
				const string __id = "devcode.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "devcode.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.Register ("productTypes")]
		public global::System.Collections.Generic.IList<string?>? ProductTypes {
			get {
				const string __id = "productTypes.[Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Returns the Java array held by the field; reading the property again repeats the
				// JNI field access.
				return global::Android.Runtime.JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "productTypes.[Ljava/lang/String;";
				// Same pattern as the IDTypes setter: a new Java array is built, stored in the
				// field and its local reference released.
				IntPtr native_value = global::Android.Runtime.JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.Register ("productVersions")]
		public global::System.Collections.Generic.IList<string?>? ProductVersions {
			get {
				const string __id = "productVersions.[Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "productVersions.[Ljava/lang/String;";
				IntPtr native_value = global::Android.Runtime.JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Raw JNI handle of the Java class, taken from _members; new hides the base type's static
		/// member of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object; transfer decides who owns the
		/// passed reference.
		/// </summary>
		protected VersionAuthFileResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Created once for the type; the five properties and the constructor all reach the Java
		/// side through this table.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/talretia/lisence/VersionAuthFileResult", typeof (VersionAuthFileResult));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.talretia.lisence']/class[@name='VersionAuthFileResult']/constructor[@name='VersionAuthFileResult' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe VersionAuthFileResult ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already bound to this instance, so a second
			// one must not be created.
			if (Handle != IntPtr.Zero)
				return;

			var __ret = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle has to be set before FinishCreateInstance runs the Java "()V" constructor
			// on this.
			SetHandle (__ret.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

	}
}
