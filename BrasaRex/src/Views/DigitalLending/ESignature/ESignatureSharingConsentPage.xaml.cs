/*
 * Shows the data-sharing consent step of the e-signature flow. On each appearance it sizes the
 * fonts for screen width and platform, fills the two bold texts with the customer's Thai name and
 * formatted citizen ID from PrinoMex.Current, and copies the four text properties into the term
 * labels and a combined label. Agree and Disagree store the choice in
 * IFinSaveDraftModel.Instance.IsSharingDataAccept and both push the same ID card scan page. The
 * hardware back button is consumed, so leaving backwards goes only through the on-screen back
 * button.
 */
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.SAL;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureSharingConsentPage : ContentPage
    {
        public string TextNormal1
        {
            get
            {
                // Every read reassigns the backing field from the resource string, so a value
                // given to the setter is replaced the next time the property is read.
                return this.textNormal1 = BrasaRex.Resources.IFinResources.esig_sharingconsent_details_part1;
            }
            set
            {
                // Null or empty input keeps the previous text, but the change notification below
                // is still raised.
                if (!string.IsNullOrEmpty(value))
                {
                    this.textNormal1 = value;
                }
                OnPropertyChanged("TextNormal1");
            }
        }

        public string TextNormal2
        {
            get
            {
                return this.textNormal2;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this.textNormal2 = value;
                }
                OnPropertyChanged("TextNormal2");
            }
        }

        public string TextBold1
        {
            get
            {
                return this.textBold1;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this.textBold1 = value;
                }
                OnPropertyChanged("TextBold1");
            }
        }

        public string TextBold2
        {
            get
            {
                return this.textBold2;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this.textBold2 = value;
                }
                OnPropertyChanged("TextBold2");
            }
        }


        string textNormal1 = BrasaRex.Resources.IFinResources.esig_sharingconsent_details_part1;
        string textNormal2 = BrasaRex.Resources.IFinResources.esig_sharingconsent_details_part2;
        /// <summary>
        /// The bold texts start empty and are filled in OnAppearing from the current customer data.
        /// </summary>
        string textBold1 = String.Empty;
        string textBold2 = String.Empty;

        public ESignatureSharingConsentPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Builds a six-step bar with the first step marked as current.
            Add_StepBarControl(6, 1, StepBarControl.StyleType.ActiveChecked);
        }

        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            List<StepBarControl.DataModel> list = new List<StepBarControl.DataModel>();
            String stepNameX = BrasaRex.Resources.IFinResources.esig_idcardinfo;
            // With totalStep 6 and iActive 1, step 1 is both active and current and steps 2 to 6
            // are inactive. Steps before iActive would count as active but not current.
            for (int i = 1; i <= totalStep; i++)
            {
                // Every step gets the same title, and "{0:#}" formats the loop counter as a plain
                // number, for example 3 becomes "3".
                list.Add(new StepBarControl.DataModel()
                {
                    IsActive = (i <= iActive),
                    IsCurrentStep = (i == iActive),
                    DisplayNumber = String.Format("{0:#}", i),
                    DisplayTitle = stepNameX
                });
            }

            StackStatusBar.Children.Add(new StepBarControl(list, styleX));
            // The BoxView adds 10 units of space below the step bar.
            StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
        }
        
        private void UpdateContent()
        {
            try
            {
                TermTextNormal1.Text = TextNormal1;
                TermTextNormal2.Text = TextNormal2;
                TermTextBold1.Text = TextBold1;
                TermTextBold2.Text = TextBold2;
                // Normal and bold parts alternate in reading order: first normal part, name,
                // second normal part, citizen ID.
                Content.Text = String.Format("{0} {1} {2} {3}", TextNormal1, TextBold1, TextNormal2, TextBold2);
            }
            catch (Exception ex)
            {

            }

        }

        private void InitialFontStyle()
        {
            double resizeFactor;
            double screenWidth = DeviceInfo.Current.ScreenWidth;
            // Width 414 or more gives 1.04, 375 to 413 gives 1, and anything narrower gives 0.9.
            if (screenWidth >= 414) {
                // Plus mode
                resizeFactor = 1.04;
            }else if(screenWidth >= 375){
                // Normal mode
                resizeFactor = 1;
            }else{
                // Mini mode
                resizeFactor = 0.9;
            }

            if (PrinoMex.Current.EnlargeFont){
                // Enlarged fonts multiply the factor again. A 414-wide screen gives 1.04 × 1.1 =
                // 1.144, so the normal text is 13 × 1.144 ≈ 14.87 and the bold text is 17 × 1.144
                // ≈ 19.45.
                resizeFactor = resizeFactor * 1.1;
            }

           
            if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
            {
                TermIOS.IsVisible = true;
                TermAndriod.IsVisible = false;

                TermTextNormal1.FontSize = 13 * resizeFactor;
                TermTextNormal1.FontFamily = "DalviroCondensed";
                TermTextNormal2.FontSize = 13 * resizeFactor;
                TermTextNormal2.FontFamily = "DalviroCondensed";

                TermTextBold1.FontSize = 17 * resizeFactor;
                TermTextBold1.FontFamily = "DalviroCondensedBold";
                TermTextBold2.FontSize = 17 * resizeFactor;
                TermTextBold2.FontFamily = "DalviroCondensedBold";


                // The early return keeps the iOS family names from being overwritten by the
                // file-path font names below.
                return;
            }

            TermIOS.IsVisible = true;
            TermAndriod.IsVisible = false;

            TermTextNormal1.FontSize = 13 * resizeFactor;
            // Outside iOS the font is addressed as the bundled file path followed by "#" and the
            // family name.
            TermTextNormal1.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
            TermTextNormal2.FontSize = 13 * resizeFactor;
            TermTextNormal2.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";

            TermTextBold1.FontSize = 17 * resizeFactor;
            TermTextBold1.FontFamily = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
            TermTextBold2.FontSize = 17 * resizeFactor;
            TermTextBold2.FontFamily = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";



        }

        protected override void OnAppearing()
        {
            try
            {
                // Fonts are set before UpdateContent copies the text. The bold texts must be
                // assigned first, because UpdateContent reads them. The code runs on every
                // appearance, so returning from a later page refreshes the content.
                this.InitialFontStyle();
                TextBold1 = String.Format("{0} {1}", PrinoMex.Current.CustomerFirstNameTH, PrinoMex.Current.CustomerLastNameTH);
                TextBold2 = Helper.FormatCitizenID(PrinoMex.Current.CitizenId);
                UpdateContent();
            }
            catch (Exception ex)
            {

            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so it does not navigate.
            return true;
        }

        async void BackButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // The waiting sign stays up until the pop has completed.
            FullWaitingSign.ShowWaitingSign(this);
            await NavigationUtils.PopPage(this);
            FullWaitingSign.RemoveWaitingSign(this);

        }

        async void DisAgreeButton_OnClicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            // The consent flag is set before navigation. The next page is the same whichever
            // button is pressed.
            IFinSaveDraftModel.Instance.IsSharingDataAccept = false;
            await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureIDCardScanAndInfoPage());
            FullWaitingSign.RemoveWaitingSign(this);
        }

        async void AgreeButton_OnClicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            IFinSaveDraftModel.Instance.IsSharingDataAccept = true;
            await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureIDCardScanAndInfoPage());
            FullWaitingSign.RemoveWaitingSign(this);
        }


    }
}
