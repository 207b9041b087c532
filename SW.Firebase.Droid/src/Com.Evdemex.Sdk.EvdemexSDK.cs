/*
 * Exposes the static methods and the no-argument constructor of a Java class to .NET through JNI.
 * Each static wrapper fills JniArgumentValue slots in the Java signature's order, calls the Java
 * method through the shared _members table using a name-plus-signature key, and wraps any returned
 * local reference as a managed object. Strings become Java local references before the call and
 * are deleted in a finally block. Managed wrapper arguments are kept alive until the call returns.
 * The same _members table supplies the Java class handle reported by class_ref and ThresholdClass.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDK']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexSDK", DoNotGenerateAcw=true)]
	public class EvdemexSDK : global::Com.Evdemex.Sdk.EvdemexSDKBase
	{
		/// <summary>
		/// Returns the handle of the Java class that _members resolved; `new` hides the base
		/// class's member of the same name, so code in this type gets this class rather than the
		/// base one.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/xamarin/xamarin-android/issues/6920")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the runtime this type's member table, so instance calls look up methods on
			// this Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/xamarin/xamarin-android/issues/6920")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports the same Java class handle as class_ref.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/xamarin/xamarin-android/issues/6920")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Reports the managed type registered in _members, which is EvdemexSDK itself.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer tells the wrapper whether it takes over the
		/// given reference or leaves it to the caller.
		/// </summary>
		protected EvdemexSDK (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe EvdemexSDK () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passed IntPtr.Zero, so a non-zero Handle here means a Java peer is
			// already attached to this instance, and creating a second object would orphan it.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() lets a managed subclass create its own Java wrapper type rather
			// than a plain EvdemexSDK.
			var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The new object arrives as a local reference, and TransferLocalRef makes this wrapper
			// take it over; the handle must be set before FinishCreateInstance runs the Java "()V"
			// constructor on it.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		public static new unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfig Config {
			[Register ("getConfig", "()Lcom/evdemex/sdk/config/EvdemexConfig;", "")]
			get {
				const string __id = "getConfig.()Lcom/evdemex/sdk/config/EvdemexConfig;";
				// The returned local reference is handed to the wrapper; the null-forgiving `!`
				// only silences the compiler, so a null from Java comes back as null despite the
				// non-nullable type.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Config.EvdemexConfig> (_members.StaticMethods.InvokeObjectMethod (__id, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[Register ("createInstance", "(Landroid/app/Application;ILjava/lang/String;)Lcom/evdemex/sdk/IEvdemex;", "")]
		public static unsafe global::Com.Evdemex.Sdk.IEvdemex? CreateInstance (global::Android.App.Application? application, int appId, string? apiKey)
		{
			// The Java string is a local reference owned by this method; the finally block deletes
			// it whether the call succeeds or throws.
			IntPtr native_apiKey = JNIEnv.NewString (apiKey);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null application is passed to Java as a null reference instead of throwing.
				__args [0] = new JniArgumentValue (application is null ? IntPtr.Zero : ((global::Java.Lang.Object) application).Handle);
				__args [1] = new JniArgumentValue (appId);
				__args [2] = new JniArgumentValue (native_apiKey);
				// The lookup key is the Java method name, a dot, then its full JNI signature; it
				// must match the Java declaration exactly for the overload to resolve.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("createInstance.(Landroid/app/Application;ILjava/lang/String;)Lcom/evdemex/sdk/IEvdemex;", __args);
				// Ownership of the returned local reference passes to the managed wrapper; the
				// result is null when Java returns null.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_apiKey);
				// Keeps the managed wrapper reachable until Java has finished with the raw handle
				// taken from it, so collection cannot release that reference mid-call.
				global::System.GC.KeepAlive (application);
			}
		}

		[Register ("createInstance", "(Landroid/app/Application;ILjava/lang/String;Lcom/evdemex/sdk/config/EvdemexConfig;)Lcom/evdemex/sdk/IEvdemex;", "")]
		public static unsafe global::Com.Evdemex.Sdk.IEvdemex? CreateInstance (global::Android.App.Application? application, int appId, string? apiKey, global::Com.Evdemex.Sdk.Config.EvdemexConfig? config)
		{
			IntPtr native_apiKey = JNIEnv.NewString (apiKey);
			try {
				// Four slots; the config reference is added after the API key, following the
				// signature order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (application is null ? IntPtr.Zero : ((global::Java.Lang.Object) application).Handle);
				__args [1] = new JniArgumentValue (appId);
				__args [2] = new JniArgumentValue (native_apiKey);
				__args [3] = new JniArgumentValue (config is null ? IntPtr.Zero : ((global::Java.Lang.Object) config).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("createInstance.(Landroid/app/Application;ILjava/lang/String;Lcom/evdemex/sdk/config/EvdemexConfig;)Lcom/evdemex/sdk/IEvdemex;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemex> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_apiKey);
				global::System.GC.KeepAlive (application);
				// config's handle was also passed as a raw pointer, so it needs the same
				// protection as application.
				global::System.GC.KeepAlive (config);
			}
		}

		/// <summary>
		/// In the signature, D marks productPrice as a Java double, and the rewards object sits
		/// between currency and purchaseData; the slots below follow that order.
		/// </summary>
		[Register ("iapPlay", "(Ljava/lang/String;DLjava/lang/String;Lcom/evdemex/sdk/EvdemexIAPRewards;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void IapPlay (string? productId, double productPrice, string? currency, global::Com.Evdemex.Sdk.EvdemexIAPRewards? rewards, string? purchaseData, string? dataSignature)
		{
			// All four strings are converted before the try, and each one is deleted in the
			// finally.
			IntPtr native_productId = JNIEnv.NewString (productId);
			IntPtr native_currency = JNIEnv.NewString (currency);
			IntPtr native_purchaseData = JNIEnv.NewString (purchaseData);
			IntPtr native_dataSignature = JNIEnv.NewString (dataSignature);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (native_productId);
				__args [1] = new JniArgumentValue (productPrice);
				__args [2] = new JniArgumentValue (native_currency);
				__args [3] = new JniArgumentValue (rewards is null ? IntPtr.Zero : ((global::Java.Lang.Object) rewards).Handle);
				__args [4] = new JniArgumentValue (native_purchaseData);
				__args [5] = new JniArgumentValue (native_dataSignature);
				_members.StaticMethods.InvokeVoidMethod ("iapPlay.(Ljava/lang/String;DLjava/lang/String;Lcom/evdemex/sdk/EvdemexIAPRewards;Ljava/lang/String;Ljava/lang/String;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_productId);
				JNIEnv.DeleteLocalRef (native_currency);
				JNIEnv.DeleteLocalRef (native_purchaseData);
				JNIEnv.DeleteLocalRef (native_dataSignature);
				// rewards is the only wrapper object passed, so it is the only one kept alive; the
				// strings are handled by the deletes above.
				global::System.GC.KeepAlive (rewards);
			}
		}

		/// <summary>
		/// Same as the overload above but without rewards: five slots, and no wrapper objects to
		/// keep alive.
		/// </summary>
		[Register ("iapPlay", "(Ljava/lang/String;DLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void IapPlay (string? productId, double productPrice, string? currency, string? purchaseData, string? dataSignature)
		{
			IntPtr native_productId = JNIEnv.NewString (productId);
			IntPtr native_currency = JNIEnv.NewString (currency);
			IntPtr native_purchaseData = JNIEnv.NewString (purchaseData);
			IntPtr native_dataSignature = JNIEnv.NewString (dataSignature);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_productId);
				__args [1] = new JniArgumentValue (productPrice);
				__args [2] = new JniArgumentValue (native_currency);
				__args [3] = new JniArgumentValue (native_purchaseData);
				__args [4] = new JniArgumentValue (native_dataSignature);
				_members.StaticMethods.InvokeVoidMethod ("iapPlay.(Ljava/lang/String;DLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_productId);
				JNIEnv.DeleteLocalRef (native_currency);
				JNIEnv.DeleteLocalRef (native_purchaseData);
				JNIEnv.DeleteLocalRef (native_dataSignature);
			}
		}

		[Register ("sendPushEngagedEvent", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public static unsafe void SendPushEngagedEvent (global::Android.Content.Context? context, string? pushId)
		{
			// pushId becomes a local reference, deleted after the call; context is passed by its
			// existing handle.
			IntPtr native_pushId = JNIEnv.NewString (pushId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (context is null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_pushId);
				_members.StaticMethods.InvokeVoidMethod ("sendPushEngagedEvent.(Landroid/content/Context;Ljava/lang/String;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_pushId);
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// No strings are converted, so the try/finally exists only to keep the listener reachable
		/// during the call.
		/// </summary>
		[Register ("setSilentPushListener", "(Lcom/evdemex/sdk/EvdemexSilentPushListener;)V", "")]
		public static unsafe void SetSilentPushListener (global::Com.Evdemex.Sdk.IEvdemexSilentPushListener? silentPushListener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast requires the listener implementation to derive from Java.Lang.Object;
				// any other implementation of the interface throws InvalidCastException here.
				__args [0] = new JniArgumentValue (silentPushListener is null ? IntPtr.Zero : ((global::Java.Lang.Object) silentPushListener).Handle);
				_members.StaticMethods.InvokeVoidMethod ("setSilentPushListener.(Lcom/evdemex/sdk/EvdemexSilentPushListener;)V", __args);
			} finally {
				global::System.GC.KeepAlive (silentPushListener);
			}
		}

		/// <summary>
		/// Binds the JNI class name to this managed type; every signature key used above is
		/// resolved through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexSDK", typeof (EvdemexSDK));
	}
}
