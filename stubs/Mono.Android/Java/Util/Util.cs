// Stand-in for the Android host (Mono.Android): java.util's Date, Locale, LinkedHashMap and Properties.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Java.Util
{
	public partial class Date : Java.Lang.Object
	{
		public Date ()
		{
		}

		protected Date (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public sealed partial class Locale : Java.Lang.Object
	{
		internal Locale (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public partial class LinkedHashMap : Java.Lang.Object
	{
		public LinkedHashMap ()
		{
		}

		protected LinkedHashMap (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public partial class Properties : Java.Lang.Object
	{
		public Properties ()
		{
		}

		protected Properties (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
