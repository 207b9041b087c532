/*
 * Wraps existing Java EvdemexMessageFormat objects for C#. Its members only tell the Android
 * runtime which Java class this type stands for.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Messaging {

	/// <summary>
	/// One layout of an in-app message for a screen orientation (EvdemexMessage.Formats, EvdemexMessage.GetFormat).
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/EvdemexMessageFormat", DoNotGenerateAcw=true)]
	public partial class EvdemexMessageFormat : global::Java.Lang.Object {
		/// <summary>
		/// Pairs the JNI class name with this managed type. The class handle and JniPeerMembers
		/// value below come from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/EvdemexMessageFormat", typeof (EvdemexMessageFormat));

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
		/// Wraps a Java handle that already exists. Transfer says whether this wrapper now owns the
		/// JNI reference, and no new Java object is created.
		/// </summary>
		protected EvdemexMessageFormat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
