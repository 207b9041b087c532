/*
 * Wraps the Java class com/zennetor/cipher/RSA so managed code can create it, read and write its
 * priKey and pubKey fields, and call its key, file and byte-array methods through JNI. Each public
 * method turns its managed arguments into JNI local references, calls the Java method by a
 * "name.signature" key through the shared _members table, turns the result back and frees the
 * references. The static cb_ fields, Get*Handler methods and n_* methods run the other way. They
 * let Java calls reach overrides in managed subclasses. Constructors must bind the Java handle
 * before any method or field access works.
 */
using Android.Runtime;
using Java.Interop;
using Java.Security;
using System;
using System.Text;

namespace Com.Zennetor.Cipher
{
    /// <summary>
    /// Binds this type to the existing Java class com/zennetor/cipher/RSA and tells the Android
    /// tooling not to emit a separate Java wrapper for it.
    /// </summary>
    [Register("com/zennetor/cipher/RSA", DoNotGenerateAcw = true)]
    public class RSA : Java.Lang.Object
    {
        /// <summary>
        /// Member table shared by every lookup in this class. Each "name.signature" string passed
        /// to it must match the Java declaration exactly, or the lookup fails at run time instead
        /// of at build time.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/zennetor/cipher/RSA", typeof(RSA));

        /// <summary>
        /// Raw JNI class handle for the Java class, taken from the same table so it matches the one
        /// used for method calls.
        /// </summary>
        internal static IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:MarkMembersAsStatic", Justification = "Required for proper behavior on all supported API levels.")]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            // Hands the shared table to the Java.Lang.Object base so its own lookups resolve
            // against this Java class.
            get { return _members; }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:MarkMembersAsStatic", Justification = "Required for proper behavior on all supported API levels.")]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            // Together with ThresholdType, this lets the runtime tell an instance of exactly this
            // class from a managed subclass when it dispatches virtual calls.
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:MarkMembersAsStatic", Justification = "Required for proper behavior on all supported API levels.")]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used when the runtime wraps a Java object that already exists; transfer says whether
        /// this wrapper takes over the given reference.
        /// </summary>
        protected RSA(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register(".ctor", "()V", "")]
        public unsafe RSA() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Handle is already set when Java created the object and the runtime is only attaching
            // this managed peer. Creating a second Java instance here would leave the first
            // without its peer.
            if (Handle != IntPtr.Zero)
                return;

