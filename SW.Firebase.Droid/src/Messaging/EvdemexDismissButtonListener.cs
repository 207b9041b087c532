/*
 * Turns the Java callback onAction(String, String) into a .NET event carrying both strings. The
 * interface fixes the JNI signature with two String parameters and no return value. The
 * implementor builds its Java peer in two steps in its constructor, keeps a sender, and forwards
 * each call to Handler as EvdemexDismissButtonEventArgs. When no handler is attached, the call
 * returns without effect.
 */
using System;
using Android.Runtime;

namespace Com.Evdemex.Sdk.Messaging {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexDismissButtonListener']"
	[Register ("com/evdemex/sdk/messaging/EvdemexDismissButtonListener", "", "Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListenerInvoker")]
	public interface IEvdemexDismissButtonListener : IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexDismissButtonListener']/method[@name='onAction' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onAction", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnAction_Ljava_lang_String_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListenerInvoker, SW.Firebase.Droid")]
		void OnAction (string p0, string p1);
	}

	public partial class EvdemexDismissButtonEventArgs : global::System.EventArgs {

		string p0;
		/// <summary>
		/// Holds the second Java argument; both fields are only set in the constructor, and the
		/// class exposes them read-only through P0 and P1.
		/// </summary>
		string p1;

		public EvdemexDismissButtonEventArgs (string p0, string p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public string P0 {
			get { return p0; }
		}

		public string P1 {
			get { return p1; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/evdemex/sdk/messaging/EvdemexDismissButtonListenerImplementor")]
	internal sealed partial class IEvdemexDismissButtonListenerImplementor : global::Java.Lang.Object, IEvdemexDismissButtonListener {

		object sender;

		public IEvdemexDismissButtonListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/evdemex/sdk/messaging/EvdemexDismissButtonListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// Runs the Java peer's "()V" constructor on the handle obtained in the base call; the
			// two halves must run in this order, around the managed construction.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		/// <summary>
		/// Warning 0649 is silenced because nothing in this class assigns Handler; it is set from
		/// outside before events can flow.
		/// </summary>
		public EventHandler<EvdemexDismissButtonEventArgs> Handler;
#pragma warning restore 0649

		public void OnAction (string p0, string p1)
		{
			var __h = Handler;
			// p0 and p1 reach subscribers in the order Java passed them, as P0 and P1.
			if (__h != null)
				__h (sender, new EvdemexDismissButtonEventArgs (p0, p1));
		}

		internal static bool __IsEmpty (IEvdemexDismissButtonListenerImplementor value)
		{
			// True when nothing is subscribed; value must be non-null.
			return value.Handler == null;
		}
	}
}
