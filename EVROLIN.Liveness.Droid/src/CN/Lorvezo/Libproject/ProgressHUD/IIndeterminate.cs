/*
 * Declares the managed view of the Java interface cn/lorvezo/libproject/progressHUD/Indeterminate,
 * whose single method setAnimationSpeed takes one float and returns nothing.
 */
namespace CN.Lorvezo.Libproject.ProgressHUD
{
    [global::Android.Runtime.Register("cn/lorvezo/libproject/progressHUD/Indeterminate", "", "CN.Lorvezo.Libproject.ProgressHUD.IIndeterminateInvoker")]
    public interface IIndeterminate : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable
    {

        [global::Android.Runtime.Register("setAnimationSpeed", "(F)V", "GetSetAnimationSpeed_FHandler:CN.Lorvezo.Libproject.ProgressHUD.IIndeterminateInvoker, EVROLIN.Liveness.Droid")]
        void SetAnimationSpeed(float p0);
    }
}
