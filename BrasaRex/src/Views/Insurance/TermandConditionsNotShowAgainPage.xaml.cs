/*
 * Shows a terms-and-conditions document in a web view and sends the user's choice to a callback
 * object. The constructor sets up the navigation bar and title, shows a waiting sign and hands the
 * page and web view to the callback's OnLoadPage. OnAppearing then fetches the document address in
 * the background and sets it on the web view on the main thread. The agree, disagree, close and
 * "don't show again" handlers pass the page to the callback, or leave the page when there is no
 * callback. The Agree button can start disabled and is enabled once the remark scroll view reaches
 * its bottom.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using ModernHttpClient;
using System.Net.Http.Headers;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using BrasaRex.Services;
using ScrollView = Xamarin.Forms.ScrollView;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace BrasaRex.Views.Insurance
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TermandConditionsNotShowAgainPage : ContentPage
	{
		/// <summary>
		/// Built once per page from the shared connection; OnLoadTerms puts it in front of the
		/// relative document path.
		/// </summary>
		private string full_path = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;
		private SyrorelConnection connection = PrinoMex.Current.Connection;
		public SubTypeTermandConditions _subType = 0;
		protected TermandConditionsNotShowAgainPageCallBack _termandConditionsNotShowAgainPageCallBack;
		public object[] Data { get; set; }
		private string _navigationbartxt;
		private string _tltletxt;
		private string _tcversion;
		private bool _termLoaded;

		public string NavigationBartxt
		{
			get { return _navigationbartxt; }
			set { _navigationbartxt = value; OnPropertyChanged(); }
		}
		public string Titletxt
		{
			get { return _tltletxt; }
			set { _tltletxt = value; OnPropertyChanged(); }
		}
		public string TCVersion
		{
			get { return _tcversion; }
			set { _tcversion = value; OnPropertyChanged(); }
		}
		public enum NavigationBarMode
		{
			Back = 1, Close
		}
		/// <summary>
		/// Static, so all instances share one checkbox state; each constructor resets it, and the
		/// checkbox handler flips it.
		/// </summary>
		public static bool IsCheckBox { get; set; }
		public bool IsDigitalLendingTermCallBack { get; set; }
		public bool IsCheckScroll { get; set; }

		public TermandConditionsNotShowAgainPage(SubTypeTermandConditions subtype, TermandConditionsNotShowAgainPageCallBack callback, string tltletxt = null, string navigationBartxt = null, NavigationBarMode navimode = NavigationBarMode.Close) :
			this(subtype, callback, false, tltletxt, navigationBartxt, navimode, false)
		{
		}

		/// <summary>
		/// If isUseRemaskConfirm is false, the shared checkbox state starts as true. If
		/// isCheckScroll is true, Agree stays disabled until RemarkConfirm_Scrolled reaches the
		/// bottom.
		/// </summary>
		public TermandConditionsNotShowAgainPage(SubTypeTermandConditions subtype, TermandConditionsNotShowAgainPageCallBack callback, bool isUseRemaskConfirm, string tltletxt = null, string navigationBartxt = null, NavigationBarMode navimode = NavigationBarMode.Close, bool isCheckScroll = false)
		{
			_subType = subtype;
			Titletxt = tltletxt;
			IsCheckScroll = isCheckScroll;
			_termandConditionsNotShowAgainPageCallBack = callback;
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			if (navimode == NavigationBarMode.Back)
			{
				this.BackNavigationBar.IsVisible = true;
				this.BackNavigationBar.AutomationId = "btn_closeTC_insurer";
				// Uses the given text, or the default back-button text when none is given.
				this.NavigationBartxt = navigationBartxt.GetValueOrDefault(StringResources.button_back);
			}
			else
			{
				this.CloseNavigationBar.IsVisible = true;
				this.CloseNavigationBar.AutomationId = "btn_closeTC_insurer";
			}

			if (string.IsNullOrEmpty(Titletxt))
			{
				this.lblTitle.IsVisible = false;
			}
			this.BindingContext = this;

			FullWaitingSign.ShowWaitingSign(this);
			// Called after InitializeComponent, so WebView1 already exists when the callback gets
			// it.
			callback.OnLoadPage(this, this.WebView1);
			IsCheckBox = !isUseRemaskConfirm;

			if (IsCheckScroll)
			{
				this.AgreeButton.IsEnabled = false;
			}

		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// _termLoaded is set only after a URL has been set on the web view, so coming back to
			// the page does not fetch the terms again.
			if (!_termLoaded)
			{
				Task.Run(async () => await OnLoadTerms());
			}
		}

		protected void Handle_LoadingFinish(object sender, EventArgs e)
		{
			try
			{
				// Only the Insurance subtype shows the "don't show again" checkbox, with its
				// unticked image, and disables Agree here.
				if (_subType == SubTypeTermandConditions.Insurance)
				{
					CheckboxNotShowAgain.IsVisible = true;
					AgreeButton.IsEnabled = false;
					BtnCheckBoxNotShowAgain.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
					LbCheckBoxNotShowAgain.Text = InsuranceResources.Ins_TermAndCon_NotShowAgain;
				}
				FullWaitingSign.RemoveWaitingSign(this);
			}
			catch (Exception)
			{
			}
			finally
			{
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}

		/// <summary>
		/// Runs through Task.Run, so every UI change below goes through BeginInvokeOnMainThread.
		/// </summary>
		private async Task OnLoadTerms()
		{
			try
			{
				// The subtype's hash code, as text, is used as the content id for the request.
				var _id = _subType.GetHashCode().ToString();
				var terms = await this.connection.GetContentTermAndCond(_id, PrinoMex.Current.Language);
				string termUrl = "";
				if (terms != null && !terms.IsError())
				{
					// Thai uses the TH path; any other language uses the EN path.
					termUrl = PrinoMex.Current.Language == "th"
						? terms.KMAHTMLPathTH
						: terms.KMAHTMLPathEN;


					if (!string.IsNullOrEmpty(termUrl) && !string.IsNullOrWhiteSpace(termUrl))
					{
						// Example: "~/docs/t%20c.html" becomes "/docs/t c.html". TCVersion is
						// updated only when a path came back.
						termUrl = termUrl.GetValueOrDefault("").StartsWith("~")
						   ? termUrl.Substring(1) : termUrl;
						termUrl = termUrl.GetValueOrDefault("").Replace("%20", " ");
						this.TCVersion = terms.Version;
					}

					// If the path was empty, only full_path is left, with the version query added
					// below.
					termUrl = full_path + termUrl;
					if (termUrl.Contains("?"))
					{
						// Adds a 14-digit day-month-year-hour-minute-second stamp, so each load
						// has a different URL. The query starts with "&" or "?" depending on
						// whether the URL already has one.
						termUrl = termUrl + "&version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
					}
					else
					{
						termUrl = termUrl + "?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
					}

					Device.BeginInvokeOnMainThread(() =>
					{
						this.WebView1.Uri = termUrl;
						this._termLoaded = true;
					});
				}
				else
				{
					// If the response is null or has an error, the page shows the error message
					// (null if there was no response) and then leaves.
					Device.BeginInvokeOnMainThread(async () =>
					{
						await this.DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
						await Navigation.PopAsync();
					});
					FullWaitingSign.RemoveWaitingSign(this);
				}

			}
			catch (Exception ex)
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					FullWaitingSign.RemoveWaitingSign(this);
					await ErrorUtils.ShowErrorDialog(this, ex);
					await Navigation.PopAsync();
				});
			}
		}
		public void AgreeButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				FullWaitingSign.ShowWaitingSign(this);
				// Calls the callback when there is one; without one, the page removes itself from
				// the navigation stack.
				Task.Delay(500);
				if (this._termandConditionsNotShowAgainPageCallBack != null)
				{
					this._termandConditionsNotShowAgainPageCallBack.AgreeButtonClick(this);
				}
				else
				{
					Navigation.RemovePage(this);
				}
				FullWaitingSign.RemoveWaitingSign(this);
			}
			catch (Exception)
			{
			}
		}

		public void DisagreeButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				if (this._termandConditionsNotShowAgainPageCallBack != null)
				{
					this._termandConditionsNotShowAgainPageCallBack.DisagreeButtonClick(this);
				}
				else
				{
					NavigationUtils.PopPage(this);
				}
			}
			catch (Exception)
			{
			}
		}

		public void CloseButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				if (this._termandConditionsNotShowAgainPageCallBack != null)
				{
					this._termandConditionsNotShowAgainPageCallBack.CloseButtonClick(this);
				}
				else
				{
					NavigationUtils.PopPage(this);
				}
			}
			catch (Exception)
			{
			}
		}

		private void OnCheckBoxNotShowAgainClicked(object sender, EventArgs e)
		{
			try
			{
				if (_termandConditionsNotShowAgainPageCallBack != null)
				{
					// The state is toggled and the callback informed only when a callback exists.
					// The image is then updated on the main thread to match the new state.
					IsCheckBox = !IsCheckBox;
					_termandConditionsNotShowAgainPageCallBack.OnCheckBoxNotShowAgainClicked(this);
					Device.BeginInvokeOnMainThread(() =>
					{
						BtnCheckBoxNotShowAgain.Source = IsCheckBox ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png") : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
					});
				}
			}
			catch (Exception)
			{
			}
		}

		private void WebView2_EvaluateCallback(object sender, EvaluateCallbackEventArgs e)
		{
			// The sender is cast to HybridWebView, and the script result is passed on to the
			// callback.
			_termandConditionsNotShowAgainPageCallBack.EvaluateCallback(this, (HybridWebView)sender, e.ResultValue);
		}

		private void RemarkConfirm_Scrolled(object sender, ScrolledEventArgs e)
		{
			ScrollView remarkScroll = sender as ScrollView;
			// The 20-unit margin counts as reaching the bottom. Example: content 1000, view 600,
			// so Agree is enabled at ScrollY 380 or more. It is never disabled again here.
			if (remarkScroll.ContentSize.Height - remarkScroll.Height - 20 <= e.ScrollY)
			{
				AgreeButton.IsEnabled = true;
			}
		}
	}
}
