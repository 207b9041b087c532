// Stand-in for Xamarin.AndroidX.Core (androidx.core.widget.NestedScrollView), on the Mono.Android stand-in
// host.
using Android.Content;

namespace AndroidX.Core.Widget
{
	public class NestedScrollView : Android.Widget.FrameLayout
	{
		public NestedScrollView (Context context)
			: base (context)
		{
		}
	}
}
