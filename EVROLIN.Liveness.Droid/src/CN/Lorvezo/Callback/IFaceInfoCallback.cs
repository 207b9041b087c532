using Android.Runtime;

namespace CN.Lorvezo.Callback
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='cn.lorvezo.callback']/interface[@name='FaceInfoCallback']"
    public partial interface IFaceInfoCallback : IJavaObject
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.callback']/interface[@name='FaceInfoCallback']/method[@name='callback' and count(parameter)=1 and parameter[1][@type='com.lorvezo.ref.FaceCallbackInfo']]"
        [Register("callback", "(Lcom/lorvezo/ref/FaceCallbackInfo;)Ljava/lang/Object;", "GetCallback_Lcom_lorvezo_ref_FaceCallbackInfo_Handler:CN.Lorvezo.Callback.IFaceInfoCallbackInvoker, EVROLIN.Liveness.Droid")]
        Java.Lang.Object? Callback(CN.Lorvezo.Reference.FaceCallbackInfo faceCallbackInfo);
    }
}
