// Stand-in for Xamarin.AndroidX.AppCompat (androidx.appcompat): the AppCompat activity and button,
// on the Mono.Android stand-in host.
using Android.Content;

namespace AndroidX.AppCompat.App
{
	public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
	{
	}
}

namespace AndroidX.Fragment.App
{
	public class FragmentActivity : Android.App.Activity
	{
	}
}

namespace AndroidX.AppCompat.Widget
{
	public class AppCompatButton : Android.Widget.Button
	{
		public AppCompatButton (Context context)
			: base (context)
		{
		}
	}
}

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
