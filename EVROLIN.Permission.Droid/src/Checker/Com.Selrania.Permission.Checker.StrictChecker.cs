/*
 * Managed peer for a second Java checker class. It mirrors StandardChecker member for member,
 * bound to a different Java class name, so any difference between the two checkers' answers comes
 * from the Java side. Each hasPermission overload converts its permission names to a Java array or
 * list, invokes the Java method virtually with the context, and returns the boolean. The array
 * overload copies elements back to the caller's array after the call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Checker
{

	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.checker']/class[@name='StrictChecker']"
	[global::Android.Runtime.Register ("com/selrania/permission/checker/StrictChecker", DoNotGenerateAcw=true)]
	public sealed class StrictChecker : global::Java.Lang.Object, global::Com.Selrania.Permission.Checker.IPermissionChecker {
		/// <summary>
		/// Static member table for this Java class. Every member lookup below uses it, keyed by the
		/// exact JNI name and signature.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/checker/StrictChecker", typeof (StrictChecker));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java instance that already exists; transfer tells whether this peer now owns the
		/// reference.
		/// </summary>
		internal StrictChecker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.checker']/class[@name='StrictChecker']/constructor[@name='StrictChecker' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe StrictChecker () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle set during base construction means this peer is already bound, so nothing
			// more is created. Otherwise SetHandle binds the new object before
			// FinishCreateInstance completes it.
			if (base.Handle != IntPtr.Zero)
				return;
			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.checker']/class[@name='StrictChecker']/method[@name='hasPermission' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String...']]"
		[global::Android.Runtime.Register ("hasPermission", "(Landroid/content/Context;[Ljava/lang/String;)Z", "")]
		public unsafe bool HasPermission (global::Android.Content.Context? context, params string[]? permissions)
		{
			// NewArray turns the managed array into a Java String[]. After the call, the finally
			// block writes the Java elements back into permissions and frees the local reference,
			// both only when permissions is not null. A null context goes across as a null Java
			// reference.
			IntPtr native_permissions = JNIEnv.NewArray (permissions);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_permissions);
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("hasPermission.(Landroid/content/Context;[Ljava/lang/String;)Z", this, __args);
				return __rm;
			} finally {
				if (permissions != null) {
					JNIEnv.CopyArray (native_permissions, permissions);
					JNIEnv.DeleteLocalRef (native_permissions);
				}
				// Prevents collection of context and permissions while their handles are in use by
				// the call, on success or on an exception.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (permissions);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.checker']/class[@name='StrictChecker']/method[@name='hasPermission' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.util.List']]"
		[global::Android.Runtime.Register ("hasPermission", "(Landroid/content/Context;Ljava/util/List;)Z", "")]
		public unsafe bool HasPermission (global::Android.Content.Context? context, global::System.Collections.Generic.IList<string?>? permissions)
		{
			// Converts the managed list into a Java list local reference. The finally block
			// deletes it whether the call returns or throws.
			IntPtr native_permissions = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (permissions);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_permissions);
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("hasPermission.(Landroid/content/Context;Ljava/util/List;)Z", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_permissions);
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (permissions);
			}
		}

	}
}
