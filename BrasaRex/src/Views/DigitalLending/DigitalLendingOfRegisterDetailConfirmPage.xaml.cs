/*
 * Shows a loan applicant a read-only summary of their application, lists their document photos,
 * and collects consent checkboxes before the credit-bureau step. All data is read from and written
 * back to the shared RegisterDetailModel.Current. The constructor fills the display strings and
 * photo rows, then binds the page to itself. Each checkbox toggle updates its icon, writes a
 * consent flag to the model and rechecks whether AgreeButton is enabled. Each term link fetches a
 * language-specific URL through OnLoadTerms and opens it in a modal page. AgreeButton fetches
 * bureau data, stores its reference and terms, and pushes the next page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterDetailConfirmPage : ContentPage
    {
        /// <summary>
        /// Embedded-resource name of the placeholder image that GetImage returns when it cannot
        /// build a stream source.
        /// </summary>
        private const string PathImgDefault = "BrasaRex.Images.DigitalLending.take_picture_default.png";

        public DigitalLendingOfRegisterDetailConfirmPage()
        {
            try
            {
                // This must come before SetCustomerProfile, because Trancdate reads
                // NCBRefDateTime.Value.
                RegisterDetailModel.Current.NCBRefDateTime = DateTime.Now;
                // The page has no property-change notification, so every display string is filled
                // before BindingContext is set below.
                SetCustomerProfile();
                
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                GetImageDocument();

                // Each photo row gets 80 units of height, so three photos give a list 240 high.
                listView.HeightRequest = ShowDocumentList.Count * 80;

                BindingContext = this;

                // These calls come after InitializeComponent because they set the checkbox images
                // and AgreeButton. They also push the initial false flags into the model.
                UpdateAgreeButton1();
                UpdateAgreeButton4();
                UpdateAgreeButton5();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            // Runs each time the page becomes visible, including on return from pushed pages, so
            // the page view is posted again each time.
            base.OnAppearing();

            //Marketing Service Log: รอเสนอเงินกู้ เพื่อพิจารณา
            // , ขอกดปุ่ม "ตรวจสอบเรียบร้อย" (iFinReviewLoanInformation.ClickiFinReviewLoanInformationDone)

            PrinoMex.Current.PostPageView("iFinReviewLoanInformation", "ApplyIFin");
          
        }

        public bool IsCheckBox1 { get; set; }
        public bool IsCheckBox2 { get; set; } = true;
        public bool IsCheckBox3 { get; set; }
        public bool IsCheckBox4 { get; set; }
        public bool IsCheckBox5 { get; set; }

        public bool pageIsswap { get; set; }
        public bool IsCheckBox4Read { get; set; }
        public bool IsCheckBox5Read { get; set; }

        public string Fullname { get; set; }
        public string Birthdate { get; set; }
        public string Personalid { get; set; }
        public string Phonenumber { get; set; }
        public string Trancdate { get; set; }
        public string Addressdoc { get; set; }
        public string Producttype { get; set; }
        public string Requestloan { get; set; }
        public string Durationpaydebt { get; set; }

        public ObservableCollection<DigitalLendingOfListPhotoPage.DataModel> PhotoList { get; set; } = new ObservableCollection<DigitalLendingOfListPhotoPage.DataModel>();

        public List<Imagedatalist> ShowDocumentList { get; set; } = new List<Imagedatalist>();

        /// <summary>
        /// Copies profile and loan values from the model into the bound strings. Any exception is
        /// logged and leaves the remaining fields unset.
        /// </summary>
        public void SetCustomerProfile()
        {
            try
            {
                Fullname = RegisterDetailModel.Current.ConfirmProfileData.FullNameDisplay;
                // A missing birth date shows as an empty string instead of throwing.
                Birthdate = RegisterDetailModel.Current.ConfirmProfileData.Extra_BirthDate.HasValue ? RegisterDetailModel.Current.ConfirmProfileData.Extra_BirthDate.Value.ToDateStringFormat() : "";

                Personalid = Helper.FormatCitizenID(RegisterDetailModel.Current.ConfirmProfileData.Extra_IdNo);          
                
       
                Phonenumber = Helper.FormatMobile(RegisterDetailModel.Current.CustomerProfile.CustInfoBus.MobileNoOTP);

                Trancdate = RegisterDetailModel.Current.NCBRefDateTime.Value.ToDateTimeStringFormat();

                Addressdoc = RegisterDetailModel.GetAddressSendDocumentOfPLoan(RegisterDetailModel.Current);

                Producttype = DigitalLendingResources.loan_type;

                // A full-amount request shows a fixed title. Otherwise AmountMin is parsed and
                // formatted with N0, so "50000" shows as "50,000" (separator depends on culture),
                // followed by two spaces and the baht unit.
                Requestloan = RegisterDetailModel.Current.Page4.IsAmountFull ? DigitalLendingResources.register_detail_loan_information_credit_full_title
                               : $"{Helper.StrToDecimal(RegisterDetailModel.Current.Page4.AmountMin).ToString("N0")}  {DigitalLendingResources.baht}";

                // With DurationOption 12 this gives "12  " plus the month label. A null option
                // gives an empty string.
                Durationpaydebt = RegisterDetailModel.Current.Page4.DurationOption != null ? $"{RegisterDetailModel.Current.Page4.DurationOption.Value}  {DigitalLendingResources.month}" : "";
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Builds one row per image. Rows are ordered by RequestDocumentMapIdList, and each id is
        /// matched against every requested document. A duplicated id adds its document's images
        /// twice, and an id with no match adds nothing.
        /// </summary>
        public void GetImageDocument()
        {
            ShowDocumentList.Clear();
            foreach (var docId in RegisterDetailModel.Current.Page0.RequestDocumentMapIdList)
            {
                var listdata_in_list = RegisterDetailModel.Current.Page0.RequestDocumentList;
                foreach (var list_doc in listdata_in_list)
                {
                    if (list_doc.RequireDocument.DocMapId == docId)
                    {
                        var documenttype = list_doc.RequireDocument.NameDisplay;
                        var photo_list = list_doc.Images;
                        foreach (var imagelist in photo_list)
                        {
                            // For an image with Sequence 3 the label is the sequence resource
                            // text, a space, then "3".
                            ShowDocumentList.Add(new Imagedatalist
                            {
                                ReqDocType = documenttype,
                                DisplayName = BrasaRex.Resources.DigitalLendingResources.list_photo_sequence_thaionly + " " + (imagelist.Sequence.Value.ToString("N0")),
                                ImageShow = GetImage(imagelist.Filename)
                            });
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Opens a full view of the tapped photo with its document type and label.
        /// </summary>
        private async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                Imagedatalist CompareList = e.SelectedItem as Imagedatalist;
                if (CompareList != null)
                {
                    var PhotoWaitingPage = new DigitalLendingOfPhotoViewPage(CompareList.ReqDocType, CompareList.DisplayName, CompareList.ImageShow);
                    await Navigation.PushAsync(PhotoWaitingPage);
                }
                // Clearing the selection lets the same row be tapped again. The event this raises
                // carries a null item, which the check above skips.
                listView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returns a lazily opened file stream for a stored photo.
        /// </summary>
        private ImageSource GetImage(string dataFile)
        {
            try
            {
                // FromStream only invokes the lambda when the image loads. The catch therefore
                // covers building the source, not opening the file.
                return ImageSource.FromStream(() =>
                {
                    var s = DependencyService.Get<IFileService>().OpenFileInput(dataFile);
                    return s;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }

            return ImageSource.FromResource(PathImgDefault, (Assembly)null);
        }

        #region swap

        /// <summary>
        /// Flips between the main and swapped views. The swapped view hides the subtitle, the first
        /// section and the swap button, and shows the swap title.
        /// </summary>
        private void Isswap()
        {
            pageIsswap = !pageIsswap;
            if (pageIsswap == true)
            {
                title_swap.Text = DigitalLendingResources.register_detail_confirm_page_swap_main_title;
            }
            else
            {
                title_swap.Text = DigitalLendingResources.register_detail_confirm_page_main_title;
            }
            subtitle_swap.IsVisible = !pageIsswap;
            isswappage1.IsVisible = !pageIsswap;
            Button_swap0.IsVisible = !pageIsswap;


        }
        #endregion



        #region check_box_agree
        /// <summary>
        /// Each checkbox handler toggles its flag, then calls its Update method so the icon, model
        /// flag and AgreeButton stay in step.
        /// </summary>
        private void OnCheckBoxClicked1(object sender, EventArgs e)
        {
            IsCheckBox1 = !IsCheckBox1;
            UpdateAgreeButton1();
        }

        /// <summary>
        /// Opens the interest-and-fee terms for checkbox 1. It returns quietly when no URL came
        /// back, because OnLoadTerms has already shown any error.
        /// </summary>
        private async void OnTermClicked1(object sender, EventArgs e)
        {
            try
            {
                var termUrl = await OnLoadTerms(SubTypeTermandConditions.InterestRatesAndFeesDetails);
                if (Helper.IsNoValue(termUrl))
                {
                    return;
                }
                // The term page receives this page and a checkbox-specific type, along with the
                // title and URL.
                var resource = new DigitalLendingOfRegisterDetailConfirmTermPage(this, DigitalLendingConfirmTermPageType.DigitalLendingOfRegisterDetailConfirmPage_CheckBox1,
                    DigitalLendingResources.register_detail_confirm_page_comfirmbutton_1_title, termUrl);
                await Navigation.PushModalAsync(resource);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Checkbox 4 is recorded in the model as the cross-sell consent flag. It does not affect
        /// AgreeButton.
        /// </summary>
        private void OnCheckBoxClicked4(object sender, EventArgs e)
        {
            IsCheckBox4 = !IsCheckBox4;
            UpdateAgreeButton4();
        }

        private async void OnTermClicked4(object sender, EventArgs e)
        {
            try
            {
                var termUrl = await OnLoadTerms(SubTypeTermandConditions.CreditInformationDisclosureConsent);
                if (Helper.IsNoValue(termUrl))
                {
                    return;
                }
                var resource = new DigitalLendingOfRegisterDetailConfirmTermPage(this, DigitalLendingConfirmTermPageType.DigitalLendingOfRegisterDetailConfirmPage_CheckBox4,
                    DigitalLendingResources.register_detail_confirm_page_comfirmbutton_4, termUrl);
                await Navigation.PushModalAsync(resource);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Checkbox 5 is recorded in the model as the credit-scoring consent flag. It does not
        /// affect AgreeButton.
        /// </summary>
        private void OnCheckBoxClicked5(object sender, EventArgs e)
        {
            IsCheckBox5 = !IsCheckBox5;
            UpdateAgreeButton5();
        }

        private async void OnTermClicked5(object sender, EventArgs e)
        {
            try
            {
                var termUrl = await OnLoadTerms(SubTypeTermandConditions.CreditRiskModels);
                if (Helper.IsNoValue(termUrl))
                {
                    return;
                }
                var resource = new DigitalLendingOfRegisterDetailConfirmTermPage(this, DigitalLendingConfirmTermPageType.DigitalLendingOfRegisterDetailConfirmPage_CheckBox5,
                    DigitalLendingResources.register_detail_confirm_page_comfirmbutton_5, termUrl);
                await Navigation.PushModalAsync(resource);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion



        /// <summary>
        /// Public so it can be called from outside the page as well as from the toggle handlers.
        /// </summary>
        public void UpdateAgreeButton1()
        {
            BtnCheckBox1.Source = IsCheckBox1 ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png") : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            RegisterDetailModel.Current.IsLoanAcceptTermOfTcFlg = IsCheckBox1;
            checkacceptAgreeButton();
        }

        public void UpdateAgreeButton4()
        {
            BtnCheckBox4.Source = IsCheckBox4 ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png") : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            RegisterDetailModel.Current.IsLoanAcceptTermOfConsentCrossSellFlg = IsCheckBox4;
            checkacceptAgreeButton();
        }

        public void UpdateAgreeButton5()
        {
            BtnCheckBox5.Source = IsCheckBox5 ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png") : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            RegisterDetailModel.Current.IsLoanAcceptTermOfConsentCreditScoringFlg = IsCheckBox5;
            checkacceptAgreeButton();
        }

        /// <summary>
        /// Only checkbox 1 gates AgreeButton.
        /// </summary>
        private void checkacceptAgreeButton()
        {
            AgreeButton.IsEnabled = IsCheckBox1;

            // When Helper.IsFixTestMyDeviceGUID is true and a bureau reference number is already
            // stored, the button is enabled even with checkbox 1 unticked.
            if (Helper.IsFixTestMyDeviceGUID == true)// สำหรับ TEST กด ถามหนี้ ได้เลย
            {
                if (!Helper.IsNoValue(RegisterDetailModel.Current.NCBRefNo))
                {
                    AgreeButton.IsEnabled = true;
                }
            }
        }

        #region Button_navigation_next_and_cancel
        /// <summary>
        /// In the swapped view this returns to the main view instead of leaving. Otherwise it
        /// navigates to DigitalLendingOfRegisterDetailPage1 through NavigationUtils.
        /// </summary>
        private async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                //ทำ SWAP BACK

                if (pageIsswap)
                {
                    Isswap();
                    return;
                }
                else
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRegisterDetailPage1(), 1);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }

        }
        public async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            // The event is posted before the try block, so it is logged even when the bureau call
            // fails.
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickiFinReviewLoanInformationDone", "Y");

            try
            {
                // The finally block removes the waiting sign on every path, including the early
                // return after an error dialog.
                FullWaitingSign.ShowWaitingSign(this);
                var ncb = await PrinoMex.Current.Connection.DigitalLending_GetNCBData();
                if (ncb.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, ncb);
                    return;
                }

                // Trimmed values are stored in the shared model for the next page. A non-empty
                // NCBRefNo also affects checkacceptAgreeButton on the test-device path.
                RegisterDetailModel.Current.NCBRefNo = Helper.Trim(ncb.NCBRunningID);
                RegisterDetailModel.Current.NCBTerms = Helper.Trim(ncb.NCBTerms);

                await Navigation.PushAsync(new DigitalLendingOfRegisterDetailConfirmNCBPage());
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        #endregion

        /// <summary>
        /// Fetches the terms document for a subtype and returns its URL, or an empty string on
        /// error or exception.
        /// </summary>
        private async Task<string> OnLoadTerms(SubTypeTermandConditions subType)
        {
            string termUrl = "";
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The enum's integer value is sent as text, so a subtype with value 3 is sent as
                // "3".
                string type = Helper.ObjToStr((int)subType);
                WebContentEntity terms = await PrinoMex.Current.Connection.GetContentTermAndCond(type, PrinoMex.Current.Language);
                if (terms != null && !terms.IsError())
                {
                    // Language "th" selects the Thai path. Any other language selects the English
                    // path.
                    termUrl = PrinoMex.Current.Language == "th" ? terms.KMAHTMLPathTH : terms.KMAHTMLPathEN;
                }
                else
                {
                    // The else branch also runs when terms is null; the alert then shows no
                    // message text.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
                    });
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // Runs before the queued alert is displayed, so the waiting sign is already gone
                // when the alert appears.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            return termUrl;
        }
    }
}
