/*
 * Binds a Java parameter object with four public fields (orientation, preview height, preview
 * width and scale) and a nested builder for it. The field properties read and write the Java
 * fields directly through JNI on every access, so no copy is held on the managed side. Build is a
 * fluent builder: each setter calls its Java method and wraps the returned builder, and Create
 * returns a new parameter object. Every builder method also has a static n_ callback and a cached
 * delegate, so Java can reach a managed override; each callback maps the Java `this` to its
 * managed peer and passes a local JNI handle back.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Talretia.Idcard.Camera
{
	[Register ("talretia/idcard/camera/OcrIdCardRecogParams", DoNotGenerateAcw=true)]
	public class OcrIdCardRecogParams : Java.Lang.Object
	{
		/// <summary>
		/// Each get or set is a JNI field access keyed by "name.typecode". Here "I" means a Java
		/// int.
		/// </summary>
		[Register ("Orientation")]
		public int Orientation {
			get { return _members.InstanceFields.GetInt32Value ("Orientation.I", this); }
			set { _members.InstanceFields.SetValue ("Orientation.I", this, value); }
		}

		[Register ("preHeight")]
		public int PreHeight {
			get { return _members.InstanceFields.GetInt32Value ("preHeight.I", this); }
			set { _members.InstanceFields.SetValue ("preHeight.I", this, value); }
		}

		[Register ("preWidth")]
		public int PreWidth {
			get { return _members.InstanceFields.GetInt32Value ("preWidth.I", this); }
			set { _members.InstanceFields.SetValue ("preWidth.I", this, value); }
		}

		/// <summary>
		/// "F" marks a Java float, so the value maps to a C# float with no conversion.
		/// </summary>
		[Register ("scale")]
		public float Scale {
			get { return _members.InstanceFields.GetSingleValue ("scale.F", this); }
			set { _members.InstanceFields.SetValue ("scale.F", this, value); }
		}

		/// <summary>
		/// Class reference from the shared peer members, exposed internally for other bindings in
		/// this assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference without creating a new Java object.
		/// </summary>
		protected OcrIdCardRecogParams (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public unsafe OcrIdCardRecogParams () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when base construction already bound a Java object to this instance.
			if (Handle != IntPtr.Zero)
				return;

			// StartCreateInstance, SetHandle and FinishCreateInstance must run in this order, so
			// this instance owns the new Java object's reference before its constructor finishes.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Peer-member table shared by the field accessors, the constructor and the class-level
		/// overrides.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("talretia/idcard/camera/OcrIdCardRecogParams", typeof (OcrIdCardRecogParams));

		/// <summary>
		/// Nested builder. Each setter returns a Build, so calls can be chained, and Create turns
		/// the builder into an OcrIdCardRecogParams.
		/// </summary>
		[Register ("talretia/idcard/camera/OcrIdCardRecogParams$Build", DoNotGenerateAcw=true)]
		public class Build : Java.Lang.Object
		{
			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java builder reference, for example one that a setter returns.
			/// </summary>
			protected Build (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			[Register (".ctor", "()V", "")]
			public unsafe Build () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early if a Java builder is already bound, so none is created twice.
				if (Handle != IntPtr.Zero)
					return;

				// Same three-step creation as the outer class's constructor, with the same
				// required order.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			}

			/// <summary>
			/// Create-once delegate that Java uses to call Create on a managed subclass.
			/// </summary>
			static Delegate cb_create;
			static Delegate GetCreateHandler ()
			{
				if (cb_create == null)
					cb_create = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Create);
				return cb_create;
			}

			static IntPtr n_Create (IntPtr jnienv, IntPtr native__this)
			{
				OcrIdCardRecogParams.Build __this = Java.Lang.Object.GetObject<OcrIdCardRecogParams.Build> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// ToLocalJniHandle turns the managed result into a local reference that Java
				// receives as the return value.
				return JNIEnv.ToLocalJniHandle (__this.Create ());
			}

			[Register ("create", "()Lkernal/idcard/camera/OcrIdCardRecogParams;", "GetCreateHandler")]
			public virtual unsafe OcrIdCardRecogParams Create ()
			{
				// A virtual invoke, so a Java subclass override of create runs.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("create.()Lkernal/idcard/camera/OcrIdCardRecogParams;", this, null);
				// TransferLocalRef hands the returned local reference to the wrapper, which then
				// owns it.
				return Java.Lang.Object.GetObject<OcrIdCardRecogParams> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Create-once delegate for the orientation setter's callback.
			/// </summary>
			static Delegate cb_setPicOrientation_I;
			static Delegate GetSetPicOrientation_IHandler ()
			{
				if (cb_setPicOrientation_I == null)
					cb_setPicOrientation_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetPicOrientation_I);
				return cb_setPicOrientation_I;
			}

			static IntPtr n_SetPicOrientation_I (IntPtr jnienv, IntPtr native__this, int Orientation)
			{
				OcrIdCardRecogParams.Build __this = Java.Lang.Object.GetObject<OcrIdCardRecogParams.Build> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Calls the managed setter, which may be an override, and returns its builder to
				// Java as a local handle.
				return JNIEnv.ToLocalJniHandle (__this.SetPicOrientation (Orientation));
			}

			[Register ("setPicOrientation", "(I)Lkernal/idcard/camera/OcrIdCardRecogParams$Build;", "GetSetPicOrientation_IHandler")]
			public virtual unsafe OcrIdCardRecogParams.Build SetPicOrientation (int Orientation)
			{
				// The single int argument goes in a stack buffer that lives only for this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (Orientation);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setPicOrientation.(I)Lkernal/idcard/camera/OcrIdCardRecogParams$Build;", this, __args);
				// The returned builder is looked up or wrapped through GetObject with ownership of
				// the local reference.
				return Java.Lang.Object.GetObject<OcrIdCardRecogParams.Build> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Create-once delegate for the preview-height setter's callback.
			/// </summary>
			static Delegate cb_setPreHeight_I;
			static Delegate GetSetPreHeight_IHandler ()
			{
				if (cb_setPreHeight_I == null)
					cb_setPreHeight_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetPreHeight_I);
				return cb_setPreHeight_I;
			}

			static IntPtr n_SetPreHeight_I (IntPtr jnienv, IntPtr native__this, int preHeight)
			{
				OcrIdCardRecogParams.Build __this = Java.Lang.Object.GetObject<OcrIdCardRecogParams.Build> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Same map-call-return path as n_SetPicOrientation_I.
				return JNIEnv.ToLocalJniHandle (__this.SetPreHeight (preHeight));
			}

			[Register ("setPreHeight", "(I)Lkernal/idcard/camera/OcrIdCardRecogParams$Build;", "GetSetPreHeight_IHandler")]
			public virtual unsafe OcrIdCardRecogParams.Build SetPreHeight (int preHeight)
			{
				// Same one-argument stack buffer and virtual invoke as SetPicOrientation.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (preHeight);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setPreHeight.(I)Lkernal/idcard/camera/OcrIdCardRecogParams$Build;", this, __args);
				return Java.Lang.Object.GetObject<OcrIdCardRecogParams.Build> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Create-once delegate for the preview-width setter's callback.
			/// </summary>
			static Delegate cb_setPreWidth_I;
			static Delegate GetSetPreWidth_IHandler ()
			{
				if (cb_setPreWidth_I == null)
					cb_setPreWidth_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetPreWidth_I);
				return cb_setPreWidth_I;
			}

			static IntPtr n_SetPreWidth_I (IntPtr jnienv, IntPtr native__this, int preWidth)
			{
				OcrIdCardRecogParams.Build __this = Java.Lang.Object.GetObject<OcrIdCardRecogParams.Build> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Same map-call-return path as n_SetPicOrientation_I.
				return JNIEnv.ToLocalJniHandle (__this.SetPreWidth (preWidth));
			}

			[Register ("setPreWidth", "(I)Lkernal/idcard/camera/OcrIdCardRecogParams$Build;", "GetSetPreWidth_IHandler")]
			public virtual unsafe OcrIdCardRecogParams.Build SetPreWidth (int preWidth)
			{
				// Same one-argument stack buffer and virtual invoke as SetPicOrientation.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (preWidth);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setPreWidth.(I)Lkernal/idcard/camera/OcrIdCardRecogParams$Build;", this, __args);
				return Java.Lang.Object.GetObject<OcrIdCardRecogParams.Build> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Create-once delegate for the scale setter's callback. Its signature carries a float
			/// instead of an int.
			/// </summary>
			static Delegate cb_setscale_F;
			static Delegate GetSetscale_FHandler ()
			{
				if (cb_setscale_F == null)
					cb_setscale_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float, IntPtr>) n_Setscale_F);
				return cb_setscale_F;
			}

			static IntPtr n_Setscale_F (IntPtr jnienv, IntPtr native__this, float scale)
			{
				OcrIdCardRecogParams.Build __this = Java.Lang.Object.GetObject<OcrIdCardRecogParams.Build> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Same map-call-return path as the int setters, passing the float through
				// unchanged.
				return JNIEnv.ToLocalJniHandle (__this.Setscale (scale));
			}

			[Register ("setscale", "(F)Lkernal/idcard/camera/OcrIdCardRecogParams$Build;", "GetSetscale_FHandler")]
			public virtual unsafe OcrIdCardRecogParams.Build Setscale (float scale)
			{
				// The float goes into the argument buffer as a Java float, matching the "(F)"
				// signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (scale);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setscale.(F)Lkernal/idcard/camera/OcrIdCardRecogParams$Build;", this, __args);
				return Java.Lang.Object.GetObject<OcrIdCardRecogParams.Build> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Separate peer-member table for the nested builder's Java class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("talretia/idcard/camera/OcrIdCardRecogParams$Build", typeof (OcrIdCardRecogParams.Build));
		}
	}
}
