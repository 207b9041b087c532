// Stand-in for the Android host (Mono.Android): android.app's Dialog, AlertDialog and DialogFragment.
// A dialog that the app shows stays in Dialog.Showing until it is dismissed; the host (the launcher)
// shows it to the user (its title, message and buttons, or its content view) and passes on the user's
// answer (AlertDialog.Click, Dialog.Cancel, a click on a view of its content).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public enum DialogButtonType
	{
		Positive = -1,
		Negative = -2,
		Neutral = -3,
	}

	public interface IDialogInterface
	{
		void Cancel ();
		void Dismiss ();
	}

	public class DialogClickEventArgs : EventArgs
	{
		internal DialogClickEventArgs (int which)
		{
			Which = which;
		}

		public int Which { get; }
	}

	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		static readonly List<Dialog> showing = new List<Dialog> ();
		bool cancelable = true;

		public Dialog (Context context)
		{
			Context = context;
		}

		/// <summary>The dialogs on screen, the last one on top.</summary>
		public static IReadOnlyList<Dialog> Showing { get { lock (showing) return showing.ToArray (); } }

		public Context Context { get; }

		public string Title { get; private set; }

		public event EventHandler CancelEvent;

		/// <summary>What the dialog shows below its title (a DialogFragment's view).</summary>
		public View ContentView { get; private set; }

		/// <summary>Told when the dialog goes (its DialogFragment's side, as Android's dismiss listener).</summary>
		internal Action Dismissed { get; set; }

		public void SetContentView (View view) => ContentView = view;

		public void SetTitle (string title) => Title = title;

		public void SetTitle (int titleId) => Title = Context.GetString (titleId);

		public void SetCancelable (bool flag) => cancelable = flag;

		public void SetCanceledOnTouchOutside (bool cancel) { }

		public void SetDismissMessage (Message msg) { }

		public void Show () { lock (showing) if (!showing.Contains (this)) showing.Add (this); }

		public void Dismiss ()
		{
			lock (showing)
				if (!showing.Remove (this))
					return;
			Dismissed?.Invoke ();
		}

		/// <summary>The user backs out of the dialog, when it lets them.</summary>
		public void Cancel ()
		{
			if (!cancelable)
				return;
			CancelEvent?.Invoke (this, EventArgs.Empty);
			Dismiss ();
		}
	}

	public class AlertDialog : Dialog
	{
		readonly Dictionary<DialogButtonType, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons = new Dictionary<DialogButtonType, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> ();

		protected AlertDialog (Context context)
			: base (context)
		{
		}

		public class Builder : Java.Lang.Object
		{
			readonly Context context;

			public Builder (Context context)
			{
				this.context = context;
			}

			public AlertDialog Create () => new AlertDialog (context);
		}

		public string Message { get; private set; }

		/// <summary>The buttons' texts.</summary>
		public IDictionary<DialogButtonType, string> Buttons {
			get {
				var texts = new Dictionary<DialogButtonType, string> ();
				foreach (var b in buttons)
					texts [b.Key] = b.Value.Key;
				return texts;
			}
		}

		public void SetMessage (string message) => Message = message;

		public void SetButton (int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
			=> buttons [(DialogButtonType) whichButton] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>> (text, handler);

		/// <summary>The user taps a button: its handler runs and the dialog goes.</summary>
		public void Click (DialogButtonType which)
		{
			if (!buttons.TryGetValue (which, out var button))
				throw new ArgumentException ("The dialog has no " + which + " button.");
			Dismiss ();
			button.Value?.Invoke (this, new DialogClickEventArgs ((int) which));
		}
	}

	public enum DialogFragmentStyle
	{
		Normal = 0,
		NoTitle = 1,
	}

	public class Fragment : Java.Lang.Object
	{
		public Activity Activity { get; internal set; }

		public Context Context => Activity;

		public Android.Content.Res.Resources Resources => Activity?.Resources;

		public bool IsAdded => Activity != null;

		public bool RetainInstance { get; set; }

		public virtual void OnCreate (Bundle savedInstanceState) { }

		public virtual View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

		public virtual void OnResume () { }

		public virtual void OnPause () { }

		public virtual void OnDestroyView () { }
	}

	/// <summary>A fragment that shows its view in a dialog. Show commits it on the main thread, as the fragment
	/// manager does: OnCreate, its dialog, OnCreateView (the dialog's content), the dialog shown, OnResume; when the
	/// dialog goes (Dismiss, or the user backs out), OnDismiss, OnPause and OnDestroyView.</summary>
	public class DialogFragment : Fragment
	{
		public Dialog Dialog { get; private set; }

		public void SetStyle (DialogFragmentStyle style, int theme) { }

		public void Show (FragmentManager manager, string tag) => new Handler (Looper.MainLooper).Post (() => {
			Activity = manager.Activity;
			OnCreate (null);
			var dialog = Dialog = new Dialog (Activity);
			dialog.SetContentView (OnCreateView (LayoutInflater.From (Activity), null, null));
			dialog.Dismissed = () => {
				OnDismiss (dialog);
				OnPause ();
				OnDestroyView ();
			};
			dialog.Show ();
			OnResume ();
		});

		public void Dismiss () => Dialog?.Dismiss ();

		public virtual void OnDismiss (IDialogInterface dialog) { }
	}
}
