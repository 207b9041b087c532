/*
 * A terms-acceptance row with a tappable check image and a label built from three text parts:
 * plain text, bold text, then plain text. The checked state lives in a private flag, and the image
 * is swapped between an empty box and a ticked box to match it. Setting any text part rebuilds the
 * labels. Tapping the box toggles it and broadcasts "checkbox-action" through MessagingCenter.
 * Tapping the terms link broadcasts "openterm-action", looks up the terms document for the row's
 * ID, and pushes a page that shows it.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.DigitalLending;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWOpenAccountTermCheckBox : Grid
    {
        /// <summary>
        /// Checked state. Whenever it changes, the image source must change with it, as both the
        /// Checked setter and the tap handler do.
        /// </summary>
        private bool checkedBox = false;
        /// <summary>
        /// Key passed to the terms lookup. It stays null until a non-empty ID is assigned.
        /// </summary>
        private string _ID;
        /// <summary>
        /// The text parts start empty, so the labels can be built before any text property is set.
        /// </summary>
        private string _TermTextNormal = "";
        private string _TermTextBold = "";
        private string _TermTextNormal2 = "";
        
        /// <summary>
        /// The unticked image is loaded first to match the initial false flag. iOS takes plain font
        /// family names, while other platforms take the "file#family" form.
        /// </summary>
        public JHWOpenAccountTermCheckBox()
        {
            InitializeComponent();
            TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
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
            UpdateContent();
        }

        private void UpdateContent()
        {
            TermTextNormal.Text = _TermTextNormal;
            TermTextNormal2.Text = _TermTextNormal2;
            TermTextBold.Text = _TermTextBold;
            this.Content.Text = string.Format("{0} {1} {2}", _TermTextNormal, _TermTextBold, _TermTextNormal2);
        }

        /// <summary>
        /// Null or empty values are ignored, so the current ID is kept.
        /// </summary>
        public string ID
        {
            get
            {
                return _ID;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _ID = value;
                }
            }

        }
        /// <summary>
        /// Null or empty values are ignored, so a part that has been set cannot be cleared through
        /// this property. Each accepted value rebuilds the labels.
        /// </summary>
        public string TextBeforeBold
        {
            get
            {
                return _TermTextNormal;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _TermTextNormal = value;
                    UpdateContent();
                }
            }
        }
        public string TextBold
        {
            get
            {
                return _TermTextBold;
            }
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
            get
            {
                return _TermTextNormal2;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _TermTextNormal2 = value;
                    UpdateContent();
                }
            }
        }

        /// <summary>
        /// Setting this from code updates the image but sends no message; only a tap notifies
        /// listeners.
        /// </summary>
        public bool Checked
        {
            get
            {
                return checkedBox;
            }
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

        /// <summary>
        /// The flag and the image are flipped together, and listeners are notified afterwards.
        /// </summary>
        void Checked_Clicked(object sender, EventArgs e)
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
            SendMessage(checkedBox);
        }

        /// <summary>
        /// Subscribers receive only this control as the sender, so they read Checked to learn the
        /// state.
        /// </summary>
        private void SendMessage(bool CheckBoxValue)
        {
            MessagingCenter.Send(this, "checkbox-action");
        }


        /// <summary>
        /// Returns "" when the lookup yields null or an error. In that case the alert is queued on
        /// the main thread without being awaited. The Thai path is chosen when the language is
        /// "th", and the English path otherwise. A leading "~" is replaced by the server URL plus
        /// the service path, so "~/t.html" becomes ServerUrl + NDIDServicePath + "/t.html".
        /// </summary>
        private async Task<String> OnLoadTerms(String subtypeterm)
        {
            String termUrl = "";
            WebContentEntity terms = await PrinoMex.Current.Connection.GetContentTermAndCond(subtypeterm, PrinoMex.Current.Language);

            if (terms == null || terms.IsError() == true)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
                });

            }
            else
            {
                if (PrinoMex.Current.Language == "th")
                {
                    termUrl = terms.HTMLPathTH;
                }
                else
                {
                    termUrl = terms.HTMLPathEN;
                }

                if (termUrl != null && termUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                {
                    termUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + termUrl.Substring(1);
                }
            }
            return termUrl;
        }


        /// <summary>
        /// Listeners are notified before loading begins. If the lookup fails, the page is still
        /// pushed, with an empty Uri. Exceptions are logged here because callers cannot observe
        /// them from an async void handler.
        /// </summary>
        async void OpenTermDetail_Clicked(object sender, EventArgs e)
        {
            try
            {
                MessagingCenter.Send(this, "openterm-action");
                String uri = await OnLoadTerms(_ID);

                await Navigation.PushAsync(new JHWReviewOpenAccountTermPage
                {
                    TitlePage = JHWResources.openaccountterm_title,
                    Uri = uri
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
