/*
 * Exposes four Java classes from the com.selrania.permission.setting.write package to C# as
 * managed peers: two request classes, LWriteRequest and MWriteRequest, and two factories that turn
 * a Source into an IWriteRequest. Each managed instance holds a JNI handle to a Java object. Its
 * methods pack their arguments into JniArgumentValue arrays and forward them through a per-class
 * static JniPeerMembers table. Methods marked with a connector name in their Register attribute
 * can also be called back from Java: a cached delegate routes the call to the managed object, so a
 * C# subclass can override them. The builder-style OnDenied, OnGranted and Rationale calls return
 * the Java result wrapped as IWriteRequest.
 */
using Android.Runtime;
using Com.Selrania.Permission.Source;
using Java.Interop;
using System;

namespace Com.Selrania.Permission.Setting.Write
{
    /// <summary>
    /// DoNotGenerateAcw = true means no Java callable wrapper is produced for this type, because
    /// the Java class already exists in the bound library and this class only mirrors it.
    /// </summary>
    [Register("com/selrania/permission/setting/write/LWriteRequest", DoNotGenerateAcw = true)]
    public class LWriteRequest : Java.Lang.Object
    {
        /// <summary>
        /// Called by the runtime when it wraps an existing Java object; transfer decides whether
        /// this peer takes ownership of javaReference or only borrows it. Subclasses must keep this
        /// constructor so Java-created instances can be surfaced to C#.
        /// </summary>
        protected LWriteRequest(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='LWriteRequest']/constructor[@name='LWriteRequest' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
        [Register(".ctor", "(Lcom/selrania/permission/source/Source;)V", "")]
        public unsafe LWriteRequest(global::Com.Selrania.Permission.Source.Source source) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero Handle means the Java object already exists, for example when Java
            // constructed a managed subclass and is now activating it, so creating a second Java
            // instance here would orphan one of them.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                // One slot for the single Source argument; the stack buffer lives only for this
                // call, which is why it is built inside the try.
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null source is passed to Java as a null reference (IntPtr.Zero) rather than
                // throwing on the managed side.
                __args[0] = new JniArgumentValue((source == null) ? IntPtr.Zero : ((global::Java.Lang.Object)source).Handle);
                // Passing GetType() lets a managed subclass be instantiated as its own Java type
                // instead of the base Java class.
                var __r = _members.InstanceMethods.StartCreateInstance("(Lcom/selrania/permission/source/Source;)V", GetType(), __args);
                // TransferLocalRef hands the local reference returned by StartCreateInstance to
                // this peer, which then owns it; the handle must be set before
                // FinishCreateInstance runs the Java constructor on it.
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Lcom/selrania/permission/source/Source;)V", this, __args);
            }
            finally
            {
                // Keeps the managed source wrapper, and so its Java handle, alive until the JNI
                // call has finished, even if the caller drops its last reference during the call.
                GC.KeepAlive(source);
            }
        }

        /// <summary>
        /// Cached callback delegate, created on first use and then reused for every Java-to-managed
        /// call of start.
        /// </summary>
        static Delegate? cb_start;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on Start names this method as its connector. The runtime reaches
        /// it by name rather than through a direct call, which is why warning 0169 about unused
        /// private members is disabled around it.
        /// </summary>
        static Delegate GetStartHandler() => LWriteRequest.cb_start ??= JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Start);

        /// <summary>
        /// Entry point Java uses when start is invoked on an object whose managed type overrides
        /// Start. jnienv is the calling thread's JNI environment and native__this is the Java
        /// receiver.
        /// </summary>
        static void n_Start(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer borrows the JNI reference owned by the Java caller; the lookup returns
            // the existing managed peer for that Java object.
            global::Com.Selrania.Permission.Setting.Write.LWriteRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.LWriteRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.Start();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='LWriteRequest']/method[@name='start' and count(parameter)=0]"
        [Register("start", "()V", "GetStartHandler")]
        public virtual unsafe void Start()
        {
            // Virtual invocation: on an instance whose type is exactly LWriteRequest it dispatches
            // through Java; on a managed subclass calling base.Start() it goes to the Java
            // implementation directly, so the call does not loop back into the override.
            _members.InstanceMethods.InvokeVirtualVoidMethod("start.()V", this, null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='LWriteRequest']/method[@name='onDenied' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.Action']]"
        [Register("onDenied", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/setting/write/WriteRequest;", "")]
        public unsafe global::Com.Selrania.Permission.Setting.Write.IWriteRequest? OnDenied(global::Com.Selrania.Permission.IAction? denied)
        {
            // OnDenied is not virtual and has no connector, so a C# subclass cannot replace it for
            // Java callers.
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(denied == null ? IntPtr.Zero : ((global::Java.Lang.Object)denied).Handle);
                // Nonvirtual invocation always runs LWriteRequest's own Java onDenied, whatever
                // the runtime type of this object. The string key is the Java name plus its JNI
                // signature, which the method ID cache looks up.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("onDenied.(Lcom/selrania/permission/Action;)Lcom/selrania/permission/setting/write/WriteRequest;", this, __args);
                // The Java result arrives as a local reference that the returned wrapper takes
                // over; a Java null yields a C# null. The returned object may or may not be this
                // same instance, depending on the Java side.
                return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.IWriteRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(denied);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='LWriteRequest']/method[@name='onGranted' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.Action']]"
        [Register("onGranted", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/setting/write/WriteRequest;", "")]
        public unsafe global::Com.Selrania.Permission.Setting.Write.IWriteRequest? OnGranted(global::Com.Selrania.Permission.IAction? granted)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(granted == null ? IntPtr.Zero : ((global::Java.Lang.Object)granted).Handle);
                // Same pattern as OnDenied: the granted action's handle, or null, is sent to
                // Java's onGranted, and the returned request is wrapped as IWriteRequest.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("onGranted.(Lcom/selrania/permission/Action;)Lcom/selrania/permission/setting/write/WriteRequest;", this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.IWriteRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Without this the granted wrapper could be finalized while Java is still using
                // its handle.
                GC.KeepAlive(granted);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='LWriteRequest']/method[@name='rationale' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.Rationale']]"
        [Register("rationale", "(Lcom/selrania/permission/Rationale;)Lcom/selrania/permission/setting/write/WriteRequest;", "")]
        public unsafe global::Com.Selrania.Permission.Setting.Write.IWriteRequest? Rationale(global::Com.Selrania.Permission.IRationale? rationale)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(rationale == null ? IntPtr.Zero : ((global::Java.Lang.Object)rationale).Handle);
                // Forwards the rationale object to Java's rationale method nonvirtually; a null
                // rationale reaches Java as null.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("rationale.(Lcom/selrania/permission/Rationale;)Lcom/selrania/permission/setting/write/WriteRequest;", this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.IWriteRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(rationale);
            }
        }

        /// <summary>
        /// Shared by all instances of this class: it binds the JNI class name to the managed type
        /// and caches the class and method IDs used by every Invoke call above.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/selrania/permission/setting/write/LWriteRequest", typeof(LWriteRequest));

        /// <summary>
        /// new hides the base class's class_ref, so code inside this assembly gets the JNI class
        /// handle for LWriteRequest rather than for java.lang.Object.
        /// </summary>
        internal static new IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        /// <summary>
        /// Hidden from debuggers and IntelliSense, since callers have no use for the member table.
        /// Overriding it makes the base Java.Lang.Object route its own calls through this class's
        /// table.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// The Java class the runtime treats as this binding's boundary when it chooses between
        /// virtual and nonvirtual dispatch for subclasses.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        /// <summary>
        /// Managed counterpart of ThresholdClass: the C# type that owns the bound members.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType => _members.ManagedPeerType;
    }

    /// <summary>
    /// Factory peer implementing ISettingRequestFactory; Java or C# code can obtain an
    /// LWriteRequest-style IWriteRequest from a Source through Create.
    /// </summary>
    [Register("com/selrania/permission/setting/write/LWriteRequestFactory", DoNotGenerateAcw = true)]
    public class LWriteRequestFactory : global::Java.Lang.Object, global::Com.Selrania.Permission.Setting.ISettingRequestFactory
    {
        /// <summary>
        /// Wrapping constructor used by the runtime for factory objects that Java created.
        /// </summary>
        protected LWriteRequestFactory(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='LWriteRequestFactory']/constructor[@name='LWriteRequestFactory' and count(parameter)=0]"
        [Register(".ctor", "()V", "")]
        public unsafe LWriteRequestFactory() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same guard as the request constructors: skips creation when a Java object is already
            // attached.
            if (Handle != IntPtr.Zero)
                return;

            // The no-argument constructor needs no argument buffer, so null is passed as the
            // argument pointer.
            var __r = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        /// <summary>
        /// Lazily created delegate backing Java calls to create on overriding managed factories.
        /// </summary>
        static Delegate? cb_create_Lcom_selrania_permission_source_Source_;
#pragma warning disable 0169
        /// <summary>
        /// Connector named in Create's Register attribute; the delegate type matches a native
        /// callback taking the environment, the receiver and one object reference and returning a
        /// reference.
        /// </summary>
        static Delegate GetCreate_Lcom_selrania_permission_source_Source_Handler() => LWriteRequestFactory.cb_create_Lcom_selrania_permission_source_Source_ ??= JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_Create_Lcom_selrania_permission_source_Source_);

        /// <summary>
        /// Invoked from Java when create is dispatched to a managed subclass of this factory.
        /// </summary>
        static IntPtr n_Create_Lcom_selrania_permission_source_Source_(IntPtr jnienv, IntPtr native__this, IntPtr native_source)
        {
            global::Com.Selrania.Permission.Setting.Write.LWriteRequestFactory __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.LWriteRequestFactory>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Unlike the receiver lookup, this result is nullable: a null Java source becomes a
            // null C# source.
            global::Com.Selrania.Permission.Source.Source? source = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Source.Source>(native_source, JniHandleOwnership.DoNotTransfer);
            // ToLocalJniHandle gives Java a fresh local reference to the returned object; a null
            // result goes back as a null reference.
            return JNIEnv.ToLocalJniHandle(__this.Create(source));
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='LWriteRequestFactory']/method[@name='create' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
        [Register("create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/setting/write/WriteRequest;", "GetCreate_Lcom_selrania_permission_source_Source_Handler")]
        public virtual unsafe global::Com.Selrania.Permission.Setting.Write.IWriteRequest? Create(global::Com.Selrania.Permission.Source.Source? source)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((source == null) ? IntPtr.Zero : ((global::Java.Lang.Object)source).Handle);
                // Virtual invocation so that, on a managed subclass, calling base.Create reaches
                // the Java create instead of recursing into the override.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("create.(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/setting/write/WriteRequest;", this, __args);
                // The returned local reference is owned by the new wrapper; Java null comes back
                // as null.
                return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.IWriteRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Keeps source alive across the JNI call, as in the other methods.
                GC.KeepAlive(source);
            }
        }

        /// <summary>
        /// Member table for the LWriteRequestFactory Java class, shared by every factory instance.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/selrania/permission/setting/write/LWriteRequestFactory", typeof(LWriteRequestFactory));

        /// <summary>
        /// JNI class handle for LWriteRequestFactory, hiding the base class's own.
        /// </summary>
        internal static new IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType => _members.ManagedPeerType;
    }

    /// <summary>
    /// Request peer that also implements IRequestExecutor and BridgeRequest.ICallback, so besides
    /// the builder calls it exposes execute, cancel and onCallback, each of which can be overridden
    /// from C#.
    /// </summary>
    [Register("com/selrania/permission/setting/write/MWriteRequest", DoNotGenerateAcw = true)]
    public class MWriteRequest : global::Java.Lang.Object, IRequestExecutor, global::Com.Selrania.Permission.Bridge.BridgeRequest.ICallback
    {
        /// <summary>
        /// Wrapping constructor for Java-created MWriteRequest objects, used by the runtime.
        /// </summary>
        protected MWriteRequest(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='MWriteRequest']/constructor[@name='MWriteRequest' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
        [Register(".ctor", "(Lcom/selrania/permission/source/Source;)V", "")]
        public unsafe MWriteRequest(global::Com.Selrania.Permission.Source.Source source) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips Java construction when a handle is already attached, as in LWriteRequest.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null source becomes a Java null, so any null check is left to the Java
                // constructor.
                __args[0] = new JniArgumentValue((source == null) ? IntPtr.Zero : ((global::Java.Lang.Object)source).Handle);
                // Start, set handle, finish: the same three-step construction as LWriteRequest.
                // The order matters because FinishCreateInstance needs the handle that SetHandle
                // stores.
                var __r = _members.InstanceMethods.StartCreateInstance("(Lcom/selrania/permission/source/Source;)V", GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Lcom/selrania/permission/source/Source;)V", this, __args);
            }
            finally
            {
                // Prevents collection of the source wrapper before construction completes.
                GC.KeepAlive(source);
            }
        }

        /// <summary>
        /// Delegate cache for Java-to-managed calls of cancel.
        /// </summary>
        static Delegate? cb_cancel;
#pragma warning disable 0169
        /// <summary>
        /// Connector referenced by Cancel's Register attribute and reached only by name, hence the
        /// warning suppression.
        /// </summary>
        static Delegate GetCancelHandler() => MWriteRequest.cb_cancel ??= JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Cancel);

        /// <summary>
        /// Looks up the managed peer for the Java receiver without taking its reference, then runs
        /// the possibly overridden Cancel.
        /// </summary>
        static void n_Cancel(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Selrania.Permission.Setting.Write.MWriteRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.MWriteRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.Cancel();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='MWriteRequest']/method[@name='cancel' and count(parameter)=0]"
        [Register("cancel", "()V", "GetCancelHandler")]
        public virtual unsafe void Cancel()
        {
            // Virtual invocation of Java cancel; a subclass override calling base.Cancel reaches
            // the Java method directly.
            _members.InstanceMethods.InvokeVirtualVoidMethod("cancel.()V", this, null);
        }

        /// <summary>
        /// Delegate cache for Java-to-managed calls of execute.
        /// </summary>
        static Delegate? cb_execute;
#pragma warning disable 0169
        static Delegate GetExecuteHandler() => MWriteRequest.cb_execute ??= JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Execute);

        /// <summary>
        /// Java entry point that forwards execute to the managed object's Execute.
        /// </summary>
        static void n_Execute(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Selrania.Permission.Setting.Write.MWriteRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.MWriteRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.Execute();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='MWriteRequest']/method[@name='execute' and count(parameter)=0]"
        [Register("execute", "()V", "GetExecuteHandler")]
        public virtual unsafe void Execute()
        {
            // Forwards execute to the Java implementation; no arguments, so the argument pointer
            // is null.
            _members.InstanceMethods.InvokeVirtualVoidMethod("execute.()V", this, null);
        }

        /// <summary>
        /// Delegate cache for onCallback, which Java calls through the BridgeRequest.ICallback
        /// contract.
        /// </summary>
        static Delegate? cb_onCallback;
