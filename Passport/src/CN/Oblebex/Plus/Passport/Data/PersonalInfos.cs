/*
 * Wraps Java PersonalInfos objects for C#. Every member only tells the Android runtime which Java
 * class and managed type this wrapper stands for.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CN.Oblebex.Plus.Passport.Data {

	/// <summary>
	/// Holder's personal details of a passport read, as Result.PersonalInfo returns them.
	/// </summary>
	[global::Android.Runtime.Register ("cn/oblebex/plus/passport/data/PersonalInfos", DoNotGenerateAcw=true)]
	public partial class PersonalInfos : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("cn/oblebex/plus/passport/data/PersonalInfos", typeof (PersonalInfos));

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
		/// The runtime calls this to wrap a Java object handle it already holds, and transfer says
		/// whether the wrapper takes over that JNI reference. This part of the class creates no new
		/// Java object.
		/// </summary>
		protected PersonalInfos (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
