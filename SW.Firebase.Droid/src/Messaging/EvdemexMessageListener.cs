/*
 * Delivers the Java callback onMessage(EvdemexMessage) to managed subscribers as a .NET event. The
 * interface binds the JNI signature that takes a com.evdemex.sdk.messaging.EvdemexMessage and
 * returns nothing. The implementor, a Java.Lang.Object with its own Java peer, wraps each received
 * message in EvdemexMessageEventArgs and raises Handler with the sender given at construction. A
 * call that arrives with no subscriber attached is dropped.
 */
using System;
using Android.Runtime;

namespace Com.Evdemex.Sdk.Messaging {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexMessageListener']"
	[Register ("com/evdemex/sdk/messaging/EvdemexMessageListener", "", "Com.Evdemex.Sdk.Messaging.IEvdemexMessageListenerInvoker")]
	public interface IEvdemexMessageListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexMessageListener']/method[@name='onMessage' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexMessage']]"
		[Register ("onMessage", "(Lcom/evdemex/sdk/messaging/EvdemexMessage;)V", "GetOnMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_Handler:Com.Evdemex.Sdk.Messaging.IEvdemexMessageListenerInvoker, SW.Firebase.Droid")]
		void OnMessage (EvdemexMessage p0);

	}

	public partial class EvdemexMessageEventArgs : global::System.EventArgs {

		/// <summary>
		/// Holds the message exactly as received from Java; the class does not check it or copy it.
		/// </summary>
		EvdemexMessage p0;

		public EvdemexMessageEventArgs (EvdemexMessage p0)
		{
			this.p0 = p0;
		}

		public EvdemexMessage P0 {
			get { return p0; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/evdemex/sdk/messaging/EvdemexMessageListenerImplementor")]
	internal sealed partial class IEvdemexMessageListenerImplementor : global::Java.Lang.Object, IEvdemexMessageListener {

		object sender;

		public IEvdemexMessageListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/evdemex/sdk/messaging/EvdemexMessageListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// Finishes creating the Java peer by running its "()V" constructor on Handle; sender
			// is stored only after this.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		/// <summary>
		/// Assigned from outside this class, which is why warning 0649 is suppressed around it.
		/// </summary>
		public EventHandler<EvdemexMessageEventArgs> Handler;
#pragma warning restore 0649

		public void OnMessage (EvdemexMessage p0)
		{
			var __h = Handler;
			// Using the local copy __h for both the null check and the call keeps a concurrent
			// unsubscribe from leaving a null delegate to invoke.
			if (__h != null)
				__h (sender, new EvdemexMessageEventArgs (p0));
		}

		internal static bool __IsEmpty (IEvdemexMessageListenerImplementor value)
		{
			// True when no subscriber is attached; value must not be null.
			return value.Handler == null;
		}
	}
}
