/*
 * Wraps the Java LorvezoFaceClient so C# can construct it, call start, stopDetection and
 * deleteImg, and get or set its static int fields. Outgoing calls go through
 * _members.InstanceMethods, named by Java method name and JNI signature. For each virtual method,
 * a cached delegate, its Get...Handler factory and an n_ static method let Java call back into a
 * C# override. The n_ method finds the managed peer of the Java object and calls the virtual
 * member on it. The constructor converts its string and list arguments into JNI local references
 * and releases them in a finally block.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CN.Lorvezo.Libproject {
	/// <java-name>
	/// cn/lorvezo/libproject/LorvezoFaceClient
	/// </java-name>
	[global::Android.Runtime.Register ("cn/lorvezo/libproject/LorvezoFaceClient", DoNotGenerateAcw=true)]
	public partial class LorvezoFaceClient : global::Java.Lang.Object {
		/// <summary>
		/// Static and shared by all instances; it stays null until the handler is first requested.
		/// </summary>
		static Delegate cb_deleteImg_Ljava_util_List_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on DeleteImg names this factory; the runtime calls it to obtain
		/// the native callback for a managed subclass.
		/// </summary>
		static Delegate GetDeleteImg_Ljava_util_List_Handler ()
		{
			// Creates the delegate only when the cache is empty and reuses it on later requests.
			if (cb_deleteImg_Ljava_util_List_ == null)
				cb_deleteImg_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DeleteImg_Ljava_util_List_);
			return cb_deleteImg_Ljava_util_List_;
		}

		/// <summary>
		/// Entry point from Java: native__this is mapped to its C# peer, and the Java list is
		/// viewed as IList&lt;string&gt;. The virtual call then reaches any C# override.
		/// </summary>
		static void n_DeleteImg_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_paths)
		{
			global::CN.Lorvezo.Libproject.LorvezoFaceClient __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LorvezoFaceClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer leaves the Java caller as owner of the list reference, so this method
			// does not delete it.
			global::System.Collections.Generic.IList<string> paths = global::Android.Runtime.JavaList<string>.FromJniHandle (native_paths, JniHandleOwnership.DoNotTransfer)!;
			__this.DeleteImg (paths);
		}
#pragma warning restore 0169

		static Delegate cb_start;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy, cached pattern as the deleteImg handler, here for start with no arguments.
		/// </summary>
		static Delegate GetStartHandler ()
		{
			if (cb_start == null)
				cb_start = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Start);
			return cb_start;
		}

		/// <summary>
		/// Maps the Java receiver to its C# peer and dispatches to the virtual Start.
		/// </summary>
		static void n_Start (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.LorvezoFaceClient __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LorvezoFaceClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Start ();
		}
#pragma warning restore 0169

		static Delegate cb_stopDetection;
#pragma warning disable 0169
		/// <summary>
		/// Lazily caches the callback delegate for stopDetection.
		/// </summary>
		static Delegate GetStopDetectionHandler ()
		{
			if (cb_stopDetection == null)
				cb_stopDetection = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_StopDetection);
			return cb_stopDetection;
		}

		/// <summary>
		/// Java calls this when stopDetection runs on a managed subclass; it forwards the call to
		/// the virtual method.
		/// </summary>
		static void n_StopDetection (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Lorvezo.Libproject.LorvezoFaceClient __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Libproject.LorvezoFaceClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StopDetection ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LorvezoFaceClient']/field[@name='LIVESS_EYE']"
		[Register ("LIVESS_EYE")]
		public static int LivessEye {
			get {
				int val = _members.StaticFields.GetInt32Value ("LIVESS_EYE.I");
				return val;
			}
			set {
				// Writes the Java static field, so every Java code path that reads LIVESS_EYE sees
				// the new value.
				_members.StaticFields.SetValue ("LIVESS_EYE.I", value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LorvezoFaceClient']/field[@name='LIVESS_HEAD_DOWN']"
		[Register ("LIVESS_HEAD_DOWN")]
		public static int LivessHeadDown {
			get {
				// Same uncached static-field read as LivessEye; the remaining LIVESS_* properties
				// follow this pattern.
				int val = _members.StaticFields.GetInt32Value ("LIVESS_HEAD_DOWN.I");
				return val;
			}
			set {
				_members.StaticFields.SetValue ("LIVESS_HEAD_DOWN.I", value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LorvezoFaceClient']/field[@name='LIVESS_HEAD_LEFT']"
		[Register ("LIVESS_HEAD_LEFT")]
		public static int LivessHeadLeft {
			get {
				int val = _members.StaticFields.GetInt32Value ("LIVESS_HEAD_LEFT.I");
				return val;
			}
			set {
				_members.StaticFields.SetValue ("LIVESS_HEAD_LEFT.I", value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LorvezoFaceClient']/field[@name='LIVESS_HEAD_RIGHT']"
		[Register ("LIVESS_HEAD_RIGHT")]
		public static int LivessHeadRight {
			get {
				int val = _members.StaticFields.GetInt32Value ("LIVESS_HEAD_RIGHT.I");
				return val;
			}
			set {
				_members.StaticFields.SetValue ("LIVESS_HEAD_RIGHT.I", value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LorvezoFaceClient']/field[@name='LIVESS_HEAD_UP']"
		[Register ("LIVESS_HEAD_UP")]
		public static int LivessHeadUp {
			get {
				int val = _members.StaticFields.GetInt32Value ("LIVESS_HEAD_UP.I");
				return val;
			}
			set {
				_members.StaticFields.SetValue ("LIVESS_HEAD_UP.I", value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LorvezoFaceClient']/field[@name='LIVESS_MOUTH']"
		[Register ("LIVESS_MOUTH")]
		public static int LivessMouth {
			get {
				int val = _members.StaticFields.GetInt32Value ("LIVESS_MOUTH.I");
				return val;
			}
			set {
				_members.StaticFields.SetValue ("LIVESS_MOUTH.I", value);
			}
		}

		/// <summary>
		/// JNI handle of the LorvezoFaceClient class, taken from the shared _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Gives Java.Interop this class's own member table for all field and method lookups.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Sets this class as the threshold so lookups do not resolve on a base class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java instance; transfer decides who owns the incoming reference.
		/// </summary>
		protected LorvezoFaceClient (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// A single static table per type that caches the JNI class and the IDs of its fields,
		/// methods and constructor.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("cn/lorvezo/libproject/LorvezoFaceClient", typeof (LorvezoFaceClient));
		// Metadata.xml XPath constructor reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LorvezoFaceClient']/constructor[@name='LorvezoFaceClient' and count(parameter)=8 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.util.ArrayList'] and parameter[4][@type='boolean'] and parameter[5][@type='int'] and parameter[6][@type='boolean'] and parameter[7][@type='java.lang.String'] and parameter[8][@type='cn.lorvezo.libproject.callback.ResultCallBack']]"
		[Register (".ctor", "(Landroid/app/Activity;Ljava/lang/String;Ljava/util/ArrayList;ZIZLjava/lang/String;Lcn/lorvezo/libproject/callback/ResultCallBack;)V", "")]
		unsafe public LorvezoFaceClient (global::Android.App.Activity? context, string? locale, global::System.Collections.Generic.IList<global::Java.Lang.Integer>? liveList, bool isLivesRandom, int liveTime, bool isServerLive, string? faceserver, global::CN.Lorvezo.Libproject.Callback.IResultCallBack? callBack) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips construction when a Java object is already attached to this wrapper.
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_locale = JNIEnv.NewString (locale);
			// Converts liveList into a local reference to a Java list, to match the ArrayList
			// parameter of the Java constructor.
			IntPtr native_liveList = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (liveList);
			IntPtr native_faceserver = JNIEnv.NewString (faceserver);
			try {
				// The eight slots must follow the signature order Activity, String, ArrayList,
				// boolean, int, boolean, String, ResultCallBack, or Java receives mismatched
				// arguments.
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				// A null context or callBack is passed to Java as a null reference.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_locale);
				__args [2] = new JniArgumentValue (native_liveList);
				__args [3] = new JniArgumentValue (isLivesRandom);
				__args [4] = new JniArgumentValue (liveTime);
				__args [5] = new JniArgumentValue (isServerLive);
				__args [6] = new JniArgumentValue (native_faceserver);
				__args [7] = new JniArgumentValue ((callBack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callBack).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/app/Activity;Ljava/lang/String;Ljava/util/ArrayList;ZIZLjava/lang/String;Lcn/lorvezo/libproject/callback/ResultCallBack;)V", ((object) this).GetType (), __args);
				// The local reference returned by the constructor becomes this wrapper's handle
				// before the instance is finished.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/app/Activity;Ljava/lang/String;Ljava/util/ArrayList;ZIZLjava/lang/String;Lcn/lorvezo/libproject/callback/ResultCallBack;)V", this, __args);
			} finally {
				// Runs even if the Java constructor throws, so the three temporary local
				// references are always freed.
				JNIEnv.DeleteLocalRef (native_locale);
				JNIEnv.DeleteLocalRef (native_liveList);
				JNIEnv.DeleteLocalRef (native_faceserver);
				// Keeps the managed wrappers reachable until the Java call has returned, so their
				// handles stay valid for the whole call.
				GC.KeepAlive (context);
				GC.KeepAlive (liveList);
				GC.KeepAlive (callBack);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LorvezoFaceClient']/method[@name='deleteImg' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;java.lang.String&gt;']]"
		[Register ("deleteImg", "(Ljava/util/List;)V", "GetDeleteImg_Ljava_util_List_Handler")]
		unsafe public virtual void DeleteImg (global::System.Collections.Generic.IList<string>? paths)
		{
			// Turns paths into a temporary Java list reference, which the finally block releases.
			IntPtr native_paths = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (paths);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_paths);
				// Java dispatches this call virtually, so a Java subclass override of deleteImg
				// also runs.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("deleteImg.(Ljava/util/List;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_paths);
				GC.KeepAlive (paths);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LorvezoFaceClient']/method[@name='start' and count(parameter)=0]"
		[Register ("start", "()V", "GetStartHandler")]
		unsafe public virtual void Start ()
		{
			// Calls the Java start method on this instance with no arguments.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("start.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='LorvezoFaceClient']/method[@name='stopDetection' and count(parameter)=0]"
		[Register ("stopDetection", "()V", "GetStopDetectionHandler")]
		unsafe public virtual void StopDetection ()
		{
			// Calls the Java stopDetection method on this instance.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("stopDetection.()V", this, null);
		}

	}
}