            // Passing GetType() lets a managed subclass get an instance of its own Java type
            // instead of the base class.
            var __r = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            // TransferLocalRef makes this object own the new reference, so no separate delete is
            // needed.
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            // Runs the Java constructor only after the handle is bound, so any callback made
            // during construction already finds this managed peer.
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        [Register(".ctor", "(Ljava/lang/String;)V", "")]
        public unsafe RSA(string pubfile) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            // A Java string is created for the path. The finally block frees it whether or not
            // construction throws, so a failing constructor leaks no local reference.
            IntPtr native_pubfile = JNIEnv.NewString(pubfile);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args [0] = new JniArgumentValue(native_pubfile);
                var __r = _members.InstanceMethods.StartCreateInstance("(Ljava/lang/String;)V", GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_pubfile);
            }
        }

        [Register(".ctor", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
        public unsafe RSA(string certFile, string pfxPWD) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            // Both strings become Java local references before the try block. Both are deleted in
            // finally, in the same way as the single-path constructor.
            IntPtr native_certFile = JNIEnv.NewString(certFile);
            IntPtr native_pfxPWD = JNIEnv.NewString(pfxPWD);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args [0] = new JniArgumentValue(native_certFile);
                __args [1] = new JniArgumentValue(native_pfxPWD);
                var __r = _members.InstanceMethods.StartCreateInstance("(Ljava/lang/String;Ljava/lang/String;)V", GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_certFile);
                JNIEnv.DeleteLocalRef(native_pfxPWD);
            }
        }

        [Register(".ctor", "(Ljava/security/PublicKey;Ljava/security/PrivateKey;)V", "")]
        public unsafe RSA(IPublicKey pubKey, IPrivateKey priKey) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                // A null key is passed as IntPtr.Zero, which Java receives as null. Otherwise the
                // wrapper's own handle is passed without a new reference.
                __args [0] = new JniArgumentValue(((global::Java.Lang.Object) pubKey) == null ? IntPtr.Zero : ((global::Java.Lang.Object) pubKey).Handle);
                __args [1] = new JniArgumentValue(((global::Java.Lang.Object) priKey) == null ? IntPtr.Zero : ((global::Java.Lang.Object) priKey).Handle);
                var __r = _members.InstanceMethods.StartCreateInstance("(Ljava/security/PublicKey;Ljava/security/PrivateKey;)V", GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Ljava/security/PublicKey;Ljava/security/PrivateKey;)V", this, __args);
            }
            finally
            {
                // Keeps both key wrappers alive until the Java constructor has returned, so their
                // handles cannot be released while Java is still reading them.
                GC.KeepAlive(pubKey);
                GC.KeepAlive(priKey);
            }
        }

        [Register("priKey")]
        public IPrivateKey PriKey
        {
            get
            {
                // Reads the Java field priKey directly rather than calling a getter, so it sees
                // whatever any Java method last stored there.
                var __v = _members.InstanceFields.GetObjectValue("priKey.Ljava/security/PrivateKey;", this);
                // The local reference from the field read is handed to the returned wrapper, which
                // becomes responsible for it.
                return global::Java.Lang.Object.GetObject<IPrivateKey>(__v.Handle, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                // The value is converted to a local reference only for the length of the store.
                // The Java field keeps its own reference, so deleting this one afterwards is
                // required and does not clear the field.
                IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    _members.InstanceFields.SetValue("priKey.Ljava/security/PrivateKey;", this, new JniObjectReference(native_value));
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        [Register("pubKey")]
        public IPublicKey PubKey
        {
            get
            {
                // Same direct field read as PriKey, against pubKey. Setting either field from C#
                // replaces the key that the Java object's other methods will use.
                var __v = _members.InstanceFields.GetObjectValue("pubKey.Ljava/security/PublicKey;", this);
                return global::Java.Lang.Object.GetObject<IPublicKey>(__v.Handle, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    _members.InstanceFields.SetValue("pubKey.Ljava/security/PublicKey;", this, new JniObjectReference(native_value));
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        /// <summary>
        /// Cached callback delegate. Keeping it in a static field stops it being collected while
        /// Java still holds the native entry point built from it.
        /// </summary>
        static Delegate cb_Decrypt_arrayB;
#pragma warning disable 0169
        /// <summary>
        /// Nothing in C# calls this handler. The runtime finds it by the name given in Decrypt's
        /// Register attribute, which is why the unused-member warning is turned off around it. The
        /// delegate is created on first use and then reused.
        /// </summary>
        static Delegate GetDecrypt_arrayBHandler()
        {
            if (cb_Decrypt_arrayB == null)
                cb_Decrypt_arrayB = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L) n_Decrypt_arrayB);
            return cb_Decrypt_arrayB;
        }

        /// <summary>
        /// Runs when Java calls Decrypt on an object whose managed type overrides it. It wraps the
        /// caller's Java array without taking ownership and calls the managed Decrypt. The result
        /// becomes a new Java array, and the input is copied back so that changes the override made
        /// to it reach the Java caller.
        /// </summary>
        static IntPtr n_Decrypt_arrayB(IntPtr jnienv, IntPtr native__this, IntPtr native_crypt)
        {
            RSA __this = global::Java.Lang.Object.GetObject<RSA>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            byte[] crypt = (byte[]) JNIEnv.GetArray(native_crypt, JniHandleOwnership.DoNotTransfer, typeof(byte));
            IntPtr __ret = JNIEnv.NewArray(__this.Decrypt(crypt));
            // Skipped for a null input, because there is then no Java array to write back into.
            if (crypt != null)
                JNIEnv.CopyArray(crypt, native_crypt);
            return __ret;
        }
#pragma warning restore 0169

        [Register("Decrypt", "([B)[B", "GetDecrypt_arrayBHandler")]
        public virtual unsafe byte[] Decrypt(byte[] crypt)
        {
            // The managed bytes are copied into a fresh Java byte[]. A 128-byte input gives a
            // 128-byte Java array, and the Java method works on that copy.
            IntPtr native_crypt = JNIEnv.NewArray(crypt);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args [0] = new JniArgumentValue(native_crypt);
                // Calls Java's Decrypt through the table, dispatched virtually, so a Java
                // subclass's version runs if there is one.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("Decrypt.([B)[B", this, __args);
                // TransferLocalRef frees the returned Java array's reference once its bytes are
                // copied into the new managed array.
                return (byte[]) JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
            }
            finally
            {
                if (crypt != null)
                {
                    // Copies the Java array back into crypt, so any in-place change the Java
                    // method made is visible in the caller's array. This runs even when the call
                    // throws.
                    JNIEnv.CopyArray(native_crypt, crypt);
                    JNIEnv.DeleteLocalRef(native_crypt);
                }

                // Keeps crypt alive until the copy-back above has finished.
                GC.KeepAlive(crypt);
            }
        }

        /// <summary>
        /// Callback cache for Encrypt, kept static for the same reason as the Decrypt one.
        /// </summary>
        static Delegate cb_Encrypt_arrayB;
#pragma warning disable 0169
        /// <summary>
        /// Looked up by name from Encrypt's Register attribute and created once.
        /// </summary>
        static Delegate GetEncrypt_arrayBHandler()
        {
            if (cb_Encrypt_arrayB == null)
                cb_Encrypt_arrayB = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L) n_Encrypt_arrayB);
            return cb_Encrypt_arrayB;
        }

        /// <summary>
        /// Java-to-managed entry for Encrypt overrides. It follows the same order as n_Decrypt:
        /// build the result array first, then write the possibly changed input back.
        /// </summary>
        static IntPtr n_Encrypt_arrayB(IntPtr jnienv, IntPtr native__this, IntPtr native_src)
        {
            RSA __this = global::Java.Lang.Object.GetObject<RSA>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            byte[] src = (byte[]) JNIEnv.GetArray(native_src, JniHandleOwnership.DoNotTransfer, typeof(byte));
            IntPtr __ret = JNIEnv.NewArray(__this.Encrypt(src));
            if (src != null)
                JNIEnv.CopyArray(src, native_src);
            return __ret;
        }
#pragma warning restore 0169

        [Register("Encrypt", "([B)[B", "GetEncrypt_arrayBHandler")]
        public virtual unsafe byte[] Encrypt(byte[] src)
        {
            // Copies src into a new Java array, calls Java's Encrypt([B)[B and converts the
            // returned array. The finally block writes the Java copy back into src for non-null
            // input.
            IntPtr native_src = JNIEnv.NewArray(src);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args [0] = new JniArgumentValue(native_src);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("Encrypt.([B)[B", this, __args);
                return (byte[]) JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
            }
            finally
            {
                if (src != null)
                {
                    JNIEnv.CopyArray(native_src, src);
                    JNIEnv.DeleteLocalRef(native_src);
                }

                GC.KeepAlive(src);
            }
        }

        /// <summary>
        /// Callback cache for Sign.
        /// </summary>
        static Delegate cb_Sign_arrayB;
