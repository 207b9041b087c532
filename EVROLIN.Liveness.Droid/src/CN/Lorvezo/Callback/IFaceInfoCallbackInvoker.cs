/*
 * Lets managed code call the Java method callback on a Java object that implements
 * FaceInfoCallback, passing the argument's JNI handle, wrapping the returned Java reference as a
 * managed object and keeping the argument reachable until Java returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CN.Lorvezo.Callback
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='cn.lorvezo.callback']/interface[@name='FaceInfoCallback']"
    internal partial class IFaceInfoCallbackInvoker : global::Java.Lang.Object, IFaceInfoCallback {
        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.callback']/interface[@name='FaceInfoCallback']/method[@name='callback' and count(parameter)=1 and parameter[1][@type='com.lorvezo.ref.FaceCallbackInfo']]"
        [Register ("callback", "(Lcom/lorvezo/ref/FaceCallbackInfo;)Ljava/lang/Object;", "GetCallback_Lcom_lorvezo_ref_FaceCallbackInfo_Handler:CN.Lorvezo.Callback.IFaceInfoCallbackInvoker, EVROLIN.Liveness.Droid")]
        public unsafe global::Java.Lang.Object? Callback (global::CN.Lorvezo.Reference.FaceCallbackInfo? faceCallbackInfo)
        {
            const string __id = "callback.(Lcom/lorvezo/ref/FaceCallbackInfo;)Ljava/lang/Object;";
            try {
                var __args = stackalloc JniArgumentValue [1];
                // A null argument is sent as a null JNI reference; otherwise the peer's handle is
                // passed.
                __args [0] = new JniArgumentValue ((faceCallbackInfo == null) ? IntPtr.Zero : ((global::Java.Lang.Object) faceCallbackInfo).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                // TransferLocalRef hands the returned local reference to the wrapper, which takes
                // it over; a Java null comes back as null.
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Keeps the argument's peer alive so its handle stays valid while Java is still
                // using it.
                GC.KeepAlive (faceCallbackInfo);
            }
        }

    }
}
