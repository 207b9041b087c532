/*
 * Calls three static Java helpers and the Java constructor of the bound class, keeping no state
 * beyond the shared peer members. CheckSecret and IsPad pass an Android Context handle. Verify
 * turns three .NET strings into Java strings and frees them after the call.
 */
using System;
using System.Text;

using Android.Runtime;
using Java.Interop;

namespace CN.Oblebex.Plus.Passport.Utils
{
	[Register("cn/oblebex/plus/passport/utils/TinyUtil", DoNotGenerateAcw = true)]
	public class TinyUtil : Java.Lang.Object
	{
		static readonly JniPeerMembers _members = new XAPeerMembers("cn/oblebex/plus/passport/utils/TinyUtil", typeof(TinyUtil));

		internal static IntPtr class_ref
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override JniPeerMembers JniPeerMembers
		{
			get { return _members; }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override Type ThresholdType
		{
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference under the given ownership.
		/// </summary>
		protected TinyUtil(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		[Register(".ctor", "()V", "")]
		public unsafe TinyUtil() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The constructor takes no arguments, so a null argument pointer is passed to both
			// creation calls.
			var __r = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
			SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance("()V", this, null);
		}

		[Register("checkSecret", "(Landroid/content/Context;)Z", "")]
		public static unsafe bool CheckSecret(Android.Content.Context context)
		{
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				// A null context is passed to Java as a null reference.
				__args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((Java.Lang.Object)context).Handle);
				var __rm = _members.StaticMethods.InvokeBooleanMethod("checkSecret.(Landroid/content/Context;)Z", __args);
				return __rm;
			}
			finally
			{
				// Keeps the context wrapper alive until the Java call returns.
				GC.KeepAlive(context);
			}
		}

		[Register("isPad", "(Landroid/content/Context;)Ljava/lang/String;", "")]
		public static unsafe String IsPad(Android.Content.Context context)
		{
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((Java.Lang.Object)context).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod("isPad.(Landroid/content/Context;)Ljava/lang/String;", __args);
				// Despite its name, IsPad receives a Java string. This converts it to a .NET
				// string and releases the local reference.
				return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				GC.KeepAlive(context);
			}
		}

		[Register("verify", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Z", "")]
		public static unsafe bool Verify(string data, string publicKey, string sign)
		{
			// Each string becomes a new JNI local reference. The finally block deletes all three,
			// so they are freed even when the Java call throws.
			IntPtr native_data = JNIEnv.NewString(data);
			IntPtr native_publicKey = JNIEnv.NewString(publicKey);
			IntPtr native_sign = JNIEnv.NewString(sign);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[3];
				__args[0] = new JniArgumentValue(native_data);
				__args[1] = new JniArgumentValue(native_publicKey);
				__args[2] = new JniArgumentValue(native_sign);
				// Argument order matches the Java signature: data, publicKey, then sign. The Java
				// boolean is returned unchanged.
				var __rm = _members.StaticMethods.InvokeBooleanMethod("verify.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Z", __args);
				return __rm;
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_data);
				JNIEnv.DeleteLocalRef(native_publicKey);
				JNIEnv.DeleteLocalRef(native_sign);
			}
		}
	}
}
