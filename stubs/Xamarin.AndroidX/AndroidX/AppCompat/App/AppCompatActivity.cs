// Stand-in for Xamarin.AndroidX.AppCompat (androidx.appcompat.app.AppCompatActivity), on the Mono.Android
// stand-in host.
using Android.Content;

namespace AndroidX.AppCompat.App
{
	public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
	{
	}
}
