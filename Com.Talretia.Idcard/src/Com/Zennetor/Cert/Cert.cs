/*
 * Exposes the Java class com/zennetor/cert/Cert to .NET. Each property reads or writes one Java
 * String instance field, looked up by its JNI name and signature. The constructor and Main pass
 * their calls to the Java constructor and to the Java static main. Every access goes through the
 * shared _members table, which resolves the Java class and caches field and method IDs. No values
 * are cached on the managed side: the Java object holds the only copy, and strings cross the
 * boundary as local references that are released once each call finishes.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zennetor.Cert {
	/// <summary>
	/// DoNotGenerateAcw means no Java wrapper class is produced for this type, so it maps onto the
	/// existing Java class named here, which must be present in the app.
	/// </summary>
	[global::Android.Runtime.Register ("com/zennetor/cert/Cert", DoNotGenerateAcw=true)]
	public class Cert : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.zennetor.cert']/class[@name='Cert']/field[@name='days']"
		[Register ("days")]
		public string Days {
			get {
				// GetObjectValue returns a local reference to the Java string, and
				// TransferLocalRef lets GetString release that reference after converting it, so
				// repeated reads don't pile up local references. A null Java field yields null.
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("days.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// NewString makes a fresh Java string as a local reference. A null value gives a
				// zero handle, which stores null in the field.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					// The text after the dot is the JNI type signature, and it must match the Java
					// field's declaration exactly or the lookup fails at run time.
					_members.InstanceFields.SetValue ("days.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					// The Java field keeps its own reference to the string, so the local reference
					// is freed here, even when SetValue throws.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zennetor.cert']/class[@name='Cert']/field[@name='myCSR']"
		[Register ("myCSR")]
		public string MyCSR {
			get {
				// Every read crosses JNI and builds a new .NET string, so a caller that reads the
				// same value repeatedly should keep it in a local variable.
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("myCSR.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("myCSR.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zennetor.cert']/class[@name='Cert']/field[@name='myP12']"
		[Register ("myP12")]
		public string MyP12 {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("myP12.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("myP12.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zennetor.cert']/class[@name='Cert']/field[@name='myPrivKey']"
		[Register ("myPrivKey")]
		public string MyPrivKey {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("myPrivKey.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("myPrivKey.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zennetor.cert']/class[@name='Cert']/field[@name='myPrivKeyPWD']"
		[Register ("myPrivKeyPWD")]
		public string MyPrivKeyPWD {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("myPrivKeyPWD.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("myPrivKeyPWD.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zennetor.cert']/class[@name='Cert']/field[@name='myPubKey']"
		[Register ("myPubKey")]
		public string MyPubKey {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("myPubKey.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("myPubKey.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zennetor.cert']/class[@name='Cert']/field[@name='myX509']"
		[Register ("myX509")]
		public string MyX509 {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("myX509.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("myX509.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zennetor.cert']/class[@name='Cert']/field[@name='rootCert']"
		[Register ("rootCert")]
		public string RootCert {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("rootCert.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("rootCert.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zennetor.cert']/class[@name='Cert']/field[@name='rootPrivKey']"
		[Register ("rootPrivKey")]
		public string RootPrivKey {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("rootPrivKey.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("rootPrivKey.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zennetor.cert']/class[@name='Cert']/field[@name='rootPrivKeyPWD']"
		[Register ("rootPrivKeyPWD")]
		public string RootPrivKeyPWD {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("rootPrivKeyPWD.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("rootPrivKeyPWD.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zennetor.cert']/class[@name='Cert']/field[@name='username']"
		[Register ("username")]
		public string Username {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("username.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("username.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Handle of the Java class that _members resolved, for other code in this assembly that
		/// needs to name this class in JNI calls.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never), global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never), global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// ThresholdClass and ThresholdType tell the runtime which Java class and .NET type
			// this binding stops at. The runtime uses them to tell a direct instance from a
			// managed subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never), global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java Cert that already exists instead of creating one. transfer decides whether
		/// this wrapper takes over the given reference or makes its own.
		/// </summary>
		protected Cert (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Static and shared by every instance, this binds the JNI class name to this type, and all
		/// field and method access in this class goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zennetor/cert/Cert", typeof (Cert));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zennetor.cert']/class[@name='Cert']/constructor[@name='Cert' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe Cert (string username) : base (global::System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle here means the Java object already exists, as when the runtime
			// builds this peer for an object constructed on the Java side, so no second Java
			// instance may be created.
			if (Handle != global::System.IntPtr.Zero)
				return;

			var native_username = JNIEnv.NewString (username);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_username);
				// StartCreateInstance allocates the Java object. It takes the runtime type so that
				// a managed subclass gets its own Java class rather than plain Cert.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", this.GetType (), __args);
				// The handle is bound before FinishCreateInstance so that Java code running during
				// construction, including calls to overridden methods, can find this managed peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the single String argument that matches the
				// signature.
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_username);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zennetor.cert']/class[@name='Cert']/method[@name='main' and count(parameter)=1 and parameter[1][@type='java.lang.String[]']]"
		[Register ("main", "([Ljava/lang/String;)V", "")]
		public unsafe static void Main (string[] args)
		{
			// NewArray copies the managed array into a new Java String[] held as a local
			// reference.
			var native_args = JNIEnv.NewArray (args);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_args);
				// main is static, so the call goes straight to the Java class with no instance or
				// handle.
				_members.StaticMethods.InvokeVoidMethod ("main.([Ljava/lang/String;)V", __args);
			} finally {
				if (args != null) {
					// Element changes made by the Java method are copied back into the caller's
					// array before the Java array's local reference is freed. A null args skips
					// both steps.
					JNIEnv.CopyArray (native_args, args);
					JNIEnv.DeleteLocalRef (native_args);
				}
				// Keeps the managed array reachable until the Java call and the copy-back have
				// finished.
				global::System.GC.KeepAlive (args);
			}
		}

	}
}
