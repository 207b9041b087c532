/*
 * Wraps the Java class com/selrania/permission/checker/DoubleChecker so managed code can create it
 * and call its two hasPermission overloads through JNI. Every JNI lookup goes through the shared
 * static _members table, which is keyed by the Java class name. Each HasPermission call turns its
 * managed arguments into JNI handles and invokes the Java method by name and signature. It then
 * releases those handles, or copies them back, in a finally block, so cleanup still runs if the
 * Java call throws.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Checker {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.checker']/class[@name='DoubleChecker']"
	[global::Android.Runtime.Register ("com/selrania/permission/checker/DoubleChecker", DoNotGenerateAcw=true)]
	public sealed partial class DoubleChecker : global::Java.Lang.Object, global::Com.Selrania.Permission.Checker.IPermissionChecker {
		/// <summary>
		/// JNI handle of the Java DoubleChecker class, resolved through _members and reachable from
		/// elsewhere in the assembly.
		/// </summary>
		internal static global::System.IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal DoubleChecker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.checker']/class[@name='DoubleChecker']/constructor[@name='DoubleChecker' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe DoubleChecker () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means this peer is already bound to a Java object, and returning
			// stops a second Java instance from being made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Creates the Java object through the no-argument constructor that the ()V
				// signature selects. SetHandle adopts the returned local reference before
				// FinishCreateInstance completes construction, and that order must be kept.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.checker']/class[@name='DoubleChecker']/method[@name='hasPermission' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String...']]"
		[global::Android.Runtime.Register ("hasPermission", "(Landroid/content/Context;[Ljava/lang/String;)Z", "")]
		public unsafe bool HasPermission (global::Android.Content.Context? context, params string?[] permissions)
		{
			// Copies the managed strings into a new Java String[] whose local reference is freed
			// in the finally block.
			IntPtr native_permissions = JNIEnv.NewArray (permissions);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null context is sent as a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_permissions);
				// The key is the Java method name and its descriptor joined by a dot, and it must
				// match the Java signature exactly.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("hasPermission.(Landroid/content/Context;[Ljava/lang/String;)Z", this, __args);
			} finally {
				// With a non-null array, the Java array's elements are copied back into
				// permissions, so changes the Java method made appear to the caller, and then the
				// local reference is deleted.
				if (permissions != null) {
					JNIEnv.CopyArray (native_permissions, permissions);
					JNIEnv.DeleteLocalRef (native_permissions);
				}
				// Keeps both managed objects reachable until the JNI call returns, so their Java
				// handles stay valid for the whole call.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (permissions);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.checker']/class[@name='DoubleChecker']/method[@name='hasPermission' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.util.List'] and parameter[2]/generic-arguments/type[@name='java.lang.String']]"
		[global::Android.Runtime.Register ("hasPermission", "(Landroid/content/Context;Ljava/util/List;)Z", "")]
		public unsafe bool HasPermission (global::Android.Content.Context? context, global::System.Collections.Generic.IList<string?>? permissions)
		{
			// Converts the list into a local java.util.List reference, which the finally block
			// always deletes. Unlike the array overload, nothing is copied back.
			IntPtr native_permissions = JavaList<string>.ToLocalJniHandle (permissions);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_permissions);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("hasPermission.(Landroid/content/Context;Ljava/util/List;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_permissions);
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (permissions);
			}
		}

		/// <summary>
		/// Per-class JNI member table for DoubleChecker; the class handle and both method
		/// invocations above go through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/checker/DoubleChecker", typeof (DoubleChecker));
	}
}
