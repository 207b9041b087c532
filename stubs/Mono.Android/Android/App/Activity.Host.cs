// Stand-in for the Android host (Mono.Android): android.app.Activity's lifecycle, intent, result and
// window. Android's system calls the lifecycle methods; here the host (the launcher) calls the Perform*
// methods in Android's order, as android.app.Instrumentation does (callActivityOnCreate, ...).
using System;
using System.ComponentModel;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		FirstUser = 1,
		Ok = -1,
	}

	public partial class Activity
	{
		Window window;
		FragmentManager fragmentManager;

		/// <summary>The activity in the resumed state, if any.</summary>
		internal static Activity Resumed { get; private set; }

		public Intent Intent { get; set; }

		public Application Application => (Application) Android.App.Application.Context;

		public Window Window => window ?? (window = new Window (this));

		public IWindowManager WindowManager => Android.Views.WindowManager.Headless;

		/// <summary>No view has input focus on a headless screen.</summary>
		public View CurrentFocus => null;

		/// <summary>The package that started this activity for a result; the host starts activities itself, so none.</summary>
		public string CallingPackage => null;

		public FragmentManager FragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager (this));

		public int ThemeResId { get; private set; }

		public bool IsFinishing { get; private set; }

		public Result ResultCode { get; private set; }

		public Intent ResultData { get; private set; }

		public override void SetTheme (int resid) => ThemeResId = resid;

		public void SetResult (Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		public virtual void Finish () => IsFinishing = true;

		public void StartActivityForResult (Intent intent, int requestCode) => StartActivity (intent, requestCode);

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnRestart () { }
		protected virtual void OnPostCreate (Bundle savedInstanceState) { }
		protected virtual void OnResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected virtual void OnNewIntent (Intent intent) { }
		protected virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }

		public virtual void OnRequestPermissionsResult (int requestCode, string [] permissions, Permission [] grantResults) { }

		public virtual void OnBackPressed () => Finish ();

		// The host's side (Instrumentation): one call per lifecycle step.
		[EditorBrowsable (EditorBrowsableState.Never)] public void PerformCreate (Bundle savedInstanceState) => OnCreate (savedInstanceState);
		[EditorBrowsable (EditorBrowsableState.Never)] public void PerformStart () => OnStart ();
		[EditorBrowsable (EditorBrowsableState.Never)] public void PerformRestart () => OnRestart ();
		[EditorBrowsable (EditorBrowsableState.Never)] public void PerformPostCreate (Bundle savedInstanceState) => OnPostCreate (savedInstanceState);
		[EditorBrowsable (EditorBrowsableState.Never)] public void PerformResume () { OnResume (); Resumed = this; }
		[EditorBrowsable (EditorBrowsableState.Never)] public void PerformPause () { if (Resumed == this) Resumed = null; OnPause (); }
		[EditorBrowsable (EditorBrowsableState.Never)] public void PerformStop () => OnStop ();
		[EditorBrowsable (EditorBrowsableState.Never)] public void PerformDestroy () => OnDestroy ();
		[EditorBrowsable (EditorBrowsableState.Never)] public void PerformNewIntent (Intent intent) => OnNewIntent (intent);
		[EditorBrowsable (EditorBrowsableState.Never)] public void PerformActivityResult (int requestCode, Result resultCode, Intent data) => OnActivityResult (requestCode, resultCode, data);
	}

	public class FragmentManager : Java.Lang.Object
	{
		internal FragmentManager (Activity activity)
		{
			Activity = activity;
		}

		/// <summary>The activity whose fragments it manages.</summary>
		internal Activity Activity { get; }
	}
}
