/*
 * Exposes the Java RESTClient class to C#, so GET and POST requests run on the Java side and
 * report back through an IRESTResponseListener instead of returning a value. Each managed call
 * does three things: it turns its arguments into JNI references, invokes the Java method with the
 * matching JNI signature through the shared _members table, and then releases those references in
 * a finally block. Calls can also go the other way. Each Get...Handler method builds one delegate,
 * caches it and is named in a Register attribute. That delegate's n_ method wraps the raw handles
 * Java passes in and calls the virtual C# method, so a managed override is reached. A static
 * metrics list is read and written directly as a Java static field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Rest {
  /// <summary>
  /// These methods are added to the RESTClient class so we can perform HTTP GET and POST calls without using async/await mechanisms on C#
  /// </summary>
  [Register("com/evdemex/sdk/rest/RESTClient", DoNotGenerateAcw = true)]
  public class RESTClient : Java.Lang.Object, IRESTClient {

    /// <summary>
    /// Caches JNI lookups for com/evdemex/sdk/rest/RESTClient. Every property and method below
    /// resolves its Java member through this one static table by name and JNI signature, so a
    /// signature string that does not match the Java class fails only when that member is used, not
    /// at compile time.
    /// </summary>
    static readonly JniPeerMembers _members = new XAPeerMembers("com/evdemex/sdk/rest/RESTClient", typeof(RESTClient));

    /// <summary>
    /// Each of these four fields holds the delegate for one overload. They start null and are
    /// filled by the matching Get...Handler method on first request; later requests return the same
    /// delegate.
    /// </summary>
    static Delegate cb_get_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_;
    static Delegate cb_get_Ljava_lang_String_Ljava_util_Map_Lcom_evdemex_sdk_rest_IRESTResponseListener_;
    static Delegate cb_post_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_;
    static Delegate cb_post_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Ljava_lang_String_;

    /// <summary>
    /// Maps the Java static field metrics, of type java.util.List. Because it is static, every
    /// RESTClient instance and every caller reads and writes the same list.
    /// </summary>
    [Register("metrics")]
    protected static IList Metrics {
      get {
        // The local reference from GetObjectValue is handed over with TransferLocalRef, so the
        // returned wrapper owns it and nothing is left to delete here.
        return JavaList.FromJniHandle(_members.StaticFields.GetObjectValue("metrics.Ljava/util/List;").Handle, JniHandleOwnership.TransferLocalRef);
      }
      set {
        // The local reference lives only for this call. The finally block deletes it after the
        // static field has been assigned, and the field then holds its own reference to the list.
        IntPtr native_value = JavaList.ToLocalJniHandle(value);
        try {
          _members.StaticFields.SetValue("metrics.Ljava/util/List;", new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
        } finally {
          JNIEnv.DeleteLocalRef(native_value);
        }
      }
    }

    /// <summary>
    /// Raw handle of the Java class object resolved by _members; ThresholdClass below returns the
    /// same handle.
    /// </summary>
    internal static IntPtr class_ref {
      get { return _members.JniPeerType.PeerReference.Handle; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers {
      get { return _members; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override IntPtr ThresholdClass {
      get { return _members.JniPeerType.PeerReference.Handle; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Type ThresholdType {
      get { return _members.ManagedPeerType; }
    }

    /// <summary>
    /// Used to wrap a Java object that already exists; transfer says whether this wrapper takes
    /// ownership of javaReference. No Java constructor runs on this path.
    /// </summary>
    protected RESTClient(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="httpTimeout">HTTP timeout</param>
    [Register(".ctor", "(I)V", "")]
    public unsafe RESTClient(int httpTimeout) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer) {
      // A non-zero Handle means a Java object is already bound to this instance, so creating a
      // second Java object is skipped.
      if (Handle != IntPtr.Zero) {
        return;
      }
      // One int slot matching the (I)V constructor signature. httpTimeout is passed as is, with no
      // range check in this wrapper.
      JniArgumentValue* __args = stackalloc JniArgumentValue[1];
      __args[0] = new JniArgumentValue(httpTimeout);
      JniObjectReference __r = _members.InstanceMethods.StartCreateInstance("(I)V", GetType(), __args);
      // SetHandle takes ownership of the local reference returned by StartCreateInstance.
      // FinishCreateInstance must follow it, with the same signature and arguments.
      SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
      _members.InstanceMethods.FinishCreateInstance("(I)V", this, __args);
    }

    /// <summary>
    /// Returns the delegate named in the Register attribute of Get(string, IRESTResponseListener).
    /// It is built on first use and cached in the static field, so repeated lookups reuse one
    /// delegate.
    /// </summary>
    static Delegate GetGet_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Handler() {
      if (cb_get_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_ == null) {
        cb_get_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_V(n_Get_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_));
      }
      return cb_get_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_;
    }

    /// <summary>
    /// Entry point when Java calls get on a managed subclass. The raw handles are wrapped with
    /// DoNotTransfer because the references belong to the JNI caller, and the call then goes to the
    /// virtual Get, reaching any C# override.
    /// </summary>
    static void n_Get_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_(IntPtr jnienv, IntPtr native__this, IntPtr native_endpoint, IntPtr native__callback) {
      RESTClient __this = Java.Lang.Object.GetObject<RESTClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      string endpoint = JNIEnv.GetString(native_endpoint, JniHandleOwnership.DoNotTransfer);
      IRESTResponseListener callback = Java.Lang.Object.GetObject<IRESTResponseListener>(native__callback, JniHandleOwnership.DoNotTransfer);
      __this.Get(endpoint, callback);
    }

    /// <summary>
    /// Make a GET call to the given API endpoint
    /// </summary>
    /// <param name="endpoint">API endpoint</param>
    /// <param name="callback">Callback to receive a response</param>
    [Register("get", "(Ljava/lang/String;Lcom/evdemex/sdk/rest/IRESTResponseListener;)V", "GetGet_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Handler")]
    public virtual unsafe void Get(string endpoint, IRESTResponseListener callback) {
      // The endpoint becomes a new local Java string, which the finally block deletes whether or
      // not the Java call throws.
      IntPtr native_endpoint = JNIEnv.NewString(endpoint);
      try {
        JniArgumentValue* __args = stackalloc JniArgumentValue[2];
        __args[0] = new JniArgumentValue(native_endpoint);
        // A null callback is sent as a null Java reference. A non-null callback must be a
        // Java.Lang.Object, or the cast throws before the Java method is invoked.
        __args[1] = new JniArgumentValue(callback == null ? IntPtr.Zero : ((Java.Lang.Object) callback).Handle);
        // The Java method is void, so a response can reach the caller only through callback; this
        // call itself returns nothing about the request.
        _members.InstanceMethods.InvokeVirtualVoidMethod("get.(Ljava/lang/String;Lcom/evdemex/sdk/rest/IRESTResponseListener;)V", this, __args);
      } finally {
        JNIEnv.DeleteLocalRef(native_endpoint);
        // Only the callback's raw handle was passed, so KeepAlive keeps the managed callback from
        // being collected before the Java call has returned.
        GC.KeepAlive(callback);
      }
    }

    /// <summary>
    /// Same lazy caching as the two-argument handler, for the overload that also carries URL
    /// parameters.
    /// </summary>
    static Delegate GetGet_Ljava_lang_String_Ljava_util_Map_Lcom_evdemex_sdk_rest_IRESTResponseListener_Handler() {
      if (cb_get_Ljava_lang_String_Ljava_util_Map_Lcom_evdemex_sdk_rest_IRESTResponseListener_ == null) {
        cb_get_Ljava_lang_String_Ljava_util_Map_Lcom_evdemex_sdk_rest_IRESTResponseListener_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLLL_V(n_Get_Ljava_lang_String_Ljava_util_Map_Lcom_evdemex_sdk_rest_IRESTResponseListener_));
      }
      return cb_get_Ljava_lang_String_Ljava_util_Map_Lcom_evdemex_sdk_rest_IRESTResponseListener_;
    }

    static void n_Get_Ljava_lang_String_Ljava_util_Map_Lcom_evdemex_sdk_rest_IRESTResponseListener_(IntPtr jnienv, IntPtr native__this, IntPtr native_endpoint, IntPtr native__params, IntPtr native__callback) {
      RESTClient __this = Java.Lang.Object.GetObject<RESTClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      string endpoint = JNIEnv.GetString(native_endpoint, JniHandleOwnership.DoNotTransfer);
      // The Java Map is viewed as a string-to-string dictionary without taking ownership of the
      // reference.
      IDictionary<string, string> @params = JavaDictionary<string, string>.FromJniHandle(native__params, JniHandleOwnership.DoNotTransfer);
      IRESTResponseListener callback = Java.Lang.Object.GetObject<IRESTResponseListener>(native__callback, JniHandleOwnership.DoNotTransfer);
      __this.Get(endpoint, @params, callback);
    }

    /// <summary>
    /// Make a GET call to the given API endpoint, passing some URL parameters if required
    /// </summary>
    /// <param name="endpoint">API endpoint</param>
    /// <param name="params">URL parameters</param>
    /// <param name="callback">callback to receive a response</param>
    [Register("get", "(Ljava/lang/String;Ljava/util/Map;Lcom/evdemex/sdk/rest/IRESTResponseListener;)V", "GetGet_Ljava_lang_String_Ljava_util_Map_Lcom_evdemex_sdk_rest_IRESTResponseListener_Handler")]
    public virtual unsafe void Get(string endpoint, IDictionary<string, string> @params, IRESTResponseListener callback) {
      IntPtr native_endpoint = JNIEnv.NewString(endpoint);
      // The parameter dictionary becomes a local Java Map reference before the try block. Both
      // local references are deleted in finally.
      IntPtr native__params = JavaDictionary<string, string>.ToLocalJniHandle(@params);
      try {
        JniArgumentValue* __args = stackalloc JniArgumentValue[3];
        __args[0] = new JniArgumentValue(native_endpoint);
        __args[1] = new JniArgumentValue(native__params);
        __args[2] = new JniArgumentValue(callback == null ? IntPtr.Zero : ((Java.Lang.Object) callback).Handle);
        _members.InstanceMethods.InvokeVirtualVoidMethod("get.(Ljava/lang/String;Ljava/util/Map;Lcom/evdemex/sdk/rest/IRESTResponseListener;)V", this, __args);
      } finally {
        JNIEnv.DeleteLocalRef(native_endpoint);
        JNIEnv.DeleteLocalRef(native__params);
        // Keeps @params alive until the Java call returns, for the same reason as callback.
        GC.KeepAlive(@params);
        GC.KeepAlive(callback);
      }
    }

    /// <summary>
    /// Caches the delegate for the three-argument post overload.
    /// </summary>
    static Delegate GetPost_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Handler() {
      if (cb_post_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_ == null) {
        cb_post_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLLL_V(n_Post_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_));
      }
      return cb_post_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_;
    }

    /// <summary>
    /// Java-to-managed path for post: endpoint and body are copied into managed strings before the
    /// virtual Post runs.
    /// </summary>
    static void n_Post_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_(IntPtr jnienv, IntPtr native__this, IntPtr native_endpoint, IntPtr native_encodedBody, IntPtr native__callback) {
      RESTClient __this = Java.Lang.Object.GetObject<RESTClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      string endpoint = JNIEnv.GetString(native_endpoint, JniHandleOwnership.DoNotTransfer);
      string encodedBody = JNIEnv.GetString(native_encodedBody, JniHandleOwnership.DoNotTransfer);
      IRESTResponseListener callback = Java.Lang.Object.GetObject<IRESTResponseListener>(native__callback, JniHandleOwnership.DoNotTransfer);
      __this.Post(endpoint, encodedBody, callback);
    }

    /// <summary>
    /// Make a POST call to the given API endpoint passing some JSON string
    /// </summary>
    /// <param name="endpoint">API endpoint</param>
    /// <param name="encodedBody">JSON string to send</param>
    /// <param name="callback">callback to receive a response</param>
    [Register("post", "(Ljava/lang/String;Ljava/lang/String;Lcom/evdemex/sdk/rest/IRESTResponseListener;)V", "GetPost_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Handler")]
    public virtual unsafe void Post(string endpoint, string encodedBody, IRESTResponseListener callback) {
      // Endpoint and encoded body become two separate local Java strings. The body is passed as
      // given, with no JSON check in this wrapper.
      IntPtr native_endpoint = JNIEnv.NewString(endpoint);
      IntPtr native_encodedBody = JNIEnv.NewString(encodedBody);
      try {
        JniArgumentValue* __args = stackalloc JniArgumentValue[3];
        __args[0] = new JniArgumentValue(native_endpoint);
        __args[1] = new JniArgumentValue(native_encodedBody);
        __args[2] = new JniArgumentValue(callback == null ? IntPtr.Zero : ((Java.Lang.Object) callback).Handle);
        _members.InstanceMethods.InvokeVirtualVoidMethod("post.(Ljava/lang/String;Ljava/lang/String;Lcom/evdemex/sdk/rest/IRESTResponseListener;)V", this, __args);
      } finally {
        JNIEnv.DeleteLocalRef(native_endpoint);
        JNIEnv.DeleteLocalRef(native_encodedBody);
        GC.KeepAlive(callback);
      }
    }

    /// <summary>
    /// Caches the delegate for the four-argument post overload, which adds a content type.
    /// </summary>
    static Delegate GetPost_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Ljava_lang_String_Handler() {
      if (cb_post_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Ljava_lang_String_ == null) {
        cb_post_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLLLL_V(n_Post_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Ljava_lang_String_));
      }
      return cb_post_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Ljava_lang_String_;
    }

    /// <summary>
    /// Arguments arrive in Java order: endpoint, body, callback, then contentType. contentType
    /// comes after the listener, and the managed Post keeps that order.
    /// </summary>
    static void n_Post_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_endpoint, IntPtr native_encodedBody, IntPtr native__callback, IntPtr native_contentType) {
      RESTClient __this = Java.Lang.Object.GetObject<RESTClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      string endpoint = JNIEnv.GetString(native_endpoint, JniHandleOwnership.DoNotTransfer);
      string encodedBody = JNIEnv.GetString(native_encodedBody, JniHandleOwnership.DoNotTransfer);
      IRESTResponseListener callback = Java.Lang.Object.GetObject<IRESTResponseListener>(native__callback, JniHandleOwnership.DoNotTransfer);
      string contentType = JNIEnv.GetString(native_contentType, JniHandleOwnership.DoNotTransfer);
      __this.Post(endpoint, encodedBody, callback, contentType);
    }

    /// <summary>
    /// Make a POST call to the given API endpoint passing JSON string with an specific content type
    /// </summary>
    /// <param name="endpoint">API endpoint</param>
    /// <param name="encodedBody">JSON string to send</param>
    /// <param name="callback">callback to receive a response</param>
    /// <param name="contentType">content type for the request</param>
    [Register("post", "(Ljava/lang/String;Ljava/lang/String;Lcom/evdemex/sdk/rest/IRESTResponseListener;Ljava/lang/String;)V", "GetPost_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Ljava_lang_String_Handler")]
    public virtual unsafe void Post(string endpoint, string encodedBody, IRESTResponseListener callback, string contentType) {
      IntPtr native_endpoint = JNIEnv.NewString(endpoint);
      IntPtr native_encodedBody = JNIEnv.NewString(encodedBody);
      // All three local strings are created before the try block, and each is deleted in finally.
      IntPtr native_contentType = JNIEnv.NewString(contentType);
      try {
        JniArgumentValue* __args = stackalloc JniArgumentValue[4];
        __args[0] = new JniArgumentValue(native_endpoint);
        __args[1] = new JniArgumentValue(native_encodedBody);
        __args[2] = new JniArgumentValue(callback == null ? IntPtr.Zero : ((Java.Lang.Object) callback).Handle);
        // contentType fills the last slot to match the JNI signature, which puts the String after
        // the listener.
        __args[3] = new JniArgumentValue(native_contentType);
        _members.InstanceMethods.InvokeVirtualVoidMethod("post.(Ljava/lang/String;Ljava/lang/String;Lcom/evdemex/sdk/rest/IRESTResponseListener;Ljava/lang/String;)V", this, __args);
      } finally {
        JNIEnv.DeleteLocalRef(native_endpoint);
        JNIEnv.DeleteLocalRef(native_encodedBody);
        JNIEnv.DeleteLocalRef(native_contentType);
        GC.KeepAlive(callback);
      }
    }
  }
}
