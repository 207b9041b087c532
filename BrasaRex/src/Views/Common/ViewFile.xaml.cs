/*
 * Shows a file in a hybrid web view without a navigation bar, hands the view to an optional
 * callback and lets that callback handle the back button.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewFile : ContentPage
	{
		IViewFileCallback callback;
        public ViewFile() : this(null)
        {

        }

        public ViewFile(IViewFileCallback _callback)
		{
			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);
			this.BindingContext = this;
			this.callback = _callback;
            // Must follow InitializeComponent, which creates ShowFile; a null callback skips this
            // step.
            this.callback?.OnLoadFile(this, ShowFile);
        }

        void BackPage_Clicked(System.Object sender, System.EventArgs e)
        {
			if (callback != null)
			{
                callback.OnBackPage(this);
			}
			else {
				Navigation.PopAsync();
			}
        }
    }
}
