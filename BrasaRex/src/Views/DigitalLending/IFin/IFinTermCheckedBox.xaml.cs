/*
 * Renders a terms-and-conditions row with a tappable checkbox image and a label split into a
 * normal, a bold and a second normal text run; each text setter refreshes the labels through
 * UpdateContent. Tapping the box flips the stored state, swaps the tick image and broadcasts a
 * MessagingCenter notification, while setting Checked from code swaps the image without notifying.
 * Tapping the terms link first broadcasts its own notification, maps ID to a terms subtype,
 * fetches the language-specific page path from the server connection and pushes a review page with
 * the resulting URL.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinTermCheckedBox : Grid
    {
        /// <summary>
        /// Current tick state, shared by the Checked property and the tap handler so both stay in
        /// step with the displayed image.
        /// </summary>
        bool checkedBox;
        string _ID;
        string _TermTextNormal = "";
        string _TermTextBold = "";
        string _TermTextNormal2 = "";
        /// <summary>
        /// The control starts unticked with all three text fields empty, so the final UpdateContent
        /// call only sets empty labels until values are assigned.
        /// </summary>
        public IFinTermCheckedBox()
        {
            InitializeComponent();
            TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            // iOS resolves fonts by family name, while the other branch names an embedded font
            // file followed by "#" and the family.
            if (Device.RuntimePlatform == Device.iOS)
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
            UpdateContent();
        }

        private void UpdateContent()
        {
            TermTextNormal.Text = _TermTextNormal;
            TermTextNormal2.Text = _TermTextNormal2;
            TermTextBold.Text= _TermTextBold;
            Content.Text = $"{_TermTextNormal} {_TermTextBold} {_TermTextNormal2}";
        }
        public string ID
        {
            get => _ID;
            set
            {
                // Null or empty values are ignored, so once set the ID cannot be cleared; while
                // unset it maps to the e-signature consent in OpenTermDetail_Clicked.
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
                // The same rule holds for all three text properties: a blank value keeps the
                // previous text and skips the refresh.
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
                    _TermTextBold = value;
                    UpdateContent();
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
                    _TermTextNormal2 = value;
                    UpdateContent();
                }
            }
        }


        public bool Checked
        {
            get => checkedBox;
            // Setting the state from code swaps the image but sends no message, unlike a tap.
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
            // The message carries only this control as sender, so listeners can read the new state
            // through its Checked property.
            SendMessage(checkedBox);
        }
        private void SendMessage(bool CheckBoxValue)
        {
            MessagingCenter.Send(this, "ifin-checkbox-action");
        }
        private async Task<string> OnLoadTerms(SubTypeTermandConditions subType)
        {
            string termUrl = "";
            // The enum's hash code, converted to a string, is the subtype key sent to the server.
            var subtypeValue = Helper.ObjToStr(subType.GetHashCode());
            var terms = await SAL.PrinoMex.Current.Connection.GetContentTermAndCond(subtypeValue, SAL.PrinoMex.Current.Language);
            if (terms != null && !terms.IsError())
            {
                // The Thai path is used only when the current language is exactly "th"; every
                // other language gets the English path.
                termUrl = Helper.ObjToStr(SAL.PrinoMex.Current.Language == "th" ? terms.HTMLPathTH : terms.HTMLPathEN);
                // A path starting with "~" is server-relative: the tilde is dropped and the rest
                // appended, so "~/t.html" becomes ServerUrl + NDIDServicePath + "/t.html".
                if (!Helper.IsNoValue(termUrl) && termUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                {
                    termUrl = SAL.PrinoMex.Current.Connection.ServerUrl + SAL.PrinoMex.Current.Connection.NDIDServicePath + termUrl.Substring(1);
                }
            }
            else
            {
                // On a null or failed response the alert is shown on the main thread and an empty
                // URL is returned, which the caller still passes to the review page.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
                });
            }
            return termUrl;
        }
        private async void OpenTermDetail_Clicked(object sender, EventArgs e)
        {
            try
            {
                MessagingCenter.Send(this, "ifin-openterm-action");
                SubTypeTermandConditions _SubTypeTermandConditions = SubTypeTermandConditions.ConsentEsignature;
                // IDs "2", "3" and "4" choose their own subtypes; any other value, including null,
                // keeps the e-signature default.
                if (_ID == "2")
                {
                    _SubTypeTermandConditions = SubTypeTermandConditions.ConsentOpenSYROREL;
                }
                else if (_ID == "3")
                {
                    _SubTypeTermandConditions = SubTypeTermandConditions.ConsentOpenTerm;
                }
                else if (_ID == "4")
                {
                    _SubTypeTermandConditions = SubTypeTermandConditions.ConsentCrossSell;
                }
                string termUrl = await OnLoadTerms(_SubTypeTermandConditions);
                await Navigation.PushAsync(new IFinReviewTermPage() { TitlePage = RegisterResources.H_TermAndCond, Uri = termUrl });
            }
            catch (Exception ex)
            {
                // Exceptions from loading or navigation are logged here, so they do not escape
                // this async void handler.
                Helper.DebugError(this, ex);
            }
        }
    }
}
