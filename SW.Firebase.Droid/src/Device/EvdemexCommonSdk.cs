/*
 * Binds three Java SDK classes and one listener interface for use from .NET: a telephony wrapper
 * that reports SIM country, operator and operator name; an exception type with no user id; and a
 * conversation object with its campaign and an asset readiness check. Each peer class keeps a
 * static JniPeerMembers built from its JNI class name and uses it both to call into Java and to
 * report its class handle. Each overridable Java method also has a lazily cached static delegate.
 * The Register attribute names that delegate's getter, and through it Java calls reach the n_
 * method and then any managed override. Java-creating constructors run StartCreateInstance,
 * SetHandle, FinishCreateInstance in that order.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace Com.Evdemex.Sdk.Device
{
    /// <summary>
    /// DoNotGenerateAcw is true because the Java class already exists in the SDK, so no Android
    /// callable wrapper is generated for it.
    /// </summary>
    [Register("com/evdemex/sdk/device/AndroidTelephonyManagerWrapper", DoNotGenerateAcw = true)]
    public class AndroidTelephonyManagerWrapper : Java.Lang.Object, ITelephonyManager
    {
        /// <summary>
        /// Each cached callback delegate starts null and is filled on the first request for its
        /// handler, then reused for every later registration.
        /// </summary>
        static Delegate cb_getSimCountryIso;
        static Delegate cb_getSimOperator;
        static Delegate cb_getSimOperatorName;

        /// <summary>
        /// Returns the JNI class handle resolved by _members, so it depends on that static field
        /// being initialized first.
        /// </summary>
        internal static new nint class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// The threshold class and type let the binding runtime tell a call on this exact bound
        /// type from one on a managed subclass.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        protected override Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// Used by the runtime to wrap a Java object that already exists; transfer says whether
        /// this peer takes over the given reference.
        /// </summary>
        protected AndroidTelephonyManagerWrapper(IntPtr javaReference, JniHandleOwnership transfer) :
            base(javaReference, transfer)
        {
        }

        [Register(".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe AndroidTelephonyManagerWrapper(Android.Content.Context context) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero handle means the Java side is already constructing a managed subclass and
            // has attached this peer, so creating a second Java object here would be wrong.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null context is sent to Java as a zero handle, that is, a Java null.
                __args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : ((Java.Lang.Object)context).Handle);
                // The Java object is allocated first, its local reference is handed to this peer
                // by SetHandle, and only then is the Java constructor finished. This order lets
                // Java callbacks made during construction find this managed instance.
                var __r = _members.InstanceMethods.StartCreateInstance("(Landroid/content/Context;)V", GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Landroid/content/Context;)V", this, __args);
            }
            finally
            {
                // Keeps the context reachable until the Java constructor has used its raw handle
                // from the argument buffer.
                GC.KeepAlive(context);
            }
        }

        /// <summary>
        /// Called by the runtime during native registration of getSimCountryIso. The delegate is
        /// created once and cached in cb_getSimCountryIso.
        /// </summary>
        static Delegate GetGetSimCountryIsoHandler()
        {
            if (cb_getSimCountryIso == null)
                cb_getSimCountryIso = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetSimCountryIso);
            return cb_getSimCountryIso;
        }

        /// <summary>
        /// Entry point for Java calls. It looks up the managed peer without taking ownership of
        /// native__this and reads SimCountryIso, which may be a managed override. It returns the
        /// result as a new Java string reference.
        /// </summary>
        static IntPtr n_GetSimCountryIso(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.NewString(Java.Lang.Object.GetObject<AndroidTelephonyManagerWrapper>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SimCountryIso);
        }

        public virtual unsafe string SimCountryIso
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.device']/class[@name='AndroidTelephonyManagerWrapper']/method[@name='getSimCountryIso' and count(parameter)=0]"
            [Register("getSimCountryIso", "()Ljava/lang/String;", "GetGetSimCountryIsoHandler")]
            get
            {
                // The Java call dispatches virtually. GetString takes the returned local reference
                // under TransferLocalRef, so it is released after conversion to a .NET string.
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getSimCountryIso.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetSimOperatorHandler()
        {
            if (cb_getSimOperator == null)
                cb_getSimOperator = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetSimOperator);
            return cb_getSimOperator;
        }

        static IntPtr n_GetSimOperator(IntPtr jnienv, IntPtr native__this)
        {
            // Same bridge as n_GetSimCountryIso, but it reads SimOperator and may reach a managed
            // override.
            return JNIEnv.NewString(Java.Lang.Object.GetObject<AndroidTelephonyManagerWrapper>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SimOperator);
        }

        public virtual unsafe string SimOperator
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.device']/class[@name='AndroidTelephonyManagerWrapper']/method[@name='getSimOperator' and count(parameter)=0]"
            [Register("getSimOperator", "()Ljava/lang/String;", "GetGetSimOperatorHandler")]
            get
            {
                // Same ownership pattern as SimCountryIso: the local string reference is consumed
                // by GetString.
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getSimOperator.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetSimOperatorNameHandler()
        {
            if (cb_getSimOperatorName == null)
                cb_getSimOperatorName = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetSimOperatorName);
            return cb_getSimOperatorName;
        }

        static IntPtr n_GetSimOperatorName(IntPtr jnienv, IntPtr native__this)
        {
            // Same bridge pattern as the other two callbacks, applied to SimOperatorName.
            return JNIEnv.NewString(Java.Lang.Object.GetObject<AndroidTelephonyManagerWrapper>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SimOperatorName);
        }

        public virtual unsafe string SimOperatorName
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.device']/class[@name='AndroidTelephonyManagerWrapper']/method[@name='getSimOperatorName' and count(parameter)=0]"
            [Register("getSimOperatorName", "()Ljava/lang/String;", "GetGetSimOperatorNameHandler")]
            get
            {
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getSimOperatorName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Static readonly shared state for every instance. All handle lookups and Java invocations
        /// in this class go through it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/evdemex/sdk/device/AndroidTelephonyManagerWrapper", typeof(AndroidTelephonyManagerWrapper));
    }
}

namespace Com.Evdemex.Sdk.Exceptions
{
    /// <summary>
    /// Bound Java exception type. Because it derives from Java.Lang.Exception, it can travel as a
    /// Java throwable.
    /// </summary>
    [Register("com/evdemex/sdk/exceptions/NoUserIdEvdemexException", DoNotGenerateAcw = true)]
    public class NoUserIdEvdemexException : Java.Lang.Exception
    {
        internal static new nint class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override JniPeerMembers JniPeerMembers => _members;

        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        protected override Type ThresholdType => _members.ManagedPeerType;

        protected NoUserIdEvdemexException(IntPtr javaReference, JniHandleOwnership transfer) :
            base(javaReference, transfer)
        {
        }

        [Register(".ctor", "()V", "")]
        public unsafe NoUserIdEvdemexException() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same early return as the other bound constructors when a Java-side activation
            // already set the handle.
            if (Handle != IntPtr.Zero)
                return;

            // The no-argument constructor signature needs no argument buffer, so null is passed,
            // with the same start, set handle, finish order.
            var __r = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        /// <summary>
        /// Peer metadata for the exception's JNI class; class_ref and the threshold members read
        /// from it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/evdemex/sdk/exceptions/NoUserIdEvdemexException", typeof(NoUserIdEvdemexException));
    }
}

namespace Com.Evdemex.Sdk.Conversations
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk.conversations']/interface[@name='EvdemexConversationListener']"
    [Register("mono/com/evdemex/sdk/conversations/EvdemexConversationListenerImplementor")]
    internal sealed class IEvdemexConversationListenerImplementor : Java.Lang.Object, IEvdemexConversationListener
    {
        /// <summary>
        /// The object passed as the sender argument of every event raised from OnMessage.
        /// </summary>
        object sender;

        /// <summary>
        /// Creates the Java implementor object that routes EvdemexConversationListener calls to the
        /// managed Handler.
        /// </summary>
        public IEvdemexConversationListenerImplementor(object sender) : base(
            global::Android.Runtime.JNIEnv.StartCreateInstance("mono/com/evdemex/sdk/conversations/EvdemexConversationListenerImplementor", "()V", new JValue[0]), JniHandleOwnership.TransferLocalRef)
        {
            // The base call has already allocated the Java implementor and taken its local
            // reference. This call runs the Java constructor on that handle before the sender is
            // stored.
            global::Android.Runtime.JNIEnv.FinishCreateInstance(Handle, "()V", new JValue[0]);
            this.sender = sender;
        }

        /// <summary>
        /// Managed subscribers are attached here. When it is null, OnMessage does nothing.
        /// </summary>
        public EventHandler<EvdemexConversationEventArgs> Handler;
        public void OnMessage(EvdemexConversation p0)
        {
            // Copying the field to a local means that a handler removed between the null check and
            // the call cannot cause a null invocation.
            EventHandler<EvdemexConversationEventArgs> handler = this.Handler;
            if (handler != null)
                handler(this.sender, new EvdemexConversationEventArgs(p0));
        }

        /// <summary>
        /// Reports true when no managed handler is attached to the implementor.
        /// </summary>
        internal static bool __IsEmpty(IEvdemexConversationListenerImplementor value)
        {
            return value.Handler == null;
        }
    }

    /// <summary>
    /// Carries the EvdemexConversation received by OnMessage to event subscribers, exposed
    /// read-only through P0.
    /// </summary>
    public class EvdemexConversationEventArgs : EventArgs
    {

        private EvdemexConversation p0;

        public EvdemexConversationEventArgs(EvdemexConversation p0)
        {
            this.p0 = p0;
        }

        public EvdemexConversation P0
        {
            get { return p0; }
        }
    }

    /// <summary>
    /// Bound Java conversation class. It extends EvdemexBaseConversation and is marked
    /// Java-serializable.
    /// </summary>
    [Register("com/evdemex/sdk/conversations/EvdemexConversation", DoNotGenerateAcw = true)]
    public class EvdemexConversation : EvdemexBaseConversation, Java.IO.ISerializable
    {
        internal static new nint class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override JniPeerMembers JniPeerMembers => _members;

        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        protected override Type ThresholdType => _members.ManagedPeerType;

        protected EvdemexConversation(IntPtr javaReference, JniHandleOwnership transfer) :
            base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Cached delegate for getCampaign, created on first request like the telephony callbacks.
        /// </summary>
        static Delegate cb_getCampaign;
#pragma warning disable 0169
        static Delegate GetGetCampaignHandler()
        {
            if (cb_getCampaign == null)
                cb_getCampaign = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetCampaign);
            return cb_getCampaign;
        }

        static IntPtr n_GetCampaign(IntPtr jnienv, IntPtr native__this)
        {
            // ToLocalJniHandle returns a local reference to the campaign's Java object so that
            // Java receives a usable return value.
            return JNIEnv.ToLocalJniHandle(Java.Lang.Object.GetObject<EvdemexConversation>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Campaign);
        }

#pragma warning restore 0169

        public virtual unsafe Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign Campaign
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.conversations']/class[@name='EvdemexConversation']/method[@name='getCampaign' and count(parameter)=0]"
            [Register("getCampaign", "()Lcom/evdemex/sdk/messaging/EvdemexConversationCampaign;", "GetGetCampaignHandler")]
            get
            {
                // Wraps the returned local reference as a managed EvdemexConversationCampaign.
                // TransferLocalRef gives that reference to the wrapping code.
                return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign>(_members.InstanceMethods.InvokeVirtualObjectMethod("getCampaign.()Lcom/evdemex/sdk/messaging/EvdemexConversationCampaign;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Builds the Java conversation from a campaign, its JSON data and a campaign manager. Any
        /// of them may be null and is then passed as a Java null.
        /// </summary>
        [Register(".ctor", "(Lcom/evdemex/sdk/messaging/EvdemexConversationCampaign;Lorg/json/JSONObject;Lcom/evdemex/sdk/IEvdemexCampaignManager;)V", "")]
        public unsafe EvdemexConversation(Com.Evdemex.Sdk.Messaging.EvdemexConversationCampaign campaign, Org.Json.JSONObject conversationData, IEvdemexCampaignManager campaignManager) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(campaign == null ? IntPtr.Zero : campaign.Handle);
                // The JSON object and the manager interface are cast to Java.Lang.Object to reach
                // their JNI handles.
                __args[1] = new JniArgumentValue(conversationData == null ? IntPtr.Zero : ((Java.Lang.Object)conversationData).Handle);
                __args[2] = new JniArgumentValue(campaignManager == null ? IntPtr.Zero : ((Java.Lang.Object)campaignManager).Handle);
                var __r = _members.InstanceMethods.StartCreateInstance("(Lcom/evdemex/sdk/messaging/EvdemexConversationCampaign;Lorg/json/JSONObject;Lcom/evdemex/sdk/IEvdemexCampaignManager;)V", GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Lcom/evdemex/sdk/messaging/EvdemexConversationCampaign;Lorg/json/JSONObject;Lcom/evdemex/sdk/IEvdemexCampaignManager;)V", this, __args);
            }
            finally
            {
                // All three arguments stay reachable until the Java constructor has used their raw
                // handles.
                GC.KeepAlive(campaign);
                GC.KeepAlive(conversationData);
                GC.KeepAlive(campaignManager);
            }
        }

        /// <summary>
        /// Cached delegate for areAssetsReady, resolved through
        /// GetAreAssetsReady_Ljava_util_Set_Handler when the runtime registers the method.
        /// </summary>
        static Delegate cb_areAssetsReady_Ljava_util_Set_;

#pragma warning disable 0169
        static Delegate GetAreAssetsReady_Ljava_util_Set_Handler()
        {
            if (cb_areAssetsReady_Ljava_util_Set_ == null)
                cb_areAssetsReady_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_Z)n_AreAssetsReady_Ljava_util_Set_);
            return cb_areAssetsReady_Ljava_util_Set_;
        }

        /// <summary>
        /// Called from Java. The incoming Set is wrapped with DoNotTransfer, so the Java caller
        /// keeps ownership of its reference and the managed override sees it as a string
        /// collection.
        /// </summary>
        static bool n_AreAssetsReady_Ljava_util_Set_(IntPtr jnienv, IntPtr native__this, IntPtr native_assetsOnDisk)
        {
            var __this = Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Conversations.EvdemexConversation>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var assetsOnDisk = Android.Runtime.JavaSet<string>.FromJniHandle(native_assetsOnDisk, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.AreAssetsReady(assetsOnDisk);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.conversations']/class[@name='EvdemexConversation']/method[@name='areAssetsReady' and count(parameter)=1 and parameter[1][@type='java.util.Set']]"
        [Register("areAssetsReady", "(Ljava/util/Set;)Z", "GetAreAssetsReady_Ljava_util_Set_Handler")]
        public virtual unsafe bool AreAssetsReady(ICollection<string> assetsOnDisk)
        {
            // Gets a local JNI reference to a java.util.Set for the managed collection, to pass as
            // the single argument.
            IntPtr native_assetsOnDisk = Android.Runtime.JavaSet<string>.ToLocalJniHandle(assetsOnDisk);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_assetsOnDisk);
                // Virtual Java dispatch. If a managed subclass overrides AreAssetsReady, the call
                // can come back through n_AreAssetsReady_Ljava_util_Set_.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod("areAssetsReady.(Ljava/util/Set;)Z", this, __args);
                return __rm;
            }
            finally
            {
                // The local reference is released in finally so that it is freed even when the
                // Java call throws, and the collection is kept alive until then.
                JNIEnv.DeleteLocalRef(native_assetsOnDisk);
                GC.KeepAlive(assetsOnDisk);
            }
        }

        /// <summary>
        /// JNI metadata for EvdemexConversation. Because it is initialized with the class, every
        /// member above can use it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/evdemex/sdk/conversations/EvdemexConversation", typeof(EvdemexConversation));
    }
}
