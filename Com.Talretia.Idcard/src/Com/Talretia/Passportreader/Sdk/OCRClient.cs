/*
 * Lets C# create and drive an existing Java client class that is built from an Activity, a locale,
 * a number, an image folder path, a length-check flag, a count and a ResultCallBask callback.
 * Start and DeleteImg forward to the Java methods through the cached _members table, and each one
 * can be overridden by a managed subclass through its n_ callback. The static CallBask property
 * reads and writes a static Java field of the same callback type, so it is shared by the whole
 * process and not by one client.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Passportreader.Sdk
{
    [global::Android.Runtime.Register("com/talretia/passportreader/sdk/OCRClient", DoNotGenerateAcw = true)]
    public class OCRClient : global::Java.Lang.Object
    {
        /// <summary>
        /// Caches the JNI class and the method and field IDs of the Java class; every member below
        /// looks up its target here by JNI name and signature.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/talretia/passportreader/sdk/OCRClient", typeof(OCRClient));

        /// <summary>
        /// Maps the Java static field callBask; the property takes the field name as it stands.
        /// </summary>
        [global::Android.Runtime.Register("callBask")]
        public static global::Com.Talretia.Passportreader.Sdk.Callback.IResultCallBask CallBask
        {
            get
            {
                // The field read returns a new local reference, so TransferLocalRef hands it to
                // the wrapper to manage.
                return global::Java.Lang.Object.GetObject<global::Com.Talretia.Passportreader.Sdk.Callback.IResultCallBask>(_members.StaticFields.GetObjectValue("callBask.Lcom/talretia/passportreader/sdk/callback/ResultCallBask;").Handle, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                // Makes a local reference for the value so it can be stored in the Java field.
                IntPtr local_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle(value);
                try
                {
                    // The field now holds its own reference to the object, so the local one is no
                    // longer needed after this call.
                    _members.StaticFields.SetValue("callBask.Lcom/talretia/passportreader/sdk/callback/ResultCallBask;", new JniObjectReference(local_value));
                }
                finally
                {
                    // Frees the temporary local reference even if the store fails.
                    global::Android.Runtime.JNIEnv.DeleteLocalRef(local_value);
                }
            }
        }
        /// <summary>
        /// Raw JNI handle of the Java class, read from the shared members table.
        /// </summary>
        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// With ThresholdType, makes the calls non-virtual when the object is a managed subclass,
        /// so an override that calls base reaches the Java method.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Wraps an existing Java object; the runtime calls it with a handle and an ownership flag.
        /// </summary>
        protected OCRClient(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Cached delegate for deleteImg, set up once by the handler below.
        /// </summary>
        static Delegate cb_deleteImg_Ljava_util_List_;
#pragma warning disable 0169
        static Delegate GetDeleteImg_Ljava_util_List_Handler()
        {
            if (cb_deleteImg_Ljava_util_List_ == null)
                cb_deleteImg_Ljava_util_List_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_DeleteImg_Ljava_util_List_);
            return cb_deleteImg_Ljava_util_List_;
        }

        /// <summary>
        /// Java-to-C# path for deleteImg on a managed subclass: wraps the Java list and calls the
        /// virtual method.
        /// </summary>
        static void n_DeleteImg_Ljava_util_List_(IntPtr jnienv, IntPtr native__this, IntPtr native_paths)
        {
            Com.Talretia.Passportreader.Sdk.OCRClient __this = global::Java.Lang.Object.GetObject<Com.Talretia.Passportreader.Sdk.OCRClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Gives a managed view of the caller's Java list without taking ownership of its
            // reference.
            global::System.Collections.Generic.IList<string> paths = global::Android.Runtime.JavaList<string>.FromJniHandle(native_paths, JniHandleOwnership.DoNotTransfer);
            __this.DeleteImg(paths);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.passportreader.sdk']/class[@name='OCRClient']/method[@name='deleteImg' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
        [global::Android.Runtime.Register("deleteImg", "(Ljava/util/List;)V", "GetDeleteImg_Ljava_util_List_Handler")]
        public virtual unsafe void DeleteImg(global::System.Collections.Generic.IList<string> paths)
        {
            // Turns the managed list into a Java List local reference for the call.
            IntPtr native_paths = global::Android.Runtime.JavaList<string>.ToLocalJniHandle(paths);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_paths);
                _members.InstanceMethods.InvokeVirtualVoidMethod("deleteImg.(Ljava/util/List;)V", this, __args);
            }
            finally
            {
                // Frees the list reference whether or not the Java call throws.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_paths);
                // Keeps paths reachable until the Java call has returned.
                GC.KeepAlive(paths);
            }
        }

        /// <summary>
        /// Creates the Java client; argument order and types must match the JNI signature in the
        /// attribute exactly.
        /// </summary>
        [global::Android.Runtime.Register(".ctor", "(Landroid/app/Activity;Ljava/lang/String;ILjava/lang/String;ZILcom/talretia/passportreader/sdk/callback/ResultCallBask;)V", "")]
        public unsafe OCRClient(global::Android.App.Activity context, string locale, int nMainID, string imgFolderPath, bool isCheckLength, int times, global::Com.Talretia.Passportreader.Sdk.Callback.IResultCallBask callBask) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creating a Java object when this peer is being built for a Java object that
            // already exists.
            if (Handle != IntPtr.Zero)
                return;
            // Both Java strings made here are local references, freed in finally once construction
            // ends.
            IntPtr native_locale = global::Android.Runtime.JNIEnv.NewString(locale);
            IntPtr native_imgFolderPath = global::Android.Runtime.JNIEnv.NewString(imgFolderPath);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[7];
                // A null Activity is passed as a null Java reference; otherwise the wrapper's
                // existing handle is passed and no new reference is made.
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                __args[1] = new JniArgumentValue(native_locale);
                __args[2] = new JniArgumentValue(nMainID);
                __args[3] = new JniArgumentValue(native_imgFolderPath);
                __args[4] = new JniArgumentValue(isCheckLength);
                __args[5] = new JniArgumentValue(times);
                // The callback is marshaled like context: IntPtr.Zero for null, otherwise its
                // current handle.
                __args[6] = new JniArgumentValue((callBask == null) ? IntPtr.Zero : ((global::Java.Lang.Object)callBask).Handle);
                // Allocates the Java object for the runtime type, then SetHandle takes the local
                // reference and FinishCreateInstance runs the seven-argument Java constructor.
                var __r = _members.InstanceMethods.StartCreateInstance("(Landroid/app/Activity;Ljava/lang/String;ILjava/lang/String;ZILcom/talretia/passportreader/sdk/callback/ResultCallBask;)V", this.GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Landroid/app/Activity;Ljava/lang/String;ILjava/lang/String;ZILcom/talretia/passportreader/sdk/callback/ResultCallBask;)V", this, __args);
            }
            finally
            {
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_locale);
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_imgFolderPath);
                // Keeps the context and callBask wrappers alive until the constructor returns, so
                // their handles in the argument block stay valid.
                GC.KeepAlive(context);
                GC.KeepAlive(callBask);
            }
        }

        /// <summary>
        /// Cached delegate for the start callback.
        /// </summary>
        static Delegate cb_start;
#pragma warning disable 0169
        static Delegate GetStartHandler()
        {
            if (cb_start == null)
                cb_start = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Start);
            return cb_start;
        }

        /// <summary>
        /// Java-to-C# path for start on a managed subclass: finds the peer and calls its virtual
        /// Start.
        /// </summary>
        static void n_Start(IntPtr jnienv, IntPtr native__this)
        {
            Com.Talretia.Passportreader.Sdk.OCRClient __this = global::Java.Lang.Object.GetObject<Com.Talretia.Passportreader.Sdk.OCRClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Start();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.passportreader.sdk']/class[@name='OCRClient']/method[@name='start' and count(parameter)=0]"
        [global::Android.Runtime.Register("start", "()V", "GetStartHandler")]
        public virtual unsafe void Start()
        {
            // Calls the Java start method with no arguments, using virtual or non-virtual dispatch
            // according to ThresholdType.
            _members.InstanceMethods.InvokeVirtualVoidMethod("start.()V", this, null);
        }
    }
}