#pragma warning disable 0169
        /// <summary>
        /// Resolved through the connector name in Sign's Register attribute.
        /// </summary>
        static Delegate GetSign_arrayBHandler()
        {
            if (cb_Sign_arrayB == null)
                cb_Sign_arrayB = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L) n_Sign_arrayB);
            return cb_Sign_arrayB;
        }

        /// <summary>
        /// Lets Java callers reach a managed override of Sign. The input array is synchronised back
        /// after the call.
        /// </summary>
        static IntPtr n_Sign_arrayB(IntPtr jnienv, IntPtr native__this, IntPtr native_src)
        {
            RSA __this = global::Java.Lang.Object.GetObject<RSA>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            byte[] src = (byte[]) JNIEnv.GetArray(native_src, JniHandleOwnership.DoNotTransfer, typeof(byte));
            IntPtr __ret = JNIEnv.NewArray(__this.Sign(src));
            if (src != null)
                JNIEnv.CopyArray(src, native_src);
            return __ret;
        }
#pragma warning restore 0169

        [Register("Sign", "([B)[B", "GetSign_arrayBHandler")]
        public virtual unsafe byte[] Sign(byte[] src)
        {
            // Marshals src to a Java byte[] and back around Java's Sign([B)[B. Whatever byte array
            // the Java method returns is copied into a new managed array.
            IntPtr native_src = JNIEnv.NewArray(src);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args [0] = new JniArgumentValue(native_src);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("Sign.([B)[B", this, __args);
                return (byte[]) JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
            }
            finally
            {
                if (src != null)
                {
                    JNIEnv.CopyArray(native_src, src);
                    JNIEnv.DeleteLocalRef(native_src);
                }

                GC.KeepAlive(src);
            }
        }

        /// <summary>
        /// Callback cache for Verify.
        /// </summary>
        static Delegate cb_Verify_arrayB;
