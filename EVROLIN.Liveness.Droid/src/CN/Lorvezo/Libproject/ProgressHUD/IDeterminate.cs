/*
 * Declares the managed view of the Java interface cn/lorvezo/libproject/progressHUD/Determinate,
 * with setMax and setProgress each taking one int. The Java package keeps its mixed-case
 * progressHUD segment, which Register must match exactly.
 */
namespace CN.Lorvezo.Libproject.ProgressHUD
{
    [global::Android.Runtime.Register("cn/lorvezo/libproject/progressHUD/Determinate", "", "CN.Lorvezo.Libproject.ProgressHUD.IDeterminateInvoker")]
    public interface IDeterminate : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable
    {
        [global::Android.Runtime.Register("setMax", "(I)V", "GetSetMax_IHandler:CN.Lorvezo.Libproject.ProgressHUD.IDeterminateInvoker, EVROLIN.Liveness.Droid")]
        void SetMax(int p0);

        [global::Android.Runtime.Register("setProgress", "(I)V", "GetSetProgress_IHandler:CN.Lorvezo.Libproject.ProgressHUD.IDeterminateInvoker, EVROLIN.Liveness.Droid")]
        void SetProgress(int p0);
    }
}
