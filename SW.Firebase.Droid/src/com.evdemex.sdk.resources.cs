/*
 * Lets managed code and Java code talk through the Java `EvdemexResourcesListener` interface,
 * which has one callback, `onResourcesUpdated`, with no arguments.
 * `IEvdemexResourcesListenerInvoker` wraps an existing Java object that implements the interface.
 * Calling `OnResourcesUpdated` on it makes a JNI call into that object. In the other direction,
 * `n_OnResourcesUpdated` receives a native call and forwards it to the managed implementation.
 * `IEvdemexResourcesListenerImplementor` is a Java-visible object that turns each
 * `onResourcesUpdated` call into a raise of its plain `EventHandler`.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;

namespace Com.Evdemex.Sdk {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='EvdemexResourcesListener']"
	[Register ("com/evdemex/sdk/EvdemexResourcesListener", DoNotGenerateAcw=true)]
	internal class IEvdemexResourcesListenerInvoker : Java.Lang.Object, IEvdemexResourcesListener {

		/// <summary>
		/// Shared JNI type information for the Java interface; `java_class_ref` resolves to the
		/// interface class, which `Validate` uses for its type check.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexResourcesListener", typeof (IEvdemexResourcesListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static IEvdemexResourcesListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IEvdemexResourcesListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor takes the handle, so a wrapper is never built around an
		/// object that does not implement the interface; a mismatch throws `InvalidCastException`
		/// naming the actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.evdemex.sdk.EvdemexResourcesListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The object's own runtime class, not the interface, is pinned as a global reference so
		/// `GetMethodID` later resolves against the concrete class; the temporary local reference
		/// is released at once.
		/// </summary>
		public IEvdemexResourcesListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onResourcesUpdated;
#pragma warning disable 0169
		/// <summary>
		/// Builds the JNI-wrapped delegate once and returns the same instance on every later call.
		/// </summary>
		static Delegate GetOnResourcesUpdatedHandler ()
		{
			if (cb_onResourcesUpdated == null)
				cb_onResourcesUpdated = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnResourcesUpdated);
			return cb_onResourcesUpdated;
		}

		/// <summary>
		/// Entry point for a Java call; it looks up the managed peer without taking ownership of
		/// the incoming handle and invokes its implementation.
		/// </summary>
		static void n_OnResourcesUpdated (IntPtr jnienv, IntPtr native__this)
		{
			IEvdemexResourcesListener __this = Java.Lang.Object.GetObject<IEvdemexResourcesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnResourcesUpdated ();
		}
#pragma warning restore 0169

		IntPtr id_onResourcesUpdated;
		/// <summary>
		/// The method ID is looked up on first call and cached per wrapper instance, since
		/// `class_ref` is per instance.
		/// </summary>
		public void OnResourcesUpdated ()
		{
			if (id_onResourcesUpdated == IntPtr.Zero)
				id_onResourcesUpdated = JNIEnv.GetMethodID (class_ref, "onResourcesUpdated", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onResourcesUpdated);
		}

	}

	/// <summary>
	/// Java-side class whose `onResourcesUpdated` calls reach the managed method below, letting a
	/// C# event be subscribed as a Java listener.
	/// </summary>
	[Register ("mono/com/evdemex/sdk/EvdemexResourcesListenerImplementor")]
	internal sealed class IEvdemexResourcesListenerImplementor : Java.Lang.Object, IEvdemexResourcesListener {
		object sender;
		
		public IEvdemexResourcesListenerImplementor (object sender)
			: base (
				Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/evdemex/sdk/EvdemexResourcesListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// Completes the two-step Java construction started in the base initializer; `sender`
			// is assigned only afterward.
			Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}
		
#pragma warning disable 0649
		public EventHandler Handler;
#pragma warning restore 0649

		/// <summary>
		/// The handler is read into a local once, so a concurrent unsubscribe between the null
		/// check and the call cannot cause a null invocation.
		/// </summary>
		public void OnResourcesUpdated ()
		{
			var __h = Handler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}
		
		/// <summary>
		/// True when no handler is attached, which tells callers the Java listener no longer
		/// forwards anything.
		/// </summary>
		internal static bool __IsEmpty (IEvdemexResourcesListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
