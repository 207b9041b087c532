/*
 * Declares the managed view of the Java interface cn/lorvezo/libproject/callback/ResultCallBack.
 * Its result method takes an int, three strings and a list, with java.lang.String surfacing as
 * string and java.util.List as IList<string>.
 */
using System;
using System.Collections.Generic;

namespace CN.Lorvezo.Libproject.Callback
{
    [global::Android.Runtime.Register("cn/lorvezo/libproject/callback/ResultCallBack", "", "CN.Lorvezo.Libproject.Callback.IResultCallBackInvoker")]
    public interface IResultCallBack : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable
    {
        [global::Android.Runtime.Register("result", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/List;)V", "GetResult_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_util_List_Handler:CN.Lorvezo.Libproject.Callback.IResultCallBackInvoker, EVROLIN.Liveness.Droid")]
        void Result(int p0, string p1, string p2, string p3, global::System.Collections.Generic.IList<string> p4);
    }
}
