/*
 * Declares the managed view of the Java interface cn/lorvezo/libproject/camera/Delegate with three
 * void methods: onFocus, which takes two floats as its "(FF)V" signature states, and the
 * parameterless onFocused and onOpenCameraError. Each Register connector names its handler in
 * IDelegateInvoker.
 */
using System;

namespace CN.Lorvezo.Libproject.Camera
{
    [global::Android.Runtime.Register("cn/lorvezo/libproject/camera/Delegate", "", "CN.Lorvezo.Libproject.Camera.IDelegateInvoker")]
    public interface IDelegate : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable
    {
        [global::Android.Runtime.Register("onFocus", "(FF)V", "GetOnFocus_FFHandler:CN.Lorvezo.Libproject.Camera.IDelegateInvoker, EVROLIN.Liveness.Droid")]
        void OnFocus(float p0, float p1);

        [global::Android.Runtime.Register("onFocused", "()V", "GetOnFocusedHandler:CN.Lorvezo.Libproject.Camera.IDelegateInvoker, EVROLIN.Liveness.Droid")]
        void OnFocused();

        [global::Android.Runtime.Register("onOpenCameraError", "()V", "GetOnOpenCameraErrorHandler:CN.Lorvezo.Libproject.Camera.IDelegateInvoker, EVROLIN.Liveness.Droid")]
        void OnOpenCameraError();
    }
}
