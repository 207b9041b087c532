/*
 * Shows a tappable checkbox image next to a term sentence made of three text parts, where the
 * middle part uses a bold font. Each text property stores its value and calls UpdateContent, which
 * copies the parts into the labels and into one combined string. A tap on the checkbox flips the
 * checkedBox flag, swaps the image and sends "checkbox-action" through MessagingCenter. A tap on
 * the term link sends "openterm-action", fetches the URL of the term document for the stored ID
 * and pushes a review page that shows it.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Views.DigitalLending;

namespace BrasaRex.Views.NDID
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NDIDOpenAccountTermCheckedBox : Grid
	{
		/// <summary>
		/// Backs Checked and starts false, which matches the unticked image set in the constructor.
		/// </summary>
		private bool checkedBox;
		string _TermTextNormal = "";
		string _TermTextBold = "";
		string _TermTextNormal2 = "";
		private string _ID;
		public NDIDOpenAccountTermCheckedBox()
		{
			InitializeComponent();
			TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");

			// iOS takes a bare font family name, while other platforms take a font-file path
			// followed by "#family"; the size is 17 on both.
			if (Device.RuntimePlatform == "iOS")
			{
				TermIOS.IsVisible = true;
				TermAndriod.IsVisible = false;
				TermTextNormal.FontSize = 17;
				TermTextNormal.FontFamily = "DalviroCondensed";
                TermTextNormal2.FontSize = 17;
                TermTextNormal2.FontFamily = "DalviroCondensed";
                TermTextBold.FontSize = 17;
				TermTextBold.FontFamily = "DalviroCondensedBold";
			}
			else
			{
				TermIOS.IsVisible = true;
				TermAndriod.IsVisible = false;
				TermTextNormal.FontSize = 17;
				TermTextNormal.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                TermTextNormal2.FontSize = 17;
                TermTextNormal2.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                TermTextBold.FontSize = 17;
				TermTextBold.FontFamily = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
			}

			// Fills the labels from the fields, which stay empty until a text property is set.
			UpdateContent();
		}

		void UpdateContent()
		{
			TermTextNormal.Text = _TermTextNormal;
            TermTextNormal2.Text = _TermTextNormal2;
            TermTextBold.Text = _TermTextBold;
			// The parts are always joined with single spaces, so with only the bold part "Accept"
			// set the result is " Accept ".
			Content.Text = $"{_TermTextNormal} {_TermTextBold} {_TermTextNormal2}";
		}

		public string ID
		{
			get => _ID;
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					_ID = value; 
				}
			}
		}

		public string TextBeforeBold
		{
			get => _TermTextNormal;
			set
			{
				// Null or empty input is ignored, so a part can't be cleared once set; TextBold,
				// TextAfterBold and ID follow the same rule.
				if (!string.IsNullOrEmpty(value))
				{
					_TermTextNormal = value;
                    UpdateContent();
				}
			}
		}

		public string TextBold
		{
			get => _TermTextBold;
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					_TermTextBold = value; UpdateContent();
				}
			}
		}

        public string TextAfterBold
        {
            get => _TermTextNormal2;
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _TermTextNormal2 = value; UpdateContent();
                }
            }
        }

        public bool Checked
		{
			get => checkedBox;
			// Setting this from code changes only the flag and the image; unlike a tap, it sends
			// no message.
			set
			{
				checkedBox = value;
				if (value)
				{
					TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png");
				}
				else
				{
					TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
				}
			}
		}

		void Checked_Clicked(object sender, EventArgs e)
		{
			if (checkedBox == true)
            {
                checkedBox = false;
                TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            }
            else
            {
                checkedBox = true;
                TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png");
            }
            // Subscribers receive only the sender, so they read its Checked property to learn the
            // new state.
            SendMessage(checkedBox);
		}

        void SendMessage(bool CheckBoxValue)
        {
            MessagingCenter.Send<NDIDOpenAccountTermCheckedBox>(this, "checkbox-action");
        }

        async Task<string> OnLoadTerms(string subtypeterm)
        {
            string termUrl = "";

            WebContentEntity terms = await PrinoMex.Current.Connection.GetContentTermAndCond(subtypeterm, PrinoMex.Current.Language);
            if (terms != null && !terms.IsError())
            {
                // Only "th" selects the Thai path; every other language gets the English one.
                termUrl = PrinoMex.Current.Language == "th" ? terms.HTMLPathTH : terms.HTMLPathEN;
                // A leading "~" marks a server-relative path, so "~/t/a.html" becomes ServerUrl +
                // NDIDServicePath + "/t/a.html".
                if (termUrl != null && termUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                {
                    termUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + termUrl.Substring(1);
                }
            }
            else
            {
                // The alert is queued on the main thread and not awaited, so the method returns
                // the empty URL at once.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
                });
            }
            return termUrl;
        }

        async void OpenTermDetail_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Sent before the network call, so listeners are told before the page is pushed.
				MessagingCenter.Send<NDIDOpenAccountTermCheckedBox>(this, "openterm-action");
				string uriTerm = await OnLoadTerms(_ID);
                await Navigation.PushAsync(new NDIDReviewOpenAccountTermPage { TitlePage = NDIDResources.openaccountterm_title, Uri = uriTerm });
            }
            catch (Exception ex)
			{
				// A failure while loading or navigating is logged, and no page is opened.
				Helper.DebugError(this, ex);
			}
		}
	}
}
