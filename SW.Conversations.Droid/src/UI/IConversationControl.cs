/*
 * Binds a Java UI interface with one read-only Model property that gives the control's
 * ControlBase.
 */
using System;
using Android.Runtime;
using Com.Evdemex.Sdk.Conversations.Engine.Model;
using Java.Interop;

namespace Com.Evdemex.Sdk.Conversations.UI
{
    [Register("com/evdemex/sdk/conversations/ui/IConversationControl", "", "Com.Evdemex.Sdk.Conversations.UI.IConversationControlInvoker")]
    public interface IConversationControl : IJavaObject, IDisposable, IJavaPeerable
    {
        ControlBase Model
        {
            // The getter maps to the Java getModel(), which takes no arguments; the named invoker
            // type carries calls across the bridge.
            [Register("getModel", "()Lcom/evdemex/sdk/conversations/engine/model/ControlBase;", "GetGetModelHandler:Com.Evdemex.Sdk.Conversations.UI.IConversationControlInvoker, SW.Conversations.Droid")]
            get;
        }
    }
}
