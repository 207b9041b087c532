// Stand-in for the Android host (Mono.Android): java.lang.Object, the base of every Java peer.
// An object made here has no Java peer: its Handle stays zero. A zero handle maps to null; a non-zero
// one would have come from a JVM, which is not present.
using System;
using System.ComponentModel;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register ("java/lang/Object", DoNotGenerateAcw = true)]
	public partial class Object : IJavaObject, IJavaPeerable, IDisposable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));

		public Object ()
		{
		}

		public Object (IntPtr handle, JniHandleOwnership transfer)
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
			if (value != IntPtr.Zero)
				throw new JavaNotPresentException ("a Java object reference");
			Handle = value;
		}

		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
			=> handle == IntPtr.Zero ? null : throw new JavaNotPresentException ("a Java object reference");

		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
			=> GetObject<T> (handle, transfer);

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
		}
	}
}
