// Stand-in for Plugin.CurrentActivity (CrossCurrentActivity): the activity that the app's start
// handed it (Init), and the application context.
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
	public interface ICurrentActivity
	{
		Activity Activity { get; set; }

		Context AppContext { get; }

		void Init (Activity activity, Bundle bundle);
	}

	public static class CrossCurrentActivity
	{
		public static ICurrentActivity Current { get; } = new CurrentActivityImplementation ();

		sealed class CurrentActivityImplementation : ICurrentActivity
		{
			public Activity Activity { get; set; }

			public Context AppContext => Activity?.ApplicationContext ?? Application.Context;

			public void Init (Activity activity, Bundle bundle) => Activity = activity;
		}
	}
}
