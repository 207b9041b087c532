/*
 * Exposes a Java listener interface to C#, through which Java code reports changed content as a
 * string-keyed map of Java objects together with a ConversationAtom.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Conversations.Engine.Model
{
    [Register("com/evdemex/sdk/conversations/engine/model/ConversationInputChangedListener", "", "Com.Evdemex.Sdk.Conversations.Engine.Model.IConversationInputChangedListenerInvoker")]
    public interface IConversationInputChangedListener : IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>
        /// The JNI signature takes a java.util.Map and a ConversationAtom and returns void; the
        /// named handler lives on the invoker type.
        /// </summary>
        [global::Android.Runtime.Register("onContentChanged", "(Ljava/util/Map;Lcom/evdemex/sdk/conversations/engine/model/ConversationAtom;)V", "GetOnContentChanged_Ljava_util_Map_Lcom_evdemex_sdk_conversations_engine_model_ConversationAtom_Handler:Com.Evdemex.Sdk.Conversations.Engine.Model.IConversationInputChangedListenerInvoker, SW.Conversations.Droid")]
        void OnContentChanged(IDictionary<string, Java.Lang.Object> p0, ConversationAtom p1);
    }
}
