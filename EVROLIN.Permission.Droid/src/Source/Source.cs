using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Source {

	/// <summary>
	/// Where a request starts from (an activity, a fragment or a context); every request and factory is built on one.
	/// </summary>
	[global::Android.Runtime.Register ("com/selrania/permission/source/Source", DoNotGenerateAcw=true)]
	public abstract partial class Source : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/source/Source", typeof (Source));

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

		protected Source (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
