/*
 * Wraps the Java RESTResponse class, which carries the code, body and headers of one REST reply.
 * Constructing it from C# creates the Java object. The three properties read and write the Java
 * instance fields directly on every access, so no value is cached in managed code. GetHeaderValue
 * calls the Java method. The static n_ method and its cached delegate carry calls the other way,
 * when Java calls getHeaderValue on a managed subclass.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Com.Evdemex.Sdk.Rest
{
  /// <summary>
  /// Represents a REST result
  /// </summary>
  [Register("com/evdemex/sdk/rest/RESTResponse", DoNotGenerateAcw = true)]
  public class RESTResponse : Java.Lang.Object
  {
    /// <summary>
    /// Lookups for com/evdemex/sdk/rest/RESTResponse by name and JNI signature; all fields and
    /// methods below go through this table.
    /// </summary>
    static readonly JniPeerMembers _members = new XAPeerMembers("com/evdemex/sdk/rest/RESTResponse", typeof(RESTResponse));

    /// <summary>
    /// Cached delegate for getHeaderValue. It stays null until
    /// GetGetHeaderValue_Ljava_lang_String_Handler first builds it.
    /// </summary>
    static Delegate cb_getHeaderValue_Ljava_lang_String_;

    internal static IntPtr class_ref
    {
      get { return _members.JniPeerType.PeerReference.Handle; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers
    {
      get { return _members; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override IntPtr ThresholdClass
    {
      get { return _members.JniPeerType.PeerReference.Handle; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Type ThresholdType
    {
      get { return _members.ManagedPeerType; }
    }

    protected RESTResponse(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="responseCode">Response code</param>
    /// <param name="responseBody">Response body</param>
    /// <param name="responseHeaders">Response headers</param>
    [Register(".ctor", "(ILjava/lang/String;Ljava/util/Map;)V", "")]
    public unsafe RESTResponse(int responseCode, string responseBody, IDictionary<string, IList<string>> responseHeaders) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
      // A non-zero Handle means a Java object is already bound here, so no second instance is
      // created.
      if (Handle != IntPtr.Zero)
      {
        return;
      }
      IntPtr native_responseBody = JNIEnv.NewString(responseBody);
      // Headers are passed as a Map from each header name to its list of values. Both local
      // references are deleted in finally, and responseHeaders is kept alive until the Java
      // constructor has returned.
      IntPtr native_responseHeaders = JavaDictionary<string, IList<string>>.ToLocalJniHandle(responseHeaders);
      try
      {
        JniArgumentValue* __args = stackalloc JniArgumentValue[3];
        __args[0] = new JniArgumentValue(responseCode);
        __args[1] = new JniArgumentValue(native_responseBody);
        __args[2] = new JniArgumentValue(native_responseHeaders);
        // responseCode, responseBody and responseHeaders fill the three slots in the order of the
        // (ILjava/lang/String;Ljava/util/Map;)V signature.
        JniObjectReference __r = _members.InstanceMethods.StartCreateInstance("(ILjava/lang/String;Ljava/util/Map;)V", GetType(), __args);
        SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
        _members.InstanceMethods.FinishCreateInstance("(ILjava/lang/String;Ljava/util/Map;)V", this, __args);
      }
      finally
      {
        JNIEnv.DeleteLocalRef(native_responseBody);
        JNIEnv.DeleteLocalRef(native_responseHeaders);
        GC.KeepAlive(responseHeaders);
      }
    }

    static Delegate GetGetHeaderValue_Ljava_lang_String_Handler()
    {
      if (cb_getHeaderValue_Ljava_lang_String_ == null)
      {
        cb_getHeaderValue_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_GetHeaderValue_Ljava_lang_String_));
      }
      return cb_getHeaderValue_Ljava_lang_String_;
    }

    /// <summary>
    /// Java-to-managed path: the key is copied into a managed string, the virtual GetHeaderValue
    /// runs, and its result goes back to Java as a new local string reference.
    /// </summary>
    static IntPtr n_GetHeaderValue_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_key)
    {
      RESTResponse __this = Java.Lang.Object.GetObject<RESTResponse>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      string key = JNIEnv.GetString(native_key, JniHandleOwnership.DoNotTransfer);
      return JNIEnv.NewString(__this.GetHeaderValue(key));
    }

    /// <summary>
    /// Get header value for a given key
    /// </summary>
    /// <param name="key">string key to get corresponding header value for</param>
    /// <returns>Header value</returns>
    [Register("getHeaderValue", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetHeaderValue_Ljava_lang_String_Handler")]
    public virtual unsafe string GetHeaderValue(string key)
    {
      IntPtr native_key = JNIEnv.NewString(key);
      try
      {
        JniArgumentValue* __args = stackalloc JniArgumentValue[1];
        __args[0] = new JniArgumentValue(native_key);
        JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("getHeaderValue.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
        // The returned string reference is taken over with TransferLocalRef, so GetString releases
        // it. How key is matched, and which value comes back, is decided by the Java
        // getHeaderValue method.
        return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
      }
      finally
      {
        JNIEnv.DeleteLocalRef(native_key);
      }
    }

    /// <summary>
    /// Response body
    /// </summary>
    [Register("responseBody")]
    public string ResponseBody
    {
      get
      {
        // Each read fetches the Java field again, so a value set on the Java side is seen at once.
        return JNIEnv.GetString(_members.InstanceFields.GetObjectValue("responseBody.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
      }
      set
      {
        IntPtr native_value = JNIEnv.NewString(value);
        try
        {
          // The field keeps its own reference to the string, so the local one can be deleted in
          // finally.
          _members.InstanceFields.SetValue("responseBody.Ljava/lang/String;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
        }
        finally
        {
          JNIEnv.DeleteLocalRef(native_value);
        }
      }
    }

    /// <summary>
    /// Response Code
    /// </summary>
    [Register("responseCode")]
    public int ResponseCode
    {
      get
      {
        // responseCode is a Java int field, read and written directly with no range check.
        return _members.InstanceFields.GetInt32Value("responseCode.I", this);
      }
      set
      {
        _members.InstanceFields.SetValue("responseCode.I", this, value);
      }
    }

    /// <summary>
    /// Headers
    /// </summary>
    [Register("responseHeaders")]
    public IDictionary ResponseHeaders
    {
      get
      {
        // Returned as a non-generic IDictionary, though the constructor takes IDictionary<string,
        // IList<string>>. Callers must cast keys and values themselves.
        return JavaDictionary.FromJniHandle(_members.InstanceFields.GetObjectValue("responseHeaders.Ljava/util/Map;", this).Handle, JniHandleOwnership.TransferLocalRef);
      }
      set
      {
        IntPtr native_value = JavaDictionary.ToLocalJniHandle(value);
        try
        {
          _members.InstanceFields.SetValue("responseHeaders.Ljava/util/Map;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
        }
        finally
        {
          JNIEnv.DeleteLocalRef(native_value);
        }
      }
    }
  }
}
