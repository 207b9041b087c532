/*
 * Declares the managed view of the Java interface cn/lorvezo/callback/ImageAnalyCallBack, whose
 * one method analyFaceInfo takes a FaceInfo array and an int and returns nothing.
 */
using Android.Runtime;
using Java.Interop;
using CN.Lorvezo.Jni;

namespace CN.Lorvezo.Callback
{
    [Register("cn/lorvezo/callback/ImageAnalyCallBack", "", "CN.Lorvezo.Callback.IImageAnalyCallBackInvoker")]
    public interface IImageAnalyCallBack : IJavaObject, IJavaPeerable
    {
        [Register("analyFaceInfo", "([Lcn/lorvezo/jni/FaceInfo;I)V", "GetAnalyFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_IHandler:CN.Lorvezo.Callback.IImageAnalyCallBackInvoker, EVROLIN.Liveness.Droid")]
        void AnalyFaceInfo(global::CN.Lorvezo.Jni.FaceInfo[] p0, int p1);
    }
}
