/*
 * Wraps existing Java EvdemexBaseConversation objects. The members only bind this abstract managed
 * type to its Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Conversations {

	/// <summary>
	/// Base of a conversation campaign's content; EvdemexConversation extends it.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/conversations/EvdemexBaseConversation", DoNotGenerateAcw=true)]
	public abstract partial class EvdemexBaseConversation : global::Java.Lang.Object {
		/// <summary>
		/// Provides the Java class handle for class_ref and ThresholdClass, and the managed type
		/// for ThresholdType, from one JNI class name.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/conversations/EvdemexBaseConversation", typeof (EvdemexBaseConversation));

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
		/// Because the class is abstract, only a derived class's constructor can call this one. It
		/// hands over the Java handle and its ownership.
		/// </summary>
		protected EvdemexBaseConversation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
