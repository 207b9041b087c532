// Stand-in for the Android host (Mono.Android): java.lang.Throwable and java.lang.Exception, bound
// as .NET exceptions. One made here has no Java peer.
using System;
using System.ComponentModel;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register ("java/lang/Throwable", DoNotGenerateAcw = true)]
	public partial class Throwable : System.Exception, IJavaObject, IJavaPeerable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Throwable", typeof (Throwable));

		public Throwable ()
		{
		}

		public Throwable (string message)
			: base (message)
		{
		}

		public Throwable (IntPtr handle, JniHandleOwnership transfer)
		{
			SetHandle (handle, transfer);
		}

		public IntPtr Handle { get; private set; }

		[EditorBrowsable (EditorBrowsableState.Never)]
		public virtual JniPeerMembers JniPeerMembers => _members;

		public JniObjectReference PeerReference => new JniObjectReference (Handle);

		[EditorBrowsable (EditorBrowsableState.Never)]
		protected virtual IntPtr ThresholdClass => IntPtr.Zero;

		[EditorBrowsable (EditorBrowsableState.Never)]
		protected virtual Type ThresholdType => GetType ();

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			// Mono.Android keeps any handle it is given; here a non-zero handle throws, so only
			// the zero handle of a peerless Throwable is accepted.
			if (value != IntPtr.Zero)
				throw new JavaNotPresentException ("a Java object reference");
			Handle = value;
		}

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		/// <summary>
		/// Mono.Android releases the Java peer here; this stub has none and does nothing.
		/// </summary>
		protected virtual void Dispose (bool disposing)
		{
		}
	}

	[Register ("java/lang/Exception", DoNotGenerateAcw = true)]
	public partial class Exception : Throwable
	{
		public Exception ()
		{
		}

		public Exception (string message)
			: base (message)
		{
		}

		public Exception (IntPtr handle, JniHandleOwnership transfer)
			: base (handle, transfer)
		{
		}
	}
}
