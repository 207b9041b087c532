/*
 * Declares the managed view of the Java callback interface whose one method, detectFaceInfo,
 * receives a FaceInfo array and an int; Java reaches managed implementations through the handler
 * named in IFaceInfoCallbackInvoker.
 */
using Android.Runtime;
using Java.Interop;
using CN.Lorvezo.Jni;

namespace CN.Lorvezo.Callback
{
    [Register("cn/lorvezo/callback/FaceInfoCallback", "", "CN.Lorvezo.Callback.IFaceInfoCallbackInvoker")]
    public partial interface IFaceInfoCallback : IJavaObject, IJavaPeerable
    {
        [Register("detectFaceInfo", "([Lcn/lorvezo/jni/FaceInfo;I)V", "GetDetectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_IHandler:CN.Lorvezo.Callback.IFaceInfoCallbackInvoker, EVROLIN.Liveness.Droid")]
        void DetectFaceInfo(global::CN.Lorvezo.Jni.FaceInfo[] p0, int p1);
    }
}
