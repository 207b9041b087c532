/*
 * Exposes a Java class to managed code through JNI: a parameterless constructor creates the Java
 * object and three static Handle overloads forward their arguments to it. Each overload passes an
 * Android Context together with an Intent, a Bundle or a string dictionary to the Java static
 * method with the matching signature and returns that method's boolean result. Each JNI lookup
 * uses the signature string held in the method and goes through the shared _members binding. Every
 * call keeps its managed arguments reachable until the Java call returns, and it releases any Java
 * reference it created itself.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Evdemex.Sdk
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexPushServiceDefault']"
    [global::Android.Runtime.Register("com/evdemex/sdk/EvdemexPushServiceDefault", DoNotGenerateAcw = true)]
    public class EvdemexPushServiceDefault : global::Java.Lang.Object
    {
        /// <summary>
        /// Returns the JNI class reference resolved by _members, which is the same handle that
        /// ThresholdClass returns.
        /// </summary>
        internal static IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// The Register attribute ties this constructor to the Java constructor with JNI signature
        /// ()V.
        /// </summary>
        [global::Android.Runtime.Register(".ctor", "()V", "")]
        public unsafe EvdemexPushServiceDefault() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Returns early when a Java peer is already attached, so that a second Java object is
            // not created for this wrapper.
            if (base.Handle != IntPtr.Zero)
                return;

            try
            {
                // The JNI call creates the Java object for the runtime type, and the wrapper takes
                // ownership of the returned local reference. FinishCreateInstance must run after
                // SetHandle, because it works on the handle that SetHandle stores.
                SetHandle(_members.InstanceMethods.StartCreateInstance("()V", GetType(), null).Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("()V", this, null);
            }
            finally
            {
            }
        }

        [global::Android.Runtime.Register("handle", "(Landroid/content/Context;Landroid/content/Intent;)Z", "")]
        public static unsafe bool Handle(global::Android.Content.Context context, global::Android.Content.Intent intent)
        {
            // The id combines the Java method name with its JNI signature, and _members uses it to
            // find the matching static method.
            const string __id = "handle.(Landroid/content/Context;Landroid/content/Intent;)Z";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                // A null Context is passed to Java as a null reference (IntPtr.Zero) instead of
                // raising an exception on the managed side.
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                __args[1] = new JniArgumentValue((intent == null) ? IntPtr.Zero : ((global::Java.Lang.Object)intent).Handle);
                // The Java method's boolean return value is handed back unchanged.
                var __rm = _members.StaticMethods.InvokeBooleanMethod(__id, __args);
                return __rm;
            }
            finally
            {
                // These calls keep the managed wrappers alive until the Java call has finished, so
                // the handles read above stay valid while Java uses them.
                global::System.GC.KeepAlive(context);
                global::System.GC.KeepAlive(intent);
            }
        }

        [global::Android.Runtime.Register("handle", "(Landroid/content/Context;Landroid/os/Bundle;)Z", "")]
        public static unsafe bool Handle(global::Android.Content.Context context, global::Android.OS.Bundle extras)
        {
            // This overload works the same way as the Intent overload, but passes a Bundle as the
            // second argument.
            const string __id = "handle.(Landroid/content/Context;Landroid/os/Bundle;)Z";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                __args[1] = new JniArgumentValue((extras == null) ? IntPtr.Zero : ((global::Java.Lang.Object)extras).Handle);
                var __rm = _members.StaticMethods.InvokeBooleanMethod(__id, __args);
                return __rm;
            }
            finally
            {
                global::System.GC.KeepAlive(context);
                global::System.GC.KeepAlive(extras);
            }
        }

        [global::Android.Runtime.Register("handle", "(Landroid/content/Context;Ljava/util/Map;)Z", "")]
        public static unsafe bool Handle(global::Android.Content.Context context, global::System.Collections.Generic.IDictionary<string, string> data)
        {
            const string __id = "handle.(Landroid/content/Context;Ljava/util/Map;)Z";
            // The dictionary is copied into a new Java Map local reference, and this method owns
            // that reference.
            var native_data = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle(data);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                __args[1] = new JniArgumentValue(native_data);
                var __rm = _members.StaticMethods.InvokeBooleanMethod(__id, __args);
                return __rm;
            }
            finally
            {
                // The Map reference was created by this method, so it is deleted here whether the
                // call succeeds or throws.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_data);
                global::System.GC.KeepAlive(context);
                global::System.GC.KeepAlive(data);
            }
        }

        /// <summary>
        /// Every JNI lookup in this class goes through this binding to the Java class
        /// com/evdemex/sdk/EvdemexPushServiceDefault.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/evdemex/sdk/EvdemexPushServiceDefault", typeof(EvdemexPushServiceDefault));

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java reference, and transfer decides whether the wrapper takes
        /// ownership of it. No new Java object is created.
        /// </summary>
        protected EvdemexPushServiceDefault (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }
}
