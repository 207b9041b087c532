// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: the activity that hosts a
// Xamarin.Forms Application. LoadApplication makes the app the current one and keeps it; the
// activity's lifecycle reaches the app as on a phone (start, sleep, resume), and the back button
// goes to the app's page first. A phone would also show the MainPage's renderers; the headless
// host shows the Forms pages themselves (see the launcher).
using System;
using System.ComponentModel;
using System.Linq;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
	{
		enum State { None, OnCreate, OnStart, OnRestart, OnResume, OnPause, OnStop, OnDestroy }

		State previous, current;
		Application application;

		public static int TabLayoutResource { get; set; }

		public static int ToolbarResource { get; set; }

		/// <summary>The application that LoadApplication loaded (for the host).</summary>
		[EditorBrowsable (EditorBrowsableState.Never)]
		public Application LoadedApplication => application;

		protected void LoadApplication (Application application)
		{
			this.application = application ?? throw new ArgumentNullException (nameof (application));
			Xamarin.Forms.Application.SetCurrentApplication (application);
		}

		void Enter (State state)
		{
			previous = current;
			current = state;
			if (application == null)
				return;
			if (previous == State.OnCreate && current == State.OnStart)
				application.SendStart ();
			else if (previous == State.OnRestart && current == State.OnStart)
				application.SendResume ();
			else if (previous == State.OnPause && current == State.OnStop)
				application.SendSleep ();
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			Enter (State.OnCreate);
		}

		protected override void OnStart ()
		{
			base.OnStart ();
			Enter (State.OnStart);
		}

		protected override void OnRestart ()
		{
			base.OnRestart ();
			Enter (State.OnRestart);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			Enter (State.OnResume);
		}

		protected override void OnPause ()
		{
			base.OnPause ();
			Enter (State.OnPause);
		}

		protected override void OnStop ()
		{
			base.OnStop ();
			Enter (State.OnStop);
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			Enter (State.OnDestroy);
		}

		/// <summary>The page on top takes the back button first (a NavigationPage pops); else the activity finishes.</summary>
		public override void OnBackPressed ()
		{
			// The top modal page gets the back button first, as on a phone; else the main page.
			var top = application?.MainPage?.Navigation.ModalStack.LastOrDefault () ?? application?.MainPage;
			if (top?.SendBackButtonPressed () == true)
				return;
			base.OnBackPressed ();
		}
	}
}
