// Stand-in for the Android host (Mono.Android): android.view.ContextThemeWrapper's theme.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.Views
{
	public partial class ContextThemeWrapper
	{
		public virtual void SetTheme (int resid) { }
	}
}
