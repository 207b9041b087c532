/*
 * Lets managed code receive the Java callback onAction(String) as a .NET event.
 * IEvdemexCustomButtonListener maps the Java interface and the JNI signature of its method.
 * IEvdemexCustomButtonListenerImplementor is a Java-visible object: when Java calls OnAction, it
 * wraps the string in EvdemexCustomButtonEventArgs and raises Handler with the stored sender. If
 * Handler is still null when Java calls in, the call is ignored.
 */
using System;
using Android.Runtime;

namespace Com.Evdemex.Sdk.Messaging {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexCustomButtonListener']"
	[Register ("com/evdemex/sdk/messaging/EvdemexCustomButtonListener", "", "Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListenerInvoker")]
	public interface IEvdemexCustomButtonListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexCustomButtonListener']/method[@name='onAction' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onAction", "(Ljava/lang/String;)V", "GetOnAction_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListenerInvoker, SW.Firebase.Droid")]
		void OnAction (string p0);
	}

	public partial class EvdemexCustomButtonEventArgs : global::System.EventArgs {

		string p0;

		public EvdemexCustomButtonEventArgs (string p0)
		{
			this.p0 = p0;
		}

		public string P0 {
			get { return p0; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/evdemex/sdk/messaging/EvdemexCustomButtonListenerImplementor")]
	internal sealed partial class IEvdemexCustomButtonListenerImplementor : global::Java.Lang.Object, IEvdemexCustomButtonListener {

		/// <summary>
		/// Passed unchanged as the sender argument of every Handler call; it is set once, in the
		/// constructor.
		/// </summary>
		object sender;

		public IEvdemexCustomButtonListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/evdemex/sdk/messaging/EvdemexCustomButtonListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// The base constructor only starts creating the Java peer; this call runs the peer's
			// no-argument constructor on the new Handle, so the peer is complete before this
			// constructor returns.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler<EvdemexCustomButtonEventArgs> Handler;
#pragma warning restore 0649

		public void OnAction (string p0)
		{
			// Reading the delegate into a local once means a subscriber removed between the null
			// check and the call cannot make the call run on null.
			var __h = Handler;
			if (__h != null)
				__h (sender, new EvdemexCustomButtonEventArgs (p0));
		}

		internal static bool __IsEmpty (IEvdemexCustomButtonListenerImplementor value)
		{
			// Returns true when no subscriber is attached; value itself must not be null, or
			// reading Handler throws.
			return value.Handler == null;
		}
	}
}