#pragma warning disable 0169
        /// <summary>
        /// Resolved through the connector name in Verify's Register attribute.
        /// </summary>
        static Delegate GetVerify_arrayBHandler()
        {
            if (cb_Verify_arrayB == null)
                cb_Verify_arrayB = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L) n_Verify_arrayB);
            return cb_Verify_arrayB;
        }

        /// <summary>
        /// Java-to-managed entry for Verify overrides, using the same array round trip as the other
        /// byte-array methods.
        /// </summary>
        static IntPtr n_Verify_arrayB(IntPtr jnienv, IntPtr native__this, IntPtr native_crypt)
        {
            RSA __this = global::Java.Lang.Object.GetObject<RSA>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            byte[] crypt = (byte[]) JNIEnv.GetArray(native_crypt, JniHandleOwnership.DoNotTransfer, typeof(byte));
            IntPtr __ret = JNIEnv.NewArray(__this.Verify(crypt));
            if (crypt != null)
                JNIEnv.CopyArray(crypt, native_crypt);
            return __ret;
        }
#pragma warning restore 0169

        [Register("Verify", "([B)[B", "GetVerify_arrayBHandler")]
        public virtual unsafe byte[] Verify(byte[] crypt)
        {
            // Java's Verify takes and returns a byte array rather than a boolean, so callers get
            // back whatever bytes the Java method produces.
            IntPtr native_crypt = JNIEnv.NewArray(crypt);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args [0] = new JniArgumentValue(native_crypt);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("Verify.([B)[B", this, __args);
                return (byte[]) JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
            }
            finally
            {
                if (crypt != null)
                {
                    JNIEnv.CopyArray(native_crypt, crypt);
                    JNIEnv.DeleteLocalRef(native_crypt);
                }

                GC.KeepAlive(crypt);
            }
        }

        /// <summary>
        /// Callback cache for getKeyPair, whose handler type takes no arguments and returns
        /// nothing.
        /// </summary>
        static Delegate cb_getKeyPair;
#pragma warning disable 0169
        static Delegate GetGetKeyPairHandler()
        {
            if (cb_getKeyPair == null)
                cb_getKeyPair = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_GetKeyPair);
            return cb_getKeyPair;
        }

        /// <summary>
        /// Needs no argument marshalling; it only finds the managed peer and calls its GetKeyPair.
        /// </summary>
        static void n_GetKeyPair(IntPtr jnienv, IntPtr native__this)
        {
            RSA __this = global::Java.Lang.Object.GetObject<RSA>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.GetKeyPair();
        }
