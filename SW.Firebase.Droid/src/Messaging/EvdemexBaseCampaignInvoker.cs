/*
 * Lets managed code call areAssetsReady and supportsOrientation on an existing Java
 * EvdemexBaseCampaign object that has no more specific managed wrapper. Each method puts its
 * single argument into a one-slot JNI argument array. It then invokes the Java method through the
 * shared _members table, using the method's name-and-signature key. Finally it releases the
 * argument, or keeps it reachable, until the call returns.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Evdemex.Sdk.Messaging;
using Java.Interop;

namespace Com.Evdemex.Sdk.Messaging
{
    [global::Android.Runtime.Register("com/evdemex/sdk/messaging/EvdemexBaseCampaign", DoNotGenerateAcw = true)]
    internal class EvdemexBaseCampaignInvoker : Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign
    {
        /// <summary>
        /// Wraps a Java object handle that already exists; transfer decides whether this peer takes
        /// over that reference.
        /// </summary>
        public EvdemexBaseCampaignInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
                
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Java method IDs for this class are looked up once under each "name.signature" key used
        /// below and cached here.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/evdemex/sdk/messaging/EvdemexBaseCampaign", typeof(EvdemexBaseCampaignInvoker));

        [global::Android.Runtime.RegisterAttribute("areAssetsReady", "(Ljava/util/Set;)Z", "GetAreAssetsReady_Ljava_util_Set_Handler")]
        public override unsafe bool AreAssetsReady(System.Collections.Generic.ICollection<string> p0)
        {
            // The managed collection is copied into a new Java Set held by a local JNI reference,
            // which the finally block deletes even when the Java call throws.
            var native_p0 = global::Android.Runtime.JavaSet<string>.ToLocalJniHandle(p0);

            try {

                JniArgumentValue* __args = stackalloc JniArgumentValue [1];

                __args [0] = new JniArgumentValue(native_p0);
                var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod("areAssetsReady.(Ljava/util/Set;)Z", this, __args);
                return __rm;
            } finally {
                JNIEnv.DeleteLocalRef(native_p0);
                GC.KeepAlive(p0);
            }
        }

        [global::Android.Runtime.RegisterAttribute("supportsOrientation", "(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Z", "GetSupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler")]
        public override unsafe bool SupportsOrientation(global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation p0)
        {
            try {

                JniArgumentValue* __args = stackalloc JniArgumentValue [1];

                // A null orientation is passed as a Java null; KeepAlive in the finally block
                // keeps p0 reachable, so its handle stays valid until Java returns.
                __args [0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod("supportsOrientation.(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Z", this, __args);
                return __rm;
            } finally {
                GC.KeepAlive(p0);
            }
        }
    }
}
