/*
 * Shows a how-to page for the existing-customer account-opening flow by loading a
 * terms-and-conditions content entry from the server and showing its HTML in a WebView. The fetch
 * runs on a background task when the page appears and nothing has loaded yet, and the result is
 * applied on the main thread. The activity-indicator property raises PropertyChanged so bound XAML
 * can follow it.
 */
using BrasaRex.Models;
using BrasaRex.SAL;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWExistingOpenAccountHowToPage : ContentPage
    {
        private bool _isActivityIndicatorRunning;
        public bool IsActivityIndicatorRunning
        {
            get { return _isActivityIndicatorRunning; }
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged("IsActivityIndicatorRunning");
            }
        }

        private bool _dataLoaded;

        public JHWExistingOpenAccountHowToPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
		{
			base.OnAppearing();

			// _dataLoaded is set only after a successful fetch, so an error leaves it false and
			// the next appearance tries again.
			if (!_dataLoaded)
			{
				Task.Run(async () =>
				{

					IsActivityIndicatorRunning = true;

					var result = await PrinoMex.Current.Connection.GetContentTermAndCond("52", PrinoMex.Current.Language);
					IsActivityIndicatorRunning = false;

					Device.BeginInvokeOnMainThread(async () =>
					{
						if (result.IsError())
						{
							await Services.ErrorUtils.ShowErrorDialog(this, result);
						}
						else
						{
							String url;
							if (PrinoMex.Current.Language == "th")
							{
								url = result.HTMLPathTH;
							}
							else
							{
								url = result.HTMLPathEN;
							}

							if (url != null)
							{
								// A leading "~" marks a server-relative path, which is swapped for
								// ServerUrl followed by NDIDServicePath.
								if (url.StartsWith("~", StringComparison.OrdinalIgnoreCase))
								{
									url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + url.Substring(1);
								}
								WebView.Source = url;
							}

							_dataLoaded = true;
						}
					});

				});
			}

		}

		protected override bool OnBackButtonPressed()
		{


			// Returning true consumes the hardware back button, so it never pops this page.
			return true;
		}
	}
}
