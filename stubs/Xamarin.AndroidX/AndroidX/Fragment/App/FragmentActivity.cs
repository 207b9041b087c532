// Stand-in for Xamarin.AndroidX.Fragment (androidx.fragment.app.FragmentActivity), on the Mono.Android
// stand-in host.
using Android.Content;

namespace AndroidX.Fragment.App
{
	public class FragmentActivity : Android.App.Activity
	{
	}
}
