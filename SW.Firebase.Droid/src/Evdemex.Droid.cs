/*
 * Exposes a Java SDK class to managed code through JNI, and most of its public members forward to
 * the Java static method of the same name. Each call builds a lookup key from the Java method name
 * and its JNI signature, packs the arguments into a stack-allocated JniArgumentValue array and
 * invokes through the shared _members descriptor. It then turns the returned reference into a
 * managed string, peer object or list, and frees in a finally block any local references it
 * created. Object arguments are passed as their Java handles and kept reachable with GC.KeepAlive
 * until the call returns. The instance events at the end turn the listener interfaces into .NET
 * events: an implementor object is registered through the matching static setter when a handler is
 * added, and cleared when the implementor has no handlers left.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {
	/// <summary>
	/// Binds this managed type to the existing Java class by its JNI name. DoNotGenerateAcw marks
	/// that the Java class already exists, so no Java-side wrapper type is produced for it.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexSDKBase", DoNotGenerateAcw=true)]
	public abstract class EvdemexSDKBase : global::Java.Lang.Object {
		/// <summary>
		/// Raw jclass handle for the bound Java class, read from _members. It returns the same
		/// value as ThresholdClass.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hidden from debugger and editor listings because it is runtime plumbing and not part of
		/// the SDK surface.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Sends every instance and static member lookup on this wrapper through the single
			// static descriptor for the Java class.
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType together report the Java class and the managed type
		/// that this wrapper is bound to.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Returns the same handle as class_ref, so the two always agree on the bound class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// The managed type recorded in _members, which is EvdemexSDKBase itself and not a
			// subclass.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists. The transfer value says
		/// whether this wrapper takes over the passed reference or leaves it with the caller.
		/// </summary>
		protected EvdemexSDKBase (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Maps this constructor to the Java no-argument constructor, whose JNI signature is ()V.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe EvdemexSDKBase () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached to this instance.
			// Returning here keeps a second Java object from being created for the same managed
			// peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType() is used instead of typeof(EvdemexSDKBase), so a managed subclass
				// instantiates its own Java class rather than this one.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The handle has to be set before FinishCreateInstance, because that call receives
				// this and works on its handle. TransferLocalRef hands the local reference from
				// StartCreateInstance to the wrapper, which then manages its lifetime.
				SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				// Runs the Java ()V constructor on the object that StartCreateInstance allocated,
				// which completes the pairing of the managed and Java objects.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
		/// <summary>
		/// Shared descriptor for the Java class, built once from its JNI name and this managed
		/// type. Every call in the file resolves its method through it using the
		/// name-plus-signature keys, so those keys must match the Java class exactly.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/evdemex/sdk/EvdemexSDKBase", typeof (EvdemexSDKBase));
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getApiKey' and count(parameter)=0]
		public static unsafe string ApiKey {
			// Maps this getter to the Java method getApiKey, which takes no arguments and returns
			// java.lang.String.
			[global::Android.Runtime.Register ("getApiKey", "()Ljava/lang/String;", "")]
			get {
				// The key is the Java method name, a dot, then the JNI signature. Here "()" means
				// no parameters and "Ljava/lang/String;" is the return type; if either part
				// differs from the Java declaration, the method lookup fails when the call runs.
				const string __id = "getApiKey.()Ljava/lang/String;";
				try {
					// null is passed as the argument array because the Java method takes no
					// parameters.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// Turns the returned java.lang.String reference into a managed string.
					// TransferLocalRef lets the conversion release the local reference once the
					// text has been copied out.
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getCacheDir' and count(parameter)=0]
		public static unsafe Java.IO.File CacheDir {
			// The return type in this signature is java.io.File, so the result is wrapped as a
			// managed Java.IO.File peer and not converted to a path string.
			[global::Android.Runtime.Register ("getCacheDir", "()Ljava/io/File;", "")]
			get {
				const string __id = "getCacheDir.()Ljava/io/File;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// GetObject returns a managed peer for the returned reference and takes
					// ownership of the local reference, so nothing is left to delete afterwards.
					return global::Java.Lang.Object.GetObject<Java.IO.File> (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getCustomButtonListener' and count(parameter)=0]
		public static unsafe global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListener CustomButtonListener {
			// The getter and setter of this property map to two separate Java methods,
			// getCustomButtonListener and setCustomButtonListener.
			[global::Android.Runtime.Register ("getCustomButtonListener", "()Lcom/evdemex/sdk/messaging/EvdemexCustomButtonListener;", "")]
			get {
				const string __id = "getCustomButtonListener.()Lcom/evdemex/sdk/messaging/EvdemexCustomButtonListener;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// Gives a managed view of whatever listener the Java side currently holds,
					// whether it was registered from managed code or from Java.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListener> (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// The trailing V in the signature marks a void Java method, which is why the setter
			// uses InvokeVoidMethod.
			[global::Android.Runtime.Register ("setCustomButtonListener", "(Lcom/evdemex/sdk/messaging/EvdemexCustomButtonListener;)V", "")]
			set {
				const string __id = "setCustomButtonListener.(Lcom/evdemex/sdk/messaging/EvdemexCustomButtonListener;)V";
				try {
					// One argument slot on the stack. It exists only for this call and needs no
					// heap allocation or cleanup.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value becomes IntPtr.Zero, which reaches Java as null and clears the
					// listener. A non-null value is cast to Java.Lang.Object to read its handle,
					// so an implementation that does not derive from Java.Lang.Object makes the
					// cast throw InvalidCastException.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					 _members.StaticMethods.InvokeVoidMethod (__id, __args);
				} finally {
					// Keeps value reachable until after the Java call returns, so the handle read
					// above is not released while Java is still using it.
					GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getDeviceInfo' and count(parameter)=0]
		public static unsafe global::Org.Json.JSONObject DeviceInfo {
			// The return type org/json/JSONObject in the signature makes the result a managed
			// Org.Json.JSONObject peer.
			[global::Android.Runtime.Register ("getDeviceInfo", "()Lorg/json/JSONObject;", "")]
			get {
				const string __id = "getDeviceInfo.()Lorg/json/JSONObject;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getExternalUserId' and count(parameter)=0]
		public static unsafe string ExternalUserId {
			// Same string-returning pattern as ApiKey, but bound to getExternalUserId.
			[global::Android.Runtime.Register ("getExternalUserId", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getExternalUserId.()Ljava/lang/String;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getInAppDismissButtonListener' and count(parameter)=0]
		public static unsafe global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener InAppDismissButtonListener {
			// This property has only a getter. The dismiss listener is set through
			// SetCustomDismissButtonListener, which is bound to a Java method named
			// setCustomDismissButtonListener, not setInAppDismissButtonListener.
			[global::Android.Runtime.Register ("getInAppDismissButtonListener", "()Lcom/evdemex/sdk/messaging/EvdemexDismissButtonListener;", "")]
			get {
				const string __id = "getInAppDismissButtonListener.()Lcom/evdemex/sdk/messaging/EvdemexDismissButtonListener;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener> (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getInitialisedTime' and count(parameter)=0]
		public static unsafe Java.Util.Date InitialisedTime {
			// The value comes back as a java.util.Date peer, not as a managed DateTime, so callers
			// must convert it themselves.
			[global::Android.Runtime.Register ("getInitialisedTime", "()Ljava/util/Date;", "")]
			get {
				const string __id = "getInitialisedTime.()Ljava/util/Date;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return global::Java.Lang.Object.GetObject<Java.Util.Date> (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getInstallButtonListener' and count(parameter)=0]
		public static unsafe global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListener InstallButtonListener {
			// Getter and setter pair for the install-button listener. The InstallButton event at
			// the end of the file assigns this property instead of calling a method.
			[global::Android.Runtime.Register ("getInstallButtonListener", "()Lcom/evdemex/sdk/messaging/EvdemexInstallButtonListener;", "")]
			get {
				const string __id = "getInstallButtonListener.()Lcom/evdemex/sdk/messaging/EvdemexInstallButtonListener;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListener> (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Assigning null clears the Java listener, and the InstallButton event's remove path
			// relies on this.
			[global::Android.Runtime.Register ("setInstallButtonListener", "(Lcom/evdemex/sdk/messaging/EvdemexInstallButtonListener;)V", "")]
			set {
				const string __id = "setInstallButtonListener.(Lcom/evdemex/sdk/messaging/EvdemexInstallButtonListener;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Same null-to-IntPtr.Zero conversion and Java.Lang.Object cast as the
					// custom-button setter.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					 _members.StaticMethods.InvokeVoidMethod (__id, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getInstance' and count(parameter)=0]
		public static unsafe IEvdemexBase Instance {
			// The signature returns the interface com/evdemex/sdk/IEvdemexBase, so the result is
			// wrapped as the managed IEvdemexBase interface.
			[global::Android.Runtime.Register ("getInstance", "()Lcom/evdemex/sdk/IEvdemexBase;", "")]
			get {
				const string __id = "getInstance.()Lcom/evdemex/sdk/IEvdemexBase;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return global::Java.Lang.Object.GetObject<IEvdemexBase> (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='isStarted' and count(parameter)=0]
		public static unsafe bool IsStarted {
			// A Z return in the JNI signature is a Java boolean.
			[global::Android.Runtime.Register ("isStarted", "()Z", "")]
			get {
				const string __id = "isStarted.()Z";
				try {
					// InvokeBooleanMethod returns a primitive bool directly, so there is no
					// reference to convert or release.
					var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getLanguage' and count(parameter)=0]
		public static unsafe string Language {
			// There is only a getter, and it returns the language as a string. Changing the
			// language goes through SetLanguage, which takes a java.util.Locale instead.
			[global::Android.Runtime.Register ("getLanguage", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getLanguage.()Ljava/lang/String;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getMessageCenterCampaigns' and count(parameter)=0]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> MessageCenterCampaigns {
			// The signature names only the raw java.util.List type, so the element type is not
			// checked at the JNI level.
			[global::Android.Runtime.Register ("getMessageCenterCampaigns", "()Ljava/util/List;", "")]
			get {
				const string __id = "getMessageCenterCampaigns.()Ljava/util/List;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// Wraps the returned java.util.List as an IList of EvdemexBaseCampaign. Items
					// are reached through the Java list instead of being collected up front.
					return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign>.FromJniHandle (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getResourceManager' and count(parameter)=0]
		public static unsafe global::Com.Evdemex.Sdk.EvdemexResourceManager ResourceManager {
			// Returns a managed peer for the Java resource manager object; the object's own
			// members are defined elsewhere.
			[global::Android.Runtime.Register ("getResourceManager", "()Lcom/evdemex/sdk/EvdemexResourceManager;", "")]
			get {
				const string __id = "getResourceManager.()Lcom/evdemex/sdk/EvdemexResourceManager;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getUserId' and count(parameter)=0]
		public static unsafe string UserId {
			// Same pattern as ExternalUserId, but bound to the separate Java getter getUserId.
			[global::Android.Runtime.Register ("getUserId", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getUserId.()Ljava/lang/String;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='buttonWasPressedByUser' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexButton']]"
		[global::Android.Runtime.Register ("buttonWasPressedByUser", "(Lcom/evdemex/sdk/messaging/EvdemexButton;)V", "")]
		public static unsafe void ButtonWasPressedByUser (global::Com.Evdemex.Sdk.Messaging.EvdemexButton button)
		{
			// The button is passed by handle, and null becomes IntPtr.Zero, which Java receives as
			// a null argument.
			const string __id = "buttonWasPressedByUser.(Lcom/evdemex/sdk/messaging/EvdemexButton;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((button == null) ? IntPtr.Zero : ((global::Java.Lang.Object) button).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Keeps the button peer alive across the call so that its handle stays valid.
				GC.KeepAlive (button);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='checkInstanceCreated' and count(parameter)=0]
		[global::Android.Runtime.Register ("checkInstanceCreated", "()V", "")]
		protected static unsafe void CheckInstanceCreated ()
		{
			// Protected, so only subclasses can call it; it forwards to the Java static
			// checkInstanceCreated with no arguments.
			const string __id = "checkInstanceCreated.()V";
			try {
				 _members.StaticMethods.InvokeVoidMethod (__id, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='currencyGiven' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='double']]"
		[global::Android.Runtime.Register ("currencyGiven", "(Ljava/lang/String;D)V", "")]
		public static unsafe void CurrencyGiven (string givenCurrency, double givenAmount)
		{
			// "(Ljava/lang/String;D)V" means a String followed by a double, so the first slot
			// holds the currency name and the second holds the amount.
			const string __id = "currencyGiven.(Ljava/lang/String;D)V";
			// Creates a Java string as a local reference before the try, so that the finally block
			// can always delete it.
			IntPtr native_givenCurrency = global::Android.Runtime.JNIEnv.NewString (givenCurrency);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_givenCurrency);
				// The double is passed by value in the second slot. For CurrencyGiven("gold",
				// 25.0) the slots are a string reference and 25.0.
				__args [1] = new JniArgumentValue (givenAmount);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Deleting the local reference in finally frees it even when the Java call throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_givenCurrency);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='event' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("event", "(Ljava/lang/String;)V", "")]
		public static unsafe void Event (string name)
		{
			// One string argument. The Java method is named event, and the managed name Event
			// matches it apart from case.
			const string __id = "event.(Ljava/lang/String;)V";
			IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Releases the Java string made for name, whether or not the call succeeded.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='event' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map']]"
		[global::Android.Runtime.Register ("event", "(Ljava/lang/String;Ljava/util/Map;)V", "")]
		public static unsafe void Event (string name, global::System.Collections.Generic.IDictionary<string, string> payload)
		{
			// This overload adds a java.util.Map after the String, and the two args slots follow
			// that order.
			const string __id = "event.(Ljava/lang/String;Ljava/util/Map;)V";
			IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
			// Produces a local reference to a java.util.Map for the managed dictionary. That
			// reference is released in the finally block below.
			IntPtr native_payload = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (payload);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_name);
				__args [1] = new JniArgumentValue (native_payload);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				// Both local references are deleted in finally, whether or not the call throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_payload);
			// Keeps the managed dictionary reachable until the Java call has finished with the map
			// built from it.
			GC.KeepAlive (payload);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='flushToDisk' and count(parameter)=0]
		[global::Android.Runtime.Register ("flushToDisk", "()V", "")]
		public static unsafe void FlushToDisk ()
		{
			// A no-argument void call; the writing itself happens on the Java side.
			const string __id = "flushToDisk.()V";
			try {
				 _members.StaticMethods.InvokeVoidMethod (__id, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getAppStoreURLForApp' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("getAppStoreURLForApp", "(I)Ljava/lang/String;", "")]
		public static unsafe string GetAppStoreURLForApp (int appId)
		{
			// "(I)" is a single Java int, and the method returns a String.
			const string __id = "getAppStoreURLForApp.(I)Ljava/lang/String;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The int goes by value, so for appId 42 the single slot holds 42 and nothing
				// needs releasing.
				__args [0] = new JniArgumentValue (appId);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Converts the returned Java string, and a null Java result becomes a null managed
				// string.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getMessageCenterCampaigns' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexOrientation']]"
		[global::Android.Runtime.Register ("getMessageCenterCampaigns", "(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Ljava/util/List;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> GetMessageCenterCampaigns (global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation orientation)
		{
			// An overload of MessageCenterCampaigns that takes an orientation argument. It is a
			// method because C# properties cannot take parameters.
			const string __id = "getMessageCenterCampaigns.(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Ljava/util/List;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The orientation is passed as an object handle, and null becomes IntPtr.Zero,
				// which Java receives as null.
				__args [0] = new JniArgumentValue ((orientation == null) ? IntPtr.Zero : ((global::Java.Lang.Object) orientation).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The result is wrapped as an IList in the same way as the MessageCenterCampaigns
				// property.
				return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign>.FromJniHandle (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (orientation);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getUserResources' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.EvdemexUserResourcesListener']]"
		[global::Android.Runtime.Register ("getUserResources", "(Lcom/evdemex/sdk/EvdemexUserResourcesListener;)V", "")]
		public static unsafe void GetUserResources (global::Com.Evdemex.Sdk.IEvdemexUserResourcesListener listener)
		{
			// The listener is handed to Java by handle, and the method returns nothing. Any
			// results therefore reach the caller only through that listener.
			const string __id = "getUserResources.(Lcom/evdemex/sdk/EvdemexUserResourcesListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Keeps the listener peer alive until Java has taken the handle.
				GC.KeepAlive (listener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='getUserResourcesDiff' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.EvdemexUserResourcesDiffListener']]"
		[global::Android.Runtime.Register ("getUserResourcesDiff", "(Lcom/evdemex/sdk/EvdemexUserResourcesDiffListener;)V", "")]
		public static unsafe void GetUserResourcesDiff (global::Com.Evdemex.Sdk.IEvdemexUserResourcesDiffListener listener)
		{
			// Same shape as GetUserResources, but it takes the diff listener type and maps to
			// getUserResourcesDiff.
			const string __id = "getUserResourcesDiff.(Lcom/evdemex/sdk/EvdemexUserResourcesDiffListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (listener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='handleDeeplink' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
		[global::Android.Runtime.Register ("handleDeeplink", "(Landroid/os/Bundle;)V", "")]
		public static unsafe void HandleDeeplink (global::Android.OS.Bundle bundle)
		{
			// Passes an Android Bundle by handle to the Java handleDeeplink method.
			const string __id = "handleDeeplink.(Landroid/os/Bundle;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((bundle == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bundle).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Keeps the bundle peer reachable while Java reads it.
				GC.KeepAlive (bundle);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='handleDeferredDeeplink' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
		[global::Android.Runtime.Register ("handleDeferredDeeplink", "(Landroid/os/Bundle;)V", "")]
		public static unsafe void HandleDeferredDeeplink (global::Android.OS.Bundle bundle)
		{
			// Same shape as HandleDeeplink, but bound to handleDeferredDeeplink.
			const string __id = "handleDeferredDeeplink.(Landroid/os/Bundle;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((bundle == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bundle).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (bundle);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='iap' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='double'] and parameter[4][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("iap", "(ILjava/lang/String;DLjava/lang/String;)V", "")]
		public static unsafe void Iap (int quantity, string productId, double productPrice, string currency)
		{
			// "(ILjava/lang/String;DLjava/lang/String;)V" is int, String, double, String. For
			// Iap(2, "sku", 1.99, "USD") the slots hold 2, a string reference, 1.99 and a string
			// reference, in that order.
			const string __id = "iap.(ILjava/lang/String;DLjava/lang/String;)V";
			// Both string references are created before the try so that the finally block can
			// delete each of them.
			IntPtr native_productId = global::Android.Runtime.JNIEnv.NewString (productId);
			IntPtr native_currency = global::Android.Runtime.JNIEnv.NewString (currency);
			try {
				// The four slots must follow the parameter order of the JNI signature; putting
				// them in a different order would pass mismatched types to Java.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (quantity);
				__args [1] = new JniArgumentValue (native_productId);
				__args [2] = new JniArgumentValue (productPrice);
				__args [3] = new JniArgumentValue (native_currency);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Deletes the two string references created above. The int and double were passed
				// by value and need no cleanup.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productId);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_currency);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='iap' and count(parameter)=5 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='double'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='com.evdemex.sdk.EvdemexIAPRewards']]"
		[global::Android.Runtime.Register ("iap", "(ILjava/lang/String;DLjava/lang/String;Lcom/evdemex/sdk/EvdemexIAPRewards;)V", "")]
		public static unsafe void Iap (int quantity, string productId, double productPrice, string currency, global::Com.Evdemex.Sdk.EvdemexIAPRewards rewards)
		{
			// The same four leading parameters as the other Iap overload, plus a rewards object as
			// the fifth slot.
			const string __id = "iap.(ILjava/lang/String;DLjava/lang/String;Lcom/evdemex/sdk/EvdemexIAPRewards;)V";
			IntPtr native_productId = global::Android.Runtime.JNIEnv.NewString (productId);
			IntPtr native_currency = global::Android.Runtime.JNIEnv.NewString (currency);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (quantity);
				__args [1] = new JniArgumentValue (native_productId);
				__args [2] = new JniArgumentValue (productPrice);
				__args [3] = new JniArgumentValue (native_currency);
				// A null rewards value becomes IntPtr.Zero, which Java receives as null.
				__args [4] = new JniArgumentValue ((rewards == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rewards).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productId);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_currency);
			// Only rewards needs KeepAlive, because the strings were converted to local references
			// that this method owns and deletes.
			GC.KeepAlive (rewards);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='identify' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.evdemex.sdk.EvdemexIdentityResponse']]"
		[global::Android.Runtime.Register ("identify", "(Ljava/lang/String;Lcom/evdemex/sdk/EvdemexIdentityResponse;)V", "")]
		public static unsafe void Identify (string userId, global::Com.Evdemex.Sdk.IEvdemexIdentityResponse identityResponse)
		{
			// A string user ID and then a response listener. The listener is passed by handle, and
			// null becomes IntPtr.Zero, which Java receives as null.
			const string __id = "identify.(Ljava/lang/String;Lcom/evdemex/sdk/EvdemexIdentityResponse;)V";
			IntPtr native_userId = global::Android.Runtime.JNIEnv.NewString (userId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_userId);
				__args [1] = new JniArgumentValue ((identityResponse == null) ? IntPtr.Zero : ((global::Java.Lang.Object) identityResponse).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Releases the user ID string and keeps the response peer alive until the call has
				// ended.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_userId);
				GC.KeepAlive (identityResponse);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='messageWasShownToUser' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexMessageFormat']]"
		[global::Android.Runtime.Register ("messageWasShownToUser", "(Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;)V", "")]
		public static unsafe void MessageWasShownToUser (global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat messageFormat)
		{
			// Passes the message format object by handle to messageWasShownToUser.
			const string __id = "messageWasShownToUser.(Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((messageFormat == null) ? IntPtr.Zero : ((global::Java.Lang.Object) messageFormat).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (messageFormat);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='purchase' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("purchase", "(Ljava/lang/String;Ljava/lang/String;II)V", "")]
		public static unsafe void Purchase (string item, string currency, int cost, int quantity)
		{
			// "(Ljava/lang/String;Ljava/lang/String;II)V" is item, currency, cost, quantity. For
			// Purchase("sword", "gold", 50, 3) the slots hold two string references, then 50, then
			// 3.
			const string __id = "purchase.(Ljava/lang/String;Ljava/lang/String;II)V";
			IntPtr native_item = global::Android.Runtime.JNIEnv.NewString (item);
			IntPtr native_currency = global::Android.Runtime.JNIEnv.NewString (currency);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_item);
				__args [1] = new JniArgumentValue (native_currency);
				// cost and quantity are Java ints passed by value in the third and fourth slots.
				__args [2] = new JniArgumentValue (cost);
				__args [3] = new JniArgumentValue (quantity);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Both string references are deleted in finally, whether or not the call throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_item);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_currency);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='refreshCampaignsAndResources' and count(parameter)=0]
		[global::Android.Runtime.Register ("refreshCampaignsAndResources", "()V", "")]
		public static unsafe void RefreshCampaignsAndResources ()
		{
			// A no-argument void call to refreshCampaignsAndResources.
			const string __id = "refreshCampaignsAndResources.()V";
			try {
				 _members.StaticMethods.InvokeVoidMethod (__id, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='removeMessageCenterCampaign' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexBaseCampaign']]"
		[global::Android.Runtime.Register ("removeMessageCenterCampaign", "(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;)V", "")]
		public static unsafe void RemoveMessageCenterCampaign (global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign campaign)
		{
			// The campaign is passed by handle, typically one obtained from
			// MessageCenterCampaigns.
			const string __id = "removeMessageCenterCampaign.(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((campaign == null) ? IntPtr.Zero : ((global::Java.Lang.Object) campaign).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (campaign);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='sendQueuedEvents' and count(parameter)=0]
		[global::Android.Runtime.Register ("sendQueuedEvents", "()V", "")]
		public static unsafe void SendQueuedEvents ()
		{
			// A no-argument void call to sendQueuedEvents.
			const string __id = "sendQueuedEvents.()V";
			try {
				 _members.StaticMethods.InvokeVoidMethod (__id, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='sessionEnd' and count(parameter)=0]
		[global::Android.Runtime.Register ("sessionEnd", "()V", "")]
		public static unsafe void SessionEnd ()
		{
			// SessionEnd and SessionStart are separate no-argument void calls, and this one maps
			// to sessionEnd.
			const string __id = "sessionEnd.()V";
			try {
				 _members.StaticMethods.InvokeVoidMethod (__id, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='sessionStart' and count(parameter)=0]
		[global::Android.Runtime.Register ("sessionStart", "()V", "")]
		public static unsafe void SessionStart ()
		{
			// Maps to the Java sessionStart, with no arguments and no result.
			const string __id = "sessionStart.()V";
			try {
				 _members.StaticMethods.InvokeVoidMethod (__id, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='setCustomDismissButtonListener' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexDismissButtonListener']]"
		[global::Android.Runtime.Register ("setCustomDismissButtonListener", "(Lcom/evdemex/sdk/messaging/EvdemexDismissButtonListener;)V", "")]
		public static unsafe void SetCustomDismissButtonListener (global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener inAppDismissButtonListener)
		{
			// This is the method that registers the dismiss listener, and the CustomDismissButton
			// event passes it directly as its registration callback.
			const string __id = "setCustomDismissButtonListener.(Lcom/evdemex/sdk/messaging/EvdemexDismissButtonListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Passing null clears the Java listener, and the CustomDismissButton event calls
				// it that way once its implementor has no handlers left.
				__args [0] = new JniArgumentValue ((inAppDismissButtonListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) inAppDismissButtonListener).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (inAppDismissButtonListener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='setCustomPayloadForConversationInput' and count(parameter)=1 and parameter[1][@type='java.util.Map']]"
		[global::Android.Runtime.Register ("setCustomPayloadForConversationInput", "(Ljava/util/Map;)V", "")]
		public static unsafe void SetCustomPayloadForConversationInput (global::System.Collections.IDictionary payload)
		{
			// The payload is the non-generic IDictionary, so its keys and values are not limited
			// to strings as they are in Event and UserUpdate.
			const string __id = "setCustomPayloadForConversationInput.(Ljava/util/Map;)V";
			// Produces a local reference to a java.util.Map for the payload, which is released in
			// finally.
			IntPtr native_payload = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (payload);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_payload);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_payload);
			// Keeps the managed payload reachable until the Java call has returned.
			GC.KeepAlive (payload);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='setLanguage' and count(parameter)=1 and parameter[1][@type='java.util.Locale']]"
		[global::Android.Runtime.Register ("setLanguage", "(Ljava/util/Locale;)V", "")]
		public static unsafe void SetLanguage (global::Java.Util.Locale locale)
		{
			// Takes a java.util.Locale peer, while the Language property only reads a string back.
			const string __id = "setLanguage.(Ljava/util/Locale;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((locale == null) ? IntPtr.Zero : ((global::Java.Lang.Object) locale).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (locale);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='setMessageListener' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexMessageListener']]"
		[global::Android.Runtime.Register ("setMessageListener", "(Lcom/evdemex/sdk/messaging/EvdemexMessageListener;)V", "")]
		public static unsafe void SetMessageListener (global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListener messageListener)
		{
			// The Message event registers its implementor through this method, and passing null
			// clears the listener.
			const string __id = "setMessageListener.(Lcom/evdemex/sdk/messaging/EvdemexMessageListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((messageListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) messageListener).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (messageListener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='setResourcesListener' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.EvdemexResourcesListener']]"
		[global::Android.Runtime.Register ("setResourcesListener", "(Lcom/evdemex/sdk/EvdemexResourcesListener;)V", "")]
		public static unsafe void SetResourcesListener (global::Com.Evdemex.Sdk.IEvdemexResourcesListener resourcesListener)
		{
			// The Resources event registers its implementor through this method, and passing null
			// clears the listener.
			const string __id = "setResourcesListener.(Lcom/evdemex/sdk/EvdemexResourcesListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((resourcesListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) resourcesListener).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (resourcesListener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='showMessageCenterCampaign' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexBaseCampaign']]"
		[global::Android.Runtime.Register ("showMessageCenterCampaign", "(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;)Z", "")]
		public static unsafe bool ShowMessageCenterCampaign (global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign campaign)
		{
			// The Z return makes this a boolean call, and the result comes straight from
			// InvokeBooleanMethod.
			const string __id = "showMessageCenterCampaign.(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((campaign == null) ? IntPtr.Zero : ((global::Java.Lang.Object) campaign).Handle);
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __args);
				return __rm;
			} finally {
				// Keeps the campaign peer alive across the call.
				GC.KeepAlive (campaign);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='shutdown' and count(parameter)=0]"
		[global::Android.Runtime.Register ("shutdown", "()V", "")]
		public static unsafe void Shutdown ()
		{
			// A no-argument void call to shutdown.
			const string __id = "shutdown.()V";
			try {
				 _members.StaticMethods.InvokeVoidMethod (__id, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='start' and count(parameter)=1 and parameter[1][@type='android.app.Activity']]"
		[global::Android.Runtime.Register ("start", "(Landroid/app/Activity;)V", "")]
		public static unsafe void Start (global::Android.App.Activity activity)
		{
			// Passes the activity by handle to the one-argument start overload.
			const string __id = "start.(Landroid/app/Activity;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((activity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activity).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (activity);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='start' and count(parameter)=2 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("start", "(Landroid/app/Activity;Ljava/lang/String;)V", "")]
		public static unsafe void Start (global::Android.App.Activity activity, string userId)
		{
			// The two-argument start adds a user ID string after the activity, in the order of the
			// JNI signature.
			const string __id = "start.(Landroid/app/Activity;Ljava/lang/String;)V";
			// The user ID string is created before the try so that the finally block always
			// deletes it.
			IntPtr native_userId = global::Android.Runtime.JNIEnv.NewString (userId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((activity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activity).Handle);
				__args [1] = new JniArgumentValue (native_userId);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Releases the user ID string and keeps the activity peer alive until the call
				// returns.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_userId);
				GC.KeepAlive (activity);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='userUpdate' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Date']]"
		[global::Android.Runtime.Register ("userUpdate", "(Ljava/lang/String;Ljava/util/Date;)V", "")]
		public static unsafe void UserUpdate (string name, global::Java.Util.Date date)
		{
			// A String name followed by a java.util.Date. A null date is passed as IntPtr.Zero,
			// which Java receives as null.
			const string __id = "userUpdate.(Ljava/lang/String;Ljava/util/Date;)V";
			IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_name);
				__args [1] = new JniArgumentValue ((date == null) ? IntPtr.Zero : ((global::Java.Lang.Object) date).Handle);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Deletes the name string reference and keeps the date peer alive.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				GC.KeepAlive (date);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexSDKBase']/method[@name='userUpdate' and count(parameter)=1 and parameter[1][@type='java.util.Map']]"
		[global::Android.Runtime.Register ("userUpdate", "(Ljava/util/Map;)V", "")]
		public static unsafe void UserUpdate (global::System.Collections.Generic.IDictionary<string, string> attributes)
		{
			// A map-based overload of userUpdate, which takes a string-to-string dictionary
			// instead of a name and date.
			const string __id = "userUpdate.(Ljava/util/Map;)V";
			// Produces a local reference to a java.util.Map for the attributes, and finally
			// releases it.
			IntPtr native_attributes = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (attributes);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_attributes);
				 _members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_attributes);
			GC.KeepAlive (attributes);
			}
		}

		/// <summary>
		/// Weak link to the dismiss-listener implementor, so this field alone does not keep the
		/// implementor alive.
		/// </summary>
		WeakReference weak_implementor_SetCustomDismissButtonListener;

		public event EventHandler<global::Com.Evdemex.Sdk.Messaging.EvdemexDismissButtonEventArgs> CustomDismissButton {
			// EventHelper reuses the implementor if the weak reference still points to one.
			// Otherwise it creates one with the factory below, registers it through
			// SetCustomDismissButtonListener, and stores it in the weak field. In both cases the
			// new handler is then attached.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener, global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListenerImplementor>(
						ref weak_implementor_SetCustomDismissButtonListener,
						__CreateIEvdemexDismissButtonListenerImplementor,
						SetCustomDismissButtonListener,
						__h => __h.Handler += value);
			}
			remove {
				// Detaches the handler. When __IsEmpty reports that no handlers are left, the Java
				// listener is cleared by passing null to SetCustomDismissButtonListener.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener, global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListenerImplementor>(
						ref weak_implementor_SetCustomDismissButtonListener,
						global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListenerImplementor.__IsEmpty,
						__v => SetCustomDismissButtonListener (null),
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory that EventHelper calls when no live implementor exists. The new implementor is
		/// given this instance as its sender.
		/// </summary>
		global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListenerImplementor __CreateIEvdemexDismissButtonListenerImplementor ()
		{
			return new global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListenerImplementor (this);
		}

		/// <summary>
		/// Weak link to the message-listener implementor, which is registered through
		/// SetMessageListener.
		/// </summary>
		WeakReference weak_implementor_SetMessageListener;

		public event EventHandler<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageEventArgs> Message {
			add {
				// Same add flow as CustomDismissButton, but it registers through
				// SetMessageListener.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListener, global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListenerImplementor>(
						ref weak_implementor_SetMessageListener,
						__CreateIEvdemexMessageListenerImplementor,
						SetMessageListener,
						__h => __h.Handler += value);
			}
			remove {
				// Clears the Java message listener by passing null once the implementor has no
				// handlers left.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListener, global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListenerImplementor>(
						ref weak_implementor_SetMessageListener,
						global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListenerImplementor.__IsEmpty,
						__v => SetMessageListener (null),
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the message implementor with this instance as its sender.
		/// </summary>
		global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListenerImplementor __CreateIEvdemexMessageListenerImplementor ()
		{
			return new global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListenerImplementor (this);
		}

		/// <summary>
		/// Weak link to the resources-listener implementor.
		/// </summary>
		WeakReference weak_implementor_SetResourcesListener;

		/// <summary>
		/// Uses the plain EventHandler type, so handlers receive no listener-specific event
		/// arguments.
		/// </summary>
		public event EventHandler Resources {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Evdemex.Sdk.IEvdemexResourcesListener, global::Com.Evdemex.Sdk.IEvdemexResourcesListenerImplementor>(
						ref weak_implementor_SetResourcesListener,
						__CreateIEvdemexResourcesListenerImplementor,
						SetResourcesListener,
						__h => __h.Handler += value);
			}
			remove {
				// Passes null to SetResourcesListener when the last handler is removed.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Evdemex.Sdk.IEvdemexResourcesListener, global::Com.Evdemex.Sdk.IEvdemexResourcesListenerImplementor>(
						ref weak_implementor_SetResourcesListener,
						global::Com.Evdemex.Sdk.IEvdemexResourcesListenerImplementor.__IsEmpty,
						__v => SetResourcesListener (null),
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the resources implementor with this instance as its sender.
		/// </summary>
		global::Com.Evdemex.Sdk.IEvdemexResourcesListenerImplementor __CreateIEvdemexResourcesListenerImplementor ()
		{
			return new global::Com.Evdemex.Sdk.IEvdemexResourcesListenerImplementor (this);
		}

		/// <summary>
		/// Weak link for the custom-button implementor. It is registered through the
		/// CustomButtonListener property setter, not through a method.
		/// </summary>
		WeakReference weak_implementor___SetCustomButtonListener;

		public event EventHandler<global::Com.Evdemex.Sdk.Messaging.EvdemexCustomButtonEventArgs> CustomButton {
			add {
				// The registration callback assigns the property, and the setter forwards that
				// assignment to setCustomButtonListener.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListener, global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListenerImplementor>(
						ref weak_implementor___SetCustomButtonListener,
						__CreateIEvdemexCustomButtonListenerImplementor,
						__v => CustomButtonListener = __v,
						__h => __h.Handler += value);
			}
			remove {
				// When no handlers are left, the callback sets the property to null, which clears
				// the Java listener.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListener, global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListenerImplementor>(
						ref weak_implementor___SetCustomButtonListener,
						global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListenerImplementor.__IsEmpty,
						__v => CustomButtonListener = null,
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the custom-button implementor with this instance as its sender.
		/// </summary>
		global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListenerImplementor __CreateIEvdemexCustomButtonListenerImplementor ()
		{
			return new global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListenerImplementor (this);
		}

		/// <summary>
		/// Weak link for the install-button implementor, which is registered through the
		/// InstallButtonListener property.
		/// </summary>
		WeakReference weak_implementor___SetInstallButtonListener;

		public event EventHandler<global::Com.Evdemex.Sdk.Messaging.EvdemexInstallButtonEventArgs> InstallButton {
			add {
				// The registration callback assigns InstallButtonListener, and its setter forwards
				// the implementor to setInstallButtonListener.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListener, global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListenerImplementor>(
						ref weak_implementor___SetInstallButtonListener,
						__CreateIEvdemexInstallButtonListenerImplementor,
						__v => InstallButtonListener = __v,
						__h => __h.Handler += value);
			}
			remove {
				// Sets InstallButtonListener to null once the implementor reports that it is
				// empty.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListener, global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListenerImplementor>(
						ref weak_implementor___SetInstallButtonListener,
						global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListenerImplementor.__IsEmpty,
						__v => InstallButtonListener = null,
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the install-button implementor with this instance as its sender.
		/// </summary>
		global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListenerImplementor __CreateIEvdemexInstallButtonListenerImplementor ()
		{
			return new global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListenerImplementor (this);
		}
	}
}
