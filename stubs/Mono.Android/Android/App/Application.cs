// Stand-in for the Android host (Mono.Android): android.app.Application, the app's process-wide context.
using Android.Content;

namespace Android.App
{
	public partial class Application : ContextWrapper
	{
		static Context context;

		public static Context Context {
			get {
				if (context == null)
					context = new Application ();
				return context;
			}
		}
	}
}
