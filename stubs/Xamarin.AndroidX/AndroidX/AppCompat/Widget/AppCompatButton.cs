// Stand-in for Xamarin.AndroidX.AppCompat (androidx.appcompat.widget.AppCompatButton), on the Mono.Android
// stand-in host.
using Android.Content;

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
