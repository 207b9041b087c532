/*
 * Managed peer for a Java checker class. Both hasPermission overloads marshal a context and a set
 * of permission names to the Java object and return its boolean answer, so any checking logic
 * lives in Java, not here. The array overload copies the Java array's elements back into the
 * caller's array afterwards. The list overload converts the list to a Java list and frees it when
 * done. Each call keeps its managed arguments alive until the JNI call returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Checker
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.checker']/class[@name='StandardChecker']"
	[global::Android.Runtime.Register ("com/selrania/permission/checker/StandardChecker", DoNotGenerateAcw=true)]
	public sealed class StandardChecker : global::Java.Lang.Object, global::Com.Selrania.Permission.Checker.IPermissionChecker {
		/// <summary>
		/// Member table keyed by the Java class name. The "name.signature" strings below are its
		/// lookup keys and must match the Java methods exactly.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/checker/StandardChecker", typeof (StandardChecker));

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
		/// Used when wrapping a checker that already exists in Java; transfer decides who owns the
		/// reference.
		/// </summary>
		internal StandardChecker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.checker']/class[@name='StandardChecker']/constructor[@name='StandardChecker' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe StandardChecker () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the peer is already bound. Otherwise it creates the Java object,
			// binds this peer with SetHandle, and only then finishes the Java constructor.
			if (base.Handle != IntPtr.Zero)
				return;
			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.checker']/class[@name='StandardChecker']/method[@name='hasPermission' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String...']]"
		[global::Android.Runtime.Register ("hasPermission", "(Landroid/content/Context;[Ljava/lang/String;)Z", "")]
		public unsafe bool HasPermission (global::Android.Content.Context? context, params string[]? permissions)
		{
			// With params, callers can write HasPermission(ctx, a, b) and get a two-element array.
			// NewArray makes the Java String[] for the call. The finally block copies its elements
			// back into permissions and frees it, skipping both when permissions is null. A null
			// context is sent as a null Java reference.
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
				// KeepAlive holds both managed objects until this point so their Java handles stay
				// valid for the whole call, even if it throws.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (permissions);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.checker']/class[@name='StandardChecker']/method[@name='hasPermission' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.util.List']]"
		[global::Android.Runtime.Register ("hasPermission", "(Landroid/content/Context;Ljava/util/List;)Z", "")]
		public unsafe bool HasPermission (global::Android.Content.Context? context, global::System.Collections.Generic.IList<string?>? permissions)
		{
			// The Java list's local reference is deleted in finally on every path, including when
			// the call throws.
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
