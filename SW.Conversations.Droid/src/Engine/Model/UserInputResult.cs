/*
 * Wraps existing Java UserInputResult objects so C# code can pass them back into Java. The members
 * only link the type to its Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Conversations.Engine.Model {

	/// <summary>
	/// What the user entered in a conversation control; IConversationInput.SetUserInput takes it.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/conversations/engine/model/UserInputResult", DoNotGenerateAcw=true)]
	public partial class UserInputResult : global::Java.Lang.Object {
		/// <summary>
		/// Keyed by the same JNI class name as the Register attribute. A mismatch would make the
		/// handles below refer to another Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/conversations/engine/model/UserInputResult", typeof (UserInputResult));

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
		/// Wraps a Java handle that already exists, with transfer saying whether this wrapper takes
		/// over the JNI reference. No constructor in this part creates a new Java object.
		/// </summary>
		protected UserInputResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
