/*
 * Lets managed code create and drive the Java class cn/lorvezo/libproject/camera/CameraPreview, a
 * SurfaceView that also acts as a camera preview callback and a surface holder callback, by
 * calling its methods through JNI. A call from managed code fills a stack array of JNI arguments,
 * looks up the Java method by name and signature in the shared static _members table, and invokes
 * it on this object's handle. Calls run the other way through the static n_ methods: Java hands
 * them a raw object handle, they find the managed peer and call the matching virtual member, so a
 * managed subclass can override Java behaviour. Each n_ method is reached through a handler named
 * in its member's Register attribute, which creates a delegate on first use and caches it in a
 * static field.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CN.Lorvezo.Libproject.Camera {
	/// <summary>
	/// Ties this type to the existing Java class name; DoNotGenerateAcw keeps the build from
	/// producing a Java wrapper class for it, because the Java class already exists.
	/// </summary>
	[global::Android.Runtime.Register ("cn/lorvezo/libproject/camera/CameraPreview", DoNotGenerateAcw=true)]
	public class CameraPreview : global::Android.Views.SurfaceView, global::Android.Hardware.Camera.IPreviewCallback, global::Android.Views.ISurfaceHolderCallback {
		
		/// <summary>
		/// JNI class handle of the Java CameraPreview class, read from the shared _members table
		/// and open to other code in the assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			// Managed counterpart of ThresholdClass: the managed type registered with _members,
			// which is CameraPreview.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime when a Java object already exists and needs a managed peer; transfer
		/// says whether this wrapper takes over the reference it is given.
		/// </summary>
		protected CameraPreview (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Peer member table for the Java class; every method id in this class, such as
		/// "getCaremaId.()I", is the Java method name followed by its JNI signature (here no
		/// arguments and an int result), and the lookups go through this table.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("cn/lorvezo/libproject/camera/CameraPreview", typeof (CameraPreview));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/constructor[@name='CameraPreview' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe CameraPreview (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor was given IntPtr.Zero, so a non-zero handle here means a Java
			// object is already attached, as when Java created the object and the runtime is
			// building its managed peer; returning early avoids creating a second Java instance.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One slot for each parameter of the Java constructor; a null context goes in as a
				// zero handle, which Java receives as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// StartCreateInstance and FinishCreateInstance together create the Java object and
				// run its constructor with the same signature and arguments; passing GetType()
				// lets a managed subclass get an instance of its own Java class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				// The wrapper takes over the local reference returned by creation.
				// FinishCreateInstance is given this, so the handle must be set before it runs.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps context reachable until the JNI calls finish, so its Java object is not
				// released while its raw handle sits in the argument array.
				GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/constructor[@name='CameraPreview' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe CameraPreview (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early return as the one-argument constructor, used when a handle is already
			// attached.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Two slots in Java parameter order; a null context or attrs becomes a zero
				// handle, which Java receives as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
			} finally {
				GC.KeepAlive (context);
				// attrs is kept alive for the same reason as context, because its handle was
				// passed raw.
				GC.KeepAlive (attrs);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/constructor[@name='CameraPreview' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe CameraPreview (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs, int defStyle) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early return as the other constructors.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				// defStyle is a plain JNI int, so it has no handle and needs no KeepAlive below.
				__args [2] = new JniArgumentValue (defStyle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", this, __args);
			} finally {
				GC.KeepAlive (context);
				GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Cached delegate for Java's getCaremaId; stays null until the handler first runs.
		/// </summary>
		static Delegate cb_getCaremaId;
		
		/// <summary>
		/// Handler named in the CaremaId getter's Register attribute. It creates the delegate once
		/// and returns the cached one after that, and the static field keeps it referenced while
		/// Java holds the native entry point.
		/// </summary>
		static Delegate GetGetCaremaIdHandler ()
		{
			if (cb_getCaremaId == null)
				cb_getCaremaId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetCaremaId);
			return cb_getCaremaId;
		}
		
		/// <summary>
		/// Entry from Java for getCaremaId. DoNotTransfer finds or makes the managed peer without
		/// taking over the reference Java passed, and reading the virtual property lets a managed
		/// override supply the value.
		/// </summary>
		static int n_GetCaremaId (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CaremaId;
		}
		
		static Delegate cb_setCaremaId_I;

		/// <summary>
		/// Handler named in the CaremaId setter's Register attribute, with the same create-once
		/// caching.
		/// </summary>
		static Delegate GetSetCaremaId_IHandler ()
		{
			if (cb_setCaremaId_I == null)
				cb_setCaremaId_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetCaremaId_I);
			return cb_setCaremaId_I;
		}
		
		/// <summary>
		/// Entry from Java for setCaremaId; the int arrives unchanged and goes through the virtual
		/// setter, so an override sees it.
		/// </summary>
		static void n_SetCaremaId_I (IntPtr jnienv, IntPtr native__this, int caremaId)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CaremaId = caremaId;
		}

		/// <summary>
		/// Cached delegate for Java's getPreviewSize, used by GetGetPreviewSizeHandler below the
		/// CaremaId property.
		/// </summary>
		static Delegate cb_getPreviewSize;
		/// <summary>
		/// Reads and writes through Java's getCaremaId and setCaremaId; the managed side stores no
		/// value of its own.
		/// </summary>
		public virtual unsafe int CaremaId {
			// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='getCaremaId' and count(parameter)=0]"
			[Register ("getCaremaId", "()I", "GetGetCaremaIdHandler")]
			get {
				const string __id = "getCaremaId.()I";
				
				// The Java method takes no arguments, so null is passed for the argument array.
				// InvokeVirtual dispatches virtually only when this object's type is CameraPreview
				// itself; for a managed subclass it calls the CameraPreview implementation
				// directly, so an override that calls base does not loop back through Java into
				// itself.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
			
			// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='setCaremaId' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setCaremaId", "(I)V", "GetSetCaremaId_IHandler")]
			set {
				const string __id = "setCaremaId.(I)V";
				// One int slot matching the (I)V signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Handler named in the PreviewSize getter's Register attribute, with the same create-once
		/// caching.
		/// </summary>
		static Delegate GetGetPreviewSizeHandler ()
		{
			if (cb_getPreviewSize == null)
				cb_getPreviewSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPreviewSize);
			return cb_getPreviewSize;
		}

		/// <summary>
		/// Entry from Java for getPreviewSize; the managed value must be turned into a JNI handle
		/// before Java can use it.
		/// </summary>
		static IntPtr n_GetPreviewSize (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Gives Java a new local reference to the Size object; a null PreviewSize becomes a
			// zero handle, which Java sees as null.
			return JNIEnv.ToLocalJniHandle (__this.PreviewSize);
		}
		
		/// <summary>
		/// Read-only: the Java class exposes only getPreviewSize, so there is no setter.
		/// </summary>
		public virtual unsafe global::Android.Hardware.Camera.Size PreviewSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='getPreviewSize' and count(parameter)=0]"
			[Register ("getPreviewSize", "()Landroid/hardware/Camera$Size;", "GetGetPreviewSizeHandler")]
			get {
				const string __id = "getPreviewSize.()Landroid/hardware/Camera$Size;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef makes the wrapper own and later release the local reference
				// Java returned; a zero handle gives null.
				return global::Java.Lang.Object.GetObject<global::Android.Hardware.Camera.Size> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_closeFlashlight;
		
		/// <summary>
		/// Handler for closeFlashlight, cached the same way.
		/// </summary>
		static Delegate GetCloseFlashlightHandler ()
		{
			if (cb_closeFlashlight == null)
				cb_closeFlashlight = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_CloseFlashlight);
			return cb_closeFlashlight;
		}
		
		/// <summary>
		/// Entry from Java; calls the virtual method so a managed override runs instead of the Java
		/// one.
		/// </summary>
		static void n_CloseFlashlight (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CloseFlashlight ();
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='closeFlashlight' and count(parameter)=0]"
		[Register ("closeFlashlight", "()V", "GetCloseFlashlightHandler")]
		public virtual unsafe void CloseFlashlight ()
		{
			const string __id = "closeFlashlight.()V";
			
			// No parameters, so the argument array is null.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_cwStartCamera;
		
		/// <summary>
		/// Handler for cwStartCamera, cached the same way.
		/// </summary>
		static Delegate GetCwStartCameraHandler ()
		{
			if (cb_cwStartCamera == null)
				cb_cwStartCamera = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_CwStartCamera);
			return cb_cwStartCamera;
		}
		
		/// <summary>
		/// Entry from Java for cwStartCamera, forwarding to the virtual managed method.
		/// </summary>
		static void n_CwStartCamera (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CwStartCamera ();
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='cwStartCamera' and count(parameter)=0]"
		[Register ("cwStartCamera", "()V", "GetCwStartCameraHandler")]
		public virtual unsafe void CwStartCamera ()
		{
			const string __id = "cwStartCamera.()V";
			
			// Invokes Java's cwStartCamera on this object with no arguments.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_cwStopCamera;
		
		/// <summary>
		/// Handler for cwStopCamera, cached the same way.
		/// </summary>
		static Delegate GetCwStopCameraHandler ()
		{
			if (cb_cwStopCamera == null)
				cb_cwStopCamera = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_CwStopCamera);
			return cb_cwStopCamera;
		}
		
		/// <summary>
		/// Entry from Java for cwStopCamera, forwarding to the virtual managed method.
		/// </summary>
		static void n_CwStopCamera (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CwStopCamera ();
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='cwStopCamera' and count(parameter)=0]"
		[Register ("cwStopCamera", "()V", "GetCwStopCameraHandler")]
		public virtual unsafe void CwStopCamera ()
		{
			const string __id = "cwStopCamera.()V";
			
			// Invokes Java's cwStopCamera with no arguments.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_decreaseExposure;
		
		/// <summary>
		/// Handler for decreaseExposure, cached the same way.
		/// </summary>
		static Delegate GetDecreaseExposureHandler ()
		{
			if (cb_decreaseExposure == null)
				cb_decreaseExposure = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DecreaseExposure);
			return cb_decreaseExposure;
		}
		
		/// <summary>
		/// Entry from Java for decreaseExposure.
		/// </summary>
		static void n_DecreaseExposure (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DecreaseExposure ();
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='decreaseExposure' and count(parameter)=0]"
		[Register ("decreaseExposure", "()V", "GetDecreaseExposureHandler")]
		public virtual unsafe void DecreaseExposure ()
		{
			const string __id = "decreaseExposure.()V";
			
			// Invokes Java's decreaseExposure with no arguments.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_increaseExposure;
		
		/// <summary>
		/// Handler for increaseExposure, cached the same way.
		/// </summary>
		static Delegate GetIncreaseExposureHandler ()
		{
			if (cb_increaseExposure == null)
				cb_increaseExposure = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_IncreaseExposure);
			return cb_increaseExposure;
		}
		
		/// <summary>
		/// Entry from Java for increaseExposure.
		/// </summary>
		static void n_IncreaseExposure (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.IncreaseExposure ();
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='increaseExposure' and count(parameter)=0]"
		[Register ("increaseExposure", "()V", "GetIncreaseExposureHandler")]
		public virtual unsafe void IncreaseExposure ()
		{
			const string __id = "increaseExposure.()V";
			
			// Invokes Java's increaseExposure with no arguments.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// Cached delegate for the preview callback, whose Java signature takes a byte array and a
		/// Camera.
		/// </summary>
		static Delegate cb_onPreviewFrame_arrayBLandroid_hardware_Camera_;
		
		static Delegate GetOnPreviewFrame_arrayBLandroid_hardware_Camera_Handler ()
		{
			if (cb_onPreviewFrame_arrayBLandroid_hardware_Camera_ == null)
				cb_onPreviewFrame_arrayBLandroid_hardware_Camera_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnPreviewFrame_arrayBLandroid_hardware_Camera_);
			return cb_onPreviewFrame_arrayBLandroid_hardware_Camera_;
		}
		
		/// <summary>
		/// Entry from Java for onPreviewFrame, which this type has because it implements the camera
		/// preview callback.
		/// </summary>
		static void n_OnPreviewFrame_arrayBLandroid_hardware_Camera_ (IntPtr jnienv, IntPtr native__this, IntPtr native_data, IntPtr native_camera)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java byte array into a new managed array; a Java null gives null.
			byte[] data = (byte[]) JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// Resolves the Camera peer without taking over Java's reference; a zero handle gives
			// null.
			global::Android.Hardware.Camera camera = global::Java.Lang.Object.GetObject<global::Android.Hardware.Camera> (native_camera, JniHandleOwnership.DoNotTransfer);
			__this.OnPreviewFrame (data, camera);
			// Writes the managed bytes back into the Java array, so changes made by a managed
			// override reach Java. For example, if an override sets data[0] to 0 in a 3-byte
			// frame, the Java array's first byte becomes 0 too. Nothing is copied when Java passed
			// null.
			if (data != null)
				JNIEnv.CopyArray (data, native_data);
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='onPreviewFrame' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='android.hardware.Camera']]"
		[Register ("onPreviewFrame", "([BLandroid/hardware/Camera;)V", "GetOnPreviewFrame_arrayBLandroid_hardware_Camera_Handler")]
		public virtual unsafe void OnPreviewFrame (byte[] data, global::Android.Hardware.Camera camera)
		{
			const string __id = "onPreviewFrame.([BLandroid/hardware/Camera;)V";
			// Copies data into a new Java byte array so Java gets its own buffer; null data gives
			// a zero handle.
			IntPtr native_data = JNIEnv.NewArray (data);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_data);
				// A null camera is passed as a zero handle.
				__args [1] = new JniArgumentValue ((camera == null) ? IntPtr.Zero : ((global::Java.Lang.Object) camera).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// After the Java call, the Java array's contents are copied back into data so
				// writes made on the Java side reach the caller, and then the local reference is
				// freed. With null data no Java array was made, so there is nothing to copy or
				// free.
				if (data != null) {
					JNIEnv.CopyArray (native_data, data);
					JNIEnv.DeleteLocalRef (native_data);
				}
				// Both arguments stay reachable until the finally block ends, because only their
				// raw handles went into the argument array.
				GC.KeepAlive (data);
				GC.KeepAlive (camera);
			}
		}

		static Delegate cb_openFlashlight;
		
		/// <summary>
		/// Handler for openFlashlight, cached the same way.
		/// </summary>
		static Delegate GetOpenFlashlightHandler ()
		{
			if (cb_openFlashlight == null)
				cb_openFlashlight = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OpenFlashlight);
			return cb_openFlashlight;
		}
		
		/// <summary>
		/// Entry from Java for openFlashlight.
		/// </summary>
		static void n_OpenFlashlight (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OpenFlashlight ();
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='openFlashlight' and count(parameter)=0]"
		[Register ("openFlashlight", "()V", "GetOpenFlashlightHandler")]
		public virtual unsafe void OpenFlashlight ()
		{
			const string __id = "openFlashlight.()V";
			
			// Invokes Java's openFlashlight with no arguments.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_setCamera_Landroid_hardware_Camera_;
		
		/// <summary>
		/// Handler for setCamera, cached the same way.
		/// </summary>
		static Delegate GetSetCamera_Landroid_hardware_Camera_Handler ()
		{
			if (cb_setCamera_Landroid_hardware_Camera_ == null)
				cb_setCamera_Landroid_hardware_Camera_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCamera_Landroid_hardware_Camera_);
			return cb_setCamera_Landroid_hardware_Camera_;
		}
		
		/// <summary>
		/// Entry from Java for setCamera.
		/// </summary>
		static void n_SetCamera_Landroid_hardware_Camera_ (IntPtr jnienv, IntPtr native__this, IntPtr native_camera)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A zero handle from Java gives a null camera, which is passed to the override as
			// null.
			global::Android.Hardware.Camera camera = global::Java.Lang.Object.GetObject<global::Android.Hardware.Camera> (native_camera, JniHandleOwnership.DoNotTransfer);
			__this.SetCamera (camera);
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='setCamera' and count(parameter)=1 and parameter[1][@type='android.hardware.Camera']]"
		[Register ("setCamera", "(Landroid/hardware/Camera;)V", "GetSetCamera_Landroid_hardware_Camera_Handler")]
		public virtual unsafe void SetCamera (global::Android.Hardware.Camera camera)
		{
			const string __id = "setCamera.(Landroid/hardware/Camera;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null camera becomes a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue ((camera == null) ? IntPtr.Zero : ((global::Java.Lang.Object) camera).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps camera alive until Java has used its handle.
				GC.KeepAlive (camera);
			}
		}

		static Delegate cb_setDelegate_Lcn_lorvezo_libproject_camera_Delegate_;
		
		/// <summary>
		/// Handler for setDelegate, cached the same way.
		/// </summary>
		static Delegate GetSetDelegate_Lcn_lorvezo_libproject_camera_Delegate_Handler ()
		{
			if (cb_setDelegate_Lcn_lorvezo_libproject_camera_Delegate_ == null)
				cb_setDelegate_Lcn_lorvezo_libproject_camera_Delegate_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDelegate_Lcn_lorvezo_libproject_camera_Delegate_);
			return cb_setDelegate_Lcn_lorvezo_libproject_camera_Delegate_;
		}
		
		/// <summary>
		/// Entry from Java for setDelegate.
		/// </summary>
		static void n_SetDelegate_Lcn_lorvezo_libproject_camera_Delegate_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mDelegate)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Resolves the Java argument to its managed IDelegate peer without taking over the
			// reference; a zero handle gives null.
			global::CN.Lorvezo.Libproject.Camera.IDelegate mDelegate = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.IDelegate> (native_mDelegate, JniHandleOwnership.DoNotTransfer);
			__this.SetDelegate (mDelegate);
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='setDelegate' and count(parameter)=1 and parameter[1][@type='cn.lorvezo.libproject.camera.Delegate']]"
		[Register ("setDelegate", "(Lcn/lorvezo/libproject/camera/Delegate;)V", "GetSetDelegate_Lcn_lorvezo_libproject_camera_Delegate_Handler")]
		public virtual unsafe void SetDelegate (global::CN.Lorvezo.Libproject.Camera.IDelegate mDelegate)
		{
			const string __id = "setDelegate.(Lcn/lorvezo/libproject/camera/Delegate;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null mDelegate becomes a zero handle; any other value is cast to
				// Java.Lang.Object to reach its handle.
				__args [0] = new JniArgumentValue ((mDelegate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mDelegate).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps mDelegate alive until Java has used its handle.
				GC.KeepAlive (mDelegate);
			}
		}

		static Delegate cb_setPushFrame_Z;
		
		/// <summary>
		/// Handler for setPushFrame, cached the same way.
		/// </summary>
		static Delegate GetSetPushFrame_ZHandler ()
		{
			if (cb_setPushFrame_Z == null)
				cb_setPushFrame_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetPushFrame_Z);
			return cb_setPushFrame_Z;
		}
		
		/// <summary>
		/// Entry from Java for setPushFrame; the JNI boolean arrives as a managed bool.
		/// </summary>
		static void n_SetPushFrame_Z (IntPtr jnienv, IntPtr native__this, bool mPushFrame)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPushFrame (mPushFrame);
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='setPushFrame' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setPushFrame", "(Z)V", "GetSetPushFrame_ZHandler")]
		public virtual unsafe void SetPushFrame (bool mPushFrame)
		{
			const string __id = "setPushFrame.(Z)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// Passed as a JNI boolean to match the (Z)V signature.
			__args [0] = new JniArgumentValue (mPushFrame);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setReqPrevWH_II;
		
		/// <summary>
		/// Handler for setReqPrevWH, cached the same way.
		/// </summary>
		static Delegate GetSetReqPrevWH_IIHandler ()
		{
			if (cb_setReqPrevWH_II == null)
				cb_setReqPrevWH_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_V) n_SetReqPrevWH_II);
			return cb_setReqPrevWH_II;
		}
		
		/// <summary>
		/// Entry from Java for setReqPrevWH; both ints are passed on in the same order.
		/// </summary>
		static void n_SetReqPrevWH_II (IntPtr jnienv, IntPtr native__this, int reqPrevW, int reqPrevH)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetReqPrevWH (reqPrevW, reqPrevH);
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='setReqPrevWH' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("setReqPrevWH", "(II)V", "GetSetReqPrevWH_IIHandler")]
		public virtual unsafe void SetReqPrevWH (int reqPrevW, int reqPrevH)
		{
			const string __id = "setReqPrevWH.(II)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// The slots follow the (II)V parameter order: reqPrevW first, then reqPrevH. Swapping
			// them would send each value to the other Java parameter.
			__args [0] = new JniArgumentValue (reqPrevW);
			__args [1] = new JniArgumentValue (reqPrevH);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setScreenOrientation_I;
		
		/// <summary>
		/// Handler for setScreenOrientation, cached the same way.
		/// </summary>
		static Delegate GetSetScreenOrientation_IHandler ()
		{
			if (cb_setScreenOrientation_I == null)
				cb_setScreenOrientation_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetScreenOrientation_I);
			return cb_setScreenOrientation_I;
		}
		
		/// <summary>
		/// Entry from Java for setScreenOrientation.
		/// </summary>
		static void n_SetScreenOrientation_I (IntPtr jnienv, IntPtr native__this, int orientation)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetScreenOrientation (orientation);
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='setScreenOrientation' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setScreenOrientation", "(I)V", "GetSetScreenOrientation_IHandler")]
		public virtual unsafe void SetScreenOrientation (int orientation)
		{
			const string __id = "setScreenOrientation.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// orientation is passed as an int, unchanged and unchecked.
			__args [0] = new JniArgumentValue (orientation);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_showCameraPreview;
		
		/// <summary>
		/// Handler for showCameraPreview, cached the same way.
		/// </summary>
		static Delegate GetShowCameraPreviewHandler ()
		{
			if (cb_showCameraPreview == null)
				cb_showCameraPreview = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ShowCameraPreview);
			return cb_showCameraPreview;
		}
		
		/// <summary>
		/// Entry from Java for showCameraPreview.
		/// </summary>
		static void n_ShowCameraPreview (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ShowCameraPreview ();
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='showCameraPreview' and count(parameter)=0]"
		[Register ("showCameraPreview", "()V", "GetShowCameraPreviewHandler")]
		public virtual unsafe void ShowCameraPreview ()
		{
			const string __id = "showCameraPreview.()V";
			
			// Invokes Java's showCameraPreview with no arguments.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_stopCameraPreview;
		
		/// <summary>
		/// Handler for stopCameraPreview, cached the same way.
		/// </summary>
		static Delegate GetStopCameraPreviewHandler ()
		{
			if (cb_stopCameraPreview == null)
				cb_stopCameraPreview = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_StopCameraPreview);
			return cb_stopCameraPreview;
		}
		
		/// <summary>
		/// Entry from Java for stopCameraPreview.
		/// </summary>
		static void n_StopCameraPreview (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StopCameraPreview ();
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='stopCameraPreview' and count(parameter)=0]"
		[Register ("stopCameraPreview", "()V", "GetStopCameraPreviewHandler")]
		public virtual unsafe void StopCameraPreview ()
		{
			const string __id = "stopCameraPreview.()V";
			
			// Invokes Java's stopCameraPreview with no arguments.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_surfaceChanged_Landroid_view_SurfaceHolder_III;
		
		/// <summary>
		/// Handler for surfaceChanged, cached the same way.
		/// </summary>
		static Delegate GetSurfaceChanged_Landroid_view_SurfaceHolder_IIIHandler ()
		{
			if (cb_surfaceChanged_Landroid_view_SurfaceHolder_III == null)
				cb_surfaceChanged_Landroid_view_SurfaceHolder_III = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIII_V) n_SurfaceChanged_Landroid_view_SurfaceHolder_III);
			return cb_surfaceChanged_Landroid_view_SurfaceHolder_III;
		}
		
		/// <summary>
		/// Entry from Java for surfaceChanged, which this type has because it implements the
		/// surface holder callback.
		/// </summary>
		static void n_SurfaceChanged_Landroid_view_SurfaceHolder_III (IntPtr jnienv, IntPtr native__this, IntPtr native_surfaceHolder, int native_i, int i2, int i3)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.ISurfaceHolder surfaceHolder = global::Java.Lang.Object.GetObject<global::Android.Views.ISurfaceHolder> (native_surfaceHolder, JniHandleOwnership.DoNotTransfer);
			// Java passes the format as an int. The cast does not check it, so a number without a
			// Format name still reaches the override as that number.
			global::Android.Graphics.Format i = (global::Android.Graphics.Format) native_i;
			__this.SurfaceChanged (surfaceHolder, i, i2, i3);
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='surfaceChanged' and count(parameter)=4 and parameter[1][@type='android.view.SurfaceHolder'] and parameter[2][@type='android.graphics.Format'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("surfaceChanged", "(Landroid/view/SurfaceHolder;III)V", "GetSurfaceChanged_Landroid_view_SurfaceHolder_IIIHandler")]
		public virtual unsafe void SurfaceChanged (global::Android.Views.ISurfaceHolder surfaceHolder, [global::Android.Runtime.GeneratedEnum] global::Android.Graphics.Format i, int i2, int i3)
		{
			const string __id = "surfaceChanged.(Landroid/view/SurfaceHolder;III)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((surfaceHolder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) surfaceHolder).Handle);
				// The Format enum is turned back into the int the
				// (Landroid/view/SurfaceHolder;III)V signature expects.
				__args [1] = new JniArgumentValue ((int) i);
				__args [2] = new JniArgumentValue (i2);
				__args [3] = new JniArgumentValue (i3);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps surfaceHolder alive until Java has used its handle.
				GC.KeepAlive (surfaceHolder);
			}
		}

		static Delegate cb_surfaceCreated_Landroid_view_SurfaceHolder_;
		
		/// <summary>
		/// Handler for surfaceCreated, cached the same way.
		/// </summary>
		static Delegate GetSurfaceCreated_Landroid_view_SurfaceHolder_Handler ()
		{
			if (cb_surfaceCreated_Landroid_view_SurfaceHolder_ == null)
				cb_surfaceCreated_Landroid_view_SurfaceHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SurfaceCreated_Landroid_view_SurfaceHolder_);
			return cb_surfaceCreated_Landroid_view_SurfaceHolder_;
		}
		
		/// <summary>
		/// Entry from Java for surfaceCreated.
		/// </summary>
		static void n_SurfaceCreated_Landroid_view_SurfaceHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_surfaceHolder)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.ISurfaceHolder surfaceHolder = global::Java.Lang.Object.GetObject<global::Android.Views.ISurfaceHolder> (native_surfaceHolder, JniHandleOwnership.DoNotTransfer);
			__this.SurfaceCreated (surfaceHolder);
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='surfaceCreated' and count(parameter)=1 and parameter[1][@type='android.view.SurfaceHolder']]"
		[Register ("surfaceCreated", "(Landroid/view/SurfaceHolder;)V", "GetSurfaceCreated_Landroid_view_SurfaceHolder_Handler")]
		public virtual unsafe void SurfaceCreated (global::Android.Views.ISurfaceHolder surfaceHolder)
		{
			const string __id = "surfaceCreated.(Landroid/view/SurfaceHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null surfaceHolder becomes a zero handle.
				__args [0] = new JniArgumentValue ((surfaceHolder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) surfaceHolder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (surfaceHolder);
			}
		}

		static Delegate cb_surfaceDestroyed_Landroid_view_SurfaceHolder_;
		
		/// <summary>
		/// Handler for surfaceDestroyed, cached the same way.
		/// </summary>
		static Delegate GetSurfaceDestroyed_Landroid_view_SurfaceHolder_Handler ()
		{
			if (cb_surfaceDestroyed_Landroid_view_SurfaceHolder_ == null)
				cb_surfaceDestroyed_Landroid_view_SurfaceHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SurfaceDestroyed_Landroid_view_SurfaceHolder_);
			return cb_surfaceDestroyed_Landroid_view_SurfaceHolder_;
		}
		
		/// <summary>
		/// Entry from Java for surfaceDestroyed.
		/// </summary>
		static void n_SurfaceDestroyed_Landroid_view_SurfaceHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_surfaceHolder)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.ISurfaceHolder surfaceHolder = global::Java.Lang.Object.GetObject<global::Android.Views.ISurfaceHolder> (native_surfaceHolder, JniHandleOwnership.DoNotTransfer);
			__this.SurfaceDestroyed (surfaceHolder);
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='surfaceDestroyed' and count(parameter)=1 and parameter[1][@type='android.view.SurfaceHolder']]"
		[Register ("surfaceDestroyed", "(Landroid/view/SurfaceHolder;)V", "GetSurfaceDestroyed_Landroid_view_SurfaceHolder_Handler")]
		public virtual unsafe void SurfaceDestroyed (global::Android.Views.ISurfaceHolder surfaceHolder)
		{
			const string __id = "surfaceDestroyed.(Landroid/view/SurfaceHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null surfaceHolder becomes a zero handle.
				__args [0] = new JniArgumentValue ((surfaceHolder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) surfaceHolder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (surfaceHolder);
			}
		}

		static Delegate cb_switchCarema;
		
		/// <summary>
		/// Handler for switchCarema, cached the same way.
		/// </summary>
		static Delegate GetSwitchCaremaHandler ()
		{
			if (cb_switchCarema == null)
				cb_switchCarema = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_SwitchCarema);
			return cb_switchCarema;
		}
		
		/// <summary>
		/// Entry from Java for switchCarema; the int from the virtual method goes back to Java as
		/// is.
		/// </summary>
		static int n_SwitchCarema (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.Camera.CameraPreview __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.Camera.CameraPreview> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SwitchCarema ();
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.camera']/class[@name='CameraPreview']/method[@name='switchCarema' and count(parameter)=0]"
		[Register ("switchCarema", "()I", "GetSwitchCaremaHandler")]
		public virtual unsafe int SwitchCarema ()
		{
			const string __id = "switchCarema.()I";
			
			// Returns the int that Java's switchCarema produces, with nothing changed on the
			// managed side.
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}
	}
}
