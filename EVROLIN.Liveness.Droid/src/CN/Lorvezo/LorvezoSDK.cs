/*
 * Exposes the Java class cn/lorvezo/LorvezoSDK as a managed peer whose public methods each forward
 * through JNI to the Java method named in their Register attribute. A wrapper looks its method up
 * by a constant "name.signature" id in the static _members table, packs arguments into a
 * stack-allocated JniArgumentValue array, invokes the method on this object and converts the reply
 * back to managed form. For calls coming the other way, each virtual method has a lazily built
 * delegate to an n_ method that unwraps the raw JNI handles and calls the virtual method, so a
 * managed override is what runs. The nested DetectType wraps a Java enum used as the SetWorkType
 * argument.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace CN.Lorvezo
{
    // Metadata.xml XPath class reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']"
    [global::Android.Runtime.Register("cn/lorvezo/LorvezoSDK", DoNotGenerateAcw=true)]
    public class LorvezoSDK : global::Java.Lang.Object {

        /// <summary>
        /// One table per Java class, shared by all instances: it holds the class reference and
        /// resolves each "name.signature" id to a JNI method or field id. Every id string below
        /// must match the Java declaration exactly, case and signature included, or the lookup
        /// fails when that member is first used.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("cn/lorvezo/LorvezoSDK", typeof (LorvezoSDK));

        /// <summary>
        /// Raw JNI handle of the Java class held by _members, for code in this assembly that needs
        /// the class reference itself rather than an instance.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Returns the shared table so inherited Java.Lang.Object code resolves members against
        /// cn/lorvezo/LorvezoSDK instead of java/lang/Object; the two attributes only hide the
        /// property from the debugger and from editor completion.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType report the Java class and managed type at which this
        /// binding sits, read from the same _members table as JniPeerMembers so all three stay
        /// consistent with one another.
        /// </summary>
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
        /// Wraps an existing Java reference; transfer states whether this peer takes ownership of
        /// javaReference or leaves it with the caller. The runtime uses a constructor of this shape
        /// when it has to create a managed peer, for example for the object returned by Instance.
        /// </summary>
        protected LorvezoSDK (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='getInstance' and count(parameter)=0]"
        public static unsafe global::CN.Lorvezo.LorvezoSDK? Instance {
            // Nothing is cached on the managed side: each read invokes the static Java getInstance
            // through JNI with no arguments. TransferLocalRef gives the returned local reference
            // to the wrapper, and a Java null comes back as null, so callers must check the result
            // before using it.
            [Register ("getInstance", "()Lcn/lorvezo/LorvezoSDK;", "")]
            get {
                const string __id = "getInstance.()Lcn/lorvezo/LorvezoSDK;";
                var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
                return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Delegate for Java-to-managed calls of cwClearBestFace; null until
        /// GetCwClearBestFaceHandler first runs, then reused so the delegate is built only once.
        /// </summary>
        static Delegate? cb_cwClearBestFace;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on CwClearBestFace names this getter; the runtime calls it when
        /// it binds the Java method to managed code and receives a delegate over n_CwClearBestFace.
        /// The marshal type _JniMarshal_PP_V means env and this pointers in, nothing out.
        /// </summary>
        static Delegate GetCwClearBestFaceHandler ()
        {
            if (cb_cwClearBestFace == null)
                cb_cwClearBestFace = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_CwClearBestFace);
            return cb_cwClearBestFace;
        }

        /// <summary>
        /// Called from Java with raw handles: native__this is wrapped without taking ownership
        /// because that local reference belongs to the calling JNI frame, and the call goes through
        /// the virtual method so an override in a managed subclass is what runs. The ! operator
        /// only silences the nullable warning; it adds no check.
        /// </summary>
        static void n_CwClearBestFace (IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.CwClearBestFace ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwClearBestFace' and count(parameter)=0]"
        [Register ("cwClearBestFace", "()V", "GetCwClearBestFaceHandler")]
        public virtual unsafe void CwClearBestFace ()
        {
            // No arguments, so a null argument pointer is passed and the Java method runs on this
            // object's handle.
            const string __id = "cwClearBestFace.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
        }

        /// <summary>
        /// Cache for the cwDestory delegate, filled by GetCwDestoryHandler on first request.
        /// </summary>
        static Delegate? cb_cwDestory;
#pragma warning disable 0169
        static Delegate GetCwDestoryHandler ()
        {
            if (cb_cwDestory == null)
                cb_cwDestory = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_CwDestory);
            return cb_cwDestory;
        }

        /// <summary>
        /// Returns the override's int straight back to Java as the JNI result, with no conversion.
        /// </summary>
        static int n_CwDestory (IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.CwDestory ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwDestory' and count(parameter)=0]"
        [Register ("cwDestory", "()I", "GetCwDestoryHandler")]
        public virtual unsafe int CwDestory ()
        {
            // The int returned by the Java cwDestory is passed on unchanged; what its values mean
            // is decided on the Java side.
            const string __id = "cwDestory.()I";
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
            return __rm;
        }

        /// <summary>
        /// Delegate cache for cwFaceDetectTrack; the _arrayBJIIIIII suffix spells out the Java
        /// parameter list so overloads would get distinct names.
        /// </summary>
        static Delegate? cb_cwFaceDetectTrack_arrayBJIIIIII;
#pragma warning disable 0169
        /// <summary>
        /// The marshal type _JniMarshal_PPLJIIIIII_I must agree parameter for parameter with
        /// n_CwFaceDetectTrack_arrayBJIIIIII: env, this, one reference (the byte array), one long,
        /// six ints, int result.
        /// </summary>
        static Delegate GetCwFaceDetectTrack_arrayBJIIIIIIHandler ()
        {
            if (cb_cwFaceDetectTrack_arrayBJIIIIII == null)
                cb_cwFaceDetectTrack_arrayBJIIIIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJIIIIII_I) n_CwFaceDetectTrack_arrayBJIIIIII);
            return cb_cwFaceDetectTrack_arrayBJIIIIII;
        }

        /// <summary>
        /// Java-to-managed path for cwFaceDetectTrack: the Java byte[] is copied into a fresh
        /// managed array, the override receives that copy, and afterwards the copy is written back
        /// over the Java array so in-place edits made by the override are seen by the Java caller.
        /// A null Java array arrives as null data and skips the write-back.
        /// </summary>
        static int n_CwFaceDetectTrack_arrayBJIIIIII (IntPtr jnienv, IntPtr native__this, IntPtr native_data, long time, int width, int height, int format, int angle, int mirror, int op)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            byte[]? data = (byte[]?) JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
            int __ret = __this.CwFaceDetectTrack (data, time, width, height, format, angle, mirror, op);
            if (data != null)
                JNIEnv.CopyArray (data, native_data);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwFaceDetectTrack' and count(parameter)=8 and parameter[1][@type='byte[]'] and parameter[2][@type='long'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int'] and parameter[8][@type='int']]"
        [Register ("cwFaceDetectTrack", "([BJIIIIII)I", "GetCwFaceDetectTrack_arrayBJIIIIIIHandler")]
        public virtual unsafe int CwFaceDetectTrack (byte[] data, long time, int width, int height, int format, int angle, int mirror, int op)
        {
            // Signature ([BJIIIIII)I: a byte array, a long time value, six ints, and an int
            // result.
            const string __id = "cwFaceDetectTrack.([BJIIIIII)I";
            // Copies data into a new Java byte array; its local reference is released in the
            // finally block below.
            IntPtr native_data = JNIEnv.NewArray (data);
            try {
                // Slots 0 to 7 follow the Java parameter order: array handle, time, width, height,
                // format, angle, mirror, op. Swapping two int slots, say width and height, would
                // still pass JNI but send the values to the wrong Java parameters.
                JniArgumentValue* __args = stackalloc JniArgumentValue [8];
                __args [0] = new JniArgumentValue (native_data);
                __args [1] = new JniArgumentValue (time);
                __args [2] = new JniArgumentValue (width);
                __args [3] = new JniArgumentValue (height);
                __args [4] = new JniArgumentValue (format);
                __args [5] = new JniArgumentValue (angle);
                __args [6] = new JniArgumentValue (mirror);
                __args [7] = new JniArgumentValue (op);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                // Copies the Java array back into data so changes made on the Java side during the
                // call appear in the caller's buffer, then frees the local reference. Both run
                // even when the call throws, and both are skipped when data is null.
                if (data != null) {
                    JNIEnv.CopyArray (native_data, data);
                    JNIEnv.DeleteLocalRef (native_data);
                }

                // Keeps data reachable until the Java call and the copy-back are done.
                GC.KeepAlive (data);
            }
        }

        /// <summary>
        /// Delegate cache for cwFaceInfoCallback, built once on first request.
        /// </summary>
        static Delegate? cb_cwFaceInfoCallback_Lcn_lorvezo_callback_FaceInfoCallback_;
#pragma warning disable 0169
        /// <summary>
        /// _JniMarshal_PPL_V: env, this and one object reference in, nothing out.
        /// </summary>
        static Delegate GetCwFaceInfoCallback_Lcn_lorvezo_callback_FaceInfoCallback_Handler ()
        {
            if (cb_cwFaceInfoCallback_Lcn_lorvezo_callback_FaceInfoCallback_ == null)
                cb_cwFaceInfoCallback_Lcn_lorvezo_callback_FaceInfoCallback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_CwFaceInfoCallback_Lcn_lorvezo_callback_FaceInfoCallback_);
            return cb_cwFaceInfoCallback_Lcn_lorvezo_callback_FaceInfoCallback_;
        }

        static void n_CwFaceInfoCallback_Lcn_lorvezo_callback_FaceInfoCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_faceInfoCallback)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Wraps the Java callback object as IFaceInfoCallback without taking ownership of its
            // handle, so the override receives a managed object it can call back through.
            global::CN.Lorvezo.Callback.IFaceInfoCallback? faceInfoCallback = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Callback.IFaceInfoCallback> (native_faceInfoCallback, JniHandleOwnership.DoNotTransfer)!;
            __this.CwFaceInfoCallback (faceInfoCallback);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwFaceInfoCallback' and count(parameter)=1 and parameter[1][@type='cn.lorvezo.callback.FaceInfoCallback']]"
        [Register ("cwFaceInfoCallback", "(Lcn/lorvezo/callback/FaceInfoCallback;)V", "GetCwFaceInfoCallback_Lcn_lorvezo_callback_FaceInfoCallback_Handler")]
        public virtual unsafe void CwFaceInfoCallback (global::CN.Lorvezo.Callback.IFaceInfoCallback? faceInfoCallback)
        {
            // Registers a callback object with the Java side; the Java method returns nothing.
            const string __id = "cwFaceInfoCallback.(Lcn/lorvezo/callback/FaceInfoCallback;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null callback is sent as a null JNI reference; otherwise the object is cast to
                // Java.Lang.Object to reach its handle, so a non-null implementation must derive
                // from Java.Lang.Object or the cast throws InvalidCastException before Java is
                // called.
                __args [0] = new JniArgumentValue ((faceInfoCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) faceInfoCallback).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps the callback reachable until this Java call returns; how long Java holds
                // on to it afterwards is not controlled here.
                GC.KeepAlive (faceInfoCallback);
            }
        }

        static Delegate? cb_cwGetBestInfo;
#pragma warning disable 0169
        static Delegate GetCwGetBestInfoHandler ()
        {
            if (cb_cwGetBestInfo == null)
                cb_cwGetBestInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CwGetBestInfo);
            return cb_cwGetBestInfo;
        }

        /// <summary>
        /// _JniMarshal_PP_L handler: the override's string result goes back to Java as an object
        /// reference.
        /// </summary>
        static IntPtr n_CwGetBestInfo (IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // NewString copies the override's managed string into a new Java string and returns
            // that local reference as the Java method's result.
            return JNIEnv.NewString (__this.CwGetBestInfo ());
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwGetBestInfo' and count(parameter)=0]"
        [Register ("cwGetBestInfo", "()Ljava/lang/String;", "GetCwGetBestInfoHandler")]
        public virtual unsafe string? CwGetBestInfo ()
        {
            // Signature ()Ljava/lang/String;: no arguments, one Java string back.
            const string __id = "cwGetBestInfo.()Ljava/lang/String;";
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
            // GetString copies the Java string into a managed string and, with TransferLocalRef,
            // frees the returned local reference; a Java null becomes null.
            return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        static Delegate? cb_cwGetClipedBestFace;
#pragma warning disable 0169
        static Delegate GetCwGetClipedBestFaceHandler ()
        {
            if (cb_cwGetClipedBestFace == null)
                cb_cwGetClipedBestFace = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CwGetClipedBestFace);
            return cb_cwGetClipedBestFace;
        }

        /// <summary>
        /// Java-to-managed path for cwGetClipedBestFace, returning a Java byte array.
        /// </summary>
        static IntPtr n_CwGetClipedBestFace (IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // NewArray copies the override's managed byte[] into a new Java array handed to the
            // caller; changes made to the managed array afterwards are not seen by Java.
            return JNIEnv.NewArray (__this.CwGetClipedBestFace ());
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwGetClipedBestFace' and count(parameter)=0]"
        [Register ("cwGetClipedBestFace", "()[B", "GetCwGetClipedBestFaceHandler")]
        public virtual unsafe byte[]? CwGetClipedBestFace ()
        {
            // Signature ()[B: no arguments, a Java byte array back.
            const string __id = "cwGetClipedBestFace.()[B";
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
            // The Java bytes are copied into a new managed byte[] and the local reference is
            // freed, so the result is a snapshot: writing to it does not change any data held on
            // the Java side. A Java null yields null.
            return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
        }

        /// <summary>
        /// Delegate cache for cwGetIDFaceImage, which takes and returns an android.graphics.Bitmap.
        /// </summary>
        static Delegate? cb_cwGetIDFaceImage_Landroid_graphics_Bitmap_;
#pragma warning disable 0169
        static Delegate GetCwGetIDFaceImage_Landroid_graphics_Bitmap_Handler ()
        {
            if (cb_cwGetIDFaceImage_Landroid_graphics_Bitmap_ == null)
                cb_cwGetIDFaceImage_Landroid_graphics_Bitmap_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_CwGetIDFaceImage_Landroid_graphics_Bitmap_);
            return cb_cwGetIDFaceImage_Landroid_graphics_Bitmap_;
        }

        /// <summary>
        /// Wraps the incoming Java bitmap without owning it, calls the override, and returns a new
        /// local reference to the Java object behind the bitmap it returns rather than the managed
        /// peer's own reference.
        /// </summary>
        static IntPtr n_CwGetIDFaceImage_Landroid_graphics_Bitmap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_srcBitmap)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Android.Graphics.Bitmap? srcBitmap = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_srcBitmap, JniHandleOwnership.DoNotTransfer)!;
            IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.CwGetIDFaceImage (srcBitmap));
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwGetIDFaceImage' and count(parameter)=1 and parameter[1][@type='android.graphics.Bitmap']]"
        [Register ("cwGetIDFaceImage", "(Landroid/graphics/Bitmap;)Landroid/graphics/Bitmap;", "GetCwGetIDFaceImage_Landroid_graphics_Bitmap_Handler")]
        public virtual unsafe global::Android.Graphics.Bitmap? CwGetIDFaceImage (global::Android.Graphics.Bitmap? srcBitmap)
        {
            // Signature (Landroid/graphics/Bitmap;)Landroid/graphics/Bitmap;: one bitmap in, one
            // bitmap out.
            const string __id = "cwGetIDFaceImage.(Landroid/graphics/Bitmap;)Landroid/graphics/Bitmap;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // srcBitmap is sent by handle, or as a null reference when null.
                __args [0] = new JniArgumentValue ((srcBitmap == null) ? IntPtr.Zero : ((global::Java.Lang.Object) srcBitmap).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                // Wraps the returned bitmap reference, taking over its local reference; a Java
                // null gives null.
                return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Keeps srcBitmap's peer alive until Java has finished with its handle.
                GC.KeepAlive (srcBitmap);
            }
        }

        /// <summary>
        /// Delegate cache for cwGetNextFace, filled on first request.
        /// </summary>
        static Delegate? cb_cwGetNextFace;
#pragma warning disable 0169
        static Delegate GetCwGetNextFaceHandler ()
        {
            if (cb_cwGetNextFace == null)
                cb_cwGetNextFace = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CwGetNextFace);
            return cb_cwGetNextFace;
        }

        static IntPtr n_CwGetNextFace (IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Same byte-array path as n_CwGetClipedBestFace: the override's bytes are copied into
            // a new Java array for the caller.
            return JNIEnv.NewArray (__this.CwGetNextFace ());
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwGetNextFace' and count(parameter)=0]"
        [Register ("cwGetNextFace", "()[B", "GetCwGetNextFaceHandler")]
        public virtual unsafe byte[]? CwGetNextFace ()
        {
            // Signature ()[B, like cwGetClipedBestFace and cwGetOriBestFace.
            const string __id = "cwGetNextFace.()[B";
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
            // Returns a managed copy of the Java byte array, or null for a Java null.
            return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
        }

        /// <summary>
        /// Delegate cache for cwGetNextInfo.
        /// </summary>
        static Delegate? cb_cwGetNextInfo;
#pragma warning disable 0169
        static Delegate GetCwGetNextInfoHandler ()
        {
            if (cb_cwGetNextInfo == null)
                cb_cwGetNextInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CwGetNextInfo);
            return cb_cwGetNextInfo;
        }

        static IntPtr n_CwGetNextInfo (IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The override's string is copied into a new Java string returned to the caller.
            return JNIEnv.NewString (__this.CwGetNextInfo ());
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwGetNextInfo' and count(parameter)=0]"
        [Register ("cwGetNextInfo", "()Ljava/lang/String;", "GetCwGetNextInfoHandler")]
        public virtual unsafe string? CwGetNextInfo ()
        {
            // Signature ()Ljava/lang/String;, same shape as cwGetBestInfo and cwGetVersionInfo.
            const string __id = "cwGetNextInfo.()Ljava/lang/String;";
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
            // Copies the Java string into managed memory and frees its local reference.
            return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate cache for cwGetOriBestFace.
        /// </summary>
        static Delegate? cb_cwGetOriBestFace;
#pragma warning disable 0169
        static Delegate GetCwGetOriBestFaceHandler ()
        {
            if (cb_cwGetOriBestFace == null)
                cb_cwGetOriBestFace = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CwGetOriBestFace);
            return cb_cwGetOriBestFace;
        }

        static IntPtr n_CwGetOriBestFace (IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Copies the override's managed bytes into a new Java array for the Java caller.
            return JNIEnv.NewArray (__this.CwGetOriBestFace ());
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwGetOriBestFace' and count(parameter)=0]"
        [Register ("cwGetOriBestFace", "()[B", "GetCwGetOriBestFaceHandler")]
        public virtual unsafe byte[]? CwGetOriBestFace ()
        {
            // Signature ()[B: no arguments, a Java byte array back.
            const string __id = "cwGetOriBestFace.()[B";
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
            // The caller gets its own managed copy; the Java array's local reference is released
            // here.
            return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
        }

        /// <summary>
        /// Delegate cache for cwGetParam, which takes a FaceParam object.
        /// </summary>
        static Delegate? cb_cwGetParam_Lcn_lorvezo_jni_FaceParam_;
#pragma warning disable 0169
        static Delegate GetCwGetParam_Lcn_lorvezo_jni_FaceParam_Handler ()
        {
            if (cb_cwGetParam_Lcn_lorvezo_jni_FaceParam_ == null)
                cb_cwGetParam_Lcn_lorvezo_jni_FaceParam_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_CwGetParam_Lcn_lorvezo_jni_FaceParam_);
            return cb_cwGetParam_Lcn_lorvezo_jni_FaceParam_;
        }

        static int n_CwGetParam_Lcn_lorvezo_jni_FaceParam_ (IntPtr jnienv, IntPtr native__this, IntPtr native_faceParam)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Wraps the incoming FaceParam without owning its reference; the override's int result
            // goes back to Java unchanged.
            global::CN.Lorvezo.Jni.FaceParam? faceParam = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Jni.FaceParam> (native_faceParam, JniHandleOwnership.DoNotTransfer)!;
            int __ret = __this.CwGetParam (faceParam);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwGetParam' and count(parameter)=1 and parameter[1][@type='cn.lorvezo.jni.FaceParam']]"
        [Register ("cwGetParam", "(Lcn/lorvezo/jni/FaceParam;)I", "GetCwGetParam_Lcn_lorvezo_jni_FaceParam_Handler")]
        public virtual unsafe int CwGetParam (global::CN.Lorvezo.Jni.FaceParam? faceParam)
        {
            // Signature (Lcn/lorvezo/jni/FaceParam;)I: a FaceParam object in, an int out.
            const string __id = "cwGetParam.(Lcn/lorvezo/jni/FaceParam;)I";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // FaceParam is a class wrapper, so its Handle is read directly without a cast to
                // Java.Lang.Object; a null faceParam is sent as a null JNI reference.
                __args [0] = new JniArgumentValue (faceParam == null ? IntPtr.Zero : faceParam.Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                // Keeps faceParam alive so its handle stays valid during the Java call.
                GC.KeepAlive (faceParam);
            }
        }

        /// <summary>
        /// Delegate cache for cwGetVersionInfo.
        /// </summary>
        static Delegate? cb_cwGetVersionInfo;
#pragma warning disable 0169
        static Delegate GetCwGetVersionInfoHandler ()
        {
            if (cb_cwGetVersionInfo == null)
                cb_cwGetVersionInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CwGetVersionInfo);
            return cb_cwGetVersionInfo;
        }

        static IntPtr n_CwGetVersionInfo (IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Converts the override's string into a new Java string local reference returned to
            // Java.
            return JNIEnv.NewString (__this.CwGetVersionInfo ());
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwGetVersionInfo' and count(parameter)=0]"
        [Register ("cwGetVersionInfo", "()Ljava/lang/String;", "GetCwGetVersionInfoHandler")]
        public virtual unsafe string? CwGetVersionInfo ()
        {
            // Signature ()Ljava/lang/String;: no arguments, a Java string back.
            const string __id = "cwGetVersionInfo.()Ljava/lang/String;";
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
            // Copies the result into a managed string and frees the Java local reference; a Java
            // null becomes null.
            return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate cache for cwImageAnaly, which takes a bitmap and a callback object.
        /// </summary>
        static Delegate? cb_cwImageAnaly_Landroid_graphics_Bitmap_Lcn_lorvezo_callback_ImageAnalyCallBack_;
#pragma warning disable 0169
        static Delegate GetCwImageAnaly_Landroid_graphics_Bitmap_Lcn_lorvezo_callback_ImageAnalyCallBack_Handler ()
        {
            // _JniMarshal_PPLL_V: env, this and two object references in, nothing out.
            if (cb_cwImageAnaly_Landroid_graphics_Bitmap_Lcn_lorvezo_callback_ImageAnalyCallBack_ == null)
                cb_cwImageAnaly_Landroid_graphics_Bitmap_Lcn_lorvezo_callback_ImageAnalyCallBack_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_CwImageAnaly_Landroid_graphics_Bitmap_Lcn_lorvezo_callback_ImageAnalyCallBack_);
            return cb_cwImageAnaly_Landroid_graphics_Bitmap_Lcn_lorvezo_callback_ImageAnalyCallBack_;
        }

        /// <summary>
        /// Wraps both handles without ownership and forwards them to the override in the same
        /// order; either can be null if Java passed null, since the ! operator only silences the
        /// nullable warning.
        /// </summary>
        static void n_CwImageAnaly_Landroid_graphics_Bitmap_Lcn_lorvezo_callback_ImageAnalyCallBack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_srcBitmap, IntPtr native_imageAnalyCallBack)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Android.Graphics.Bitmap? srcBitmap = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_srcBitmap, JniHandleOwnership.DoNotTransfer)!;
            global::CN.Lorvezo.Callback.IImageAnalyCallBack? imageAnalyCallBack = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Callback.IImageAnalyCallBack> (native_imageAnalyCallBack, JniHandleOwnership.DoNotTransfer)!;
            __this.CwImageAnaly (srcBitmap, imageAnalyCallBack);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwImageAnaly' and count(parameter)=2 and parameter[1][@type='android.graphics.Bitmap'] and parameter[2][@type='cn.lorvezo.callback.ImageAnalyCallBack']]"
        [Register ("cwImageAnaly", "(Landroid/graphics/Bitmap;Lcn/lorvezo/callback/ImageAnalyCallBack;)V", "GetCwImageAnaly_Landroid_graphics_Bitmap_Lcn_lorvezo_callback_ImageAnalyCallBack_Handler")]
        public virtual unsafe void CwImageAnaly (global::Android.Graphics.Bitmap? srcBitmap, global::CN.Lorvezo.Callback.IImageAnalyCallBack? imageAnalyCallBack)
        {
            // Signature (Landroid/graphics/Bitmap;Lcn/lorvezo/callback/ImageAnalyCallBack;)V: the
            // bitmap first, the callback second, no return value.
            const string __id = "cwImageAnaly.(Landroid/graphics/Bitmap;Lcn/lorvezo/callback/ImageAnalyCallBack;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // Each argument is sent by handle, or as a null reference when null; a non-null
                // callback must derive from Java.Lang.Object or the cast throws.
                __args [0] = new JniArgumentValue ((srcBitmap == null) ? IntPtr.Zero : ((global::Java.Lang.Object) srcBitmap).Handle);
                __args [1] = new JniArgumentValue ((imageAnalyCallBack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) imageAnalyCallBack).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Both arguments stay reachable until Java returns, so neither handle can be
                // invalidated by a collection during the call.
                GC.KeepAlive (srcBitmap);
                GC.KeepAlive (imageAnalyCallBack);
            }
        }

        /// <summary>
        /// Delegate cache for cwInit, which takes a Context and a string and returns an int.
        /// </summary>
        static Delegate? cb_cwInit_Landroid_content_Context_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetCwInit_Landroid_content_Context_Ljava_lang_String_Handler ()
        {
            if (cb_cwInit_Landroid_content_Context_Ljava_lang_String_ == null)
                cb_cwInit_Landroid_content_Context_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_I) n_CwInit_Landroid_content_Context_Ljava_lang_String_);
            return cb_cwInit_Landroid_content_Context_Ljava_lang_String_;
        }

        /// <summary>
        /// _JniMarshal_PPLL_I entry point: two object references in, an int out.
        /// </summary>
        static int n_CwInit_Landroid_content_Context_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_pLicence)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer)!;
            // Copies the Java string into a managed string without freeing the reference, which
            // the calling JNI frame still owns.
            string? pLicence = JNIEnv.GetString (native_pLicence, JniHandleOwnership.DoNotTransfer)!;
            int __ret = __this.CwInit (context, pLicence);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwInit' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
        [Register ("cwInit", "(Landroid/content/Context;Ljava/lang/String;)I", "GetCwInit_Landroid_content_Context_Ljava_lang_String_Handler")]
        public virtual unsafe int CwInit (global::Android.Content.Context? context, string? pLicence)
        {
            // Signature (Landroid/content/Context;Ljava/lang/String;)I: a Context and a string in,
            // an int out.
            const string __id = "cwInit.(Landroid/content/Context;Ljava/lang/String;)I";
            // pLicence is copied into a new Java string before the try, so the finally below can
            // always delete that local reference, even when the call throws.
            var native_pLicence = JNIEnv.NewString (pLicence);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // Context goes by handle, or as a null reference; slot 1 holds the Java string
                // created above.
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue (native_pLicence);
                // The int result from the Java cwInit is returned unchanged; its meaning is
                // decided on the Java side.
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                // Frees the temporary Java string so repeated calls do not pile up local
                // references in the current JNI frame.
                JNIEnv.DeleteLocalRef (native_pLicence);
                GC.KeepAlive (context);
            }
        }

        /// <summary>
        /// Delegate cache for cwLivessInfoCallback.
        /// </summary>
        static Delegate? cb_cwLivessInfoCallback_Lcn_lorvezo_callback_LivessCallBack_;
#pragma warning disable 0169
        static Delegate GetCwLivessInfoCallback_Lcn_lorvezo_callback_LivessCallBack_Handler ()
        {
            if (cb_cwLivessInfoCallback_Lcn_lorvezo_callback_LivessCallBack_ == null)
                cb_cwLivessInfoCallback_Lcn_lorvezo_callback_LivessCallBack_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_CwLivessInfoCallback_Lcn_lorvezo_callback_LivessCallBack_);
            return cb_cwLivessInfoCallback_Lcn_lorvezo_callback_LivessCallBack_;
        }

        static void n_CwLivessInfoCallback_Lcn_lorvezo_callback_LivessCallBack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_livessCallBack)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Wraps the Java callback as ILivessCallBack without taking ownership, then passes it
            // to the override.
            global::CN.Lorvezo.Callback.ILivessCallBack? livessCallBack = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Callback.ILivessCallBack> (native_livessCallBack, JniHandleOwnership.DoNotTransfer)!;
            __this.CwLivessInfoCallback (livessCallBack);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwLivessInfoCallback' and count(parameter)=1 and parameter[1][@type='cn.lorvezo.callback.LivessCallBack']]"
        [Register ("cwLivessInfoCallback", "(Lcn/lorvezo/callback/LivessCallBack;)V", "GetCwLivessInfoCallback_Lcn_lorvezo_callback_LivessCallBack_Handler")]
        public virtual unsafe void CwLivessInfoCallback (global::CN.Lorvezo.Callback.ILivessCallBack? livessCallBack)
        {
            // Signature (Lcn/lorvezo/callback/LivessCallBack;)V: one callback object in, nothing
            // out.
            const string __id = "cwLivessInfoCallback.(Lcn/lorvezo/callback/LivessCallBack;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null callback is sent as a null reference; a non-null one must derive from
                // Java.Lang.Object for the cast to succeed.
                __args [0] = new JniArgumentValue ((livessCallBack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) livessCallBack).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps the callback alive until the Java call returns.
                GC.KeepAlive (livessCallBack);
            }
        }

        /// <summary>
        /// Delegate cache for cwPushFrame; the suffix records a byte array followed by five ints.
        /// </summary>
        static Delegate? cb_cwPushFrame_arrayBIIIII;
#pragma warning disable 0169
        static Delegate GetCwPushFrame_arrayBIIIIIHandler ()
        {
            if (cb_cwPushFrame_arrayBIIIII == null)
                cb_cwPushFrame_arrayBIIIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIIIII_V) n_CwPushFrame_arrayBIIIII);
            return cb_cwPushFrame_arrayBIIIII;
        }

        /// <summary>
        /// Like n_CwFaceDetectTrack_arrayBJIIIIII but with no time value and no result: the Java
        /// frame buffer is copied into a managed array, passed to the override, then copied back
        /// over the Java array when not null.
        /// </summary>
        static void n_CwPushFrame_arrayBIIIII (IntPtr jnienv, IntPtr native__this, IntPtr native_frameData, int frameW, int frameH, int frameFormat, int frameAngle, int frameMirror)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            byte[]? frameData = (byte[]?) JNIEnv.GetArray (native_frameData, JniHandleOwnership.DoNotTransfer, typeof (byte));
            __this.CwPushFrame (frameData, frameW, frameH, frameFormat, frameAngle, frameMirror);
            if (frameData != null)
                JNIEnv.CopyArray (frameData, native_frameData);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwPushFrame' and count(parameter)=6 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int']]"
        [Register ("cwPushFrame", "([BIIIII)V", "GetCwPushFrame_arrayBIIIIIHandler")]
        public virtual unsafe void CwPushFrame (byte[] frameData, int frameW, int frameH, int frameFormat, int frameAngle, int frameMirror)
        {
            // Signature ([BIIIII)V: frame bytes, then width, height, format, angle and mirror as
            // ints, no return value.
            const string __id = "cwPushFrame.([BIIIII)V";
            // Copies frameData into a new Java array; its local reference is freed in the finally
            // block.
            IntPtr native_frameData = JNIEnv.NewArray (frameData);
            try {
                // Six slots in Java parameter order; the byte array handle comes first.
                JniArgumentValue* __args = stackalloc JniArgumentValue [6];
                __args [0] = new JniArgumentValue (native_frameData);
                __args [1] = new JniArgumentValue (frameW);
                __args [2] = new JniArgumentValue (frameH);
                __args [3] = new JniArgumentValue (frameFormat);
                __args [4] = new JniArgumentValue (frameAngle);
                __args [5] = new JniArgumentValue (frameMirror);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Writes any Java-side changes back into frameData and frees the local reference;
                // skipped when frameData is null, and run even when the call throws.
                if (frameData != null) {
                    JNIEnv.CopyArray (native_frameData, frameData);
                    JNIEnv.DeleteLocalRef (native_frameData);
                }

                // Keeps frameData reachable until the call and copy-back have finished.
                GC.KeepAlive (frameData);
            }
        }

        /// <summary>
        /// Delegate cache for cwReleaseDetector, an argument-free method returning int.
        /// </summary>
        static Delegate? cb_cwReleaseDetector;
#pragma warning disable 0169
        static Delegate GetCwReleaseDetectorHandler ()
        {
            if (cb_cwReleaseDetector == null)
                cb_cwReleaseDetector = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_CwReleaseDetector);
            return cb_cwReleaseDetector;
        }

        static int n_CwReleaseDetector (IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Returns the override's int result directly to the Java caller.
            return __this.CwReleaseDetector ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwReleaseDetector' and count(parameter)=0]"
        [Register ("cwReleaseDetector", "()I", "GetCwReleaseDetectorHandler")]
        public virtual unsafe int CwReleaseDetector ()
        {
            // Signature ()I: no arguments, an int back, returned unchanged.
            const string __id = "cwReleaseDetector.()I";
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
            return __rm;
        }

        /// <summary>
        /// Delegate cache for cwResetLivenessTarget.
        /// </summary>
        static Delegate? cb_cwResetLivenessTarget;
#pragma warning disable 0169
        static Delegate GetCwResetLivenessTargetHandler ()
        {
            if (cb_cwResetLivenessTarget == null)
                cb_cwResetLivenessTarget = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_CwResetLivenessTarget);
            return cb_cwResetLivenessTarget;
        }

        static int n_CwResetLivenessTarget (IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Forwards the Java call to the virtual method and returns its int.
            return __this.CwResetLivenessTarget ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwResetLivenessTarget' and count(parameter)=0]"
        [Register ("cwResetLivenessTarget", "()I", "GetCwResetLivenessTargetHandler")]
        public virtual unsafe int CwResetLivenessTarget ()
        {
            // Signature ()I; the int from Java is passed on as is.
            const string __id = "cwResetLivenessTarget.()I";
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
            return __rm;
        }

        /// <summary>
        /// Delegate cache for cwResetLiving.
        /// </summary>
        static Delegate? cb_cwResetLiving;
#pragma warning disable 0169
        static Delegate GetCwResetLivingHandler ()
        {
            if (cb_cwResetLiving == null)
                cb_cwResetLiving = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_CwResetLiving);
            return cb_cwResetLiving;
        }

        static int n_CwResetLiving (IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Forwards to the virtual CwResetLiving and returns its int.
            return __this.CwResetLiving ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwResetLiving' and count(parameter)=0]"
        [Register ("cwResetLiving", "()I", "GetCwResetLivingHandler")]
        public virtual unsafe int CwResetLiving ()
        {
            // Signature ()I: no arguments, an int result.
            const string __id = "cwResetLiving.()I";
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
            return __rm;
        }

        /// <summary>
        /// Delegate cache for cwSetLivessLevel, which takes one int.
        /// </summary>
        static Delegate? cb_cwSetLivessLevel_I;
#pragma warning disable 0169
        /// <summary>
        /// Marked Obsolete because it refers to the obsolete n_CwSetLivessLevel_I; C# gives no
        /// obsolete warning for using an obsolete member from inside another obsolete member.
        /// </summary>
        [Obsolete]
        static Delegate GetCwSetLivessLevel_IHandler ()
        {
            if (cb_cwSetLivessLevel_I == null)
                cb_cwSetLivessLevel_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_CwSetLivessLevel_I);
            return cb_cwSetLivessLevel_I;
        }

        /// <summary>
        /// Obsolete for the same reason: it calls CwSetLivessLevel, which carries the Obsolete
        /// attribute.
        /// </summary>
        [Obsolete]
        static void n_CwSetLivessLevel_I (IntPtr jnienv, IntPtr native__this, int levelType)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.CwSetLivessLevel (levelType);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwSetLivessLevel' and count(parameter)=1 and parameter[1][@type='int']]"
        [Obsolete ("deprecated")]
        [Register ("cwSetLivessLevel", "(I)V", "GetCwSetLivessLevel_IHandler")]
        public virtual unsafe void CwSetLivessLevel (int levelType)
        {
            // An int argument needs no local reference to free and no object to keep alive, so
            // this wrapper has no try/finally, unlike the ones taking references.
            const string __id = "cwSetLivessLevel.(I)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (levelType);
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Delegate cache for cwStartLivess.
        /// </summary>
        static Delegate? cb_cwStartLivess_I;
#pragma warning disable 0169
        static Delegate GetCwStartLivess_IHandler ()
        {
            if (cb_cwStartLivess_I == null)
                cb_cwStartLivess_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_CwStartLivess_I);
            return cb_cwStartLivess_I;
        }

        /// <summary>
        /// _JniMarshal_PPI_V entry point: the int arrives already unpacked and is passed to the
        /// override.
        /// </summary>
        static void n_CwStartLivess_I (IntPtr jnienv, IntPtr native__this, int livessType)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.CwStartLivess (livessType);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwStartLivess' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("cwStartLivess", "(I)V", "GetCwStartLivess_IHandler")]
        public virtual unsafe void CwStartLivess (int livessType)
        {
            // Signature (I)V: livessType goes as a plain JNI int; no check is made here on which
            // values the Java side accepts.
            const string __id = "cwStartLivess.(I)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (livessType);
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Delegate cache for cwStopLivess.
        /// </summary>
        static Delegate? cb_cwStopLivess;
#pragma warning disable 0169
        static Delegate GetCwStopLivessHandler ()
        {
            if (cb_cwStopLivess == null)
                cb_cwStopLivess = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_CwStopLivess);
            return cb_cwStopLivess;
        }

        static void n_CwStopLivess (IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Forwards the Java call to the virtual CwStopLivess.
            __this.CwStopLivess ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwStopLivess' and count(parameter)=0]"
        [Register ("cwStopLivess", "()V", "GetCwStopLivessHandler")]
        public virtual unsafe void CwStopLivess ()
        {
            // Signature ()V: no arguments and no result.
            const string __id = "cwStopLivess.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
        }

        /// <summary>
        /// Delegate cache for cwVerifyBestImg.
        /// </summary>
        static Delegate? cb_cwVerifyBestImg;
#pragma warning disable 0169
        static Delegate GetCwVerifyBestImgHandler ()
        {
            if (cb_cwVerifyBestImg == null)
                cb_cwVerifyBestImg = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_CwVerifyBestImg);
            return cb_cwVerifyBestImg;
        }

        static int n_CwVerifyBestImg (IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Returns the override's int to Java unchanged.
            return __this.CwVerifyBestImg ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwVerifyBestImg' and count(parameter)=0]"
        [Register ("cwVerifyBestImg", "()I", "GetCwVerifyBestImgHandler")]
        public virtual unsafe int CwVerifyBestImg ()
        {
            // Signature ()I: no arguments, an int result from Java.
            const string __id = "cwVerifyBestImg.()I";
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
            return __rm;
        }

        /// <summary>
        /// Delegate cache for cwsetParam; note the lowercase s in the Java name.
        /// </summary>
        static Delegate? cb_cwsetParam_Lcn_lorvezo_jni_FaceParam_;
#pragma warning disable 0169
        static Delegate GetCwsetParam_Lcn_lorvezo_jni_FaceParam_Handler ()
        {
            if (cb_cwsetParam_Lcn_lorvezo_jni_FaceParam_ == null)
                cb_cwsetParam_Lcn_lorvezo_jni_FaceParam_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_CwsetParam_Lcn_lorvezo_jni_FaceParam_);
            return cb_cwsetParam_Lcn_lorvezo_jni_FaceParam_;
        }

        static int n_CwsetParam_Lcn_lorvezo_jni_FaceParam_ (IntPtr jnienv, IntPtr native__this, IntPtr native_faceParam)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::CN.Lorvezo.Jni.FaceParam? faceParam = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Jni.FaceParam> (native_faceParam, JniHandleOwnership.DoNotTransfer)!;
            // Wraps the incoming FaceParam without owning it and returns the override's int to
            // Java.
            int __ret = __this.CwsetParam (faceParam);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='cwsetParam' and count(parameter)=1 and parameter[1][@type='cn.lorvezo.jni.FaceParam']]"
        [Register ("cwsetParam", "(Lcn/lorvezo/jni/FaceParam;)I", "GetCwsetParam_Lcn_lorvezo_jni_FaceParam_Handler")]
        public virtual unsafe int CwsetParam (global::CN.Lorvezo.Jni.FaceParam? faceParam)
        {
            // The Java method is cwsetParam with a lowercase s, unlike cwGetParam; the id must
            // keep that exact spelling because JNI lookup is case-sensitive.
            const string __id = "cwsetParam.(Lcn/lorvezo/jni/FaceParam;)I";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // FaceParam's Handle is read directly; a null faceParam is sent as a null
                // reference.
                __args [0] = new JniArgumentValue (faceParam == null ? IntPtr.Zero : faceParam.Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                // Keeps faceParam alive until Java returns.
                GC.KeepAlive (faceParam);
            }
        }

        /// <summary>
        /// Delegate cache for setOperator, which takes one int.
        /// </summary>
        static Delegate? cb_setOperator_I;
#pragma warning disable 0169
        static Delegate GetSetOperator_IHandler ()
        {
            if (cb_setOperator_I == null)
                cb_setOperator_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetOperator_I);
            return cb_setOperator_I;
        }

        static void n_SetOperator_I (IntPtr jnienv, IntPtr native__this, int op)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Forwards the int from Java to the virtual SetOperator.
            __this.SetOperator (op);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='setOperator' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("setOperator", "(I)V", "GetSetOperator_IHandler")]
        public virtual unsafe void SetOperator (int op)
        {
            // Signature (I)V: op is passed as a JNI int with no range check here.
            const string __id = "setOperator.(I)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (op);
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Delegate cache for setPushFrame, which takes a boolean.
        /// </summary>
        static Delegate? cb_setPushFrame_Z;
#pragma warning disable 0169
        static Delegate GetSetPushFrame_ZHandler ()
        {
            if (cb_setPushFrame_Z == null)
                cb_setPushFrame_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetPushFrame_Z);
            return cb_setPushFrame_Z;
        }

        /// <summary>
        /// _JniMarshal_PPZ_V delivers the JNI boolean already as a managed bool.
        /// </summary>
        static void n_SetPushFrame_Z (IntPtr jnienv, IntPtr native__this, bool pushFrame)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.SetPushFrame (pushFrame);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='setPushFrame' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register ("setPushFrame", "(Z)V", "GetSetPushFrame_ZHandler")]
        public virtual unsafe void SetPushFrame (bool pushFrame)
        {
            // Signature (Z)V: pushFrame is stored in the argument slot as a JNI boolean.
            const string __id = "setPushFrame.(Z)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (pushFrame);
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Delegate cache for setStageflag.
        /// </summary>
        static Delegate? cb_setStageflag_I;
#pragma warning disable 0169
        static Delegate GetSetStageflag_IHandler ()
        {
            if (cb_setStageflag_I == null)
                cb_setStageflag_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetStageflag_I);
            return cb_setStageflag_I;
        }

        static void n_SetStageflag_I (IntPtr jnienv, IntPtr native__this, int stageflag)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Forwards stageflag to the virtual method unchanged.
            __this.SetStageflag (stageflag);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='setStageflag' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("setStageflag", "(I)V", "GetSetStageflag_IHandler")]
        public virtual unsafe void SetStageflag (int stageflag)
        {
            // Signature (I)V: one int in, nothing out.
            const string __id = "setStageflag.(I)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (stageflag);
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Delegate cache for setTotalStep.
        /// </summary>
        static Delegate? cb_setTotalStep_I;
#pragma warning disable 0169
        static Delegate GetSetTotalStep_IHandler ()
        {
            if (cb_setTotalStep_I == null)
                cb_setTotalStep_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetTotalStep_I);
            return cb_setTotalStep_I;
        }

        static void n_SetTotalStep_I (IntPtr jnienv, IntPtr native__this, int totalStep)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Forwards totalStep to the virtual SetTotalStep unchanged.
            __this.SetTotalStep (totalStep);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='setTotalStep' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("setTotalStep", "(I)V", "GetSetTotalStep_IHandler")]
        public virtual unsafe void SetTotalStep (int totalStep)
        {
            // Signature (I)V; totalStep goes as a plain JNI int.
            const string __id = "setTotalStep.(I)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (totalStep);
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Delegate cache for setWorkType, whose argument is the nested enum DetectType.
        /// </summary>
        static Delegate? cb_setWorkType_Lcn_lorvezo_LorvezoSDK_DetectType_;
#pragma warning disable 0169
        static Delegate GetSetWorkType_Lcn_lorvezo_LorvezoSDK_DetectType_Handler ()
        {
            if (cb_setWorkType_Lcn_lorvezo_LorvezoSDK_DetectType_ == null)
                cb_setWorkType_Lcn_lorvezo_LorvezoSDK_DetectType_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetWorkType_Lcn_lorvezo_LorvezoSDK_DetectType_);
            return cb_setWorkType_Lcn_lorvezo_LorvezoSDK_DetectType_;
        }

        static void n_SetWorkType_Lcn_lorvezo_LorvezoSDK_DetectType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_type)
        {
            global::CN.Lorvezo.LorvezoSDK __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Wraps the incoming Java enum constant as DetectType without owning the reference.
            global::CN.Lorvezo.LorvezoSDK.DetectType? type = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK.DetectType> (native_type, JniHandleOwnership.DoNotTransfer)!;
            __this.SetWorkType (type);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK']/method[@name='setWorkType' and count(parameter)=1 and parameter[1][@type='cn.lorvezo.LorvezoSDK.DetectType']]"
        [Register ("setWorkType", "(Lcn/lorvezo/LorvezoSDK$DetectType;)V", "GetSetWorkType_Lcn_lorvezo_LorvezoSDK_DetectType_Handler")]
        public virtual unsafe void SetWorkType (global::CN.Lorvezo.LorvezoSDK.DetectType? type)
        {
            // The signature uses $ for the nested Java class LorvezoSDK$DetectType, the form JNI
            // requires for nested types.
            const string __id = "setWorkType.(Lcn/lorvezo/LorvezoSDK$DetectType;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // Pass DetectType.LiveDetect, DetectType.ReatimeAnalyze or a value from ValueOf or
                // Values; null is sent as a null reference.
                __args [0] = new JniArgumentValue ((type == null) ? IntPtr.Zero : ((global::Java.Lang.Object) type).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps the enum wrapper alive so its handle stays valid during the call.
                GC.KeepAlive (type);
            }
        }

        // Metadata.xml XPath class reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK.DetectType']"
        [global::Android.Runtime.Register ("cn/lorvezo/LorvezoSDK$DetectType", DoNotGenerateAcw=true)]
        public sealed class DetectType : global::Java.Lang.Enum {

            /// <summary>
            /// Own member table for the nested Java enum class, named in the JNI $ form; the static
            /// fields and methods below are resolved through it, not through the outer class's
            /// table.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers ("cn/lorvezo/LorvezoSDK$DetectType", typeof (DetectType));

            // Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK.DetectType']/field[@name='LIVE_DETECT']"
            [Register ("LIVE_DETECT")]
            public static global::CN.Lorvezo.LorvezoSDK.DetectType? LiveDetect {
                // Each read fetches the Java static field LIVE_DETECT through JNI and wraps the
                // returned local reference; nothing is cached on the managed side.
                get {
                    const string __id = "LIVE_DETECT.Lcn/lorvezo/LorvezoSDK$DetectType;";
                    var __o = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK.DetectType> (__o.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK.DetectType']/field[@name='REATIME_ANALYZE']"
            [Register ("REATIME_ANALYZE")]
            public static global::CN.Lorvezo.LorvezoSDK.DetectType? ReatimeAnalyze {
                // Same as LiveDetect for the Java field REATIME_ANALYZE; the managed name keeps
                // the Java spelling.
                get {
                    const string __id = "REATIME_ANALYZE.Lcn/lorvezo/LorvezoSDK$DetectType;";
                    var __o = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK.DetectType> (__o.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// JNI handle of the enum class, for code in this assembly that needs it directly.
            /// </summary>
            internal static IntPtr class_ref {
                get {
                    return _members.JniPeerType.PeerReference.Handle;
                }
            }

            /// <summary>
            /// Returns the enum's own table so inherited code resolves against
            /// LorvezoSDK$DetectType.
            /// </summary>
            public override global::Java.Interop.JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            /// <summary>
            /// Both threshold members read from the same table as JniPeerMembers, keeping the three
            /// consistent.
            /// </summary>
            protected override IntPtr ThresholdClass {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            protected override global::System.Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Internal and the class is sealed, so code outside this assembly gets instances only
            /// from LiveDetect, ReatimeAnalyze, ValueOf or Values.
            /// </summary>
            internal DetectType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
            {
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK.DetectType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
            [Register ("valueOf", "(Ljava/lang/String;)Lcn/lorvezo/LorvezoSDK$DetectType;", "")]
            public static unsafe global::CN.Lorvezo.LorvezoSDK.DetectType? ValueOf (string? name)
            {
                // name is copied into a Java string that the finally frees. Under Java enum rules,
                // a name matching no constant exactly makes valueOf throw IllegalArgumentException
                // and a null name makes it throw NullPointerException; either reaches the managed
                // caller as an exception.
                const string __id = "valueOf.(Ljava/lang/String;)Lcn/lorvezo/LorvezoSDK$DetectType;";
                var native_name = JNIEnv.NewString (name);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_name);
                    var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
                    return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.LorvezoSDK.DetectType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                    JNIEnv.DeleteLocalRef (native_name);
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo']/class[@name='LorvezoSDK.DetectType']/method[@name='values' and count(parameter)=0]"
            [Register ("values", "()[Lcn/lorvezo/LorvezoSDK$DetectType;", "")]
            public static unsafe global::CN.Lorvezo.LorvezoSDK.DetectType[]? Values ()
            {
                // Values copies the Java array from values() into a new managed DetectType[] in
                // Java declaration order; each call builds a fresh array, so changing it affects
                // nothing else.
                const string __id = "values.()[Lcn/lorvezo/LorvezoSDK$DetectType;";
                var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
                return (global::CN.Lorvezo.LorvezoSDK.DetectType[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::CN.Lorvezo.LorvezoSDK.DetectType));
            }
        }
    }
}
