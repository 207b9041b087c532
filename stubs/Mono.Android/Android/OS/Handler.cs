// Stand-in for the Android host (Mono.Android): android.os.Handler, posting actions to a Looper's queue.
using System;

namespace Android.OS
{
	public partial class Handler : Java.Lang.Object
	{
		readonly Looper looper;

		/// <summary>
		/// On a thread without a looper this stub throws InvalidOperationException, where Android
		/// throws RuntimeException.
		/// </summary>
		public Handler ()
			: this (Looper.MyLooper () ?? throw new InvalidOperationException ("Can't create handler inside thread that has not called Looper.prepare()"))
		{
		}

		public Handler (Looper looper)
		{
			this.looper = looper ?? throw new ArgumentNullException (nameof (looper));
		}

		protected Handler (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		public Looper Looper => looper;

		public bool Post (Action action) => looper.Enqueue (action, 0);

		public bool PostDelayed (Action action, long delayMillis) => looper.Enqueue (action, delayMillis);
	}
}
