/*
 * Binds a Java UI interface through which a UserInputResult is passed to an input control by
 * calling SetUserInput.
 */
using System;
using Android.Runtime;
using Com.Evdemex.Sdk.Conversations.Engine.Model;
using Java.Interop;

namespace Com.Evdemex.Sdk.Conversations.UI
{
    [Register("com/evdemex/sdk/conversations/ui/IConversationInput", "", "Com.Evdemex.Sdk.Conversations.UI.IConversationInputInvoker")]
    public interface IConversationInput : IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>
        /// Maps to the Java setUserInput, which takes one UserInputResult and returns void; the
        /// invoker type supplies the handler.
        /// </summary>
        [Register("setUserInput", "(Lcom/evdemex/sdk/conversations/engine/model/UserInputResult;)V", "GetSetUserInput_Lcom_evdemex_sdk_conversations_engine_model_UserInputResult_Handler:Com.Evdemex.Sdk.Conversations.UI.IConversationInputInvoker, SW.Conversations.Droid")]
        void SetUserInput(UserInputResult p0);
    }
}
