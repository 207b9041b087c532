/*
 * Binds an abstract Java class with a single void run method. A managed subclass supplies Run, and
 * the rest of the members only tie this type to its Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Runnable {

	/// <summary>
	/// A Runnable that the SDK posts to the UI thread; its subclasses deliver listener results there.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/runnable/UIThreadEvdemexRunnable", DoNotGenerateAcw=true)]
	public abstract partial class UIThreadEvdemexRunnable : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/runnable/UIThreadEvdemexRunnable", typeof (UIThreadEvdemexRunnable));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected UIThreadEvdemexRunnable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// The JNI descriptor ()V takes no argument and returns nothing. The connector
		/// GetRunHandler carries no type name, so it refers to this declaring class, and it is what
		/// lets a Java call to run reach a managed subclass's override.
		/// </summary>
		[Register ("run", "()V", "GetRunHandler")]
		public abstract void Run ();
	}
}
