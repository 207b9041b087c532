/*
 * Declares the managed view of the Java interface cn/lorvezo/callback/LivessCallBack with five
 * void methods; Java calls each one through a handler in ILivessCallBackInvoker.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace CN.Lorvezo.Callback
{
    [Register("cn/lorvezo/callback/LivessCallBack", "", "CN.Lorvezo.Callback.ILivessCallBackInvoker")]
    public interface ILivessCallBack : IJavaObject, IJavaPeerable
    {
        /// <summary>
        /// The Java method name keeps its capital O, unlike the other four, and the Register name
        /// must match it exactly for JNI lookup.
        /// </summary>
        [Register("OnActionNotStandard", "(I)V", "GetOnActionNotStandard_IHandler:CN.Lorvezo.Callback.ILivessCallBackInvoker, EVROLIN.Liveness.Droid")]
        void OnActionNotStandard(int p0);

        /// <summary>
        /// Marked obsolete, so managed code that implements or calls it gets an obsolete warning.
        /// </summary>
        [Obsolete("deprecated")]
        [Register("detectFinished", "()V", "GetDetectFinishedHandler:CN.Lorvezo.Callback.ILivessCallBackInvoker, EVROLIN.Liveness.Droid")]
        void DetectFinished();

        [Register("detectInfo", "(I)V", "GetDetectInfo_IHandler:CN.Lorvezo.Callback.ILivessCallBackInvoker, EVROLIN.Liveness.Droid")]
        void DetectInfo(int p0);

        [Register("detectLivess", "(I[B)V", "GetDetectLivess_IarrayBHandler:CN.Lorvezo.Callback.ILivessCallBackInvoker, EVROLIN.Liveness.Droid")]
        void DetectLivess(int p0, byte[] p1);

        [Register("detectReady", "()V", "GetDetectReadyHandler:CN.Lorvezo.Callback.ILivessCallBackInvoker, EVROLIN.Liveness.Droid")]
        void DetectReady();
    }
}
