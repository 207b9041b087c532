/*
 * Wraps instances of the Java class com/talretia/lisence/ZennetorLSCXMLInformation that Java hands
 * to managed code, and adds no members of its own. Every handle property reads the static _members
 * table, which pairs the JNI class name with this managed type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Lisence {

	/// <summary>
	/// Licence file information passed to ProcedureAuthOperate.ModifyIMEIOpera.
	/// </summary>
	[global::Android.Runtime.Register ("com/talretia/lisence/ZennetorLSCXMLInformation", DoNotGenerateAcw=true)]
	public partial class ZennetorLSCXMLInformation : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/lisence/ZennetorLSCXMLInformation", typeof (ZennetorLSCXMLInformation));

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
		/// Used when an existing Java object is wrapped; transfer decides whether the wrapper takes
		/// over the incoming reference.
		/// </summary>
		protected ZennetorLSCXMLInformation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
