/*
 * Exposes a Java activity class to managed code through JNI. Each property reads or writes one
 * field of the Java object, or of the Java class for statics. Each public method forwards to the
 * Java method with the same signature. Calls also run the other way: each virtual method has a
 * static n_ entry that Java invokes, which finds the managed wrapper for the incoming handle and
 * runs the managed method, so a managed subclass can override Java behaviour. The Get…Handler
 * methods build those entry delegates on first request, and everything shares the static _members
 * lookup table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CN.Lorvezo.Libproject {
	// Metadata.xml XPath class reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']"
	[global::Android.Runtime.Register ("cn/lorvezo/libproject/LiveActivity", DoNotGenerateAcw=true)]
	public class LiveActivity : TemplatedActivity, global::CN.Lorvezo.Callback.IFaceInfoCallback, global::CN.Lorvezo.Callback.ILivessCallBack {
		/// <summary>
		/// Every field access and call below names its target with a "name.signature" string
		/// resolved through this table, so each string must match the Java member exactly or the
		/// lookup fails at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("cn/lorvezo/libproject/LiveActivity", typeof (LiveActivity));

		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/field[@name='LorvezoSDK']"
		[global::Android.Runtime.Register ("lorvezoSDK")]
		public global::CN.Lorvezo.LorvezoSDK LorvezoSDK {
			get {
				// The field read returns a local reference, and TransferLocalRef hands it to the
				// returned wrapper, which then owns it. A null field arrives as a zero handle and
				// gives null.
				var __v = _members.InstanceFields.GetObjectValue ("lorvezoSDK.Lcn/lorvezo/LorvezoSDK;", this);
				return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// ToLocalJniHandle makes a new local reference for the value, zero for null, so
				// assigning null clears the field. The finally deletes that reference after the
				// store even if SetValue throws. Without it, repeated sets would keep filling the
				// local reference table.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("lorvezoSDK.Lcn/lorvezo/LorvezoSDK;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/field[@name='execLiveList']"
		[global::Android.Runtime.Register ("execLiveList")]
		public static global::System.Collections.IList ExecLiveList {
			get {
				// Static fields are read from the Java class, not from this instance, so every
				// LiveActivity sees the same list value.
				var __v = _members.StaticFields.GetObjectValue ("execLiveList.Ljava/util/List;");
				return global::Android.Runtime.JavaList.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Only the temporary local handle is deleted after the store. The Java field keeps
				// its own reference to the list.
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("execLiveList.Ljava/util/List;", new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/field[@name='initRet']"
		[global::Android.Runtime.Register ("initRet")]
		public int InitRet {
			get {
				// A primitive int carries no JNI reference, so it is read and written directly
				// with nothing to delete.
				int __v = _members.InstanceFields.GetInt32Value ("initRet.I", this);
				return __v;
			}
			set {
				_members.InstanceFields.SetValue ("initRet.I", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/field[@name='mMainHandler']"
		[global::Android.Runtime.Register ("mMainHandler")]
		public static global::CN.Lorvezo.Libproject.LiveActivity.MainHandler MMainHandler {
			get {
				// This is also a static field, so one handler value is shared by all instances. It
				// uses the same ownership pattern as the instance object fields: the read
				// transfers its local reference to the wrapper, and the write deletes its
				// temporary one.
				var __v = _members.StaticFields.GetObjectValue ("mMainHandler.Lcn/lorvezo/libproject/LiveActivity$MainHandler;");
				return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LiveActivity.MainHandler> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("mMainHandler.Lcn/lorvezo/libproject/LiveActivity$MainHandler;", new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/field[@name='poolMap']"
		[global::Android.Runtime.Register ("poolMap")]
		public global::System.Collections.IDictionary PoolMap {
			get {
				var __v = _members.InstanceFields.GetObjectValue ("poolMap.Ljava/util/Map;", this);
				// The map handle's local reference passes to the dictionary wrapper. A null Java
				// field gives null.
				return global::Android.Runtime.JavaDictionary.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// The managed dictionary is turned into a Java map handle for the store. The local
				// handle is then released in the finally.
				IntPtr native_value = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("poolMap.Ljava/util/Map;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/field[@name='sndPool']"
		[global::Android.Runtime.Register ("sndPool")]
		public global::Android.Media.SoundPool SndPool {
			get {
				// This uses the same read pattern as the SDK field, with the local reference owned
				// by the returned SoundPool wrapper.
				var __v = _members.InstanceFields.GetObjectValue ("sndPool.Landroid/media/SoundPool;", this);
				return global::Java.Lang.Object.GetObject<global::Android.Media.SoundPool> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Passing null stores a Java null. The temporary reference is released whether or
				// not the store succeeds.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("sndPool.Landroid/media/SoundPool;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This is the handle of the Java class object held by _members. The new modifier hides the
		/// base class member of the same name, so code in this class reaches this class's handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this class's table means inherited code that asks this instance for its peer
		/// members resolves against this Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this tells the base wrapper which Java class and which
		/// managed type this binding stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists. The
		/// transfer argument says whether the wrapper takes over the given reference.
		/// </summary>
		protected LiveActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/constructor[@name='LiveActivity' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe LiveActivity () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached to this instance, for
			// example when Java created the object and the runtime is building its managed peer.
			// In that case no second Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			// Creation runs in three steps. StartCreateInstance allocates the Java object for
			// GetType(), so a managed subclass gets its own Java class. SetHandle binds the object
			// here, and FinishCreateInstance runs the no-argument Java constructor. Binding before
			// the constructor runs lets callbacks made during construction find this managed
			// object.
			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/method[@name='OnActionNotStandard' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("OnActionNotStandard", "(I)V", "GetOnActionNotStandard_IHandler")]
		public virtual unsafe void OnActionNotStandard (int notStandardType)
		{
			// The single int argument goes into a one-element stack buffer, so no heap allocation
			// is made. The Java call is virtual, so a Java override of this method runs.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (notStandardType);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("OnActionNotStandard.(I)V", this, __args);
		}

		static Delegate cb_OnActionNotStandard_I;
		/// <summary>
		/// The delegate is created on first request and cached in cb_OnActionNotStandard_I. The
		/// runtime looks it up by the name in the Register attribute when binding the Java native
		/// method. The static field keeps the delegate referenced for as long as Java may call it.
		/// </summary>
		static Delegate GetOnActionNotStandard_IHandler ()
		{
			if (cb_OnActionNotStandard_I == null)
				cb_OnActionNotStandard_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnActionNotStandard_I);
			return cb_OnActionNotStandard_I;
		}

		/// <summary>
		/// Java enters here for OnActionNotStandard. DoNotTransfer finds or creates the wrapper for
		/// the Java object without taking the caller's reference, and the managed virtual call lets
		/// a managed override handle the event.
		/// </summary>
		static void n_OnActionNotStandard_I (IntPtr jnienv, IntPtr native__this, int notStandardType)
		{
			global::CN.Lorvezo.Libproject.LiveActivity __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LiveActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnActionNotStandard (notStandardType);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/method[@name='detectFaceInfo' and count(parameter)=2 and parameter[1][@type='cn.lorvezo.jni.FaceInfo[]'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("detectFaceInfo", "([Lcn/lorvezo/jni/FaceInfo;I)V", "GetDetectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_IHandler")]
		public virtual unsafe void DetectFaceInfo (global::CN.Lorvezo.Jni.FaceInfo[]? faceInfos, int faceNum)
		{
			// NewArray copies faceInfos into a new Java array, or yields a zero handle for null.
			// faceNum is passed as given and is not checked here against faceInfos.Length.
			IntPtr native_faceInfos = JNIEnv.NewArray (faceInfos);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_faceInfos);
				__args [1] = new JniArgumentValue (faceNum);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("detectFaceInfo.([Lcn/lorvezo/jni/FaceInfo;I)V", this, __args);
			} finally {
				// After the call, the Java array is copied back so element changes made on the
				// Java side appear in faceInfos, and then its local reference is deleted. With a
				// null array, nothing is copied or deleted.
				if (faceInfos != null) {
					JNIEnv.CopyArray (native_faceInfos, faceInfos);
					JNIEnv.DeleteLocalRef (native_faceInfos);
				}
			// This keeps faceInfos reachable until the call and the copy-back have finished.
			GC.KeepAlive (faceInfos);
			}
		}

		static Delegate cb_detectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I;
		static Delegate GetDetectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_IHandler ()
		{
			// The delegate is created lazily and cached like the other handlers. The marshaller
			// shape takes a reference argument for the array and an int for the count.
			if (cb_detectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I == null)
				cb_detectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_DetectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I);
			return cb_detectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I;
		}

		static void n_DetectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I (IntPtr jnienv, IntPtr native__this, IntPtr native_faceInfos, int faceNum)
		{
			global::CN.Lorvezo.Libproject.LiveActivity __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LiveActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetArray builds a managed array from the Java one without owning its reference. A
			// null Java array gives null.
			global::CN.Lorvezo.Jni.FaceInfo[]? faceInfos = (global::CN.Lorvezo.Jni.FaceInfo[]?) JNIEnv.GetArray (native_faceInfos, JniHandleOwnership.DoNotTransfer, typeof (global::CN.Lorvezo.Jni.FaceInfo));
			__this.DetectFaceInfo (faceInfos, faceNum);
			// Copying the managed elements back into the Java array lets in-place changes made by
			// a managed override reach the Java caller.
			if (faceInfos != null)
				JNIEnv.CopyArray (faceInfos, native_faceInfos);
		}

		// FaceInfoCallback.callback, which LiveActivity implements on the Java side.
		[global::Android.Runtime.Register ("callback", "(Lcom/lorvezo/ref/FaceCallbackInfo;)Ljava/lang/Object;", "GetCallback_Lcom_lorvezo_ref_FaceCallbackInfo_Handler")]
		public virtual unsafe global::Java.Lang.Object? Callback (global::CN.Lorvezo.Reference.FaceCallbackInfo? faceCallbackInfo)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null argument becomes a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue ((faceCallbackInfo == null) ? IntPtr.Zero : ((global::Java.Lang.Object) faceCallbackInfo).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("callback.(Lcom/lorvezo/ref/FaceCallbackInfo;)Ljava/lang/Object;", this, __args);
				// The returned local reference passes to the result wrapper. A Java null result
				// gives null.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// This keeps the argument's managed wrapper reachable until Java has returned.
				GC.KeepAlive (faceCallbackInfo);
			}
		}

		static Delegate cb_callback_Lcom_lorvezo_ref_FaceCallbackInfo_;
		static Delegate GetCallback_Lcom_lorvezo_ref_FaceCallbackInfo_Handler ()
		{
			if (cb_callback_Lcom_lorvezo_ref_FaceCallbackInfo_ == null)
				cb_callback_Lcom_lorvezo_ref_FaceCallbackInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Callback_Lcom_lorvezo_ref_FaceCallbackInfo_);
			return cb_callback_Lcom_lorvezo_ref_FaceCallbackInfo_;
		}

		static IntPtr n_Callback_Lcom_lorvezo_ref_FaceCallbackInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_faceCallbackInfo)
		{
			global::CN.Lorvezo.Libproject.LiveActivity __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LiveActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The argument may be null, and GetObject then returns null. The managed result
			// becomes a new local reference, zero for null, and Java receives it as the return
			// value.
			var faceCallbackInfo = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Reference.FaceCallbackInfo> (native_faceCallbackInfo, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Callback (faceCallbackInfo));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/method[@name='detectFinished' and count(parameter)=0]"
		[global::Android.Runtime.Register ("detectFinished", "()V", "GetDetectFinishedHandler")]
		public virtual unsafe void DetectFinished ()
		{
			// The method takes no arguments, so null is passed in place of an argument buffer.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("detectFinished.()V", this, null);
		}

		static Delegate cb_detectFinished;
		static Delegate GetDetectFinishedHandler ()
		{
			if (cb_detectFinished == null)
				cb_detectFinished = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DetectFinished);
			return cb_detectFinished;
		}

		static void n_DetectFinished (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.LiveActivity __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LiveActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DetectFinished ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/method[@name='detectInfo' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("detectInfo", "(I)V", "GetDetectInfo_IHandler")]
		public virtual unsafe void DetectInfo (int info)
		{
			// The int code is passed unchanged to the Java method. Any override, Java or managed,
			// receives the same value.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (info);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("detectInfo.(I)V", this, __args);
		}

		static Delegate cb_detectInfo_I;
		static Delegate GetDetectInfo_IHandler ()
		{
			if (cb_detectInfo_I == null)
				cb_detectInfo_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_DetectInfo_I);
			return cb_detectInfo_I;
		}

		static void n_DetectInfo_I (IntPtr jnienv, IntPtr native__this, int info)
		{
			global::CN.Lorvezo.Libproject.LiveActivity __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LiveActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DetectInfo (info);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/method[@name='detectLivess' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='byte[]']]"
		[global::Android.Runtime.Register ("detectLivess", "(I[B)V", "GetDetectLivess_IarrayBHandler")]
		public virtual unsafe void DetectLivess (int livessType, byte[]? imageData)
		{
			// The byte array is copied both ways. For example, a 4-byte buffer is copied into a
			// new Java array before the call, and the same 4 positions are copied back afterwards,
			// so Java edits to those bytes show up in imageData.
			IntPtr native_imageData = JNIEnv.NewArray (imageData);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (livessType);
				__args [1] = new JniArgumentValue (native_imageData);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("detectLivess.(I[B)V", this, __args);
			} finally {
				// The copy-back and delete happen only for a non-null array, because a null
				// argument produced a zero handle with nothing to free.
				if (imageData != null) {
					JNIEnv.CopyArray (native_imageData, imageData);
					JNIEnv.DeleteLocalRef (native_imageData);
				}
			GC.KeepAlive (imageData);
			}
		}

		static Delegate cb_detectLivess_IarrayB;
		static Delegate GetDetectLivess_IarrayBHandler ()
		{
			if (cb_detectLivess_IarrayB == null)
				cb_detectLivess_IarrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_V) n_DetectLivess_IarrayB);
			return cb_detectLivess_IarrayB;
		}

		static void n_DetectLivess_IarrayB (IntPtr jnienv, IntPtr native__this, int livessType, IntPtr native_imageData)
		{
			global::CN.Lorvezo.Libproject.LiveActivity __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LiveActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java's byte array becomes a managed byte array, which is handed to the managed
			// override.
			byte[]? imageData = (byte[]?) JNIEnv.GetArray (native_imageData, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.DetectLivess (livessType, imageData);
			// Copying back makes any changes the managed override made to imageData visible in the
			// Java caller's array.
			if (imageData != null)
				JNIEnv.CopyArray (imageData, native_imageData);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/method[@name='detectReady' and count(parameter)=0]"
		[global::Android.Runtime.Register ("detectReady", "()V", "GetDetectReadyHandler")]
		public virtual unsafe void DetectReady ()
		{
			// The method takes no arguments, so there is no buffer and no reference to release.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("detectReady.()V", this, null);
		}

		static Delegate cb_detectReady;
		static Delegate GetDetectReadyHandler ()
		{
			if (cb_detectReady == null)
				cb_detectReady = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DetectReady);
			return cb_detectReady;
		}

		static void n_DetectReady (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.LiveActivity __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LiveActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DetectReady ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/method[@name='initPath' and count(parameter)=0]"
		[global::Android.Runtime.Register ("initPath", "()V", "GetInitPathHandler")]
		protected virtual unsafe void InitPath ()
		{
			// This member is protected, so only this class and its subclasses call it from managed
			// code. Java can still reach a managed override through n_InitPath.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("initPath.()V", this, null);
		}

		static Delegate cb_initPath;
		static Delegate GetInitPathHandler ()
		{
			if (cb_initPath == null)
				cb_initPath = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_InitPath);
			return cb_initPath;
		}

		static void n_InitPath (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.LiveActivity __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LiveActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.InitPath ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/method[@name='initSoundPool' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("initSoundPool", "(Landroid/content/Context;)V", "GetInitSoundPool_Landroid_content_Context_Handler")]
		public virtual unsafe void InitSoundPool (global::Android.Content.Context? ctx)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed as a zero handle. Otherwise the context's existing
				// handle is passed, and no new reference is made.
				__args [0] = new JniArgumentValue (ctx == null ? IntPtr.Zero : ((global::Java.Lang.Object) ctx).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("initSoundPool.(Landroid/content/Context;)V", this, __args);
			} finally {
				// This keeps ctx reachable until the Java call returns, so its Java peer stays
				// valid for the whole call.
				GC.KeepAlive (ctx);
			}
		}

		static Delegate cb_initSoundPool_Landroid_content_Context_;
		static Delegate GetInitSoundPool_Landroid_content_Context_Handler ()
		{
			if (cb_initSoundPool_Landroid_content_Context_ == null)
				cb_initSoundPool_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_InitSoundPool_Landroid_content_Context_);
			return cb_initSoundPool_Landroid_content_Context_;
		}

		static void n_InitSoundPool_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_ctx)
		{
			global::CN.Lorvezo.Libproject.LiveActivity __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LiveActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The context wrapper is looked up without taking the caller's reference. A null Java
			// context gives null.
			global::Android.Content.Context? ctx = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_ctx, JniHandleOwnership.DoNotTransfer);
			__this.InitSoundPool (ctx);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/method[@name='releaseSoundPool' and count(parameter)=0]"
		[global::Android.Runtime.Register ("releaseSoundPool", "()V", "GetReleaseSoundPoolHandler")]
		public virtual unsafe void ReleaseSoundPool ()
		{
			// The Java method is called virtually, so a managed override registered through
			// n_ReleaseSoundPool runs instead when one exists.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("releaseSoundPool.()V", this, null);
		}

		static Delegate cb_releaseSoundPool;
		static Delegate GetReleaseSoundPoolHandler ()
		{
			if (cb_releaseSoundPool == null)
				cb_releaseSoundPool = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ReleaseSoundPool);
			return cb_releaseSoundPool;
		}

		static void n_ReleaseSoundPool (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.LiveActivity __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LiveActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ReleaseSoundPool ();
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity$MainHandler']"
		[global::Android.Runtime.Register ("cn/lorvezo/libproject/LiveActivity$MainHandler", DoNotGenerateAcw=true)]
		public class MainHandler : global::Android.OS.Handler {
			/// <summary>
			/// Inside MainHandler, this field shadows the outer _members, so the handler's lookups
			/// target its own Java class. The $ in the name is how the JVM names a nested class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("cn/lorvezo/libproject/LiveActivity$MainHandler", typeof (LiveActivity.MainHandler));

			/// <summary>
			/// These members mirror the activity's: they expose the handler's class handle, its
			/// lookup table and its binding boundary to the base wrapper.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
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
			/// The runtime uses this constructor to wrap an existing Java handler.
			/// </summary>
			protected MainHandler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LiveActivity']/constructor[@name='LiveActivity.MainHandler' and count(parameter)=1 and parameter[1][@type='cn.lorvezo.libproject.LiveActivity']]"
			[global::Android.Runtime.Register (".ctor", "(Lcn/lorvezo/libproject/LiveActivity;)V", "")]
			public unsafe MainHandler (global::CN.Lorvezo.Libproject.LiveActivity? activity) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handler already bound to a Java object skips creation, as in the activity
				// constructor.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The activity's handle is passed to the Java constructor. A null activity is
					// passed as a zero handle.
					__args [0] = new JniArgumentValue (activity == null ? IntPtr.Zero : ((global::Java.Lang.Object) activity).Handle);
					// Creation uses the same three steps as the activity. The argument buffer goes
					// to both StartCreateInstance and FinishCreateInstance, so the one-argument
					// Java constructor is the one that runs.
					JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("(Lcn/lorvezo/libproject/LiveActivity;)V", GetType (), __args);
					SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Lcn/lorvezo/libproject/LiveActivity;)V", this, __args);
				} finally {
					// This keeps the activity wrapper reachable until the Java constructor has
					// finished with its handle.
					GC.KeepAlive (activity);
				}
			}
		}
	}
}
