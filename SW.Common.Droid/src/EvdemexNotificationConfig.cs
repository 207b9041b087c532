/*
 * Wraps a finished Java notification config and exposes its values as read-only properties. Each
 * getter calls the matching Java getter through the shared static _members. Object results are
 * resolved to managed wrappers, while int results are returned as they come. Every property also
 * has an n_ callback and a lazily created, cached delegate named in its Register attribute, so
 * Java can reach managed overrides. Its constructor wraps an existing Java reference, and
 * Builder.Build returns such a wrapper.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexNotificationConfig", DoNotGenerateAcw=true)]
	public partial class EvdemexNotificationConfig : global::Java.Lang.Object {
		/// <summary>
		/// Hides the base class_ref and returns the class handle held by _members for
		/// com/evdemex/sdk/EvdemexNotificationConfig.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the runtime the static member table shared by all config wrappers.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType let the runtime tell this binding apart from a managed
		/// subclass when choosing how to dispatch calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java config that already exists, such as the one Builder.Build returns; transfer
		/// says whether the wrapper takes over the reference.
		/// </summary>
		protected EvdemexNotificationConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached delegate for getAccentColorResourceId, null until the runtime first requests it.
		/// </summary>
		static Delegate cb_getAccentColorResourceId;
#pragma warning disable 169
		/// <summary>
		/// Found by the runtime through the connector name in the Register attribute on the getter,
		/// and creates the delegate only once.
		/// </summary>
		static Delegate GetGetAccentColorResourceIdHandler ()
		{
			if (cb_getAccentColorResourceId == null)
				cb_getAccentColorResourceId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAccentColorResourceId);
			return cb_getAccentColorResourceId;
		}

		/// <summary>
		/// Runs when Java calls getAccentColorResourceId on an object backed by a managed subclass;
		/// it maps the Java object back without taking ownership and returns the override's result
		/// as a new local reference.
		/// </summary>
		static IntPtr n_GetAccentColorResourceId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AccentColorResourceId);
		}
#pragma warning restore 169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig']/method[@name='getAccentColorResourceId' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.Integer AccentColorResourceId {
			[Register ("getAccentColorResourceId", "()Ljava/lang/Integer;", "GetGetAccentColorResourceIdHandler")]
			get {
				const string __id = "getAccentColorResourceId.()Ljava/lang/Integer;";
				// Passes null as the argument array because the getter takes no parameters; for a
				// managed subclass the call is made non-virtually so an override calling base does
				// not recurse.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The result is a boxed java.lang.Integer rather than an int, so the property can
				// return null when Java returns null.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for getActivityClass, following the same lazy pattern.
		/// </summary>
		static Delegate cb_getActivityClass;
#pragma warning disable 169
		static Delegate GetGetActivityClassHandler ()
		{
			if (cb_getActivityClass == null)
				cb_getActivityClass = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetActivityClass);
			return cb_getActivityClass;
		}

		static IntPtr n_GetActivityClass (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed Class back into a new local reference for the Java caller.
			return JNIEnv.ToLocalJniHandle (__this.ActivityClass);
		}
#pragma warning restore 169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig']/method[@name='getActivityClass' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.Class ActivityClass {
			[Register ("getActivityClass", "()Ljava/lang/Class;", "GetGetActivityClassHandler")]
			get {
				const string __id = "getActivityClass.()Ljava/lang/Class;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned Class and takes over its local reference.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for getDefaultNotificationChannel.
		/// </summary>
		static Delegate cb_getDefaultNotificationChannel;
#pragma warning disable 169
		static Delegate GetGetDefaultNotificationChannelHandler ()
		{
			if (cb_getDefaultNotificationChannel == null)
				cb_getDefaultNotificationChannel = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDefaultNotificationChannel);
			return cb_getDefaultNotificationChannel;
		}

		static IntPtr n_GetDefaultNotificationChannel (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's channel to Java as a new local reference; a null channel maps
			// to a zero handle.
			return JNIEnv.ToLocalJniHandle (__this.DefaultNotificationChannel);
		}
#pragma warning restore 169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig']/method[@name='getDefaultNotificationChannel' and count(parameter)=0]"
		public virtual unsafe global::Android.App.NotificationChannel DefaultNotificationChannel {
			[Register ("getDefaultNotificationChannel", "()Landroid/app/NotificationChannel;", "GetGetDefaultNotificationChannelHandler")]
			get {
				const string __id = "getDefaultNotificationChannel.()Landroid/app/NotificationChannel;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the channel that Java returns and takes ownership of its local reference.
				return global::Java.Lang.Object.GetObject<global::Android.App.NotificationChannel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for getIconDrawableId; it uses an int-returning marshal type because the
		/// Java getter returns a primitive.
		/// </summary>
		static Delegate cb_getIconDrawableId;
#pragma warning disable 169
		static Delegate GetGetIconDrawableIdHandler ()
		{
			if (cb_getIconDrawableId == null)
				cb_getIconDrawableId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetIconDrawableId);
			return cb_getIconDrawableId;
		}

		/// <summary>
		/// Returns the int directly, because primitives need no handle conversion when going back
		/// to Java.
		/// </summary>
		static int n_GetIconDrawableId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IconDrawableId;
		}
#pragma warning restore 169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig']/method[@name='getIconDrawableId' and count(parameter)=0]"
		public virtual unsafe int IconDrawableId {
			[Register ("getIconDrawableId", "()I", "GetGetIconDrawableIdHandler")]
			get {
				const string __id = "getIconDrawableId.()I";
				// InvokeVirtualInt32Method returns the Java int itself, so no wrapper or reference
				// ownership is involved.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Cached delegate for getIconMaterialDrawableId, built once like the others.
		/// </summary>
		static Delegate cb_getIconMaterialDrawableId;
#pragma warning disable 169
		static Delegate GetGetIconMaterialDrawableIdHandler ()
		{
			if (cb_getIconMaterialDrawableId == null)
				cb_getIconMaterialDrawableId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetIconMaterialDrawableId);
			return cb_getIconMaterialDrawableId;
		}

		static int n_GetIconMaterialDrawableId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IconMaterialDrawableId;
		}
#pragma warning restore 169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig']/method[@name='getIconMaterialDrawableId' and count(parameter)=0]"
		public virtual unsafe int IconMaterialDrawableId {
			[Register ("getIconMaterialDrawableId", "()I", "GetGetIconMaterialDrawableIdHandler")]
			get {
				const string __id = "getIconMaterialDrawableId.()I";
				// Reads the second icon id supplied to the Builder constructor as a plain int.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Cached delegate for getLargeIconDrawableId.
		/// </summary>
		static Delegate cb_getLargeIconDrawableId;
#pragma warning disable 169
		static Delegate GetGetLargeIconDrawableIdHandler ()
		{
			if (cb_getLargeIconDrawableId == null)
				cb_getLargeIconDrawableId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetLargeIconDrawableId);
			return cb_getLargeIconDrawableId;
		}

		static int n_GetLargeIconDrawableId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LargeIconDrawableId;
		}
#pragma warning restore 169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig']/method[@name='getLargeIconDrawableId' and count(parameter)=0]"
		public virtual unsafe int LargeIconDrawableId {
			[Register ("getLargeIconDrawableId", "()I", "GetGetLargeIconDrawableIdHandler")]
			get {
				const string __id = "getLargeIconDrawableId.()I";
				// Returns the large icon id as a primitive int, unlike the boxed accent colour id.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Cached delegate for getNotificationCustomFilter.
		/// </summary>
		static Delegate cb_getNotificationCustomFilter;
#pragma warning disable 169
		static Delegate GetGetNotificationCustomFilterHandler ()
		{
			if (cb_getNotificationCustomFilter == null)
				cb_getNotificationCustomFilter = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetNotificationCustomFilter);
			return cb_getNotificationCustomFilter;
		}

		static IntPtr n_GetNotificationCustomFilter (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's filter to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.NotificationCustomFilter);
		}
#pragma warning restore 169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig']/method[@name='getNotificationCustomFilter' and count(parameter)=0]"
		public virtual unsafe global::Com.Evdemex.Sdk.IEvdemexNotificationCustomFilter NotificationCustomFilter {
			[Register ("getNotificationCustomFilter", "()Lcom/evdemex/sdk/EvdemexNotificationCustomFilter;", "GetGetNotificationCustomFilterHandler")]
			get {
				const string __id = "getNotificationCustomFilter.()Lcom/evdemex/sdk/EvdemexNotificationCustomFilter;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Resolves the returned handle to the filter interface and takes over its local
				// reference; a Java null gives null.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexNotificationCustomFilter> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for getNotificationFilter.
		/// </summary>
		static Delegate cb_getNotificationFilter;
#pragma warning disable 169
		static Delegate GetGetNotificationFilterHandler ()
		{
			if (cb_getNotificationFilter == null)
				cb_getNotificationFilter = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetNotificationFilter);
			return cb_getNotificationFilter;
		}

		static IntPtr n_GetNotificationFilter (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.EvdemexNotificationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexNotificationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.NotificationFilter);
		}
#pragma warning restore 169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexNotificationConfig']/method[@name='getNotificationFilter' and count(parameter)=0]"
		public virtual unsafe global::Com.Evdemex.Sdk.IEvdemexNotificationFilter NotificationFilter {
			[Register ("getNotificationFilter", "()Lcom/evdemex/sdk/EvdemexNotificationFilter;", "GetGetNotificationFilterHandler")]
			get {
				const string __id = "getNotificationFilter.()Lcom/evdemex/sdk/EvdemexNotificationFilter;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned filter as the managed interface and takes ownership of its
				// local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexNotificationFilter> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Binds the Java class name to this managed type once per process; every property above
		/// and the class_ref and threshold members depend on it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexNotificationConfig", typeof (EvdemexNotificationConfig));
	}
}
