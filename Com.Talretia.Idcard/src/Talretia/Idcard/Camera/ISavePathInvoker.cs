/*
 * Lets managed code read four file-path strings from a Java object that implements the registered
 * Java interface, and lets Java call back into a managed implementation of the same interface. The
 * constructor rejects a handle whose object is not an instance of that interface, then keeps a
 * global reference to the object's runtime class. Each path getter looks up its Java method ID
 * against that class on first use, calls it, and turns the returned reference into a managed
 * string. Each static n_ callback goes the other way: it maps the Java `this` to its managed peer,
 * reads the property and returns a new Java string. Dispose releases the class reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Talretia.Idcard.Camera
{
	/// <summary>
	/// Wraps any Java object implementing talretia.idcard.camera.SavePath so it can be used through
	/// ISavePath.
	/// </summary>
	[Register ("talretia/idcard/camera/SavePath", DoNotGenerateAcw=true)]
	internal class ISavePathInvoker : Java.Lang.Object, ISavePath, IJavaObject, IDisposable, IJavaPeerable {

		/// <summary>
		/// Global reference to the runtime class of the wrapped object, not to the interface. All
		/// four method IDs are resolved against it, and it stays valid until Dispose deletes it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Class reference for the interface type itself, taken from the shared peer members. Only
		/// Validate uses it, for the instance check.
		/// </summary>
		static IntPtr java_class_ref {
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
			// Returns the per-instance runtime class rather than the interface class, so method
			// lookups through the base class go to the concrete Java type.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static new Talretia.Idcard.Camera.ISavePath GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			// Hands the handle and its ownership mode to the runtime's generic lookup, typed as
			// the interface.
			return Java.Lang.Object.GetObject<Talretia.Idcard.Camera.ISavePath> (handle, transfer);
		}

		/// <summary>
		/// Validate is called inside the base-constructor argument, so a wrong handle throws before
		/// any wrapper state exists. The message names the object's actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "talretia.idcard.camera.SavePath"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The field is zeroed after the delete, so a second Dispose call skips
			// DeleteGlobalRef.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ISavePathInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass gives only a local reference, which is valid only in the current JNI
			// frame. It is promoted to a global reference so later property calls can use it, and
			// the local one is then freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		/// <summary>
		/// Created once on first request and reused. Java invokes n_GetCropPicPath through it when
		/// a managed object implements the interface.
		/// </summary>
		static Delegate cb_getCropPicPath;
		#pragma warning disable 0169
		static Delegate GetGetCropPicPathHandler ()
		{
			if (cb_getCropPicPath == null)
				cb_getCropPicPath = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCropPicPath);
			return cb_getCropPicPath;
		}

		static IntPtr n_GetCropPicPath (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the Java side still owns native__this.
			Talretia.Idcard.Camera.ISavePath __this = Java.Lang.Object.GetObject<Talretia.Idcard.Camera.ISavePath> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.CropPicPath);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cached per instance. Zero means it has not been looked up yet.
		/// </summary>
		IntPtr id_getCropPicPath;
		public unsafe string CropPicPath {
			get {
				if (id_getCropPicPath == IntPtr.Zero)
					id_getCropPicPath = JNIEnv.GetMethodID (class_ref, "getCropPicPath", "()Ljava/lang/String;");
				// CallObjectMethod returns a local reference. TransferLocalRef lets GetString free
				// it once the string has been copied.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getCropPicPath), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same create-once callback pattern as cb_getCropPicPath, for the full-picture path.
		/// </summary>
		static Delegate cb_getFullPicPath;
#pragma warning disable 0169
		static Delegate GetGetFullPicPathHandler ()
		{
			if (cb_getFullPicPath == null)
				cb_getFullPicPath = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFullPicPath);
			return cb_getFullPicPath;
		}

		static IntPtr n_GetFullPicPath (IntPtr jnienv, IntPtr native__this)
		{
			Talretia.Idcard.Camera.ISavePath __this = Java.Lang.Object.GetObject<Talretia.Idcard.Camera.ISavePath> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.FullPicPath);
		}
#pragma warning restore 0169

		IntPtr id_getFullPicPath;
		public unsafe string FullPicPath {
			get {
				if (id_getFullPicPath == IntPtr.Zero)
					id_getFullPicPath = JNIEnv.GetMethodID (class_ref, "getFullPicPath", "()Ljava/lang/String;");
				// Same lazy lookup and local-reference handoff as CropPicPath.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getFullPicPath), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same create-once callback pattern, for the head-picture path.
		/// </summary>
		static Delegate cb_getHeadPicPath;
#pragma warning disable 0169
		static Delegate GetGetHeadPicPathHandler ()
		{
			if (cb_getHeadPicPath == null)
				cb_getHeadPicPath = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetHeadPicPath);
			return cb_getHeadPicPath;
		}

		static IntPtr n_GetHeadPicPath (IntPtr jnienv, IntPtr native__this)
		{
			Talretia.Idcard.Camera.ISavePath __this = Java.Lang.Object.GetObject<Talretia.Idcard.Camera.ISavePath> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.HeadPicPath);
		}
#pragma warning restore 0169

		IntPtr id_getHeadPicPath;
		public unsafe string HeadPicPath {
			get {
				if (id_getHeadPicPath == IntPtr.Zero)
					id_getHeadPicPath = JNIEnv.GetMethodID (class_ref, "getHeadPicPath", "()Ljava/lang/String;");
				// Same lazy lookup and local-reference handoff as CropPicPath.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getHeadPicPath), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same create-once callback pattern, for the ThaiCode path.
		/// </summary>
		static Delegate cb_getThaiCodePath;
#pragma warning disable 0169
		static Delegate GetGetThaiCodePathHandler ()
		{
			if (cb_getThaiCodePath == null)
				cb_getThaiCodePath = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetThaiCodePath);
			return cb_getThaiCodePath;
		}

		static IntPtr n_GetThaiCodePath (IntPtr jnienv, IntPtr native__this)
		{
			Talretia.Idcard.Camera.ISavePath __this = Java.Lang.Object.GetObject<Talretia.Idcard.Camera.ISavePath> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ThaiCodePath);
		}
#pragma warning restore 0169

		IntPtr id_getThaiCodePath;
		public unsafe string ThaiCodePath {
			get {
				if (id_getThaiCodePath == IntPtr.Zero)
					id_getThaiCodePath = JNIEnv.GetMethodID (class_ref, "getThaiCodePath", "()Ljava/lang/String;");
				// Same lazy lookup and local-reference handoff as CropPicPath.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getThaiCodePath), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Peer-member table for the interface. Supplies java_class_ref, JniPeerMembers and
		/// ThresholdType.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("talretia/idcard/camera/SavePath", typeof (ISavePathInvoker));
	}

}
