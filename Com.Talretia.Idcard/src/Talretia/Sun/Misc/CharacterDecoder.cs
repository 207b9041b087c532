/*
 * Wraps the abstract Java class talretia/sun/misc/CharacterDecoder and leaves its two size queries
 * abstract. Any managed subclass must therefore state how many bytes make up one atom and how many
 * make up one line. Java calls those methods through the handlers named in their Register
 * attributes.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Talretia.Sun.Misc {

	/// <summary>
	/// Decodes text of fixed-size atoms into bytes (the SDK's copy of sun.misc.CharacterDecoder); CharacterDecoderInvoker wraps Java instances.
	/// </summary>
	[global::Android.Runtime.Register ("talretia/sun/misc/CharacterDecoder", DoNotGenerateAcw=true)]
	public abstract partial class CharacterDecoder : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("talretia/sun/misc/CharacterDecoder", typeof (CharacterDecoder));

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

		protected CharacterDecoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Bound to bytesPerAtom with the JNI signature ()I, meaning no arguments and an int
		/// result.
		/// </summary>
		[Register ("bytesPerAtom", "()I", "GetBytesPerAtomHandler")]
		protected abstract int BytesPerAtom ();

		/// <summary>
		/// Has the same shape as BytesPerAtom and is bound to bytesPerLine.
		/// </summary>
		[Register ("bytesPerLine", "()I", "GetBytesPerLineHandler")]
		protected abstract int BytesPerLine ();
	}
}
