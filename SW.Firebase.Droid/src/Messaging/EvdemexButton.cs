/*
 * Wraps a Java EvdemexButton object so managed code can read its button fields, change them from
 * subclasses, and build new buttons from a message and JSON data. Calls from managed code look up
 * a Java method by its "name.signature" key in the static _members table and invoke it on this
 * object, converting strings and object handles at the boundary. Calls from Java go the other way:
 * each Register attribute names a static handler getter, which caches a delegate to an n_* method.
 * That method maps the raw JNI pointer back to this managed peer and calls the virtual member, so
 * a subclass override runs. Two static helpers call Java static methods that derive a Point from a
 * JSONObject.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Com.Evdemex.Sdk.Messaging;
using Java.Interop;
using Org.Json;

namespace Com.Evdemex.Sdk.Messaging
{
    /// <summary>
    /// Managed peer for the Java EvdemexButton class. Getters call into Java; each n_* static is the
    /// entry point Java uses when a managed subclass overrides the member.
    /// </summary>
    [global::Android.Runtime.Register("com/evdemex/sdk/messaging/EvdemexButton", DoNotGenerateAcw = true)]
    public class EvdemexButton : global::Java.Lang.Object
    {
        /// <summary>
        /// JNI handle of the Java class itself, read from the same member table that resolves every
        /// method below.
        /// </summary>
        internal static IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }
            
        /// <summary>
        /// ThresholdClass and ThresholdType report the Java class and managed type this wrapper
        /// maps to; both come from _members, so they always agree with the method lookups.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }
            
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }
            
        /// <summary>
        /// Used when the Java object already exists and only a managed peer is needed; transfer
        /// says whether this peer takes ownership of javaReference.
        /// </summary>
        protected EvdemexButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [global::Android.Runtime.Register(".ctor", "()V", "")]
        public unsafe EvdemexButton() : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // The handle is already set when Java created the object first and this constructor is
            // running only to activate its managed peer; in that case no second Java object is
            // made.
            if (Handle != IntPtr.Zero)
                return;

            // Passing this.GetType() lets a managed subclass get an instance of its own Java class
            // rather than plain EvdemexButton. SetHandle binds the new reference before
            // FinishCreateInstance runs the Java constructor, so callbacks made during
            // construction can find this peer.
            var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }

        [global::Android.Runtime.Register(".ctor", "(Lcom/evdemex/sdk/messaging/EvdemexMessage;Lorg/json/JSONObject;)V", "")]
        public unsafe EvdemexButton(global::Com.Evdemex.Sdk.Messaging.EvdemexMessage message, global::Org.Json.JSONObject buttonData) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same activation check as the parameterless constructor: an existing handle means
            // Java already built the object.
            if (Handle != IntPtr.Zero)
                return;

            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // Null arguments become Java nulls. The finally block keeps both managed arguments
                // reachable until the Java constructor has returned, so their handles are not
                // released mid-call.
                __args [0] = new JniArgumentValue (message == null ? IntPtr.Zero : ((global::Java.Lang.Object) message).Handle);
                __args [1] = new JniArgumentValue (buttonData == null ? IntPtr.Zero : ((global::Java.Lang.Object) buttonData).Handle);
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/evdemex/sdk/messaging/EvdemexMessage;Lorg/json/JSONObject;)V", this.GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lcom/evdemex/sdk/messaging/EvdemexMessage;Lorg/json/JSONObject;)V", this, __args);
            } finally {
                GC.KeepAlive (message);
                GC.KeepAlive (buttonData);
            }
        }

        /// <summary>
        /// Cached delegate for n_GetAction. It is created on first request and held in a static
        /// field, so it stays referenced for as long as Java may call through it.
        /// </summary>
        static Delegate cb_getAction;
#pragma warning disable 0169
        /// <summary>
        /// Reached by name from the third Register argument on Action, not called directly in this
        /// class.
        /// </summary>
        static Delegate GetGetActionHandler ()
        {
            if (cb_getAction == null)
                cb_getAction = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAction);
            return cb_getAction;
        }

        /// <summary>
        /// Entry point from Java when a managed subclass overrides Action. native__this belongs to
        /// the JNI call, hence DoNotTransfer; the string goes back to Java as a new local
        /// reference.
        /// </summary>
        static IntPtr n_GetAction (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString (__this.Action);
        }
#pragma warning restore 0169

        public virtual unsafe string Action {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexButton']/method[@name='getAction' and count(parameter)=0]"
            [Register ("getAction", "()Ljava/lang/String;", "GetGetActionHandler")]
            get {
                const string __id = "getAction.()Ljava/lang/String;";
                
                // Invokes Java getAction on this object. GetString then copies the result into a
                // managed string and, because of TransferLocalRef, frees the local reference; a
                // Java null yields null.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getActionType;
#pragma warning disable 0169
        /// <summary>
        /// Same lazy, cached delegate pattern as GetGetActionHandler, here for the ActionType
        /// getter.
        /// </summary>
        static Delegate GetGetActionTypeHandler ()
        {
            if (cb_getActionType == null)
                cb_getActionType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetActionType);
            return cb_getActionType;
        }

        static IntPtr n_GetActionType (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The managed value is handed back to Java as a new local reference to its underlying
            // Java object, since an action type is an object rather than a string.
            return JNIEnv.ToLocalJniHandle (__this.ActionType);
        }
#pragma warning restore 0169

        public virtual unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexActionType ActionType {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexButton']/method[@name='getActionType' and count(parameter)=0]"
            [Register ("getActionType", "()Lcom/evdemex/sdk/messaging/EvdemexActionType;", "GetGetActionTypeHandler")]
            get {
                const string __id = "getActionType.()Lcom/evdemex/sdk/messaging/EvdemexActionType;";
                
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // GetObject returns the peer already bound to that Java object if there is one, or
                // wraps it otherwise; TransferLocalRef lets it release the local reference either
                // way.
                return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexActionType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getAppId;
#pragma warning disable 0169
        static Delegate GetGetAppIdHandler ()
        {
            if (cb_getAppId == null)
                cb_getAppId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAppId);
            return cb_getAppId;
        }

        /// <summary>
        /// The int result crosses JNI by value, so no handle conversion or cleanup is needed.
        /// </summary>
        static int n_GetAppId (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.AppId;
        }
#pragma warning restore 0169

        public virtual unsafe int AppId {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexButton']/method[@name='getAppId' and count(parameter)=0]"
            [Register ("getAppId", "()I", "GetGetAppIdHandler")]
            get {
                const string __id = "getAppId.()I";
                
                // Primitive return: there is no reference to convert or free, unlike the string
                // and object getters.
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                return __rm;
            }
        }

        static Delegate cb_getImage;
#pragma warning disable 0169
        static Delegate GetGetImageHandler ()
        {
            if (cb_getImage == null)
                cb_getImage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetImage);
            return cb_getImage;
        }

        static IntPtr n_GetImage (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Same path as n_GetAction: a managed override's string becomes a new Java string for
            // the caller.
            return JNIEnv.NewString (__this.Image);
        }
#pragma warning restore 0169

        public virtual unsafe string Image {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexButton']/method[@name='getImage' and count(parameter)=0]"
            [Register ("getImage", "()Ljava/lang/String;", "GetGetImageHandler")]
            get {
                const string __id = "getImage.()Ljava/lang/String;";
                
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // The Java string is copied into managed memory and its local reference freed;
                // null maps to null.
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getMessage;
#pragma warning disable 0169
        static Delegate GetGetMessageHandler ()
        {
            if (cb_getMessage == null)
                cb_getMessage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMessage);
            return cb_getMessage;
        }

        static IntPtr n_GetMessage (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Returns Java a local reference to the message object the managed override produced.
            return JNIEnv.ToLocalJniHandle (__this.Message);
        }
#pragma warning restore 0169

        public virtual unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexMessage Message {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexButton']/method[@name='getMessage' and count(parameter)=0]"
            [Register ("getMessage", "()Lcom/evdemex/sdk/messaging/EvdemexMessage;", "GetGetMessageHandler")]
            get {
                const string __id = "getMessage.()Lcom/evdemex/sdk/messaging/EvdemexMessage;";
                
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // The message read here is whatever Java currently holds, for example the one
                // passed to the two-argument constructor or set later through SetMessage.
                return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getName;
#pragma warning disable 0169
        static Delegate GetGetNameHandler ()
        {
            if (cb_getName == null)
                cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
            return cb_getName;
        }

        static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString (__this.Name);
        }
#pragma warning restore 0169

        public virtual unsafe string Name {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexButton']/method[@name='getName' and count(parameter)=0]"
            [Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
            get {
                const string __id = "getName.()Ljava/lang/String;";
                
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getPosition;
#pragma warning disable 0169
        static Delegate GetGetPositionHandler ()
        {
            if (cb_getPosition == null)
                cb_getPosition = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPosition);
            return cb_getPosition;
        }

        static IntPtr n_GetPosition (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Position is passed back as a reference to an android.graphics.Point object, not as
            // two integers.
            return JNIEnv.ToLocalJniHandle (__this.Position);
        }
#pragma warning restore 0169

        public virtual unsafe global::Android.Graphics.Point Position {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexButton']/method[@name='getPosition' and count(parameter)=0]"
            [Register ("getPosition", "()Landroid/graphics/Point;", "GetGetPositionHandler")]
            get {
                const string __id = "getPosition.()Landroid/graphics/Point;";
                
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // Wraps the returned Point; a managed Point peer for that Java object is reused if
                // it exists.
                return global::Java.Lang.Object.GetObject<global::Android.Graphics.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getSize;
#pragma warning disable 0169
        static Delegate GetGetSizeHandler ()
        {
            if (cb_getSize == null)
                cb_getSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSize);
            return cb_getSize;
        }

        static IntPtr n_GetSize (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Same conversion as n_GetPosition, applied to the Size override's Point.
            return JNIEnv.ToLocalJniHandle (__this.Size);
        }
#pragma warning restore 0169

        public virtual unsafe global::Android.Graphics.Point Size {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexButton']/method[@name='getSize' and count(parameter)=0]"
            [Register ("getSize", "()Landroid/graphics/Point;", "GetGetSizeHandler")]
            get {
                const string __id = "getSize.()Landroid/graphics/Point;";
                
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // Size is also carried as an android.graphics.Point; the meaning of its two
                // coordinates is fixed on the Java side.
                return global::Java.Lang.Object.GetObject<global::Android.Graphics.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_setAction_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetAction_Ljava_lang_String_Handler ()
        {
            if (cb_setAction_Ljava_lang_String_ == null)
                cb_setAction_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetAction_Ljava_lang_String_);
            return cb_setAction_Ljava_lang_String_;
        }

        /// <summary>
        /// native_action is borrowed from the JNI call, so GetString copies it without freeing it.
        /// Calling through __this.SetAction lets a subclass override handle the update.
        /// </summary>
        static void n_SetAction_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_action)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string action = JNIEnv.GetString (native_action, JniHandleOwnership.DoNotTransfer);
            __this.SetAction (action);
        }
#pragma warning restore 0169

        /// <summary>
        /// Protected: from managed code only subclasses can change the action, while Java reaches
        /// it through the registered handler.
        /// </summary>
        [Register ("setAction", "(Ljava/lang/String;)V", "GetSetAction_Ljava_lang_String_Handler")]
        protected virtual unsafe void SetAction (string action)
        {
            const string __id = "setAction.(Ljava/lang/String;)V";
            // NewString creates a local reference that has to be deleted; the finally block does
            // so even when the Java call throws.
            IntPtr native_action = JNIEnv.NewString (action);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_action);
                // Virtual invocation means a Java subclass's setAction implementation runs if the
                // object has one.
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_action);
            }
        }

        static Delegate cb_setActionType_Lcom_evdemex_sdk_messaging_EvdemexActionType_;
#pragma warning disable 0169
        static Delegate GetSetActionType_Lcom_evdemex_sdk_messaging_EvdemexActionType_Handler ()
        {
            if (cb_setActionType_Lcom_evdemex_sdk_messaging_EvdemexActionType_ == null)
                cb_setActionType_Lcom_evdemex_sdk_messaging_EvdemexActionType_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetActionType_Lcom_evdemex_sdk_messaging_EvdemexActionType_);
            return cb_setActionType_Lcom_evdemex_sdk_messaging_EvdemexActionType_;
        }

        /// <summary>
        /// Both handles are borrowed from the JNI call; GetObject maps native_actionType to its
        /// existing peer or a fresh wrapper without taking ownership.
        /// </summary>
        static void n_SetActionType_Lcom_evdemex_sdk_messaging_EvdemexActionType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_actionType)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Evdemex.Sdk.Messaging.EvdemexActionType actionType = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexActionType> (native_actionType, JniHandleOwnership.DoNotTransfer);
            __this.SetActionType (actionType);
        }
#pragma warning restore 0169

        [Register ("setActionType", "(Lcom/evdemex/sdk/messaging/EvdemexActionType;)V", "GetSetActionType_Lcom_evdemex_sdk_messaging_EvdemexActionType_Handler")]
        protected virtual unsafe void SetActionType (global::Com.Evdemex.Sdk.Messaging.EvdemexActionType actionType)
        {
            const string __id = "setActionType.(Lcom/evdemex/sdk/messaging/EvdemexActionType;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null actionType reaches Java as null.
                __args [0] = new JniArgumentValue (actionType == null ? IntPtr.Zero : ((global::Java.Lang.Object) actionType).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // KeepAlive stops the argument's peer from being collected, and its handle
                // released, before Java has finished using it.
                GC.KeepAlive (actionType);
            }
        }

        static Delegate cb_setAppId_I;
#pragma warning disable 0169
        static Delegate GetSetAppId_IHandler ()
        {
            if (cb_setAppId_I == null)
                cb_setAppId_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetAppId_I);
            return cb_setAppId_I;
        }

        /// <summary>
        /// The int arrives by value from Java and is forwarded unchanged to the virtual setter.
        /// </summary>
        static void n_SetAppId_I (IntPtr jnienv, IntPtr native__this, int appId)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetAppId (appId);
        }
#pragma warning restore 0169

        [Register ("setAppId", "(I)V", "GetSetAppId_IHandler")]
        protected virtual unsafe void SetAppId (int appId)
        {
            const string __id = "setAppId.(I)V";
            
            // An int needs no JNI reference, so there is nothing to release and no try/finally
            // block.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (appId);
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        static Delegate cb_setImage_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetImage_Ljava_lang_String_Handler ()
        {
            if (cb_setImage_Ljava_lang_String_ == null)
                cb_setImage_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetImage_Ljava_lang_String_);
            return cb_setImage_Ljava_lang_String_;
        }

        static void n_SetImage_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_image)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Copies the borrowed Java string before dispatching to SetImage, so an override
            // receives an ordinary managed string.
            string image = JNIEnv.GetString (native_image, JniHandleOwnership.DoNotTransfer);
            __this.SetImage (image);
        }
#pragma warning restore 0169

        [Register ("setImage", "(Ljava/lang/String;)V", "GetSetImage_Ljava_lang_String_Handler")]
        protected virtual unsafe void SetImage (string image)
        {
            const string __id = "setImage.(Ljava/lang/String;)V";
            // As in SetAction, the temporary Java string is freed in the finally block regardless
            // of how the call ends.
            IntPtr native_image = JNIEnv.NewString (image);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_image);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_image);
            }
        }

        static Delegate cb_setMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_;
#pragma warning disable 0169
        static Delegate GetSetMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_Handler ()
        {
            if (cb_setMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_ == null)
                cb_setMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_);
            return cb_setMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_;
        }

        static void n_SetMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_ (IntPtr jnienv, IntPtr native__this, IntPtr native_message)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Maps the borrowed message handle to a managed EvdemexMessage without taking
            // ownership of it.
            global::Com.Evdemex.Sdk.Messaging.EvdemexMessage message = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessage> (native_message, JniHandleOwnership.DoNotTransfer);
            __this.SetMessage (message);
        }
#pragma warning restore 0169

        [Register ("setMessage", "(Lcom/evdemex/sdk/messaging/EvdemexMessage;)V", "GetSetMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_Handler")]
        protected virtual unsafe void SetMessage (global::Com.Evdemex.Sdk.Messaging.EvdemexMessage message)
        {
            const string __id = "setMessage.(Lcom/evdemex/sdk/messaging/EvdemexMessage;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null message is passed to Java as null; otherwise the peer's handle is used.
                __args [0] = new JniArgumentValue (message == null ? IntPtr.Zero : ((global::Java.Lang.Object) message).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (message);
            }
        }

        static Delegate cb_setName_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetName_Ljava_lang_String_Handler ()
        {
            if (cb_setName_Ljava_lang_String_ == null)
                cb_setName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetName_Ljava_lang_String_);
            return cb_setName_Ljava_lang_String_;
        }

        static void n_SetName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_name)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Same borrowed-string handling as n_SetAction_Ljava_lang_String_, forwarding to
            // SetName.
            string name = JNIEnv.GetString (native_name, JniHandleOwnership.DoNotTransfer);
            __this.SetName (name);
        }
#pragma warning restore 0169

        [Register ("setName", "(Ljava/lang/String;)V", "GetSetName_Ljava_lang_String_Handler")]
        protected virtual unsafe void SetName (string name)
        {
            const string __id = "setName.(Ljava/lang/String;)V";
            // Local reference created for the call and deleted in the finally block.
            IntPtr native_name = JNIEnv.NewString (name);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_name);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_name);
            }
        }

        /// <summary>
        /// The empty third Register argument means no handler is registered: a static method has no
        /// override for Java to dispatch back to.
        /// </summary>
        [Register ("getCenterFrom", "(Lorg/json/JSONObject;)Landroid/graphics/Point;", "")]
        protected static unsafe global::Android.Graphics.Point GetCenterFrom (global::Org.Json.JSONObject data)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (data == null ? IntPtr.Zero : ((global::Java.Lang.Object) data).Handle);
                // StaticMethods invokes the Java static method on this class, so no instance is
                // involved; a null data is passed as a Java null.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("getCenterFrom.(Lorg/json/JSONObject;)Landroid/graphics/Point;", __args);
                // The returned Point reference is wrapped and released by GetObject; a Java null
                // gives null.
                return global::Java.Lang.Object.GetObject<global::Android.Graphics.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                GC.KeepAlive (data);
            }
        }

        /// <summary>
        /// Same call path as GetCenterFrom, but through the Java getSizeFrom method.
        /// </summary>
        [Register ("getSizeFrom", "(Lorg/json/JSONObject;)Landroid/graphics/Point;", "")]
        protected static unsafe global::Android.Graphics.Point GetSizeFrom (global::Org.Json.JSONObject data)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (data == null ? IntPtr.Zero : ((global::Java.Lang.Object) data).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("getSizeFrom.(Lorg/json/JSONObject;)Landroid/graphics/Point;", __args);
                // Takes ownership of the returned local reference, as GetCenterFrom does.
                return global::Java.Lang.Object.GetObject<global::Android.Graphics.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                GC.KeepAlive (data);
            }
        }

        static Delegate cb_setPosition_Landroid_graphics_Point_;
#pragma warning disable 0169
        static Delegate GetSetPosition_Landroid_graphics_Point_Handler ()
        {
            if (cb_setPosition_Landroid_graphics_Point_ == null)
                cb_setPosition_Landroid_graphics_Point_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPosition_Landroid_graphics_Point_);
            return cb_setPosition_Landroid_graphics_Point_;
        }

        static void n_SetPosition_Landroid_graphics_Point_ (IntPtr jnienv, IntPtr native__this, IntPtr native_position)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the borrowed Point handle without taking ownership before handing it to the
            // virtual setter.
            global::Android.Graphics.Point position = global::Java.Lang.Object.GetObject<global::Android.Graphics.Point> (native_position, JniHandleOwnership.DoNotTransfer);
            __this.SetPosition (position);
        }
#pragma warning restore 0169

        [Register ("setPosition", "(Landroid/graphics/Point;)V", "GetSetPosition_Landroid_graphics_Point_Handler")]
        protected virtual unsafe void SetPosition (global::Android.Graphics.Point position)
        {
            const string __id = "setPosition.(Landroid/graphics/Point;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null position is sent as Java null; KeepAlive in the finally block pins the
                // argument for the duration of the call.
                __args [0] = new JniArgumentValue (position == null ? IntPtr.Zero : ((global::Java.Lang.Object) position).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (position);
            }
        }

        static Delegate cb_setSize_Landroid_graphics_Point_;
#pragma warning disable 0169
        static Delegate GetSetSize_Landroid_graphics_Point_Handler ()
        {
            if (cb_setSize_Landroid_graphics_Point_ == null)
                cb_setSize_Landroid_graphics_Point_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSize_Landroid_graphics_Point_);
            return cb_setSize_Landroid_graphics_Point_;
        }

        static void n_SetSize_Landroid_graphics_Point_ (IntPtr jnienv, IntPtr native__this, IntPtr native_size)
        {
            global::Com.Evdemex.Sdk.Messaging.EvdemexButton __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Same borrowed-handle mapping as n_SetPosition_Landroid_graphics_Point_, forwarding
            // to SetSize.
            global::Android.Graphics.Point size = global::Java.Lang.Object.GetObject<global::Android.Graphics.Point> (native_size, JniHandleOwnership.DoNotTransfer);
            __this.SetSize (size);
        }
#pragma warning restore 0169

        [Register ("setSize", "(Landroid/graphics/Point;)V", "GetSetSize_Landroid_graphics_Point_Handler")]
        protected virtual unsafe void SetSize (global::Android.Graphics.Point size)
        {
            const string __id = "setSize.(Landroid/graphics/Point;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null size is sent as Java null; the finally block keeps size reachable until
                // Java returns.
                __args [0] = new JniArgumentValue (size == null ? IntPtr.Zero : ((global::Java.Lang.Object) size).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (size);
            }
        }

        /// <summary>
        /// Static member table for EvdemexButton. Every __id above is resolved against this Java
        /// class and cached here.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/EvdemexButton", typeof (EvdemexButton));
    }
}
