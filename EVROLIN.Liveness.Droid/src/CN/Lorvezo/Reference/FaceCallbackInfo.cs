/*
 * Wraps Java com/lorvezo/ref/FaceCallbackInfo objects as opaque managed types, with no fields or
 * methods bound. The JNI package com/lorvezo/ref differs from the managed namespace
 * CN.Lorvezo.Reference. Lookups use the JNI string, so that string, not the namespace, must match
 * the Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CN.Lorvezo.Reference {

	/// <summary>
	/// Face data handed to IFaceInfoCallback.Callback during liveness detection.
	/// </summary>
	[global::Android.Runtime.Register ("com/lorvezo/ref/FaceCallbackInfo", DoNotGenerateAcw=true)]
	public partial class FaceCallbackInfo : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvezo/ref/FaceCallbackInfo", typeof (FaceCallbackInfo));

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

		protected FaceCallbackInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
