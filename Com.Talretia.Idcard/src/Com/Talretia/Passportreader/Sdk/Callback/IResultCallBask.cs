/*
 * Carries ID-card recognition results between Java and managed code through the Java interface
 * ResultCallBask, in both directions. When Java calls result on a managed implementation, n_Result
 * converts the four Java strings and forwards them to the managed Result. When managed code holds
 * a Java implementation, IResultCallBaskInvoker wraps it, keeps a global reference to its runtime
 * class and sends Result calls back into Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Passportreader.Sdk.Callback
{
	/// <summary>
	/// Receives the ID-card recognition result from OCRClient: the recognised fields as
	/// "Key:Value" items and the paths of the cut page, the full page and the head image.
	/// </summary>
	[Register ("com/talretia/passportreader/sdk/callback/ResultCallBask", "", "Com.Talretia.Passportreader.Sdk.Callback.IResultCallBaskInvoker")]
	public partial interface IResultCallBask : IJavaObject, IJavaPeerable {
		/// <summary>
		/// The JNI signature takes four strings and a boolean and returns void. The handler named
		/// here must match the invoker's static method name, or Java calls cannot be routed.
		/// </summary>
		[Register ("result", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Z)V", "GetResult_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZHandler:Com.Talretia.Passportreader.Sdk.Callback.IResultCallBaskInvoker, Com.Talretia.Idcard")]
		void Result (string recogResult, string cutPagePath, string fullPagePath, string headImagePath, bool isChecked);
	}

	[Register ("com/talretia/passportreader/sdk/callback/ResultCallBask", DoNotGenerateAcw=true)]
	internal class IResultCallBaskInvoker : Java.Lang.Object, IResultCallBask {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/passportreader/sdk/callback/ResultCallBask", typeof (IResultCallBaskInvoker));

		/// <summary>
		/// Global reference to the wrapped object's own runtime class. The constructor creates it,
		/// method lookup and ThresholdClass use it, and Dispose releases it.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor, so a handle that does not implement the interface
			// throws before any wrapper exists.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.talretia.passportreader.sdk.callback.ResultCallBask"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after deletion keeps a second Dispose from freeing the same global reference
			// twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IResultCallBaskInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// A local class reference lasts only for the current JNI frame, so it is promoted to a
			// global one and the local copy is deleted at once.
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_result;
#pragma warning disable 0169
		static Delegate GetResult_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZHandler ()
		{
			// Built once and cached in a static field, which also keeps the delegate reachable
			// while Java holds its native entry point.
			if (cb_result == null)
				cb_result = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLZ_V) n_Result);
			return cb_result;
		}

		// Java reports a result: the managed implementation (for example the app's OCR service callback) receives it.
		static void n_Result (IntPtr jnienv, IntPtr native__this, IntPtr native_recogResult, IntPtr native_cutPagePath, IntPtr native_fullPagePath, IntPtr native_headImagePath, bool isChecked)
		{
			// DoNotTransfer is used because these references belong to the calling Java frame, so
			// neither the wrapper nor the string conversions may delete them.
			IResultCallBask __this = Java.Lang.Object.GetObject<IResultCallBask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Result (JNIEnv.GetString (native_recogResult, JniHandleOwnership.DoNotTransfer), JNIEnv.GetString (native_cutPagePath, JniHandleOwnership.DoNotTransfer),
					JNIEnv.GetString (native_fullPagePath, JniHandleOwnership.DoNotTransfer), JNIEnv.GetString (native_headImagePath, JniHandleOwnership.DoNotTransfer), isChecked);
		}
#pragma warning restore 0169

		IntPtr id_result;
		public unsafe void Result (string recogResult, string cutPagePath, string fullPagePath, string headImagePath, bool isChecked)
		{
			// Looked up on the first call and reused afterwards, since class_ref keeps the class
			// pinned.
			if (id_result == IntPtr.Zero)
				id_result = JNIEnv.GetMethodID (class_ref, "result", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Z)V");
			IntPtr native_recogResult = JNIEnv.NewString (recogResult);
			IntPtr native_cutPagePath = JNIEnv.NewString (cutPagePath);
			IntPtr native_fullPagePath = JNIEnv.NewString (fullPagePath);
			IntPtr native_headImagePath = JNIEnv.NewString (headImagePath);
			try {
				// The slots follow the JNI signature order: the four strings first, then the
				// boolean.
				JValue* __args = stackalloc JValue [5];
				__args [0] = new JValue (native_recogResult);
				__args [1] = new JValue (native_cutPagePath);
				__args [2] = new JValue (native_fullPagePath);
				__args [3] = new JValue (native_headImagePath);
				__args [4] = new JValue (isChecked);
				JNIEnv.CallVoidMethod (Handle, id_result, __args);
			} finally {
				// The finally block frees the four local string references even when the Java call
				// throws, so repeated calls do not fill the local reference table.
				JNIEnv.DeleteLocalRef (native_recogResult);
				JNIEnv.DeleteLocalRef (native_cutPagePath);
				JNIEnv.DeleteLocalRef (native_fullPagePath);
				JNIEnv.DeleteLocalRef (native_headImagePath);
			}
		}
	}
}