#pragma warning restore 0169

        [Register("getKeyPair", "()V", "GetGetKeyPairHandler")]
        public virtual unsafe void GetKeyPair()
        {
            // Calls Java's getKeyPair with no arguments; any effect shows up on the Java object,
            // for example through the PriKey and PubKey fields.
            _members.InstanceMethods.InvokeVirtualVoidMethod("getKeyPair.()V", this, null);
        }

        /// <summary>
        /// Static entry with no callback handler, so a managed subclass cannot override what Java
        /// runs here.
        /// </summary>
        [Register("main", "([Ljava/lang/String;)V", "")]
        public static unsafe void Main(string[] args)
        {
            // Copies the managed strings into a Java String[]. The finally block copies that array
            // back into args for non-null input.
            IntPtr native_args = JNIEnv.NewArray(args);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args [0] = new JniArgumentValue(native_args);
                // Goes through StaticMethods because main has no receiving instance.
                _members.StaticMethods.InvokeVoidMethod("main.([Ljava/lang/String;)V", __args);
            }
            finally
            {
                if (args != null)
                {
                    JNIEnv.CopyArray(native_args, args);
                    JNIEnv.DeleteLocalRef(native_args);
                }

                GC.KeepAlive(args);
            }
        }

        /// <summary>
        /// Callback cache for readKey.
        /// </summary>
        static Delegate cb_readKey_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        /// <summary>
        /// Resolved through the connector name in ReadKey's Register attribute.
        /// </summary>
        static Delegate GetReadKey_Ljava_lang_String_Ljava_lang_String_Handler()
        {
            if (cb_readKey_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_readKey_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLL_V) n_ReadKey_Ljava_lang_String_Ljava_lang_String_);
            return cb_readKey_Ljava_lang_String_Ljava_lang_String_;
        }

        /// <summary>
        /// Both path strings are read with DoNotTransfer because the Java caller still owns those
        /// references.
        /// </summary>
        static void n_ReadKey_Ljava_lang_String_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_pubfile, IntPtr native_prifile)
        {
            RSA __this = global::Java.Lang.Object.GetObject<RSA>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string pubfile = JNIEnv.GetString(native_pubfile, JniHandleOwnership.DoNotTransfer);
            string prifile = JNIEnv.GetString(native_prifile, JniHandleOwnership.DoNotTransfer);
            __this.ReadKey(pubfile, prifile);
        }
#pragma warning restore 0169

        [Register("readKey", "(Ljava/lang/String;Ljava/lang/String;)V", "GetReadKey_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe void ReadKey(string pubfile, string prifile)
        {
            // Two Java strings are made before the try block and deleted in finally, so nothing
            // leaks if readKey throws.
            IntPtr native_pubfile = JNIEnv.NewString(pubfile);
            IntPtr native_prifile = JNIEnv.NewString(prifile);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args [0] = new JniArgumentValue(native_pubfile);
                __args [1] = new JniArgumentValue(native_prifile);
                _members.InstanceMethods.InvokeVirtualVoidMethod("readKey.(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_pubfile);
                JNIEnv.DeleteLocalRef(native_prifile);
            }
        }

        /// <summary>
        /// Callback cache for readPubKey.
        /// </summary>
        static Delegate cb_readPubKey_Ljava_lang_String_;
#pragma warning disable 0169
        /// <summary>
        /// Resolved through the connector name in ReadPubKey's Register attribute.
        /// </summary>
        static Delegate GetReadPubKey_Ljava_lang_String_Handler()
        {
            if (cb_readPubKey_Ljava_lang_String_ == null)
                cb_readPubKey_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V) n_ReadPubKey_Ljava_lang_String_);
            return cb_readPubKey_Ljava_lang_String_;
        }

        /// <summary>
        /// Converts the single path to a managed string and forwards it to the managed ReadPubKey.
        /// </summary>
        static void n_ReadPubKey_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_pubfile)
        {
            RSA __this = global::Java.Lang.Object.GetObject<RSA>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string pubfile = JNIEnv.GetString(native_pubfile, JniHandleOwnership.DoNotTransfer);
            __this.ReadPubKey(pubfile);
        }
