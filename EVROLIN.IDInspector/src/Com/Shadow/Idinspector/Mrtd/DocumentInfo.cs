/*
 * Wraps Java com/shadow/idinspector/mrtd/DocumentInfo objects as opaque managed types, with no
 * fields or methods bound. It implements Java.IO.ISerializable, a marker interface with no
 * members, so the wrapper can be used wherever the Java serialisation type is expected.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Shadow.Idinspector.Mrtd {

	/// <summary>
	/// Document details read from the chip (DG1/DG11/DG12); CN.Oblebex.Plus.Passport.Data.DocumentInfos is built from it.
	/// </summary>
	[global::Android.Runtime.Register ("com/shadow/idinspector/mrtd/DocumentInfo", DoNotGenerateAcw=true)]
	public partial class DocumentInfo : global::Java.Lang.Object, global::Java.IO.ISerializable {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/shadow/idinspector/mrtd/DocumentInfo", typeof (DocumentInfo));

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

		/// <summary>
		/// The runtime calls this to wrap an existing Java instance; transfer says who owns the
		/// reference.
		/// </summary>
		protected DocumentInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
