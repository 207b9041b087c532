/*
 * Wraps a Java builder so managed code can assemble an EvdemexNotificationConfig. The constructor
 * creates the Java builder from two icon ids and a default notification channel. Each setter
 * passes one value to the matching Java method and returns the builder wrapper that Java hands
 * back, so calls can be chained, and Build asks Java for the finished config. Every call goes
 * through the shared static _members, which names the Java class and looks up methods by name plus
 * JNI signature. Each Java method also has a static n_ callback and a lazily cached delegate named
 * in its Register attribute, letting Java calls reach managed overrides.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {
	public partial class EvdemexNotificationConfig {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig.Builder']"
		[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexNotificationConfig$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::Java.Lang.Object {
			/// <summary>
			/// Nested Java classes use '$' in their JNI name, so this resolves
			/// com/evdemex/sdk/EvdemexNotificationConfig$Builder rather than a dotted name.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					// Returns the class handle held by _members instead of looking the class up
					// again, so it relies on that static field being initialized first.
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Hands the runtime the same static member table, so every Builder instance shares one
			/// set of method lookups.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// ThresholdClass and ThresholdType name the Java class and managed type this binding
			/// was written for; the runtime compares them with an instance's actual type to tell a
			/// plain binding from a managed subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Used by the runtime to wrap a Java builder that already exists, such as one returned
			/// from a setter; transfer says whether this wrapper takes over the given reference.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig.Builder']/constructor[@name='EvdemexNotificationConfig.Builder' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='android.app.NotificationChannel']]"
			[Register (".ctor", "(IILandroid/app/NotificationChannel;)V", "")]
			public unsafe Builder (int iconDrawableId, int iconMaterialDrawableId, global::Android.App.NotificationChannel defaultNotificationChannel) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means a Java object already backs this wrapper, so
				// the Java constructor is not run a second time.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Two int parameters, then a NotificationChannel, returning void; this must
					// match the Java constructor exactly or no constructor will be found.
					const string __id = "(IILandroid/app/NotificationChannel;)V";

					// The stack buffer holds the arguments in signature order: iconDrawableId,
					// then iconMaterialDrawableId, then the channel.
					JniArgumentValue* __args = stackalloc JniArgumentValue [3];
					__args [0] = new JniArgumentValue (iconDrawableId);
					__args [1] = new JniArgumentValue (iconMaterialDrawableId);
					// A null channel is sent as IntPtr.Zero, which Java receives as null; nothing
					// here rejects it.
					__args [2] = new JniArgumentValue ((defaultNotificationChannel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) defaultNotificationChannel).Handle);
					// Passing the runtime type rather than typeof(Builder) lets a managed subclass
					// get a Java peer of its own type.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
					// The wrapper takes ownership of the new local reference, and the handle is
					// set before FinishCreateInstance so this object is already tied to its handle
					// when the Java constructor runs.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
					// Keeps the managed channel wrapper, and so its Java reference, alive until
					// the JNI call that uses its raw handle has finished.
					GC.KeepAlive (defaultNotificationChannel);
				}
			}

			/// <summary>
			/// Cached delegate for the Java-to-managed path of accentColorResourceId; it stays null
			/// until the runtime first asks for it.
			/// </summary>
			static Delegate cb_accentColorResourceId_I;
#pragma warning disable 169
			/// <summary>
			/// The runtime finds this method by the connector name in the Register attribute on
			/// AccentColorResourceId; the wrapper around n_AccentColorResourceId_I is built once
			/// and then reused.
			/// </summary>
			static Delegate GetAccentColorResourceId_IHandler ()
			{
				if (cb_accentColorResourceId_I == null)
					cb_accentColorResourceId_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_AccentColorResourceId_I);
				return cb_accentColorResourceId_I;
			}

			/// <summary>
			/// Runs when Java calls accentColorResourceId on an object backed by a managed
			/// subclass: the Java object is mapped back to its wrapper without taking ownership,
			/// the virtual managed method runs, and its result is returned as a new local
			/// reference.
			/// </summary>
			static IntPtr n_AccentColorResourceId_I (IntPtr jnienv, IntPtr native__this, int accentColorResourceId)
			{
				global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.AccentColorResourceId (accentColorResourceId));
			}
#pragma warning restore 169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig.Builder']/method[@name='accentColorResourceId' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("accentColorResourceId", "(I)Lcom/evdemex/sdk/EvdemexNotificationConfig$Builder;", "GetAccentColorResourceId_IHandler")]
			public virtual unsafe global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder AccentColorResourceId (int accentColorResourceId)
			{
				// The id joins the Java method name and its JNI signature with a dot; both parts
				// must match the Java declaration.
				const string __id = "accentColorResourceId.(I)Lcom/evdemex/sdk/EvdemexNotificationConfig$Builder;";

				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (accentColorResourceId);
				// When this is a managed subclass, the call goes to the Java implementation
				// non-virtually, so an override that calls base does not loop back into itself.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// GetObject maps the returned Java builder to a managed wrapper and takes over the
				// local reference, which is what makes chaining work.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Cached delegate for activityClass, built on first request in the same way as the one
			/// above.
			/// </summary>
			static Delegate cb_activityClass_Ljava_lang_Class_;
#pragma warning disable 169
			static Delegate GetActivityClass_Ljava_lang_Class_Handler ()
			{
				if (cb_activityClass_Ljava_lang_Class_ == null)
					cb_activityClass_Ljava_lang_Class_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_ActivityClass_Ljava_lang_Class_);
				return cb_activityClass_Ljava_lang_Class_;
			}

			static IntPtr n_ActivityClass_Ljava_lang_Class_ (IntPtr jnienv, IntPtr native__this, IntPtr native_activityClass)
			{
				global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The Class argument is wrapped without taking ownership, since the reference
				// belongs to the Java caller.
				global::Java.Lang.Class activityClass = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (native_activityClass, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.ActivityClass (activityClass));
			}
#pragma warning restore 169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig.Builder']/method[@name='activityClass' and count(parameter)=1 and parameter[1][@type='java.lang.Class']]"
			[Register ("activityClass", "(Ljava/lang/Class;)Lcom/evdemex/sdk/EvdemexNotificationConfig$Builder;", "GetActivityClass_Ljava_lang_Class_Handler")]
			public virtual unsafe global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder ActivityClass (global::Java.Lang.Class activityClass)
			{
				// The try/finally keeps activityClass reachable even when the Java call throws.
				try {
					const string __id = "activityClass.(Ljava/lang/Class;)Lcom/evdemex/sdk/EvdemexNotificationConfig$Builder;";

					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null class is sent as a Java null.
					__args [0] = new JniArgumentValue ((activityClass == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activityClass).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Holds the managed Class wrapper alive until the call using its handle is
					// done.
					GC.KeepAlive (activityClass);
				}
			}

			/// <summary>
			/// Cached delegate for build; its callback receives only the environment and the
			/// instance, since build takes no arguments.
			/// </summary>
			static Delegate cb_build;
#pragma warning disable 169
			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Build);
				return cb_build;
			}

			/// <summary>
			/// Returns a new local reference to the config produced by a managed override of Build.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}
#pragma warning restore 169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lcom/evdemex/sdk/EvdemexNotificationConfig;", "GetBuildHandler")]
			public virtual unsafe global::Com.Evdemex.Sdk.EvdemexNotificationConfig Build ()
			{
				// Takes no arguments, so null is passed in place of an argument array. The result
				// is a new EvdemexNotificationConfig wrapper that owns its local reference.
				const string __id = "build.()Lcom/evdemex/sdk/EvdemexNotificationConfig;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Same lazy caching for largeIconDrawableId; the int argument is passed by value, so
			/// no handle needs to be kept alive.
			/// </summary>
			static Delegate cb_largeIconDrawableId_I;
#pragma warning disable 169
			static Delegate GetLargeIconDrawableId_IHandler ()
			{
				if (cb_largeIconDrawableId_I == null)
					cb_largeIconDrawableId_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_LargeIconDrawableId_I);
				return cb_largeIconDrawableId_I;
			}

			/// <summary>
			/// Maps the Java builder back to its wrapper and returns the managed result as a new
			/// local reference.
			/// </summary>
			static IntPtr n_LargeIconDrawableId_I (IntPtr jnienv, IntPtr native__this, int largeIconDrawableId)
			{
				global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.LargeIconDrawableId (largeIconDrawableId));
			}
#pragma warning restore 169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig.Builder']/method[@name='largeIconDrawableId' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("largeIconDrawableId", "(I)Lcom/evdemex/sdk/EvdemexNotificationConfig$Builder;", "GetLargeIconDrawableId_IHandler")]
			public virtual unsafe global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder LargeIconDrawableId (int largeIconDrawableId)
			{
				const string __id = "largeIconDrawableId.(I)Lcom/evdemex/sdk/EvdemexNotificationConfig$Builder;";

				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (largeIconDrawableId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Cached delegate for the deprecated notificationCustomFilter setter.
			/// </summary>
			static Delegate cb_notificationCustomFilter_Lcom_evdemex_sdk_EvdemexNotificationCustomFilter_;
#pragma warning disable 169
			/// <summary>
			/// The handler and callback are marked obsolete like the setter they reach, so
			/// referring to it from them raises no obsolete warning.
			/// </summary>
			[Obsolete]
			static Delegate GetNotificationCustomFilter_Lcom_evdemex_sdk_EvdemexNotificationCustomFilter_Handler ()
			{
				if (cb_notificationCustomFilter_Lcom_evdemex_sdk_EvdemexNotificationCustomFilter_ == null)
					cb_notificationCustomFilter_Lcom_evdemex_sdk_EvdemexNotificationCustomFilter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_NotificationCustomFilter_Lcom_evdemex_sdk_EvdemexNotificationCustomFilter_);
				return cb_notificationCustomFilter_Lcom_evdemex_sdk_EvdemexNotificationCustomFilter_;
			}

			[Obsolete]
			static IntPtr n_NotificationCustomFilter_Lcom_evdemex_sdk_EvdemexNotificationCustomFilter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_notificationCustomFilter)
			{
				global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The filter is resolved from the raw handle without taking ownership; a Java null
				// arrives as a null filter.
				global::Com.Evdemex.Sdk.IEvdemexNotificationCustomFilter notificationCustomFilter = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexNotificationCustomFilter> (native_notificationCustomFilter, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.NotificationCustomFilter (notificationCustomFilter));
			}
#pragma warning restore 169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig.Builder']/method[@name='notificationCustomFilter' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.EvdemexNotificationCustomFilter']]"
			[Obsolete ("deprecated")]
			[Register ("notificationCustomFilter", "(Lcom/evdemex/sdk/EvdemexNotificationCustomFilter;)Lcom/evdemex/sdk/EvdemexNotificationConfig$Builder;", "GetNotificationCustomFilter_Lcom_evdemex_sdk_EvdemexNotificationCustomFilter_Handler")]
			public virtual unsafe global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder NotificationCustomFilter (global::Com.Evdemex.Sdk.IEvdemexNotificationCustomFilter notificationCustomFilter)
			{
				try {
					const string __id = "notificationCustomFilter.(Lcom/evdemex/sdk/EvdemexNotificationCustomFilter;)Lcom/evdemex/sdk/EvdemexNotificationConfig$Builder;";

					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The interface is cast to Java.Lang.Object to read its handle, so the filter
					// passed in must be a Java-backed object or the cast throws.
					__args [0] = new JniArgumentValue ((notificationCustomFilter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) notificationCustomFilter).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the filter wrapper alive until the JNI call finishes, including when
					// it throws.
					GC.KeepAlive (notificationCustomFilter);
				}
			}

			/// <summary>
			/// Cached delegate for notificationFilter, the setter without the obsolete mark.
			/// </summary>
			static Delegate cb_notificationFilter_Lcom_evdemex_sdk_EvdemexNotificationFilter_;
#pragma warning disable 169
			static Delegate GetNotificationFilter_Lcom_evdemex_sdk_EvdemexNotificationFilter_Handler ()
			{
				if (cb_notificationFilter_Lcom_evdemex_sdk_EvdemexNotificationFilter_ == null)
					cb_notificationFilter_Lcom_evdemex_sdk_EvdemexNotificationFilter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_NotificationFilter_Lcom_evdemex_sdk_EvdemexNotificationFilter_);
				return cb_notificationFilter_Lcom_evdemex_sdk_EvdemexNotificationFilter_;
			}

			/// <summary>
			/// Maps both the builder and the filter handle to managed wrappers without taking
			/// ownership of either.
			/// </summary>
			static IntPtr n_NotificationFilter_Lcom_evdemex_sdk_EvdemexNotificationFilter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_notificationFilter)
			{
				global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Evdemex.Sdk.IEvdemexNotificationFilter notificationFilter = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexNotificationFilter> (native_notificationFilter, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.NotificationFilter (notificationFilter));
			}
#pragma warning restore 169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig.Builder']/method[@name='notificationFilter' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.EvdemexNotificationFilter']]"
			[Register ("notificationFilter", "(Lcom/evdemex/sdk/EvdemexNotificationFilter;)Lcom/evdemex/sdk/EvdemexNotificationConfig$Builder;", "GetNotificationFilter_Lcom_evdemex_sdk_EvdemexNotificationFilter_Handler")]
			public virtual unsafe global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder NotificationFilter (global::Com.Evdemex.Sdk.IEvdemexNotificationFilter notificationFilter)
			{
				try {
					const string __id = "notificationFilter.(Lcom/evdemex/sdk/EvdemexNotificationFilter;)Lcom/evdemex/sdk/EvdemexNotificationConfig$Builder;";

					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// As with the custom filter, any implementation must be a Java-backed object,
					// and null becomes a Java null.
					__args [0] = new JniArgumentValue ((notificationFilter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) notificationFilter).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (notificationFilter);
				}
			}

			/// <summary>
			/// Binds the Java class name to typeof(Builder), and class_ref, the threshold members
			/// and every method call above read from it.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexNotificationConfig$Builder", typeof (Builder));
		}
	}
}
