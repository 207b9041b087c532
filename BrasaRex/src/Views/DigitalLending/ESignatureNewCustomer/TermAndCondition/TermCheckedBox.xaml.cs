/*
 * Shows one terms-and-conditions line: a checkbox image that toggles when tapped, a numbered
 * sentence built from plain and bold link spans, and an optional second link. Fonts are sized for
 * the screen and platform. Text set through plain properties or bindable properties is routed into
 * UpdateContent, which rebuilds every span. Link commands and link size reach the bold spans
 * through property-changed callbacks. Tapping the box publishes a MessagingCenter message, and
 * tapping the term detail fetches a terms page address from the shared connection and pushes a
 * ReviewTermPage.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaRex.DTO;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Extensions;

using BrasaRex.SAL;
using BrasaRex.Resources;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermCheckedBox : Grid
    {
		#region Variables

		/// <summary>
		/// Backing state for Checked; it is changed both by the Checked setter and by a tap in
		/// Checked_Clicked.
		/// </summary>
		bool checkedBox;
        /// <summary>
        /// Set while the terms address is being fetched and the page pushed, so repeated taps
        /// during that time do nothing.
        /// </summary>
        bool loading;
        /// <summary>
        /// Backing text for the three spans. Each starts empty and is only replaced by a non-empty
        /// value.
        /// </summary>
        string _TermTextNormal = "";
        string _TermTextBold = "";
        string _TermTextNormal2 = "";
        /// <summary>
        /// Passed to OnLoadTerms as the subtype of terms to fetch when the detail is tapped.
        /// </summary>
        string _ID;
        /// <summary>
        /// When true, OpenTermDetail_Clicked returns at once and no terms page opens.
        /// </summary>
        bool disableLoadTerm;

        #endregion

        #region Constructor

        public bool DisableLoadTerm { get { return this.disableLoadTerm; } set { this.disableLoadTerm = value; } }

        public TermCheckedBox()
        {
            InitializeComponent();
            TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");

            double rate;
            double screenWidth = DeviceInfo.Current.ScreenWidth;
            // Scale factor for the 17-point base font. For example, a width of 390 falls in the
            // 375 band, giving rate 1, and enlarged fonts make it 1.1, so the spans get 18.7.
            if (screenWidth >= 414) { rate = 1.04; } else if (screenWidth >= 375) { rate = 1; } else { rate = 0.9; }

            if (PrinoMex.Current.EnlargeFont) { rate = rate * 1.1; }
            // iOS takes a bare font family name, while the other branch names the font file plus
            // the family after '#'.
            if (Device.RuntimePlatform == "iOS")
            {
                TermIOS.IsVisible = true;
                TermAndriod.IsVisible = false;
                TermTextNormal.FontSize = 17 * rate;
                TermTextNormal.FontFamily = "DalviroCondensed";
                TermTextNormal2.FontSize = 17 * rate;
                TermTextNormal2.FontFamily = "DalviroCondensed";
                TermTextBold.FontSize = 17 * rate;
                TermTextBold.FontFamily = "DalviroCondensedBold";
            }
            else
            {
                TermIOS.IsVisible = true;
                TermAndriod.IsVisible = false;
                TermTextNormal.FontSize = 17 * rate;
                TermTextNormal.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                TermTextNormal2.FontSize = 17 * rate;
                TermTextNormal2.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                TermTextBold.FontSize = 17 * rate;
                TermTextBold.FontFamily = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";

            }


            // The second link and the text after it look like the first link and the text after it.
            TermTextBold2.FontSize = TermTextBold.FontSize;
            TermTextBold2.FontFamily = TermTextBold.FontFamily;
            TermTextNormal3.FontSize = TermTextNormal2.FontSize;
            TermTextNormal3.FontFamily = TermTextNormal2.FontFamily;

            // Fills the spans with the empty defaults so the labels start in a consistent state
            // before any property is set.
            UpdateContent();
        }

        private void UpdateContent()
        {
            TermTextNormal.Text = (string.IsNullOrEmpty(ItemNo) ? "" : ItemNo + " ") + _TermTextNormal;
            TermTextBold2.Text = ItemTextHyperlinkValue2;
            TermTextNormal3.Text = ItemDetailTextDetail2;
            TermTextNormal2.Text = _TermTextNormal2;
            TermTextBold.Text = _TermTextBold;
            // The Content element holds the three parts joined by spaces, without ItemNo or the
            // second link.
            this.Content.Text = $"{_TermTextNormal} {_TermTextBold} {_TermTextNormal2}";
        }

        public string ID
        {
            get { return this._ID; }
            set
            {
                // Null or empty values are ignored, so once set, the ID cannot be cleared through
                // this property.
                if (!string.IsNullOrEmpty(value))
                {
                    this._ID = value;
                }
            }
        }

        public string TextBeforeBold
        {
            set
            {
                // Empty input neither clears the text nor triggers a rebuild, and the same holds
                // for TextBold and TextAfterBold.
                if (!string.IsNullOrEmpty(value))
                {
                    this._TermTextNormal = value;
                    UpdateContent();
                }
            }
            get { return this._TermTextNormal; }
        }

        public string TextBold
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this._TermTextBold = value;
                    UpdateContent();
                }
            }
            get { return this._TermTextBold; }
        }

        public string TextAfterBold
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this._TermTextNormal2 = value;
                    UpdateContent();
                }
            }
            get { return this._TermTextNormal2; }
        }

        /// <summary>
        /// Setting this in code only updates the image. Unlike a tap, it sends no message.
        /// </summary>
        public bool Checked
        {
            get { return this.checkedBox; }
            set
            {
                this.checkedBox = value;
                if (value)
                {
                    this.TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png");
                }
                else
                {
                    this.TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
                }
            }
        }

        /// <summary>
        /// ItemNo, ItemTextHyperlinkValue2 and ItemDetailTextDetail2 rebuild the text when changed.
        /// The command and parameter properties rebuild both links' tap handlers.
        /// </summary>
        public static readonly BindableProperty ItemNoProperty = BindableProperty.Create(nameof(ItemNo), typeof(string), typeof(TermCheckedBox), "", propertyChanged: OnTextPartChanged);
        /// <summary>
        /// No callback, so changing this has no visual effect here.
        /// </summary>
        public static readonly BindableProperty ItemDetailTypeProperty = BindableProperty.Create(nameof(ItemDetailType), typeof(string), typeof(TermCheckedBox), "");
        public static readonly BindableProperty ItemTextHyperlinkCommandProperty = BindableProperty.Create(nameof(ItemTextHyperlinkCommand), typeof(ICommand), typeof(TermCheckedBox), null, propertyChanged: OnHyperlinkChanged);
        public static readonly BindableProperty ItemTextHyperlinkCommandParameterProperty = BindableProperty.Create(nameof(ItemTextHyperlinkCommandParameter), typeof(object), typeof(TermCheckedBox), null, propertyChanged: OnHyperlinkChanged);
        public static readonly BindableProperty ItemTextHyperlinkValue2Property = BindableProperty.Create(nameof(ItemTextHyperlinkValue2), typeof(string), typeof(TermCheckedBox), "", propertyChanged: OnTextPartChanged);
        public static readonly BindableProperty ItemTextHyperlinkCommand2Property = BindableProperty.Create(nameof(ItemTextHyperlinkCommand2), typeof(ICommand), typeof(TermCheckedBox), null, propertyChanged: OnHyperlinkChanged);
        public static readonly BindableProperty ItemTextHyperlinkCommandParameter2Property = BindableProperty.Create(nameof(ItemTextHyperlinkCommandParameter2), typeof(object), typeof(TermCheckedBox), null, propertyChanged: OnHyperlinkChanged);
        public static readonly BindableProperty ItemDetailTextDetail2Property = BindableProperty.Create(nameof(ItemDetailTextDetail2), typeof(string), typeof(TermCheckedBox), "", propertyChanged: OnTextPartChanged);
        /// <summary>
        /// Bindable callbacks are not invoked for the default, so the 0.0 default leaves the
        /// constructor's computed link sizes in place until a value is bound.
        /// </summary>
        public static readonly BindableProperty ItemDetailTextDetailLinkSizeProperty = BindableProperty.Create(nameof(ItemDetailTextDetailLinkSize), typeof(double), typeof(TermCheckedBox), 0.0, propertyChanged: OnLinkSizeChanged);

        /// <summary>Number shown before the text, e.g. "3.".</summary>
        public string ItemNo { get { return (string)GetValue(ItemNoProperty); } set { SetValue(ItemNoProperty, value); } }
        /// <summary>Kind of the item's detail (e.g. TEXT); kept for the caller.</summary>
        public string ItemDetailType { get { return (string)GetValue(ItemDetailTypeProperty); } set { SetValue(ItemDetailTypeProperty, value); } }
        /// <summary>Run with its parameter when the bold (link) part is tapped.</summary>
        public ICommand ItemTextHyperlinkCommand { get { return (ICommand)GetValue(ItemTextHyperlinkCommandProperty); } set { SetValue(ItemTextHyperlinkCommandProperty, value); } }
        /// <summary>
        /// Passed to ItemTextHyperlinkCommand when the first link is tapped.
        /// </summary>
        public object ItemTextHyperlinkCommandParameter { get { return GetValue(ItemTextHyperlinkCommandParameterProperty); } set { SetValue(ItemTextHyperlinkCommandParameterProperty, value); } }
        /// <summary>Second link, shown after TextAfterBold, and the text after it.</summary>
        public string ItemTextHyperlinkValue2 { get { return (string)GetValue(ItemTextHyperlinkValue2Property); } set { SetValue(ItemTextHyperlinkValue2Property, value); } }
        /// <summary>
        /// Command and parameter for the second link, and the plain text shown after that link.
        /// </summary>
        public ICommand ItemTextHyperlinkCommand2 { get { return (ICommand)GetValue(ItemTextHyperlinkCommand2Property); } set { SetValue(ItemTextHyperlinkCommand2Property, value); } }
        public object ItemTextHyperlinkCommandParameter2 { get { return GetValue(ItemTextHyperlinkCommandParameter2Property); } set { SetValue(ItemTextHyperlinkCommandParameter2Property, value); } }
        public string ItemDetailTextDetail2 { get { return (string)GetValue(ItemDetailTextDetail2Property); } set { SetValue(ItemDetailTextDetail2Property, value); } }
        /// <summary>Font size of the two links.</summary>
        public double ItemDetailTextDetailLinkSize { get { return (double)GetValue(ItemDetailTextDetailLinkSizeProperty); } set { SetValue(ItemDetailTextDetailLinkSizeProperty, value); } }

        /// <summary>
        /// Shared callback for the text parts. Any change rebuilds all spans, not just the changed
        /// one.
        /// </summary>
        static void OnTextPartChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((TermCheckedBox)bindable).UpdateContent();
        }

        /// <summary>
        /// Overrides the screen-based size of both links with the same value, while the plain spans
        /// keep their computed size.
        /// </summary>
        static void OnLinkSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var box = (TermCheckedBox)bindable;
            box.TermTextBold.FontSize = (double)newValue;
            box.TermTextBold2.FontSize = (double)newValue;
        }

        /// <summary>
        /// Any change to a command or parameter refreshes both links, so each always reflects the
        /// current pair for its span.
        /// </summary>
        static void OnHyperlinkChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var box = (TermCheckedBox)bindable;
            SetHyperlink(box.TermTextBold, box.ItemTextHyperlinkCommand, box.ItemTextHyperlinkCommandParameter);
            SetHyperlink(box.TermTextBold2, box.ItemTextHyperlinkCommand2, box.ItemTextHyperlinkCommandParameter2);
        }

        static void SetHyperlink(Span span, ICommand command, object parameter)
        {
            // Clearing first stops repeated refreshes from stacking tap handlers. A null command
            // leaves the span with no tap handler.
            span.GestureRecognizers.Clear();
            if (command != null) span.GestureRecognizers.Add(new TapGestureRecognizer { Command = command, CommandParameter = parameter });
        }

        #endregion

        // Checked_Clicked
        private void Checked_Clicked(object sender, EventArgs e)
        {
            // Flips the state and swaps the image in one place, mirroring what the Checked setter
            // does.
            if (this.checkedBox)
            {
                this.checkedBox = false;
                this.TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            }
            else
            {
                this.checkedBox = true;
                this.TermChecked.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png");
            }
            // Listeners receive only the sender under "esignature-checkbox-action" and must read
            // Checked for the new state.
            SendMessage(this.checkedBox);
        }

        // SendMessage
        private void SendMessage(bool CheckBoxValue)
        {
            MessagingCenter.Send<TermCheckedBox>(this, "esignature-checkbox-action");
        }

        // OnLoadTerms
        async Task<string> OnLoadTerms(string subtypeterm)
        {
            string termUrl = "";
            var connection = PrinoMex.Current.Connection;
            // Asks the shared connection for the terms content of this subtype in the current
            // language.
            var termsTask = await connection.GetContentTermAndCond(subtypeterm, PrinoMex.Current.Language);
            var terms = termsTask;
            if (terms != null && !terms.IsError())
            {
                // The Thai path is used only when the language is "th"; any other language takes
                // the English path.
                termUrl = Helper.ObjToStr(PrinoMex.Current.Language == "th" ? terms.HTMLPathTH : terms.HTMLPathEN);

                if (!Helper.IsNoValue(termUrl))
                {
                    // A leading "~" marks a server-relative path. For example, "~/t/a.html"
                    // becomes ServerUrl + ServicePath + "/t/a.html".
                    if (termUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                    {
                        termUrl = connection.ServerUrl + connection.ServicePath + termUrl.Substring(1);
                    }

                    // The current time as ddMMyyyyHHmmss in a fixed culture gives each load a
                    // distinct version query value. '&' or '?' is chosen according to whether a
                    // query string already exists.
                    var nowString = DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                    if (termUrl.Contains("?"))
                    {
                        termUrl = termUrl + "&version=" + nowString;
                    }
                    else
                    {
                        termUrl = termUrl + "?version=" + nowString;
                    }
                }
            }
            else
            {
                // On a null or error result, the alert is shown on the main thread, and the method
                // still returns an empty address.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
                });
            }
            // Empty on failure. If the chosen path has no value, it is returned without the
            // version suffix.
            return termUrl;
        }

        // OpenTermDetail_Clicked
        private async void OpenTermDetail_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Both guards run before loading is set, so a disabled control never enters the
                // loading state.
                if (DisableLoadTerm) { return; }
				if (loading) { return; }
				loading = true;

                // Sent before the fetch starts, so listeners hear of the tap even if loading the
                // terms fails.
                MessagingCenter.Send<TermCheckedBox>(this, "esignature-openterm-action");
                var uri = await OnLoadTerms(_ID);
                var termPage = new ReviewTermPage
                {
                    TitlePage = NDIDResources.openaccountterm_title,
                    Uri = uri
                };

                // The page is pushed even when the address came back empty. The flag is cleared
                // only after the push completes.
                await this.Navigation.PushAsync(termPage);
				loading = false;
            }
            catch (Exception ex)
            {
                // Any failure is logged and the flag is reset, so later taps can try again.
                Helper.DebugError(this, ex);
                loading = false;
            }
        }

    }
}
