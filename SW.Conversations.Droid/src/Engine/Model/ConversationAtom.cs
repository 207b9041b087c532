/*
 * Wraps existing Java ConversationAtom objects for C#. The members only map this managed type onto
 * its Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Conversations.Engine.Model {

	/// <summary>
	/// One step of a conversation; IConversationInputChangedListener.OnContentChanged names the atom whose input changed.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/conversations/engine/model/ConversationAtom", DoNotGenerateAcw=true)]
	public partial class ConversationAtom : global::Java.Lang.Object {
		/// <summary>
		/// Both the class_ref handle and the JniPeerMembers property below come from this one
		/// field, so the Java class name appears only here and in the Register attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/conversations/engine/model/ConversationAtom", typeof (ConversationAtom));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			// ThresholdClass and ThresholdType name this binding's own Java class and managed
			// type, which lets the base type tell this type apart from a managed subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected ConversationAtom (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
