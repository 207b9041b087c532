/*
 * Exposes an existing Java builder class to managed code over JNI. Static properties read and
 * write the Java class's static fields by name and type signature, and each instance method
 * forwards its arguments to the Java method with the same signature. The setter-style methods
 * resolve the Java return value back to a managed Bulider, so calls can be chained. All field and
 * method access goes through the single shared _members lookup object. For managed subclasses,
 * each virtual method also has a static handler factory and an n_ callback so Java can reach a
 * managed override; the delegates are built once and cached in static fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace CN.Lorvezo.Libproject
{
	/// <summary>
	/// DoNotGenerateAcw tells the build not to generate a Java wrapper type for this class, because
	/// the Java class named here already exists.
	/// </summary>
	[Register ("cn/lorvezo/libproject/Bulider", DoNotGenerateAcw = true)]
	public class Bulider : Java.Lang.Object
	{
		/// <summary>
		/// These constants mirror the Java class's static int fields. As C# constants they are
		/// compiled into every caller, so a changed Java value only reaches managed code once this
		/// value is edited and the callers are rebuilt.
		/// </summary>
		[Register ("BESTFACE_FAIL")]
		public const int BestfaceFail = 8;

		[Register ("FACE_LIVE_FAIL")]
		public const int FaceLiveFail = 9;

		[Register ("FACE_LIVE_PASS")]
		public const int FaceLivePass = 10;

		/// <summary>
		/// The six codes run from 5 through 10 with no repeats, so each one can be told apart in a
		/// single switch.
		/// </summary>
		[Register ("FACE_VERFY_FAIL")]
		public const int FaceVerfyFail = 6;

		[Register ("FACE_VERFY_NETFAIL")]
		public const int FaceVerfyNetfail = 7;

		[Register ("FACE_VERFY_PASS")]
		public const int FaceVerfyPass = 5;

		/// <summary>
		/// This is the one lookup object for the Java class. Every field string below has the form
		/// name.signature, for example "execLiveCount.I" for an int field, and a mistyped signature
		/// only fails at runtime, when that member is first resolved.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("cn/lorvezo/libproject/Bulider", typeof (Bulider));

		/// <summary>
		/// Each cb_ field holds the marshaling delegate built by the matching Get...Handler method.
		/// It starts null and is filled on first request. Keeping the delegate in a static field
		/// stops it from being collected while Java still holds the native method that points at
		/// it.
		/// </summary>
		static Delegate cb_isFrontHack_Z;
		static Delegate cb_isResultPage_Z;
		static Delegate cb_isServerLive_Z;
		static Delegate cb_setBestFaceDelay_J;
		static Delegate cb_setFaceLiveResult_Landroid_content_Context_II;
		static Delegate cb_setFaceResult_Landroid_content_Context_IDLjava_lang_String_Ljava_lang_String_;
		static Delegate cb_setLicence_Ljava_lang_String_;
		static Delegate cb_setLiveTime_I;
		static Delegate cb_setLives_Ljava_util_ArrayList_IZZI;
		static Delegate cb_setPublicFilePath_Ljava_lang_String_;
		static Delegate cb_setResultCallBack_Lcn_lorvezo_libproject_callback_ResultCallBack_;
		static Delegate cb_startActivity_Landroid_app_Activity_Ljava_lang_Class_Ljava_lang_String_;

		/// <summary>
		/// Reads and writes the Java static byte[] field. The getter wraps the local reference
		/// returned by the field read and takes ownership of it, so the getter needs no explicit
		/// delete.
		/// </summary>
		[Register ("bestFaceData")]
		public static IList<byte> BestFaceData {
			get {
				var value = _members.StaticFields.GetObjectValue ("bestFaceData.[B");
				return JavaArray<byte>.FromJniHandle (value.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Turns the managed list into a local Java array reference, stores it in the
				// field, and then deletes the local reference in finally even if the store throws.
				// The field holds its own reference to the array, so deleting the local one leaves
				// the stored value in place.
				IntPtr native_value = JavaArray<byte>.ToLocalJniHandle (value);
				try {
					// The Invalid reference type wraps the raw pointer without claiming ownership
					// of it, so cleanup stays with the finally block below.
					_members.StaticFields.SetValue ("bestFaceData.[B", new JniObjectReference (native_value, JniObjectReferenceType.Invalid));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Works like BestFaceData but for a java.lang.String field. The getter converts the Java
		/// string to a managed string and releases the local reference, and the setter builds a new
		/// Java string on every assignment.
		/// </summary>
		[Register ("bestInfo")]
		public static string BestInfo {
			get {
				var value = _members.StaticFields.GetObjectValue ("bestInfo.Ljava/lang/String;");
				return JNIEnv.GetString (value.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("bestInfo.Ljava/lang/String;", new JniObjectReference (native_value, JniObjectReferenceType.Invalid));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// A byte[] field kept apart from BestFaceData. The two are stored and read independently
		/// through identical code.
		/// </summary>
		[Register ("clipedBestFaceData")]
		public static IList<byte> ClipedBestFaceData {
			get {
				var value = _members.StaticFields.GetObjectValue ("clipedBestFaceData.[B");
				return JavaArray<byte>.FromJniHandle (value.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JavaArray<byte>.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("clipedBestFaceData.[B", new JniObjectReference (native_value, JniObjectReferenceType.Invalid));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Primitive fields like this int are read and written by value, so no JNI local references
		/// are created or freed.
		/// </summary>
		[Register ("execLiveCount")]
		public static int ExecLiveCount {
			get {
				return _members.StaticFields.GetInt32Value ("execLiveCount.I");
			}
			set {
				_members.StaticFields.SetValue ("execLiveCount.I", value);
			}
		}

		/// <summary>
		/// A boolean field read and written directly by value.
		/// </summary>
		[Register ("isLivesPicReturn")]
		public static bool IsLivesPicReturn {
			get {
				return _members.StaticFields.GetBooleanValue ("isLivesPicReturn.Z");
			}
			set {
				_members.StaticFields.SetValue ("isLivesPicReturn.Z", value);
			}
		}

		[Register ("isLivesRandom")]
		public static bool IsLivesRandom {
			get {
				return _members.StaticFields.GetBooleanValue ("isLivesRandom.Z");
			}
			set {
				_members.StaticFields.SetValue ("isLivesRandom.Z", value);
			}
		}

		/// <summary>
		/// Reads and writes the static licence field directly. This property does not go through
		/// the SetLicence method further down.
		/// </summary>
		[Register ("licence")]
		public static string Licence {
			get {
				var value = _members.StaticFields.GetObjectValue ("licence.Ljava/lang/String;");
				return JNIEnv.GetString (value.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("licence.Ljava/lang/String;", new JniObjectReference (native_value, JniObjectReferenceType.Invalid));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The field is declared as java.util.HashMap, but the getter exposes it as a non-generic
		/// IDictionary, so keys and values come back as object and need casting. The setter
		/// converts the given dictionary to a local map reference and frees that reference after
		/// the store.
		/// </summary>
		[Register ("liveDatas")]
		public static IDictionary LiveDatas {
			get {
				var value = _members.StaticFields.GetObjectValue ("liveDatas.Ljava/util/HashMap;");
				return JavaDictionary.FromJniHandle (value.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JavaDictionary.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("liveDatas.Ljava/util/HashMap;", new JniObjectReference (native_value, JniObjectReferenceType.Invalid));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// An int field read and written by value with no reference handling.
		/// </summary>
		[Register ("liveLevel")]
		public static int LiveLevel {
			get {
				return _members.StaticFields.GetInt32Value ("liveLevel.I");
			}
			set {
				_members.StaticFields.SetValue ("liveLevel.I", value);
			}
		}

		/// <summary>
		/// A long field read with the 64-bit accessor; J is the JNI type letter for long.
		/// </summary>
		[Register ("mBestFacedelayTime")]
		public static long MBestFacedelayTime {
			get {
				return _members.StaticFields.GetInt64Value ("mBestFacedelayTime.J");
			}
			set {
				_members.StaticFields.SetValue ("mBestFacedelayTime.J", value);
			}
		}

		/// <summary>
		/// The getter resolves the stored Java object to the managed IResultCallBack interface and
		/// takes over the local reference. The setter stores the Java object behind the value it is
		/// given.
		/// </summary>
		[Register ("mResultCallBack")]
		public static CN.Lorvezo.Libproject.Callback.IResultCallBack MResultCallBack {
			get {
				var value = _members.StaticFields.GetObjectValue ("mResultCallBack.Lcn/lorvezo/libproject/callback/ResultCallBack;");
				return Java.Lang.Object.GetObject<CN.Lorvezo.Libproject.Callback.IResultCallBack> (value.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("mResultCallBack.Lcn/lorvezo/libproject/callback/ResultCallBack;", new JniObjectReference (native_value, JniObjectReferenceType.Invalid));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Same byte[] read and write pattern as BestFaceData, on a separate field.
		/// </summary>
		[Register ("nextFaceData")]
		public static IList<byte> NextFaceData {
			get {
				var value = _members.StaticFields.GetObjectValue ("nextFaceData.[B");
				return JavaArray<byte>.FromJniHandle (value.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JavaArray<byte>.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("nextFaceData.[B", new JniObjectReference (native_value, JniObjectReferenceType.Invalid));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Same string field pattern as BestInfo, on a separate field.
		/// </summary>
		[Register ("nextInfo")]
		public static string NextInfo {
			get {
				var value = _members.StaticFields.GetObjectValue ("nextInfo.Ljava/lang/String;");
				return JNIEnv.GetString (value.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("nextInfo.Ljava/lang/String;", new JniObjectReference (native_value, JniObjectReferenceType.Invalid));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Writes the field directly. SetPublicFilePath below instead passes a path to a Java
		/// method and does not use this property.
		/// </summary>
		[Register ("publicFilePath")]
		public static string PublicFilePath {
			get {
				var value = _members.StaticFields.GetObjectValue ("publicFilePath.Ljava/lang/String;");
				return JNIEnv.GetString (value.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("publicFilePath.Ljava/lang/String;", new JniObjectReference (native_value, JniObjectReferenceType.Invalid));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The getter wraps the stored java.lang.Class as a managed Java.Lang.Class. The setter
		/// stores the Java class object behind the value it is given.
		/// </summary>
		[Register ("startCls")]
		public static Java.Lang.Class StartCls {
			get {
				var value = _members.StaticFields.GetObjectValue ("startCls.Ljava/lang/Class;");
				return Java.Lang.Object.GetObject<Java.Lang.Class> (value.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("startCls.Ljava/lang/Class;", new JniObjectReference (native_value, JniObjectReferenceType.Invalid));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// SetLiveTime takes a parameter with this name, but this property writes the field
		/// directly without calling that method.
		/// </summary>
		[Register ("timerCount")]
		public static int TimerCount {
			get {
				return _members.StaticFields.GetInt32Value ("timerCount.I");
			}
			set {
				_members.StaticFields.SetValue ("timerCount.I", value);
			}
		}

		/// <summary>
		/// Declared as java.util.ArrayList but exposed as a non-generic IList, so elements read
		/// here come back as object. SetLives, by contrast, takes IList&lt;Java.Lang.Integer&gt;.
		/// </summary>
		[Register ("totalLiveList")]
		public static IList TotalLiveList {
			get {
				var value = _members.StaticFields.GetObjectValue ("totalLiveList.Ljava/util/ArrayList;");
				return JavaList.FromJniHandle (value.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JavaList.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("totalLiveList.Ljava/util/ArrayList;", new JniObjectReference (native_value, JniObjectReferenceType.Invalid));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Raw JNI handle of the Java class, as resolved by the shared lookup object.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returning the shared lookup object ties every instance, subclass instances included, to
		/// this class's member cache.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType let the runtime tell whether an instance's managed type
		/// is this binding type or a subclass of it. That decides how the InvokeVirtual calls below
		/// are dispatched.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists, such as the Bulider
		/// handles returned by the chaining methods. It creates no Java object.
		/// </summary>
		protected Bulider (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Builds a new Java instance through the no-argument constructor.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe Bulider () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A subclass's activation may already have attached a Java handle by this point. In
			// that case nothing more is created.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() lets a managed subclass create its own generated Java type rather
			// than the plain Java class. The three steps must run in this order, because
			// FinishCreateInstance completes construction on the handle that SetHandle has just
			// attached.
			var instance = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (instance.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// This factory is named in the Register attribute of IsFrontHack. When a managed override
		/// is registered with Java, it builds the wrapped delegate on the first call and returns
		/// the cached delegate after that.
		/// </summary>
		static Delegate GetIsFrontHack_ZHandler ()
		{
			if (cb_isFrontHack_Z == null)
				cb_isFrontHack_Z = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPZ_L (n_IsFrontHack_Z));
			return cb_isFrontHack_Z;
		}

		/// <summary>
		/// Java calls this entry point when a managed subclass overrides the method. It resolves
		/// the receiver without taking ownership of the borrowed reference, calls the virtual
		/// method, and returns a new local reference to the result as the Java return value.
		/// </summary>
		static IntPtr n_IsFrontHack_Z (IntPtr jnienv, IntPtr native__this, bool isFrontHack)
		{
			var self = Java.Lang.Object.GetObject<Bulider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (self.IsFrontHack (isFrontHack));
		}

		[Register ("isFrontHack", "(Z)Lcn/lorvezo/libproject/Bulider;", "GetIsFrontHack_ZHandler")]
		public virtual unsafe Bulider IsFrontHack (bool isFrontHack)
		{
			// The argument buffer is allocated on the stack and lives only for this call. The
			// returned handle is resolved to a managed Bulider, and that wrapper takes over the
			// local reference.
			JniArgumentValue* args = stackalloc JniArgumentValue [1];
			args [0] = new JniArgumentValue (isFrontHack);
			var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("isFrontHack.(Z)Lcn/lorvezo/libproject/Bulider;", this, args);
			return Java.Lang.Object.GetObject<Bulider> (result.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Same lazy delegate cache as GetIsFrontHack_ZHandler, bound to the isResultPage callback.
		/// </summary>
		static Delegate GetIsResultPage_ZHandler ()
		{
			if (cb_isResultPage_Z == null)
				cb_isResultPage_Z = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPZ_L (n_IsResultPage_Z));
			return cb_isResultPage_Z;
		}

		/// <summary>
		/// Resolves the receiver, calls the virtual IsResultPage, and returns a new local reference
		/// to the Bulider it produces.
		/// </summary>
		static IntPtr n_IsResultPage_Z (IntPtr jnienv, IntPtr native__this, bool isResultPage)
		{
			var self = Java.Lang.Object.GetObject<Bulider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (self.IsResultPage (isResultPage));
		}

		[Register ("isResultPage", "(Z)Lcn/lorvezo/libproject/Bulider;", "GetIsResultPage_ZHandler")]
		public virtual unsafe Bulider IsResultPage (bool isResultPage)
		{
			// Forwards the single boolean to the Java isResultPage method and wraps the Bulider it
			// returns.
			JniArgumentValue* args = stackalloc JniArgumentValue [1];
			args [0] = new JniArgumentValue (isResultPage);
			var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("isResultPage.(Z)Lcn/lorvezo/libproject/Bulider;", this, args);
			return Java.Lang.Object.GetObject<Bulider> (result.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Same lazy delegate cache, bound to the isServerLive callback.
		/// </summary>
		static Delegate GetIsServerLive_ZHandler ()
		{
			if (cb_isServerLive_Z == null)
				cb_isServerLive_Z = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPZ_L (n_IsServerLive_Z));
			return cb_isServerLive_Z;
		}

		static IntPtr n_IsServerLive_Z (IntPtr jnienv, IntPtr native__this, bool isServerLive)
		{
			var self = Java.Lang.Object.GetObject<Bulider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (self.IsServerLive (isServerLive));
		}

		[Register ("isServerLive", "(Z)Lcn/lorvezo/libproject/Bulider;", "GetIsServerLive_ZHandler")]
		public virtual unsafe Bulider IsServerLive (bool isServerLive)
		{
			// Forwards the boolean to the Java isServerLive method and resolves its return value
			// the same way as the other chaining calls.
			JniArgumentValue* args = stackalloc JniArgumentValue [1];
			args [0] = new JniArgumentValue (isServerLive);
			var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("isServerLive.(Z)Lcn/lorvezo/libproject/Bulider;", this, args);
			return Java.Lang.Object.GetObject<Bulider> (result.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// The handler and callback carry the same Obsolete mark as SetBestFaceDelay, which they
		/// wrap.
		/// </summary>
		[Obsolete]
		static Delegate GetSetBestFaceDelay_JHandler ()
		{
			if (cb_setBestFaceDelay_J == null)
				cb_setBestFaceDelay_J = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPJ_L (n_SetBestFaceDelay_J));
			return cb_setBestFaceDelay_J;
		}

		[Obsolete]
		static IntPtr n_SetBestFaceDelay_J (IntPtr jnienv, IntPtr native__this, long delayTimeMillis)
		{
			var self = Java.Lang.Object.GetObject<Bulider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (self.SetBestFaceDelay (delayTimeMillis));
		}

		/// <summary>
		/// Managed callers get an obsolete warning at compile time, but the call still forwards the
		/// long millisecond value to the Java method.
		/// </summary>
		[Obsolete ("deprecated")]
		[Register ("setBestFaceDelay", "(J)Lcn/lorvezo/libproject/Bulider;", "GetSetBestFaceDelay_JHandler")]
		public virtual unsafe Bulider SetBestFaceDelay (long delayTimeMillis)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue [1];
			args [0] = new JniArgumentValue (delayTimeMillis);
			var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("setBestFaceDelay.(J)Lcn/lorvezo/libproject/Bulider;", this, args);
			return Java.Lang.Object.GetObject<Bulider> (result.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// The delegate is built with a void-returning marshaler type, because setFaceLiveResult
		/// returns nothing to Java.
		/// </summary>
		static Delegate GetSetFaceLiveResult_Landroid_content_Context_IIHandler ()
		{
			if (cb_setFaceLiveResult_Landroid_content_Context_II == null)
				cb_setFaceLiveResult_Landroid_content_Context_II = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPLII_V (n_SetFaceLiveResult_Landroid_content_Context_II));
			return cb_setFaceLiveResult_Landroid_content_Context_II;
		}

		/// <summary>
		/// The context arrives as a borrowed reference, so it is wrapped with DoNotTransfer and
		/// Java keeps ownership. The two ints pass through unchanged.
		/// </summary>
		static void n_SetFaceLiveResult_Landroid_content_Context_II (IntPtr jnienv, IntPtr native__this, IntPtr native_ctx, int result, int extInfo)
		{
			var self = Java.Lang.Object.GetObject<Bulider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var ctx = Java.Lang.Object.GetObject<Android.Content.Context> (native_ctx, JniHandleOwnership.DoNotTransfer);
			self.SetFaceLiveResult (ctx, result, extInfo);
		}

		[Register ("setFaceLiveResult", "(Landroid/content/Context;II)V", "GetSetFaceLiveResult_Landroid_content_Context_IIHandler")]
		public virtual unsafe void SetFaceLiveResult (Android.Content.Context ctx, int result, int extInfo)
		{
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [3];
				// A null context is passed to Java as a null reference instead of throwing here.
				args [0] = new JniArgumentValue (ctx == null ? IntPtr.Zero : ctx.Handle);
				args [1] = new JniArgumentValue (result);
				args [2] = new JniArgumentValue (extInfo);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setFaceLiveResult.(Landroid/content/Context;II)V", this, args);
			} finally {
				// Keeps ctx reachable until the Java call returns, so its peer cannot be collected
				// while Java is still using the handle read from it.
				GC.KeepAlive (ctx);
			}
		}

		static Delegate GetSetFaceResult_Landroid_content_Context_IDLjava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_setFaceResult_Landroid_content_Context_IDLjava_lang_String_Ljava_lang_String_ == null)
				cb_setFaceResult_Landroid_content_Context_IDLjava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPLIDLL_V (n_SetFaceResult_Landroid_content_Context_IDLjava_lang_String_Ljava_lang_String_));
			return cb_setFaceResult_Landroid_content_Context_IDLjava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Both strings are copied out with DoNotTransfer because Java still owns their references
		/// for the length of this call.
		/// </summary>
		static void n_SetFaceResult_Landroid_content_Context_IDLjava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_ctx, int result, double faceScore, IntPtr native_faceSessionId, IntPtr native_tipMsg)
		{
			var self = Java.Lang.Object.GetObject<Bulider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var ctx = Java.Lang.Object.GetObject<Android.Content.Context> (native_ctx, JniHandleOwnership.DoNotTransfer);
			string faceSessionId = JNIEnv.GetString (native_faceSessionId, JniHandleOwnership.DoNotTransfer);
			string tipMsg = JNIEnv.GetString (native_tipMsg, JniHandleOwnership.DoNotTransfer);
			self.SetFaceResult (ctx, result, faceScore, faceSessionId, tipMsg);
		}

		[Register ("setFaceResult", "(Landroid/content/Context;IDLjava/lang/String;Ljava/lang/String;)V", "GetSetFaceResult_Landroid_content_Context_IDLjava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void SetFaceResult (Android.Content.Context ctx, int result, double faceScore, string faceSessionId, string tipMsg)
		{
			// Both Java strings are created before the try, and the finally block deletes both
			// local references once the call returns or throws.
			IntPtr native_faceSessionId = JNIEnv.NewString (faceSessionId);
			IntPtr native_tipMsg = JNIEnv.NewString (tipMsg);
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [5];
				args [0] = new JniArgumentValue (ctx == null ? IntPtr.Zero : ctx.Handle);
				args [1] = new JniArgumentValue (result);
				// faceScore travels as a JNI double, matching the D in the method signature.
				args [2] = new JniArgumentValue (faceScore);
				args [3] = new JniArgumentValue (native_faceSessionId);
				args [4] = new JniArgumentValue (native_tipMsg);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setFaceResult.(Landroid/content/Context;IDLjava/lang/String;Ljava/lang/String;)V", this, args);
			} finally {
				JNIEnv.DeleteLocalRef (native_faceSessionId);
				JNIEnv.DeleteLocalRef (native_tipMsg);
				// Keeps the context's peer alive past the Java call for the same reason as in
				// SetFaceLiveResult.
				GC.KeepAlive (ctx);
			}
		}

		/// <summary>
		/// Same lazy delegate cache, bound to the setLicence callback.
		/// </summary>
		static Delegate GetSetLicence_Ljava_lang_String_Handler ()
		{
			if (cb_setLicence_Ljava_lang_String_ == null)
				cb_setLicence_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_L (n_SetLicence_Ljava_lang_String_));
			return cb_setLicence_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the incoming Java string to a managed string before calling the virtual
		/// SetLicence.
		/// </summary>
		static IntPtr n_SetLicence_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_licence)
		{
			var self = Java.Lang.Object.GetObject<Bulider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string licence = JNIEnv.GetString (native_licence, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (self.SetLicence (licence));
		}

		[Register ("setLicence", "(Ljava/lang/String;)Lcn/lorvezo/libproject/Bulider;", "GetSetLicence_Ljava_lang_String_Handler")]
		public virtual unsafe Bulider SetLicence (string licence)
		{
			// The Java string is created before the try and deleted in finally. The returned
			// Bulider is wrapped before that cleanup runs.
			IntPtr native_licence = JNIEnv.NewString (licence);
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [1];
				args [0] = new JniArgumentValue (native_licence);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("setLicence.(Ljava/lang/String;)Lcn/lorvezo/libproject/Bulider;", this, args);
				return Java.Lang.Object.GetObject<Bulider> (result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_licence);
			}
		}

		/// <summary>
		/// Same lazy delegate cache, bound to the setLiveTime callback.
		/// </summary>
		static Delegate GetSetLiveTime_IHandler ()
		{
			if (cb_setLiveTime_I == null)
				cb_setLiveTime_I = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPI_L (n_SetLiveTime_I));
			return cb_setLiveTime_I;
		}

		static IntPtr n_SetLiveTime_I (IntPtr jnienv, IntPtr native__this, int timerCount)
		{
			var self = Java.Lang.Object.GetObject<Bulider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (self.SetLiveTime (timerCount));
		}

		[Register ("setLiveTime", "(I)Lcn/lorvezo/libproject/Bulider;", "GetSetLiveTime_IHandler")]
		public virtual unsafe Bulider SetLiveTime (int timerCount)
		{
			// Forwards the int unchanged and wraps the Bulider that Java returns.
			JniArgumentValue* args = stackalloc JniArgumentValue [1];
			args [0] = new JniArgumentValue (timerCount);
			var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("setLiveTime.(I)Lcn/lorvezo/libproject/Bulider;", this, args);
			return Java.Lang.Object.GetObject<Bulider> (result.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Same lazy delegate cache, bound to the setLives callback with its five parameters.
		/// </summary>
		static Delegate GetSetLives_Ljava_util_ArrayList_IZZIHandler ()
		{
			if (cb_setLives_Ljava_util_ArrayList_IZZI == null)
				cb_setLives_Ljava_util_ArrayList_IZZI = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPLIZZI_L (n_SetLives_Ljava_util_ArrayList_IZZI));
			return cb_setLives_Ljava_util_ArrayList_IZZI;
		}

		static IntPtr n_SetLives_Ljava_util_ArrayList_IZZI (IntPtr jnienv, IntPtr native__this, IntPtr native_liveList, int execLiveCount, bool isLivesRandom, bool isLivesPicReturn, int liveLevel)
		{
			var self = Java.Lang.Object.GetObject<Bulider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the borrowed Java ArrayList as an IList of Integer without taking ownership of
			// the reference.
			var liveList = JavaList<Java.Lang.Integer>.FromJniHandle (native_liveList, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (self.SetLives (liveList, execLiveCount, isLivesRandom, isLivesPicReturn, liveLevel));
		}

		[Register ("setLives", "(Ljava/util/ArrayList;IZZI)Lcn/lorvezo/libproject/Bulider;", "GetSetLives_Ljava_util_ArrayList_IZZIHandler")]
		public virtual unsafe Bulider SetLives (IList<Java.Lang.Integer> liveList, int execLiveCount, bool isLivesRandom, bool isLivesPicReturn, int liveLevel)
		{
			// Converts the managed list to a local Java list reference for the ArrayList
			// parameter. The finally block deletes that reference and keeps liveList reachable
			// until the call has returned.
			IntPtr native_liveList = JavaList<Java.Lang.Integer>.ToLocalJniHandle (liveList);
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [5];
				args [0] = new JniArgumentValue (native_liveList);
				// The remaining four arguments are primitives passed by value in signature order:
				// int, boolean, boolean, int.
				args [1] = new JniArgumentValue (execLiveCount);
				args [2] = new JniArgumentValue (isLivesRandom);
				args [3] = new JniArgumentValue (isLivesPicReturn);
				args [4] = new JniArgumentValue (liveLevel);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("setLives.(Ljava/util/ArrayList;IZZI)Lcn/lorvezo/libproject/Bulider;", this, args);
				return Java.Lang.Object.GetObject<Bulider> (result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_liveList);
				GC.KeepAlive (liveList);
			}
		}

		/// <summary>
		/// Same lazy delegate cache, bound to the setPublicFilePath callback.
		/// </summary>
		static Delegate GetSetPublicFilePath_Ljava_lang_String_Handler ()
		{
			if (cb_setPublicFilePath_Ljava_lang_String_ == null)
				cb_setPublicFilePath_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_L (n_SetPublicFilePath_Ljava_lang_String_));
			return cb_setPublicFilePath_Ljava_lang_String_;
		}

		static IntPtr n_SetPublicFilePath_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_publicFilePath)
		{
			var self = Java.Lang.Object.GetObject<Bulider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string publicFilePath = JNIEnv.GetString (native_publicFilePath, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (self.SetPublicFilePath (publicFilePath));
		}

		[Register ("setPublicFilePath", "(Ljava/lang/String;)Lcn/lorvezo/libproject/Bulider;", "GetSetPublicFilePath_Ljava_lang_String_Handler")]
		public virtual unsafe Bulider SetPublicFilePath (string publicFilePath)
		{
			// Same create-string, call, delete-in-finally sequence as SetLicence.
			IntPtr native_publicFilePath = JNIEnv.NewString (publicFilePath);
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [1];
				args [0] = new JniArgumentValue (native_publicFilePath);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("setPublicFilePath.(Ljava/lang/String;)Lcn/lorvezo/libproject/Bulider;", this, args);
				return Java.Lang.Object.GetObject<Bulider> (result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_publicFilePath);
			}
		}

		/// <summary>
		/// Same lazy delegate cache, bound to the setResultCallBack callback.
		/// </summary>
		static Delegate GetSetResultCallBack_Lcn_lorvezo_libproject_callback_ResultCallBack_Handler ()
		{
			if (cb_setResultCallBack_Lcn_lorvezo_libproject_callback_ResultCallBack_ == null)
				cb_setResultCallBack_Lcn_lorvezo_libproject_callback_ResultCallBack_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_L (n_SetResultCallBack_Lcn_lorvezo_libproject_callback_ResultCallBack_));
			return cb_setResultCallBack_Lcn_lorvezo_libproject_callback_ResultCallBack_;
		}

		static IntPtr n_SetResultCallBack_Lcn_lorvezo_libproject_callback_ResultCallBack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mResultCallBack)
		{
			var self = Java.Lang.Object.GetObject<Bulider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Resolves the borrowed Java callback object to the managed IResultCallBack interface
			// before calling the override.
			var mResultCallBack = Java.Lang.Object.GetObject<CN.Lorvezo.Libproject.Callback.IResultCallBack> (native_mResultCallBack, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (self.SetResultCallBack (mResultCallBack));
		}

		[Register ("setResultCallBack", "(Lcn/lorvezo/libproject/callback/ResultCallBack;)Lcn/lorvezo/libproject/Bulider;", "GetSetResultCallBack_Lcn_lorvezo_libproject_callback_ResultCallBack_Handler")]
		public virtual unsafe Bulider SetResultCallBack (CN.Lorvezo.Libproject.Callback.IResultCallBack mResultCallBack)
		{
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [1];
				// The interface is cast to Java.Lang.Object to read its handle, so an
				// implementation that does not derive from Java.Lang.Object throws
				// InvalidCastException here, before the Java call. A null callback is passed to
				// Java as a null reference.
				args [0] = new JniArgumentValue (mResultCallBack == null ? IntPtr.Zero : ((Java.Lang.Object) mResultCallBack).Handle);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod ("setResultCallBack.(Lcn/lorvezo/libproject/callback/ResultCallBack;)Lcn/lorvezo/libproject/Bulider;", this, args);
				return Java.Lang.Object.GetObject<Bulider> (result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (mResultCallBack);
			}
		}

		/// <summary>
		/// Same lazy delegate cache, with a void-returning marshaler because startActivity returns
		/// nothing.
		/// </summary>
		static Delegate GetStartActivity_Landroid_app_Activity_Ljava_lang_Class_Ljava_lang_String_Handler ()
		{
			if (cb_startActivity_Landroid_app_Activity_Ljava_lang_Class_Ljava_lang_String_ == null)
				cb_startActivity_Landroid_app_Activity_Ljava_lang_Class_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPLLL_V (n_StartActivity_Landroid_app_Activity_Ljava_lang_Class_Ljava_lang_String_));
			return cb_startActivity_Landroid_app_Activity_Ljava_lang_Class_Ljava_lang_String_;
		}

		/// <summary>
		/// The activity and class are wrapped without ownership, and the string is copied out while
		/// Java still holds it.
		/// </summary>
		static void n_StartActivity_Landroid_app_Activity_Ljava_lang_Class_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_act, IntPtr native_cls, IntPtr native_faceserver)
		{
			var self = Java.Lang.Object.GetObject<Bulider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var act = Java.Lang.Object.GetObject<Android.App.Activity> (native_act, JniHandleOwnership.DoNotTransfer);
			var cls = Java.Lang.Object.GetObject<Java.Lang.Class> (native_cls, JniHandleOwnership.DoNotTransfer);
			string faceserver = JNIEnv.GetString (native_faceserver, JniHandleOwnership.DoNotTransfer);
			self.StartActivity (act, cls, faceserver);
		}

		[Register ("startActivity", "(Landroid/app/Activity;Ljava/lang/Class;Ljava/lang/String;)V", "GetStartActivity_Landroid_app_Activity_Ljava_lang_Class_Ljava_lang_String_Handler")]
		public virtual unsafe void StartActivity (Android.App.Activity act, Java.Lang.Class cls, string faceserver)
		{
			// The Java string for faceserver is created before the try and freed in finally. Null
			// act or cls become null Java references, and KeepAlive holds both peers until the
			// Java call has returned.
			IntPtr native_faceserver = JNIEnv.NewString (faceserver);
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [3];
				args [0] = new JniArgumentValue (act == null ? IntPtr.Zero : act.Handle);
				args [1] = new JniArgumentValue (cls == null ? IntPtr.Zero : cls.Handle);
				args [2] = new JniArgumentValue (native_faceserver);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("startActivity.(Landroid/app/Activity;Ljava/lang/Class;Ljava/lang/String;)V", this, args);
			} finally {
				JNIEnv.DeleteLocalRef (native_faceserver);
				GC.KeepAlive (act);
				GC.KeepAlive (cls);
			}
		}
	}
}
