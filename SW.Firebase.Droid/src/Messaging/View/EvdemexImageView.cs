/*
 * Lets managed code create an existing Java ImageView subclass from a Context, or wrap one handed
 * over from Java. Beyond construction and the shared peer plumbing, it adds no members of its own.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Messaging.View
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexImageView']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/view/EvdemexImageView", DoNotGenerateAcw=true)]
	public class EvdemexImageView : global::Android.Widget.ImageView {
		/// <summary>
		/// Allocates the Java view through its one-argument Context constructor. A null context is
		/// passed as Java null.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe EvdemexImageView (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The object is already bound when it was created from Java and is being activated, so
			// no second object is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps the context wrapper alive until the Java constructor has used its handle.
				GC.KeepAlive (context);
			}
		}

		protected EvdemexImageView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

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
		/// Peer table for this Java class. Every member above resolves through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/view/EvdemexImageView", typeof (EvdemexImageView));
	}
}
