/*
 * Binds a Java class that has a no-argument constructor and one static method, which turns a
 * context and two integer IDs into a name string. Class-level members come from one shared
 * peer-member table, and the static call is resolved by its "name.signature" key.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Talretia.Idcard.Camera
{
	[Register ("talretia/idcard/camera/IdCardType", DoNotGenerateAcw=true)]
	public class IdCardType : Java.Lang.Object {

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override Java.Interop.JniPeerMembers JniPeerMembers {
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

		/// <summary>
		/// Wraps an existing Java reference without creating a new Java object. The transfer
		/// argument decides whether this wrapper takes ownership of the reference.
		/// </summary>
		protected IdCardType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public unsafe IdCardType () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the object was already bound during base construction, so a
			// second Java object must not be created.
			if (Handle != IntPtr.Zero)
				return;

			// StartCreateInstance gets the new Java object, SetHandle takes ownership of its local
			// reference, and FinishCreateInstance completes the constructor call. The three steps
			// must run in this order.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[Register ("getIdName", "(Landroid/content/Context;II)Ljava/lang/String;", "")]
		public static unsafe string GetIdName (Android.Content.Context context, int nMainIDX, int nSubID)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null context is sent to Java as a null reference rather than throwing on the
				// managed side.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (nMainIDX);
				__args [2] = new JniArgumentValue (nSubID);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getIdName.(Landroid/content/Context;II)Ljava/lang/String;", __args);
				// The result arrives as a local reference that GetString frees after copying.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the context's managed peer alive until the Java call returns, because only
				// its raw handle was passed.
				global::System.GC.KeepAlive (context);
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("talretia/idcard/camera/IdCardType", typeof (IdCardType));
	}
}
