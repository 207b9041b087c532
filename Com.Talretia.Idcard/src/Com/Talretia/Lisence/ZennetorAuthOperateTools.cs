/*
 * Gives C# code a public constructor for a Java class and access to four of its static methods.
 * Each static wrapper turns its arguments into Java local references, calls the Java method
 * through StaticMethods on the shared _members table, and releases the references in a finally
 * block, so they are freed even if the Java call throws. None of the four methods names a handler
 * in its Register attribute, so a managed subclass cannot override them. AccordTypeDateNumber is
 * the only one that copies data back: after the call, any element changes the Java method made to
 * its three arrays are written into the caller's managed arrays.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Lisence {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ZennetorAuthOperateTools']"
	[global::Android.Runtime.Register ("com/talretia/lisence/ZennetorAuthOperateTools", DoNotGenerateAcw=true)]
	public partial class ZennetorAuthOperateTools : global::Java.Lang.Object {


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

		protected ZennetorAuthOperateTools (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Created once for the type; the constructor and all four static methods look up their
		/// Java members through this table.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/talretia/lisence/ZennetorAuthOperateTools", typeof (ZennetorAuthOperateTools));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ZennetorAuthOperateTools']/constructor[@name='ZennetorAuthOperateTools' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ZennetorAuthOperateTools ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already bound to this instance, so a second
			// one must not be created.
			if (Handle != IntPtr.Zero)
				return;

			var __ret = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle must be set before FinishCreateInstance runs the Java constructor on
			// this; TransferLocalRef lets the wrapper own the reference.
			SetHandle (__ret.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ZennetorAuthOperateTools']/method[@name='DateDifference' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("DateDifference", "(Ljava/lang/String;)I", "")]
		public unsafe static int DateDifference (string? appointDate)
		{
			// A null argument gives a zero handle, so Java receives null; the int the Java method
			// returns is passed on unchanged.
			IntPtr native_appointDate = global::Android.Runtime.JNIEnv.NewString (appointDate);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_appointDate);
				var __rm = _members.StaticMethods.InvokeInt32Method ("DateDifference.(Ljava/lang/String;)I", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_appointDate);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ZennetorAuthOperateTools']/method[@name='accordTypeDateNumber' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String[]'] and parameter[3][@type='java.lang.String[]'] and parameter[4][@type='java.lang.String[]']]"
		[Register ("accordTypeDateNumber", "(Ljava/lang/String;[Ljava/lang/String;[Ljava/lang/String;[Ljava/lang/String;)I", "")]
		public unsafe static int AccordTypeDateNumber (string? projectTypeString, string?[]? typesStrings, string?[]? duedateStrings, string?[]? sumStrings)
		{
			IntPtr native_projectTypeString = global::Android.Runtime.JNIEnv.NewString (projectTypeString);
			// NewArray copies each managed array into a new Java String[]; a null array gives a
			// zero handle, which Java receives as null.
			IntPtr native_typesStrings = global::Android.Runtime.JNIEnv.NewArray (typesStrings);
			IntPtr native_duedateStrings = global::Android.Runtime.JNIEnv.NewArray (duedateStrings);
			IntPtr native_sumStrings = global::Android.Runtime.JNIEnv.NewArray (sumStrings);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_projectTypeString);
				__args [1] = new JniArgumentValue (native_typesStrings);
				__args [2] = new JniArgumentValue (native_duedateStrings);
				__args [3] = new JniArgumentValue (native_sumStrings);
				// The four arguments are passed in signature order: the single string first, then
				// the three arrays.
				var __rm = _members.StaticMethods.InvokeInt32Method ("accordTypeDateNumber.(Ljava/lang/String;[Ljava/lang/String;[Ljava/lang/String;[Ljava/lang/String;)I", __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_projectTypeString);
				if (typesStrings != null) {
					// CopyArray writes the Java array's current elements back into the managed
					// array, so in-place changes by the Java method reach the caller. Arrays
					// passed as null were never converted and are skipped, which also means no
					// reference is deleted for them.
					JNIEnv.CopyArray (native_typesStrings, typesStrings);
					JNIEnv.DeleteLocalRef (native_typesStrings);
				}
				if (duedateStrings != null) {
					JNIEnv.CopyArray (native_duedateStrings, duedateStrings);
					JNIEnv.DeleteLocalRef (native_duedateStrings);
				}
				if (sumStrings != null) {
					JNIEnv.CopyArray (native_sumStrings, sumStrings);
					JNIEnv.DeleteLocalRef (native_sumStrings);
				}
				// Keeps the three managed arrays reachable until the copy-back has finished.
				GC.KeepAlive (typesStrings);
				GC.KeepAlive (duedateStrings);
				GC.KeepAlive (sumStrings);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ZennetorAuthOperateTools']/method[@name='decodeBase64StringWithSecretKey' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("decodeBase64StringWithSecretKey", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "")]
		public unsafe static string? DecodeBase64StringWithSecretKey (string? keyString, string? @string)
		{
			// The key string comes first, then the text. Both parameters are strings, so swapping
			// the arguments at a call site would compile without error.
			IntPtr native_keyString = global::Android.Runtime.JNIEnv.NewString (keyString);
			IntPtr native_string = global::Android.Runtime.JNIEnv.NewString (@string);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_keyString);
				__args [1] = new JniArgumentValue (native_string);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("decodeBase64StringWithSecretKey.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", __args);
				// The result's local reference is released by GetString after the text is copied;
				// a Java null result gives null.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_keyString);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_string);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ZennetorAuthOperateTools']/method[@name='decodeStringWithNoKey' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("decodeStringWithNoKey", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public unsafe static string? DecodeStringWithNoKey (string? @string)
		{
			// A null argument gives a zero handle, so Java receives null.
			IntPtr native_string = global::Android.Runtime.JNIEnv.NewString (@string);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_string);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("decodeStringWithNoKey.(Ljava/lang/String;)Ljava/lang/String;", __args);
				// GetString takes over the returned local reference and releases it; a Java null
				// result gives null.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_string);
			}
		}

	}
}
