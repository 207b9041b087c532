/*
 * Shows one terms line split into a normal, a bold and a trailing normal segment, with a tappable
 * checkbox beside it. The constructor sizes the three labels by screen width and the enlarge-font
 * setting, then fills them through UpdateContent, which every text setter reruns. A tap on the
 * checkbox flips checkedBox, swaps the image and sends a MessagingCenter message, while the
 * Checked setter changes the same state silently. Opening the term detail fetches an HTML address
 * for ID and pushes a review page, with loading blocking repeat taps meanwhile.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureTermCheckedBox : Grid
	{
        /// <summary>
        /// Shared by the Checked property and the tap handler; starts unchecked to match the blank
        /// image set in the constructor.
        /// </summary>
        private bool checkedBox = false;
        string _TermTextNormal = "";
        string _TermTextBold = "";
        string _TermTextNormal2 = "";

        /// <summary>
        /// Subtype key handed to OnLoadTerms when the detail is opened.
        /// </summary>
        string _ID;

        /// <summary>
        /// True while a term detail load runs, so extra taps return at once.
        /// </summary>
        bool loading = false;
        public ESignatureTermCheckedBox ()
		{
			InitializeComponent ();
            TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");

            // Width picks the scale: 414 or wider gives 1.04, 375 to 413 gives 1, narrower gives
            // 0.9.
            double device_scale = 1d;
            if (DeviceInfo.Current.ScreenWidth>= 414)
            {
                device_scale = 1.04;
            }
            else if (DeviceInfo.Current.ScreenWidth >= 375)
            {
                device_scale = 1;
            }
            else
            {
                device_scale = 0.9;
            }
            double font_scale = device_scale;
            double font_offset = 0;
            // Enlarged fonts add 10 percent on top, e.g. 1.04 becomes 1.144, so the base size 17
            // becomes about 19.45.
            if(PrinoMex.Current.EnlargeFont)
            {
                font_scale = font_scale + (font_scale * 0.1);
            }

            if (Device.RuntimePlatform == Device.iOS)
            {
                TermIOS.IsVisible = true;
                TermAndriod.IsVisible = false;
                TermTextNormal.FontSize = (double)(17 * font_scale) + font_offset;
                TermTextNormal.FontFamily = "DalviroCondensed";
                TermTextNormal2.FontSize = (double)(17 * font_scale) + font_offset;
                TermTextNormal2.FontFamily = "DalviroCondensed";
                TermTextBold.FontSize = (double)(17 * font_scale) + font_offset;
                TermTextBold.FontFamily = "DalviroCondensedBold";
            }
            else
            {
                TermIOS.IsVisible = true;
                TermAndriod.IsVisible = false;
                TermTextNormal.FontSize = (double)(17 * font_scale) + font_offset;
                // Here the family string names the bundled font file, then the family after '#'.
                TermTextNormal.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                TermTextNormal2.FontSize = (double)(17 * font_scale) + font_offset;
                TermTextNormal2.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                TermTextBold.FontSize = (double)(17 * font_scale) + font_offset;
                TermTextBold.FontFamily = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
                
            }

            // Pushes the still empty segments into the labels so they start blank.
            UpdateContent();
		}

        private void UpdateContent()
        {
            TermTextNormal.Text = _TermTextNormal;
            TermTextNormal2.Text = _TermTextNormal2;
            TermTextBold.Text = _TermTextBold;
            // Content holds all three segments joined by single spaces, so an empty bold segment
            // leaves two spaces in the middle.
            Content.Text = string.Format("{0} {1} {2}", _TermTextNormal, _TermTextBold, _TermTextNormal2);
        }

        public string ID
        {
            set
            {
                // Null or empty input is ignored and the previous ID stays.
                if (string.IsNullOrEmpty(value))
                    return;
                _ID = value;
            }
            get
            {
                return _ID;
            }
        }
        public string TextBeforeBold
        {
            set
            {
                // Null or empty input leaves the old text, so a segment cannot be cleared once
                // set.
                if (string.IsNullOrEmpty(value))
                    return;
                _TermTextNormal = value;
                UpdateContent();
            }
            get
            {
                return _TermTextNormal;
            }
        }

        public string TextBold
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                _TermTextBold = value;
                UpdateContent();
            }
            get
            {
                return _TermTextBold;
            }
        }
        public string TextAfterBold
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                _TermTextNormal2 = value;
                UpdateContent();
            }
            get
            {
                return _TermTextNormal2;
            }
        }

        public bool Checked
        {
            set
            {
                // Unlike a tap, setting Checked sends no message.
                checkedBox = value;
                if (value)
                    TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png");
                else
                    TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            }
            get
            {
                return checkedBox;
            }
        }

        private void Checked_Clicked(object sender, EventArgs e)
        {
            if (checkedBox)
            {
                checkedBox = false;
                TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            }
            else
            {
                checkedBox = true;
                TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png");
            }
            // Subscribers get only the sender and must read Checked for the new state.
            SendMessage(checkedBox);
        }

        void SendMessage(bool CheckBoxValue)
        {
            MessagingCenter.Send<ESignatureTermCheckedBox>(this, "esignature-checkbox-action");
        }

        async Task<string> OnLoadTerms(String subtypeterm)
        {
            String termUrl = "";
            
            // The lookup uses the current language; a null or error result falls to the alert
            // branch.
            WebContentEntity terms = await PrinoMex.Current.Connection.IFinESigGetContentTermAndCond(subtypeterm, PrinoMex.Current.Language);
            if (terms != null && !terms.IsError())
            {
                // The TH path is used when the language is "th", the EN path otherwise.
                termUrl = Helper.ObjToStr(PrinoMex.Current.Language == "th" ? terms.HTMLPathTH : terms.HTMLPathEN);
                if (!Helper.IsNoValue(termUrl))
                {
                    // A leading '~' marks a service-relative path, e.g. "~/t.html" becomes
                    // ServerUrl + ServicePath + "/t.html".
                    if (termUrl.StartsWith("~", StringComparison.Ordinal))
                    { termUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + termUrl.Substring(1); }

                    // The fixed-culture timestamp is appended as a version parameter so the
                    // address differs per call; '&' joins it when a query already exists.
                    string version = DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                    if (termUrl.Contains("?"))
                    {
                        termUrl = termUrl + "&version=" + version;
                    }
                    else
                    {
                        termUrl = termUrl + "?version=" + version;
                    }
                }
            }
            else
            {
                // The alert is queued on the main thread without being awaited, so an empty URL
                // returns at once.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
                    return;

                });

            }
            return termUrl;
        }


        private async void OpenTermDetail_Clicked(object sender, EventArgs e)
        {


            try
            {
                if (loading)
                    return;
                loading = true;
                // Listeners hear of the open before the content lookup starts.
                MessagingCenter.Send<ESignatureTermCheckedBox>(this, "esignature-openterm-action");

                 String url = await OnLoadTerms(_ID);
                // Navigation goes ahead with whatever URL came back, an empty one included.
                await Navigation.PushAsync(new ESignatureReviewTermPage() { TitlePage = NDIDResources.openaccountterm_title, Uri = url });

                loading = false;
            }
            catch (Exception ex)
            {
                // Any failure is logged and loading is cleared so the user can tap again.
                Helper.DebugError(this, ex);
                loading = false;
            }
        }
    }
}
