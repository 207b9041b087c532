/*
 * Wraps existing Java EvdemexAssetsQueueItem objects so C# can hold them. The members only map
 * this type to its Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {

	/// <summary>
	/// An asset of a campaign waiting to be downloaded (the assets queue handed to campaigns).
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexAssetsQueueItem", DoNotGenerateAcw=true)]
	public partial class EvdemexAssetsQueueItem : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexAssetsQueueItem", typeof (EvdemexAssetsQueueItem));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this binding's own Java class handle. Together with ThresholdType, it lets the
		/// base type see whether an instance is this exact type or a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java handle, and transfer says who owns that reference afterwards. No
		/// Java object is created here.
		/// </summary>
		protected EvdemexAssetsQueueItem (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
