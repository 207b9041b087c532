/*
 * Exposes a Java button view to managed code as an ImageView subclass whose fields, constructor
 * and getType method all go through JNI. Every member relies on the static _members table, which
 * is built once for the type from the Java class path. The color properties read and write Java
 * int fields by name, and the constructor creates the Java object and attaches its handle. The
 * Type getter calls Java virtually, while n_GetType, reached through a lazily cached delegate,
 * lets Java call back into a managed override of Type.
 */
using Android.Content;
using Android.Runtime;
using Java.Interop;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Com.Evdemex.Sdk.Messaging.View
{

    // Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexButtonView']"
    [global::Android.Runtime.Register("com/evdemex/sdk/messaging/view/EvdemexButtonView", DoNotGenerateAcw = true)]
    public class EvdemexButtonView : global::Android.Widget.ImageView
    {
        // Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexButtonView']/field[@name='clickColor']"
        [Register("clickColor")]
        public int ClickColor
        {
            get
            {
                // Reads the Java int field clickColor on each access, so changes made on the Java
                // side are always seen; no managed copy is kept.
                return _members.InstanceFields.GetInt32Value("clickColor.I", this);
            }
            set
            {
                // Writes straight into the Java field of this instance.
                _members.InstanceFields.SetValue("clickColor.I", this, value);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexButtonView']/field[@name='focusColor']"
        [Register("focusColor")]
        public int FocusColor
        {
            get
            {
                return _members.InstanceFields.GetInt32Value("focusColor.I", this);
            }
            set
            {
                _members.InstanceFields.SetValue("focusColor.I", this, value);
            }
        }
        /// <summary>
        /// JNI handle of the Java class, taken from the shared peer table.
        /// </summary>
        internal static IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// Hands the base object machinery this binding's Java class handle, the same one class_ref
        /// returns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Wraps an existing Java reference instead of creating a new object; transfer says whether
        /// this wrapper takes ownership of that handle.
        /// </summary>
        protected EvdemexButtonView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexButtonView']/constructor[@name='EvdemexButtonView' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.evdemex.sdk.messaging.EvdemexActionType'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
        [Register(".ctor", "(Landroid/content/Context;Lcom/evdemex/sdk/messaging/EvdemexActionType;II)V", "")]
        public unsafe EvdemexButtonView(global::Android.Content.Context context, global::Com.Evdemex.Sdk.Messaging.EvdemexActionType type, int inAppMessageFocusColor, int inAppMessageClickColor) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle that is already set means the Java object exists, so a second one is not
            // created.
            if (Handle != IntPtr.Zero)
            {
                return;
            }
            try
            {
                // The four slots follow the JNI signature order: Context, EvdemexActionType, int,
                // int.
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[4];
                // A null managed argument is passed as IntPtr.Zero, which Java receives as null.
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                __args[1] = new JniArgumentValue((type == null) ? IntPtr.Zero : ((global::Java.Lang.Object)type).Handle);
                __args[2] = new JniArgumentValue(inAppMessageFocusColor);
                __args[3] = new JniArgumentValue(inAppMessageClickColor);
                // Passing the runtime type lets a managed subclass be created through its own Java
                // wrapper class rather than EvdemexButtonView.
                var __r = _members.InstanceMethods.StartCreateInstance("(Landroid/content/Context;Lcom/evdemex/sdk/messaging/EvdemexActionType;II)V", this.GetType(), __args);
                // The handle is attached before FinishCreateInstance runs, so the wrapper is
                // already bound when the Java constructor call completes.
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Landroid/content/Context;Lcom/evdemex/sdk/messaging/EvdemexActionType;II)V", this, __args);
            }
            finally
            {
                // Keeps the managed argument wrappers alive until the JNI calls finish, so their
                // handles stay valid during the call.
                global::System.GC.KeepAlive(context);
                global::System.GC.KeepAlive(type);
            }
        }


        /// <summary>
        /// Delegate registered for Java's getType; it is created on first request and then reused.
        /// </summary>
        static Delegate cb_getType;
#pragma warning disable 0169
        static Delegate GetGetTypeHandler()
        {
            if (cb_getType == null)
                cb_getType = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetType);
            return cb_getType;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.view']/class[@name='EvdemexButtonView']/method[@name='getType' and count(parameter)=0]"
        public virtual unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexActionType Type
        {
            // The connector name ties Java's getType to GetGetTypeHandler, so a managed override
            // can answer calls made from Java.
            [Register("getType", "()Lcom/evdemex/sdk/messaging/EvdemexActionType;", "GetGetTypeHandler")]
            get
            {
                const string __id = "getType.()Lcom/evdemex/sdk/messaging/EvdemexActionType;";
                try
                {
                    // A virtual call with no arguments, so any Java subclass override of getType
                    // takes effect.
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                    return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexActionType>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        static IntPtr n_GetType(IntPtr jnienv, IntPtr native__this)
        {
            // Finds the managed peer for native__this without taking ownership, reads its Type,
            // which may be overridden, and returns a new local JNI handle to Java.
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Messaging.View.EvdemexButtonView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Type);
        }

        /// <summary>
        /// The class path must match the one in the Register attribute, or field and method lookups
        /// fail to resolve.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/evdemex/sdk/messaging/view/EvdemexButtonView", typeof(EvdemexButtonView));
    }
}
