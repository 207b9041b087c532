// Stand-in for Xamarin.AndroidX.ViewPager: androidx.viewpager.widget.ViewPager, a paging view.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace AndroidX.ViewPager.Widget
{
	public partial class ViewPager : Android.Views.ViewGroup
	{
		protected ViewPager (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
