/*
 * Bridges the Java callback onAction(String), which returns a boolean, to a .NET event whose
 * subscribers decide that boolean. The "Z" in the JNI signature is the Java boolean returned to
 * the caller. The implementor creates its Java peer, stores a sender, and on each call raises
 * Handler with an EvdemexInstallButtonEventArgs. It then returns that object's Handled value to
 * Java.
 */
using System;
using Android.Runtime;

namespace Com.Evdemex.Sdk.Messaging {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexInstallButtonListener']"
	[Register ("com/evdemex/sdk/messaging/EvdemexInstallButtonListener", "", "Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListenerInvoker")]
	public interface IEvdemexInstallButtonListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexInstallButtonListener']/method[@name='onAction' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onAction", "(Ljava/lang/String;)Z", "GetOnAction_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListenerInvoker, SW.Firebase.Droid")]
		bool OnAction (string p0);

	}

	public partial class EvdemexInstallButtonEventArgs : global::System.EventArgs {

		/// <summary>
		/// The only writable value in these argument types; its final state after the handlers run
		/// becomes OnAction's return value.
		/// </summary>
		bool handled;
		string p0;

		public EvdemexInstallButtonEventArgs (bool handled, string p0)
		{
			this.handled = handled;
			this.p0 = p0;
		}

		public bool Handled {
			get { return handled; }
			set { handled = value; }
		}

		public string P0 {
			get { return p0; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/evdemex/sdk/messaging/EvdemexInstallButtonListenerImplementor")]
	internal sealed partial class IEvdemexInstallButtonListenerImplementor : global::Java.Lang.Object, IEvdemexInstallButtonListener {

		object sender;

		public IEvdemexInstallButtonListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/evdemex/sdk/messaging/EvdemexInstallButtonListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// Completes the Java peer begun in the base constructor by invoking its no-argument
			// constructor on Handle.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler<EvdemexInstallButtonEventArgs> Handler;
#pragma warning restore 0649

		public bool OnAction (string p0)
		{
			var __h = Handler;
			// With no subscriber Java receives false, unlike the default of true used when a
			// handler exists.
			if (__h == null)
				return false;
			// Handled starts as true, so a handler that only reads P0 makes OnAction return true;
			// a handler must set Handled = false to return false.
			var __e = new EvdemexInstallButtonEventArgs (true, p0);
			// All subscribers of a multicast Handler share __e, so the last write to Handled wins:
			// if the first sets it to false and the second to true, Java gets true.
			__h (sender, __e);
			return __e.Handled;
		}

		internal static bool __IsEmpty (IEvdemexInstallButtonListenerImplementor value)
		{
			// Reports whether Handler is unset; value must not be null.
			return value.Handler == null;
		}
	}
}