#pragma warning restore 0169

        [Register("readPubKey", "(Ljava/lang/String;)V", "GetReadPubKey_Ljava_lang_String_Handler")]
        public virtual unsafe void ReadPubKey(string pubfile)
        {
            // Marshals one path to Java, calls readPubKey and frees the string afterwards.
            IntPtr native_pubfile = JNIEnv.NewString(pubfile);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args [0] = new JniArgumentValue(native_pubfile);
                _members.InstanceMethods.InvokeVirtualVoidMethod("readPubKey.(Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_pubfile);
            }
        }

        /// <summary>
        /// Callback cache for writeKey.
        /// </summary>
        static Delegate cb_writeKey_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        /// <summary>
        /// Resolved through the connector name in WriteKey's Register attribute.
        /// </summary>
        static Delegate GetWriteKey_Ljava_lang_String_Ljava_lang_String_Handler()
        {
            if (cb_writeKey_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_writeKey_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLL_V) n_WriteKey_Ljava_lang_String_Ljava_lang_String_);
            return cb_writeKey_Ljava_lang_String_Ljava_lang_String_;
        }

        /// <summary>
        /// Same string conversion as the readKey handler, but it forwards to WriteKey.
        /// </summary>
        static void n_WriteKey_Ljava_lang_String_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_pubfile, IntPtr native_prifile)
        {
            RSA __this = global::Java.Lang.Object.GetObject<RSA>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string pubfile = JNIEnv.GetString(native_pubfile, JniHandleOwnership.DoNotTransfer);
            string prifile = JNIEnv.GetString(native_prifile, JniHandleOwnership.DoNotTransfer);
            __this.WriteKey(pubfile, prifile);
        }
#pragma warning restore 0169

        [Register("writeKey", "(Ljava/lang/String;Ljava/lang/String;)V", "GetWriteKey_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe void WriteKey(string pubfile, string prifile)
        {
            // Passes both paths to Java's writeKey, with the public-key path first and the
            // private-key path second. Swapping the arguments would swap the files the Java method
            // uses.
            IntPtr native_pubfile = JNIEnv.NewString(pubfile);
            IntPtr native_prifile = JNIEnv.NewString(prifile);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args [0] = new JniArgumentValue(native_pubfile);
                __args [1] = new JniArgumentValue(native_prifile);
                _members.InstanceMethods.InvokeVirtualVoidMethod("writeKey.(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_pubfile);
                JNIEnv.DeleteLocalRef(native_prifile);
            }
        }

        /// <summary>
        /// Callback cache for writePubKey.
        /// </summary>
        static Delegate cb_writePubKey_Ljava_lang_String_;
#pragma warning disable 0169
        /// <summary>
        /// Resolved through the connector name in WritePubKey's Register attribute.
        /// </summary>
        static Delegate GetWritePubKey_Ljava_lang_String_Handler()
        {
            if (cb_writePubKey_Ljava_lang_String_ == null)
                cb_writePubKey_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V) n_WritePubKey_Ljava_lang_String_);
            return cb_writePubKey_Ljava_lang_String_;
        }

        /// <summary>
        /// Converts the path and forwards it to the managed WritePubKey.
        /// </summary>
        static void n_WritePubKey_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_pubfile)
        {
            RSA __this = global::Java.Lang.Object.GetObject<RSA>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string pubfile = JNIEnv.GetString(native_pubfile, JniHandleOwnership.DoNotTransfer);
            __this.WritePubKey(pubfile);
        }
#pragma warning restore 0169

        [Register("writePubKey", "(Ljava/lang/String;)V", "GetWritePubKey_Ljava_lang_String_Handler")]
        public virtual unsafe void WritePubKey(string pubfile)
        {
            // Marshals the path to Java, calls writePubKey and deletes the local string reference
            // in finally.
            IntPtr native_pubfile = JNIEnv.NewString(pubfile);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args [0] = new JniArgumentValue(native_pubfile);
                _members.InstanceMethods.InvokeVirtualVoidMethod("writePubKey.(Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_pubfile);
            }
        }
    }
}
