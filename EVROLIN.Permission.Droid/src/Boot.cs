using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission {

	/// <summary>
	/// Entry point of a permission request on a Source; holds the install request factory contract.
	/// </summary>
	[global::Android.Runtime.Register ("com/selrania/permission/Boot", DoNotGenerateAcw=true)]
	public partial class Boot : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/Boot", typeof (Boot));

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

		protected Boot (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Makes the install request for the running Android version (NRequestFactory, ORequestFactory).
		/// </summary>
		[Register ("com/selrania/permission/Boot$InstallRequestFactory", "", "")]
		public partial interface IInstallRequestFactory : IJavaObject, IJavaPeerable {

			[Register ("create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/install/InstallRequest;", "")]
			global::Com.Selrania.Permission.Install.IInstallRequest? Create (global::Com.Selrania.Permission.Source.Source? source);
		}
	}
}
