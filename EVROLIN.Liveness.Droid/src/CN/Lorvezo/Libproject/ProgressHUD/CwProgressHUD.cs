/*
 * Makes a Java progress-overlay class and its nested Java enum callable from C#. Each public
 * member packs its arguments into a stack array of JniArgumentValue and calls the Java method
 * named by a "name.signature" string through a per-class JniPeerMembers table, then wraps any
 * returned Java reference in a managed object. Most setters return a CwProgressHUD, so calls can
 * be chained before Show. Calls can also run the other way: each virtual member's Register
 * attribute names a static Get*Handler that builds and caches a delegate to an n_* method, which
 * finds the managed peer for the incoming Java object and calls the virtual member on it. The
 * nested Style class has its own member table and exposes four enum constants plus lookups by name
 * and over all values.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace CN.Lorvezo.Libproject.ProgressHUD
{
    // Metadata.xml XPath class reference: path="/api/package[@name='cn.lorvezo.libproject.progressHUD']/class[@name='CwProgressHUD']"
    [global::Android.Runtime.RegisterAttribute("cn/lorvezo/libproject/progressHUD/CwProgressHUD", DoNotGenerateAcw = true)]
    public class CwProgressHUD : global::Java.Lang.Object
    {
        /// <summary>
        /// Shared lookup table for the Java class named in the string, used by every constructor,
        /// method and property below. Each call resolves a Java method or field by its
        /// "name.signature" key, so a key that does not exactly match the Java declaration fails at
        /// run time, not at build time.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("cn/lorvezo/libproject/progressHUD/CwProgressHUD", typeof(CwProgressHUD));

        /// <summary>
        /// Raw JNI class handle for the bound Java type, read from the shared member table rather
        /// than looked up again.
        /// </summary>
        internal static IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Returning this class's own table makes the Java.Lang.Object base resolve members against
        /// this Java class and not a base class.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// Java class handle that the base class compares against when deciding how calls on this
        /// instance are dispatched.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Managed type that pairs with ThresholdClass; an instance whose runtime type differs,
        /// such as a subclass, is treated as a derived peer.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps a Java object that already exists. The transfer value tells the base class whether
        /// it takes over the given reference or must leave it to the caller.
        /// </summary>
        protected CwProgressHUD(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Creates a new Java instance through its one-argument constructor and binds it to this
        /// managed object. A null context reaches Java as a null reference.
        /// </summary>
        [Register(".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe CwProgressHUD(global::Android.Content.Context context) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // When a handle is already set, for example because the Java side started the
            // construction of a managed subclass, the Java object exists and must not be created a
            // second time.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // Only the raw JNI handle of the context is passed, so the managed wrapper is kept
                // alive in the finally block until the Java call returns.
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                // GetType() is passed instead of this class so that a managed subclass gets its
                // own matching Java type allocated, not the plain base class.
                var __r = _members.InstanceMethods.StartCreateInstance("(Landroid/content/Context;)V", GetType(), __args);
                // The new object comes back as a local reference, and SetHandle takes ownership of
                // it so it stays valid after this JNI frame ends.
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                // Runs the Java constructor only after the handle is set, so any Java callbacks
                // during construction can already find this managed peer.
                _members.InstanceMethods.FinishCreateInstance("(Landroid/content/Context;)V", this, __args);
            }
            finally
            {
                // Stops the context wrapper from being collected, and its Java peer released,
                // while its handle is still in use by the call above.
                global::System.GC.KeepAlive(context);
            }
        }

        /// <summary>
        /// Asks the Java object on each read; no value is cached on the managed side.
        /// </summary>
        public virtual unsafe bool IsShowing
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.progressHUD']/class[@name='CwProgressHUD']/method[@name='isShowing' and count(parameter)=0]"
            [global::Android.Runtime.Register("isShowing", "()Z", "GetIsShowingHandler")]
            get
            {
                // The null argument pointer means the method takes no parameters, which matches
                // the "()Z" signature that returns a Java boolean.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod("isShowing.()Z", this, null);
                return __rm;
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.progressHUD']/class[@name='CwProgressHUD']/method[@name='create' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
        [global::Android.Runtime.Register("create", "(Landroid/content/Context;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "")]
        public static unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD Create(global::Android.Content.Context context)
        {
            // Static factory: no instance is needed, so the call goes through StaticMethods with
            // only the context argument.
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod("create.(Landroid/content/Context;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", __args);
                // Wraps the returned local reference and releases it. A matching existing managed
                // peer may be returned instead of a new wrapper.
                return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Keeps the context reachable until the static call above has finished with its
                // handle.
                global::System.GC.KeepAlive(context);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.progressHUD']/class[@name='CwProgressHUD']/method[@name='create' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='cn.lorvezo.libproject.progressHUD.CwProgressHUD.Style']]"
        [global::Android.Runtime.Register("create", "(Landroid/content/Context;Lcn/lorvezo/libproject/progressHUD/CwProgressHUD$Style;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "")]
        public static unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD Create(global::Android.Content.Context context, global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style style)
        {
            try
            {
                // Two slots for the two parameters, in the signature's order: context first, then
                // style. A null style is sent to Java as null.
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                __args[1] = new JniArgumentValue((style == null) ? IntPtr.Zero : ((global::Java.Lang.Object)style).Handle);
                // The "$" in the key selects the Java nested enum type; it must match the Java
                // class name exactly for the method lookup to succeed.
                var __rm = _members.StaticMethods.InvokeObjectMethod("create.(Landroid/content/Context;Lcn/lorvezo/libproject/progressHUD/CwProgressHUD$Style;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", __args);
                return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Both objects were passed by raw handle, so both are kept alive until the factory
                // call has returned.
                global::System.GC.KeepAlive(context);
                global::System.GC.KeepAlive(style);
            }
        }

        /// <summary>
        /// Void Java call with no arguments. Like the other virtual members, it dispatches through
        /// the Java virtual table, so a Java-side override also runs.
        /// </summary>
        [global::Android.Runtime.Register("dismiss", "()V", "GetDismissHandler")]
        public virtual unsafe void Dismiss()
        {
            _members.InstanceMethods.InvokeVirtualVoidMethod("dismiss.()V", this, null);
        }

        /// <summary>
        /// The int is passed by value into the JNI argument slot, so no reference needs to be kept
        /// alive. The Java method returns the HUD, which is wrapped here so that calls can be
        /// chained.
        /// </summary>
        [global::Android.Runtime.Register("setAnimationSpeed", "(I)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "GetSetAnimationSpeed_IHandler")]
        public virtual unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD SetAnimationSpeed(int scale)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            // Primitive arguments are copied into the slot. Here a scale of 2 becomes a JNI int 2
            // with no conversion.
            __args[0] = new JniArgumentValue(scale);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("setAnimationSpeed.(I)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", this, __args);
            // The Java method's return value is wrapped and returned as it is; it is not assumed
            // to be this same managed instance.
            return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// The bool is marshalled as a JNI boolean matching the "(Z)" signature. The returned HUD
        /// is wrapped for chaining.
        /// </summary>
        [global::Android.Runtime.Register("setAutoDismiss", "(Z)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "GetSetAutoDismiss_ZHandler")]
        public virtual unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD SetAutoDismiss(bool isAutoDismiss)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(isAutoDismiss);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("setAutoDismiss.(Z)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", this, __args);
            return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Same pattern as SetAutoDismiss: one boolean argument, and the returned HUD is wrapped.
        /// </summary>
        [global::Android.Runtime.Register("setCancellable", "(Z)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "GetSetCancellable_ZHandler")]
        public virtual unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD SetCancellable(bool isCancellable)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(isCancellable);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("setCancellable.(Z)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", this, __args);
            return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// The float goes to Java as a JNI float matching "(F)". A radius such as 10.5f reaches
        /// Java unchanged.
        /// </summary>
        [global::Android.Runtime.Register("setCornerRadius", "(F)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "GetSetCornerRadius_FHandler")]
        public virtual unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD SetCornerRadius(float radius)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(radius);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("setCornerRadius.(F)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", this, __args);
            return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Sends the view's raw handle, or a Java null for a null view, and keeps the view wrapper
        /// alive until the call finishes.
        /// </summary>
        [global::Android.Runtime.Register("setCustomView", "(Landroid/view/View;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "GetSetCustomView_Landroid_view_View_Handler")]
        public virtual unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD SetCustomView(global::Android.Views.View view)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((view == null) ? IntPtr.Zero : ((global::Java.Lang.Object)view).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("setCustomView.(Landroid/view/View;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", this, __args);
                return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Without this, the view wrapper could be collected during the call because only
                // its handle remained in use.
                global::System.GC.KeepAlive(view);
            }
        }

        /// <summary>
        /// The managed string is copied into a new Java string, passed to Java, and its local
        /// reference is freed afterward.
        /// </summary>
        [global::Android.Runtime.Register("setDetailsLabel", "(Ljava/lang/String;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "GetSetDetailsLabel_Ljava_lang_String_Handler")]
        public virtual unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD SetDetailsLabel(string detailsLabel)
        {
            // Creates a JNI local reference that this method owns and must delete itself, which
            // the finally block does.
            var native_detailsLabel = global::Android.Runtime.JNIEnv.NewString(detailsLabel);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_detailsLabel);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("setDetailsLabel.(Ljava/lang/String;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", this, __args);
                return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Runs even when the Java call throws, so the local reference is never left
                // behind.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_detailsLabel);
            }
        }

        /// <summary>
        /// A float argument like SetCornerRadius's; the returned HUD is wrapped for chaining.
        /// </summary>
        [global::Android.Runtime.Register("setDimAmount", "(F)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "GetSetDimAmount_FHandler")]
        public virtual unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD SetDimAmount(float dimAmount)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(dimAmount);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("setDimAmount.(F)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", this, __args);
            return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Same string handling as SetDetailsLabel: copy into a Java string, call, then delete the
        /// local reference in finally.
        /// </summary>
        [global::Android.Runtime.Register("setLabel", "(Ljava/lang/String;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "GetSetLabel_Ljava_lang_String_Handler")]
        public virtual unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD SetLabel(string label)
        {
            var native_label = global::Android.Runtime.JNIEnv.NewString(label);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_label);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("setLabel.(Ljava/lang/String;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", this, __args);
                return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_label);
            }
        }

        /// <summary>
        /// One int argument; the wrapped HUD is returned for chaining.
        /// </summary>
        [global::Android.Runtime.Register("setMaxProgress", "(I)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "GetSetMaxProgress_IHandler")]
        public virtual unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD SetMaxProgress(int maxProgress)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(maxProgress);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("setMaxProgress.(I)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", this, __args);
            return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Unlike most setters here, the Java method returns void ("(I)V"), so this cannot be
        /// chained and returns nothing.
        /// </summary>
        [global::Android.Runtime.Register("setProgress", "(I)V", "GetSetProgress_IHandler")]
        public virtual unsafe void SetProgress(int progress)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(progress);
            _members.InstanceMethods.InvokeVirtualVoidMethod("setProgress.(I)V", this, __args);
        }

        /// <summary>
        /// Sends two ints in signature order. For SetSize(200, 150), slot 0 holds 200 as the width
        /// and slot 1 holds 150 as the height.
        /// </summary>
        [global::Android.Runtime.Register("setSize", "(II)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "GetSetSize_IIHandler")]
        public virtual unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD SetSize(int width, int height)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue(width);
            // Swapping these two slots would silently swap width and height, because both have the
            // same JNI type.
            __args[1] = new JniArgumentValue(height);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("setSize.(II)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", this, __args);
            return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Passes the enum constant's handle, or null, and keeps the Style wrapper alive until Java
        /// returns.
        /// </summary>
        [global::Android.Runtime.Register("setStyle", "(Lcn/lorvezo/libproject/progressHUD/CwProgressHUD$Style;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "GetSetStyle_Lcn_lorvezo_libproject_progressHUD_CwProgressHUD_Style_Handler")]
        public virtual unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD SetStyle(global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style style)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((style == null) ? IntPtr.Zero : ((global::Java.Lang.Object)style).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("setStyle.(Lcn/lorvezo/libproject/progressHUD/CwProgressHUD$Style;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", this, __args);
                return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                global::System.GC.KeepAlive(style);
            }
        }

        /// <summary>
        /// The color goes to Java as a plain int. Any packing of color channels into that int is
        /// left to the caller and the Java method.
        /// </summary>
        [global::Android.Runtime.Register("setWindowColor", "(I)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "GetSetWindowColor_IHandler")]
        public virtual unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD SetWindowColor(int color)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(color);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("setWindowColor.(I)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", this, __args);
            return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// No arguments; the Java method returns the HUD, which is wrapped here so Show can end a
        /// chain of setters.
        /// </summary>
        [global::Android.Runtime.Register("show", "()Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", "GetShowHandler")]
        public virtual unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD Show()
        {
            // A null argument pointer matches the empty parameter list in "()L...;".
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("show.()Lcn/lorvezo/libproject/progressHUD/CwProgressHUD;", this, null);
            return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

#pragma warning disable 0169
        /// <summary>
        /// One cached delegate per overridable member. Each is filled on first request by its
        /// Get*Handler, and the static field keeps it reachable for as long as Java may call it.
        /// </summary>
        static Delegate cb_isShowing;
        static Delegate cb_dismiss;
        static Delegate cb_setAnimationSpeed_I;
        static Delegate cb_setAutoDismiss_Z;
        static Delegate cb_setCancellable_Z;
        static Delegate cb_setCornerRadius_F;
        static Delegate cb_setCustomView_Landroid_view_View_;
        static Delegate cb_setDetailsLabel_Ljava_lang_String_;
        static Delegate cb_setDimAmount_F;
        static Delegate cb_setLabel_Ljava_lang_String_;
        static Delegate cb_setMaxProgress_I;
        static Delegate cb_setProgress_I;
        static Delegate cb_setSize_II;
        static Delegate cb_setStyle_Lcn_lorvezo_libproject_progressHUD_CwProgressHUD_Style_;
        static Delegate cb_setWindowColor_I;
        static Delegate cb_show;
#pragma warning restore 0169

        /// <summary>
        /// Named by IsShowing's Register attribute; the runtime calls it when a managed subclass
        /// overrides IsShowing, so that Java calls to isShowing reach the override.
        /// </summary>
        static Delegate GetIsShowingHandler()
        {
            // Lazy creation: the first request builds the wrapped delegate and later requests
            // return the same one.
            if (cb_isShowing == null)
                cb_isShowing = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z)n_IsShowing);
            return cb_isShowing;
        }
        /// <summary>
        /// Entry point from Java: jnienv is the calling thread's JNI environment and native__this
        /// is the Java object being called.
        /// </summary>
        private static bool n_IsShowing(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer because the reference belongs to the Java caller; this looks up the
            // managed peer without taking ownership.
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Reads the virtual property so that a subclass override supplies the result.
            return __this.IsShowing;
        }

        static Delegate GetDismissHandler()
        {
            if (cb_dismiss == null)
                cb_dismiss = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Dismiss);
            return cb_dismiss;
        }

        /// <summary>
        /// Java-to-managed path for dismiss: finds the peer and calls the virtual Dismiss, which
        /// may be a subclass override.
        /// </summary>
        private static void n_Dismiss(IntPtr jnienv, IntPtr native__this)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Dismiss();
        }


        static Delegate GetSetAnimationSpeed_IHandler()
        {
            if (cb_setAnimationSpeed_I == null)
                cb_setAnimationSpeed_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_L)n_SetAnimationSpeed_I);
            return cb_setAnimationSpeed_I;
        }

        /// <summary>
        /// The int argument arrives as a plain value; the resulting HUD is returned to Java as a
        /// new local reference.
        /// </summary>
        private static IntPtr n_SetAnimationSpeed_I(IntPtr jnienv, IntPtr native__this, int scale)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // ToLocalJniHandle turns the managed result into a JNI local reference that the Java
            // caller receives and owns.
            return JNIEnv.ToLocalJniHandle(__this.SetAnimationSpeed(scale));
        }


        static Delegate GetSetAutoDismiss_ZHandler()
        {
            if (cb_setAutoDismiss_Z == null)
                cb_setAutoDismiss_Z = JNINativeWrapper.CreateDelegate((_JniMarshal_PPZ_L)n_SetAutoDismiss_Z);
            return cb_setAutoDismiss_Z;
        }

        private static IntPtr n_SetAutoDismiss_Z(IntPtr jnienv, IntPtr native__this, bool isAutoDismiss)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.SetAutoDismiss(isAutoDismiss));
        }


        static Delegate GetSetCancellable_ZHandler()
        {
            if (cb_setCancellable_Z == null)
                cb_setCancellable_Z = JNINativeWrapper.CreateDelegate((_JniMarshal_PPZ_L)n_SetCancellable_Z);
            return cb_setCancellable_Z;
        }

        private static IntPtr n_SetCancellable_Z(IntPtr jnienv, IntPtr native__this, bool isCancellable)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.SetCancellable(isCancellable));
        }

        static Delegate GetSetCornerRadius_FHandler()
        {
            if (cb_setCornerRadius_F == null)
                cb_setCornerRadius_F = JNINativeWrapper.CreateDelegate((_JniMarshal_PPF_L)n_SetCornerRadius_F);
            return cb_setCornerRadius_F;
        }

        private static IntPtr n_SetCornerRadius_F(IntPtr jnienv, IntPtr native__this, float radius)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.SetCornerRadius(radius));
        }

        static Delegate GetSetCustomView_Landroid_view_View_Handler()
        {
            if (cb_setCustomView_Landroid_view_View_ == null)
                cb_setCustomView_Landroid_view_View_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_SetCustomView_Landroid_view_View_);
            return cb_setCustomView_Landroid_view_View_;
        }

        /// <summary>
        /// The view arrives as a raw reference owned by the caller and is wrapped before it is
        /// handed to the managed method.
        /// </summary>
        private static IntPtr n_SetCustomView_Landroid_view_View_(IntPtr jnienv, IntPtr native__this, IntPtr native_view)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // DoNotTransfer again: the view reference stays owned by the Java caller, and this
            // only gets or makes a managed wrapper for it.
            var __r = global::Java.Lang.Object.GetObject<global::Android.Views.View>(native_view, JniHandleOwnership.DoNotTransfer);
            IntPtr __ret = JNIEnv.ToLocalJniHandle(__this.SetCustomView(__r));
            return __ret;
        }


        static Delegate GetSetDetailsLabel_Ljava_lang_String_Handler()
        {
            if (cb_setDetailsLabel_Ljava_lang_String_ == null)
                cb_setDetailsLabel_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_SetDetailsLabel_Ljava_lang_String_);
            return cb_setDetailsLabel_Ljava_lang_String_;
        }

        /// <summary>
        /// The Java string is converted to a managed string before the virtual SetDetailsLabel is
        /// called.
        /// </summary>
        private static IntPtr n_SetDetailsLabel_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_detailsLabel)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Copies the Java string's characters into a managed string without releasing the
            // caller's reference.
            string detailsLabel = JNIEnv.GetString(native_detailsLabel, JniHandleOwnership.DoNotTransfer);
            IntPtr __ret = JNIEnv.ToLocalJniHandle(__this.SetDetailsLabel(detailsLabel));
            return __ret;
        }


        static Delegate GetSetDimAmount_FHandler()
        {
            if (cb_setDimAmount_F == null)
                cb_setDimAmount_F = JNINativeWrapper.CreateDelegate((_JniMarshal_PPF_L)n_SetDimAmount_F);
            return cb_setDimAmount_F;
        }

        private static IntPtr n_SetDimAmount_F(IntPtr jnienv, IntPtr native__this, float dimAmount)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.SetDimAmount(dimAmount));
        }


        static Delegate GetSetLabel_Ljava_lang_String_Handler()
        {
            if (cb_setLabel_Ljava_lang_String_ == null)
                cb_setLabel_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_SetLabel_Ljava_lang_String_);
            return cb_setLabel_Ljava_lang_String_;
        }

        /// <summary>
        /// Same path as the details label: convert the Java string, call the virtual setter, and
        /// return the result as a local reference.
        /// </summary>
        private static IntPtr n_SetLabel_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_label)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string label = JNIEnv.GetString(native_label, JniHandleOwnership.DoNotTransfer);
            IntPtr __ret = JNIEnv.ToLocalJniHandle(__this.SetLabel(label));
            return __ret;
        }


        static Delegate GetSetMaxProgress_IHandler()
        {
            if (cb_setMaxProgress_I == null)
                cb_setMaxProgress_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_L)n_SetMaxProgress_I);
            return cb_setMaxProgress_I;
        }

        private static IntPtr n_SetMaxProgress_I(IntPtr jnienv, IntPtr native__this, int maxProgress)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.SetMaxProgress(maxProgress));
        }


        static Delegate GetSetProgress_IHandler()
        {
            if (cb_setProgress_I == null)
                cb_setProgress_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_V)n_SetProgress_I);
            return cb_setProgress_I;
        }

        /// <summary>
        /// Void path: there is no result to convert, so nothing is returned to Java.
        /// </summary>
        private static void n_SetProgress_I(IntPtr jnienv, IntPtr native__this, int progress)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetProgress(progress);
        }


        static Delegate GetSetSize_IIHandler()
        {
            if (cb_setSize_II == null)
                cb_setSize_II = JNINativeWrapper.CreateDelegate((_JniMarshal_PPII_L)n_SetSize_II);
            return cb_setSize_II;
        }

        /// <summary>
        /// The two ints keep their order, width then height, as they were received from Java.
        /// </summary>
        private static IntPtr n_SetSize_II(IntPtr jnienv, IntPtr native__this, int width, int height)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.SetSize(width, height));
        }

        static Delegate GetSetStyle_Lcn_lorvezo_libproject_progressHUD_CwProgressHUD_Style_Handler()
        {
            if (cb_setStyle_Lcn_lorvezo_libproject_progressHUD_CwProgressHUD_Style_ == null)
                cb_setStyle_Lcn_lorvezo_libproject_progressHUD_CwProgressHUD_Style_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_SetStyle_Lcn_lorvezo_libproject_progressHUD_CwProgressHUD_Style_);
            return cb_setStyle_Lcn_lorvezo_libproject_progressHUD_CwProgressHUD_Style_;
        }

        /// <summary>
        /// The incoming enum reference is wrapped as Style before the virtual SetStyle is called.
        /// </summary>
        private static IntPtr n_SetStyle_Lcn_lorvezo_libproject_progressHUD_CwProgressHUD_Style_(IntPtr jnienv, IntPtr native__this, IntPtr native_style)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Looks up or creates the managed Style wrapper for the Java enum constant without
            // taking ownership of the reference.
            var __r = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style>(native_style, JniHandleOwnership.DoNotTransfer);
            IntPtr __ret = JNIEnv.ToLocalJniHandle(__this.SetStyle(__r));
            return __ret;
        }

        static Delegate GetSetWindowColor_IHandler()
        {
            if (cb_setWindowColor_I == null)
                cb_setWindowColor_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_L)n_SetWindowColor_I);
            return cb_setWindowColor_I;
        }

        private static IntPtr n_SetWindowColor_I(IntPtr jnienv, IntPtr native__this, int color)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.SetWindowColor(color));
        }


        /// <summary>
        /// Cached delegate behind Show's Register attribute, built only on the first request.
        /// </summary>
        static Delegate GetShowHandler()
        {
            if (cb_show == null)
                cb_show = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_Show);
            return cb_show;
        }

        /// <summary>
        /// Calls the virtual Show and hands the returned HUD back to Java as a local reference.
        /// </summary>
        private static IntPtr n_Show(IntPtr jnienv, IntPtr native__this)
        {
            CwProgressHUD __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.Show());
        }

        /// <summary>
        /// Wrapper for the nested Java enum. Its constants exist only on the Java side and are
        /// fetched by name when accessed.
        /// </summary>
        [Register("cn/lorvezo/libproject/progressHUD/CwProgressHUD$Style", DoNotGenerateAcw = true)]
        public sealed class Style : global::Java.Lang.Enum
        {

            // Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject.progressHUD']/class[@name='CwProgressHUD.Style']/field[@name='ANNULAR_DETERMINATE']"
            [Register("ANNULAR_DETERMINATE")]
            public static global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style AnnularDeterminate
            {
                get
                {
                    const string __id = "ANNULAR_DETERMINATE.Lcn/lorvezo/libproject/progressHUD/CwProgressHUD$Style;";
                    // Reads the Java static field on every access; nothing is stored on the
                    // managed side.
                    var __v = _members.StaticFields.GetObjectValue(__id);
                    // The field value arrives as a local reference that is handed to the wrapper
                    // and released here.
                    return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject.progressHUD']/class[@name='CwProgressHUD.Style']/field[@name='BAR_DETERMINATE']"
            [Register("BAR_DETERMINATE")]
            public static global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style BarDeterminate
            {
                get
                {
                    // Same pattern as AnnularDeterminate, with the key naming a different static
                    // field of the enum.
                    const string __id = "BAR_DETERMINATE.Lcn/lorvezo/libproject/progressHUD/CwProgressHUD$Style;";
                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject.progressHUD']/class[@name='CwProgressHUD.Style']/field[@name='PIE_DETERMINATE']"
            [Register("PIE_DETERMINATE")]
            public static global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style PieDeterminate
            {
                get
                {
                    // Fetches the constant from Java on each read, keyed by field name and enum
                    // type signature.
                    const string __id = "PIE_DETERMINATE.Lcn/lorvezo/libproject/progressHUD/CwProgressHUD$Style;";
                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject.progressHUD']/class[@name='CwProgressHUD.Style']/field[@name='SPIN_INDETERMINATE']"
            [Register("SPIN_INDETERMINATE")]
            public static global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style SpinIndeterminate
            {
                get
                {
                    // Fetched on each read like the other constants; compare wrappers by their
                    // Java identity, not by managed reference.
                    const string __id = "SPIN_INDETERMINATE.Lcn/lorvezo/libproject/progressHUD/CwProgressHUD$Style;";
                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// Returns the enum's own Java class handle and hides the inherited member of the same
            /// name.
            /// </summary>
            internal static new IntPtr class_ref
            {
                get
                {
                    return _members.JniPeerType.PeerReference.Handle;
                }
            }

            /// <summary>
            /// Points the base class at the enum's own member table, not the outer HUD's table.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            public override global::Java.Interop.JniPeerMembers JniPeerMembers
            {
                get { return _members; }
            }

            /// <summary>
            /// Class handle that the base class uses to tell this enum type apart when dispatching.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            /// <summary>
            /// Managed type paired with the enum's class handle.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            protected override global::System.Type ThresholdType
            {
                get { return _members.ManagedPeerType; }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.progressHUD']/class[@name='CwProgressHUD.Style']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
            [Register("valueOf", "(Ljava/lang/String;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD$Style;", "")]
            public static unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style ValueOf(string name)
            {
                // Converts the name to a Java string. The match is done by the Java enum's
                // valueOf, so a name like "BAR_DETERMINATE" must match a Java constant exactly.
                var native_name = global::Android.Runtime.JNIEnv.NewString(name);
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_name);
                    var __rm = _members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lcn/lorvezo/libproject/progressHUD/CwProgressHUD$Style;", __args);
                    return global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    // Frees the temporary Java string whether valueOf returns a constant or
                    // throws.
                    global::Android.Runtime.JNIEnv.DeleteLocalRef(native_name);
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject.progressHUD']/class[@name='CwProgressHUD.Style']/method[@name='values' and count(parameter)=0]"
            [Register("values", "()[Lcn/lorvezo/libproject/progressHUD/CwProgressHUD$Style;", "")]
            public static unsafe global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style[] Values()
            {
                // Calls the Java values() method, then copies the returned Java array into a
                // managed Style[] and releases the array's local reference. The array holds one
                // element per Java constant, in Java's declaration order.
                return (global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style[])global::Android.Runtime.JNIEnv.GetArray(_members.StaticMethods.InvokeObjectMethod("values.()[Lcn/lorvezo/libproject/progressHUD/CwProgressHUD$Style;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof(global::CN.Lorvezo.Libproject.ProgressHUD.CwProgressHUD.Style));
            }
            /// <summary>
            /// Inside Style this field hides the outer class's _members, so every lookup in this
            /// class resolves against the enum type.
            /// </summary>
            private static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers("cn/lorvezo/libproject/progressHUD/CwProgressHUD$Style", typeof(Style));

            /// <summary>
            /// Internal, so outside code cannot create constants; instances only come from wrapping
            /// references to existing Java enum values.
            /// </summary>
            internal Style(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }
        }
    }
}