#pragma warning disable 0169
        static Delegate GetOnCallbackHandler() => MWriteRequest.cb_onCallback ??= JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_OnCallback);

        /// <summary>
        /// Routes a Java onCallback call to the managed OnCallback, so a C# subclass can react to
        /// it.
        /// </summary>
        static void n_OnCallback(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Selrania.Permission.Setting.Write.MWriteRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.MWriteRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.OnCallback();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='MWriteRequest']/method[@name='onCallback' and count(parameter)=0]"
        [Register("onCallback", "()V", "GetOnCallbackHandler")]
        public virtual unsafe void OnCallback()
        {
            // Runs Java onCallback; an override that calls base.OnCallback ends up here.
            _members.InstanceMethods.InvokeVirtualVoidMethod("onCallback.()V", this, null);
        }

        /// <summary>
        /// This cb_start is separate from LWriteRequest.cb_start, because each class caches its own
        /// connector delegate.
        /// </summary>
        static Delegate? cb_start;
#pragma warning disable 0169
        static Delegate GetStartHandler() => MWriteRequest.cb_start ??= JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Start);

        /// <summary>
        /// Java entry point for start on a managed subclass of MWriteRequest.
        /// </summary>
        static void n_Start(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Selrania.Permission.Setting.Write.MWriteRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.MWriteRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.Start();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='MWriteRequest']/method[@name='start' and count(parameter)=0]"
        [Register("start", "()V", "GetStartHandler")]
        public virtual unsafe void Start()
        {
            // Forwards start to the Java implementation with virtual dispatch rules, as in
            // LWriteRequest.Start.
            _members.InstanceMethods.InvokeVirtualVoidMethod("start.()V", this, null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='MWriteRequest']/method[@name='onDenied' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.Action']]"
        [Register("onDenied", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/setting/write/WriteRequest;", "")]
        public unsafe global::Com.Selrania.Permission.Setting.Write.IWriteRequest? OnDenied(global::Com.Selrania.Permission.IAction? denied)
        {
            // The three builder methods below mirror LWriteRequest's: nonvirtual, not overridable
            // from C#, and each returns the Java result wrapped as IWriteRequest.
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(denied == null ? IntPtr.Zero : ((global::Java.Lang.Object)denied).Handle);
                // Always runs MWriteRequest's own Java onDenied, regardless of the managed runtime
                // type.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("onDenied.(Lcom/selrania/permission/Action;)Lcom/selrania/permission/setting/write/WriteRequest;", this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.IWriteRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(denied);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='MWriteRequest']/method[@name='onGranted' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.Action']]"
        [Register("onGranted", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/setting/write/WriteRequest;", "")]
        public unsafe global::Com.Selrania.Permission.Setting.Write.IWriteRequest? OnGranted(global::Com.Selrania.Permission.IAction? granted)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(granted == null ? IntPtr.Zero : ((global::Java.Lang.Object)granted).Handle);
                // Calls Java onGranted nonvirtually, passing the action handle or null.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("onGranted.(Lcom/selrania/permission/Action;)Lcom/selrania/permission/setting/write/WriteRequest;", this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.IWriteRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(granted);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='MWriteRequest']/method[@name='rationale' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.Rationale']]"
        [Register("rationale", "(Lcom/selrania/permission/Rationale;)Lcom/selrania/permission/setting/write/WriteRequest;", "")]
        public unsafe global::Com.Selrania.Permission.Setting.Write.IWriteRequest? Rationale(global::Com.Selrania.Permission.IRationale? rationale)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(rationale == null ? IntPtr.Zero : ((global::Java.Lang.Object)rationale).Handle);
                // Calls Java rationale nonvirtually, passing the rationale handle or null.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("rationale.(Lcom/selrania/permission/Rationale;)Lcom/selrania/permission/setting/write/WriteRequest;", this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.IWriteRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(rationale);
            }
        }

        /// <summary>
        /// Member table keyed to the MWriteRequest Java class, shared by all instances and caching
        /// every method ID used above.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/selrania/permission/setting/write/MWriteRequest", typeof(MWriteRequest));

        /// <summary>
        /// JNI class handle for MWriteRequest, hiding the base class's own.
        /// </summary>
        internal static new IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// The Java class that bounds dispatch decisions for managed subclasses of MWriteRequest.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType => _members.ManagedPeerType;
    }

    /// <summary>
    /// Factory peer producing MWriteRequest-style requests from a Source through the same
    /// ISettingRequestFactory contract as LWriteRequestFactory.
    /// </summary>
    [Register("com/selrania/permission/setting/write/MWriteRequestFactory", DoNotGenerateAcw = true)]
    public class MWriteRequestFactory : global::Java.Lang.Object, global::Com.Selrania.Permission.Setting.ISettingRequestFactory
    {
        /// <summary>
        /// Wrapping constructor the runtime uses for Java-created factories.
        /// </summary>
        protected MWriteRequestFactory(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='MWriteRequestFactory']/constructor[@name='MWriteRequestFactory' and count(parameter)=0]"
        [Register(".ctor", "()V", "")]
        public unsafe MWriteRequestFactory() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            // Creates the Java factory through its no-argument constructor, using the runtime type
            // so managed subclasses get their own Java type.
            var __r = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        /// <summary>
        /// Lazily created delegate for Java calls to create on overriding managed factories of this
        /// class.
        /// </summary>
        static Delegate? cb_create_Lcom_selrania_permission_source_Source_;
#pragma warning disable 0169
        static Delegate GetCreate_Lcom_selrania_permission_source_Source_Handler() => MWriteRequestFactory.cb_create_Lcom_selrania_permission_source_Source_ ??= JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_Create_Lcom_selrania_permission_source_Source_);

        /// <summary>
        /// Converts the Java receiver and source to managed objects and runs the possibly
        /// overridden Create.
        /// </summary>
        static IntPtr n_Create_Lcom_selrania_permission_source_Source_(IntPtr jnienv, IntPtr native__this, IntPtr native_source)
        {
            global::Com.Selrania.Permission.Setting.Write.MWriteRequestFactory __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.MWriteRequestFactory>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Com.Selrania.Permission.Source.Source? source = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Source.Source>(native_source, JniHandleOwnership.DoNotTransfer);
            // The managed result goes back to Java as a new local reference, or null.
            return JNIEnv.ToLocalJniHandle(__this.Create(source));
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.setting.write']/class[@name='MWriteRequestFactory']/method[@name='create' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
        [Register("create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/setting/write/WriteRequest;", "GetCreate_Lcom_selrania_permission_source_Source_Handler")]
        public virtual unsafe global::Com.Selrania.Permission.Setting.Write.IWriteRequest? Create(global::Com.Selrania.Permission.Source.Source? source)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((source == null) ? IntPtr.Zero : ((global::Java.Lang.Object)source).Handle);
                // Virtual call to Java create, with the same rule that base.Create from an
                // override goes directly to Java.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("create.(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/setting/write/WriteRequest;", this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Setting.Write.IWriteRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Keeps source reachable until Java has returned.
                GC.KeepAlive(source);
            }
        }

        /// <summary>
        /// Member table keyed to the MWriteRequestFactory Java class and shared by all factory
        /// instances.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/selrania/permission/setting/write/MWriteRequestFactory", typeof(MWriteRequestFactory));

        /// <summary>
        /// JNI class handle for MWriteRequestFactory, hiding the base class's own.
        /// </summary>
        internal static new IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType => _members.ManagedPeerType;
    }
}
