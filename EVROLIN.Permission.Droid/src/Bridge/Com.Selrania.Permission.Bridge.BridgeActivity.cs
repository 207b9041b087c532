/*
 * Managed peer for an existing Java activity class. It adds no behaviour of its own and only maps
 * the Java type, so the runtime can wrap Java instances of it or create new ones from managed
 * code. One static member table, keyed by the Java class name, supplies the class reference, the
 * member lookups and both threshold values.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Bridge
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeActivity']"
	[global::Android.Runtime.Register ("com/selrania/permission/bridge/BridgeActivity", DoNotGenerateAcw=true)]
	public sealed class BridgeActivity : global::Android.App.Activity {
		/// <summary>
		/// Caches JNI lookups for the Java class. The name string must match the class registered
		/// above, or every lookup through this table fails.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/bridge/BridgeActivity", typeof (BridgeActivity));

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
		/// Used when the runtime wraps an activity that already exists in Java; transfer says
		/// whether this peer takes over ownership of the reference.
		/// </summary>
		internal BridgeActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeActivity']/constructor[@name='BridgeActivity' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BridgeActivity () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means this peer is already bound to a Java object, so no second
			// object is made. Otherwise StartCreateInstance returns a local reference and
			// SetHandle takes it over. SetHandle runs before FinishCreateInstance so that this
			// peer is already bound while the Java constructor completes.
			if (base.Handle != IntPtr.Zero)
				return;
			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

	}
}
