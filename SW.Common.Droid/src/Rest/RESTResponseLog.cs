/*
 * Wraps the Java RESTResponseLog class, a record of one request's outcome. It holds a response
 * code, an event count, a request count, a time, a body and headers. The constructor builds the
 * Java object from these six values. Each property then reads or writes the matching Java instance
 * field directly, so the managed object keeps no copy of its own.
 */
using Android.Runtime;
using Java.Interop;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Com.Evdemex.Sdk.Rest {
  /// <summary>
  ///  Gathers info about requests info.
  /// </summary>
  [Register("com/evdemex/sdk/rest/RESTResponseLog", DoNotGenerateAcw = true)]
  public class RESTResponseLog : Java.Lang.Object {

    /// <summary>
    /// Resolves the Java fields of com/evdemex/sdk/rest/RESTResponseLog by name and JNI type. A
    /// wrong type in a field string fails only when that property is used.
    /// </summary>
    static readonly JniPeerMembers _members = new XAPeerMembers("com/evdemex/sdk/rest/RESTResponseLog", typeof(RESTResponseLog));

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

    protected RESTResponseLog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="code">Response code</param>
    /// <param name="eventsCount">Events count</param>
    /// <param name="requestCount">Request Count</param>
    /// <param name="time">UTC Time</param>
    /// <param name="body">Body</param>
    /// <param name="headers">Headers</param>
    [Register(".ctor", "(IIIJLjava/lang/String;Ljava/util/Map;)V", "")]
    public unsafe RESTResponseLog(int code, int eventsCount, int requestCount, long time, string body, IDictionary<string, IList<string>> headers) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer) {
      // A non-zero Handle means a Java object is already bound here, so no second instance is
      // created.
      if (Handle != IntPtr.Zero) {
        return;
      }
      IntPtr native_body = JNIEnv.NewString(body);
      // headers becomes a local Java Map of header names to value lists. It and the body string
      // are the only local references created, and the finally block deletes both.
      IntPtr native_headers = JavaDictionary<string, IList<string>>.ToLocalJniHandle(headers);
      try {
        // Six slots in the order of (IIIJLjava/lang/String;Ljava/util/Map;)V: three ints, then
        // time as a 64-bit long (J), then body and headers.
        JniArgumentValue* __args = stackalloc JniArgumentValue[6];
        __args[0] = new JniArgumentValue(code);
        __args[1] = new JniArgumentValue(eventsCount);
        __args[2] = new JniArgumentValue(requestCount);
        __args[3] = new JniArgumentValue(time);
        __args[4] = new JniArgumentValue(native_body);
        __args[5] = new JniArgumentValue(native_headers);
        JniObjectReference __r = _members.InstanceMethods.StartCreateInstance("(IIIJLjava/lang/String;Ljava/util/Map;)V", GetType(), __args);
        SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
        _members.InstanceMethods.FinishCreateInstance("(IIIJLjava/lang/String;Ljava/util/Map;)V", this, __args);
      } finally {
        JNIEnv.DeleteLocalRef(native_body);
        JNIEnv.DeleteLocalRef(native_headers);
        GC.KeepAlive(headers);
      }
    }

    [Register("body")]
    public string Body {
      get {
        // Reads the Java String field again on each access and takes over the returned local
        // reference.
        return JNIEnv.GetString(_members.InstanceFields.GetObjectValue("body.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
      }
      set {
        IntPtr native_value = JNIEnv.NewString(value);
        try {
          _members.InstanceFields.SetValue("body.Ljava/lang/String;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
        } finally {
          JNIEnv.DeleteLocalRef(native_value);
        }
      }
    }

    /// <summary>
    /// Code, EventsCount and RequestCount are Java int fields, read and written directly with no
    /// bounds check.
    /// </summary>
    [Register("code")]
    public int Code {
      get {
        return _members.InstanceFields.GetInt32Value("code.I", this);
      }
      set {
        _members.InstanceFields.SetValue("code.I", this, value);
      }
    }

    [Register("eventsCount")]
    public int EventsCount {
      get {
        return _members.InstanceFields.GetInt32Value("eventsCount.I", this);
      }
      set {
        _members.InstanceFields.SetValue("eventsCount.I", this, value);
      }
    }

    /// <summary>
    /// Bound to a Java field of type String (headers.Ljava/lang/String;), not to the Map type the
    /// constructor takes, so this property reads and writes text rather than a dictionary.
    /// </summary>
    [Register("headers")]
    public string Headers {
      get {
        return JNIEnv.GetString(_members.InstanceFields.GetObjectValue("headers.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
      }
      set {
        IntPtr native_value = JNIEnv.NewString(value);
        try {
          _members.InstanceFields.SetValue("headers.Ljava/lang/String;", this, new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
        } finally {
          JNIEnv.DeleteLocalRef(native_value);
        }
      }
    }

    [Register("requestCount")]
    public int RequestCount {
      get {
        return _members.InstanceFields.GetInt32Value("requestCount.I", this);
      }
      set {
        _members.InstanceFields.SetValue("requestCount.I", this, value);
      }
    }

    /// <summary>
    /// Maps to a Java long field (J). The value is stored as given, with no unit conversion in this
    /// wrapper.
    /// </summary>
    [Register("time")]
    public long Time {
      get {
        return _members.InstanceFields.GetInt64Value("time.J", this);
      }
      set {
        _members.InstanceFields.SetValue("time.J", this, value);
      }
    }
  }
}
