/*
 * Shows a read-only summary of the loan application held in IFinSaveDraftModel.Instance and
 * collects four consent check boxes before the user may continue. On first appearance, Loading
 * runs off the UI thread and posts SetLayoutInitial to the main thread, which fills the labels
 * from that shared draft model. Check box taps flip the IsCheckBox flags, swap their images and
 * recompute whether ConfirmButton is enabled, which needs boxes 3 and 4. Confirming copies the
 * four flags into the shared draft and saves it through IFinHelper and then the server with the
 * same save point. On success it shows a warning and pushes IFinConfirmNCBPage.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using BrasaRex.Views.Info;
using BrasaRex.DTO;
using BrasaRex.Resources;
using Newtonsoft.Json;
using ModernHttpClient;
using System.Globalization;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinConfirmInformation : ContentPage
    {
        private bool _isIndicatorRunning = false;
        /// <summary>
        /// The setter raises change notification on every assignment, even when the value is
        /// unchanged, so a bound indicator refreshes each time Loading sets it.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        public string InterestRateAcceptText
        {
            get
            {
                // The resource stores line breaks as the two characters backslash and n, so "line
                // one\nline two" is turned into two real lines before the label shows it.
                return IFinResources.ifinconfirminformation_interest_rate_accept_text.Replace("\\n", Environment.NewLine);
            }

        }

        /// <summary>
        /// All four start false, so the page opens with empty boxes and a disabled confirm button;
        /// SaveData maps each one to its own consent field.
        /// </summary>
        public bool IsCheckBox1 { get; set; }
        public bool IsCheckBox2 { get; set; }
        public bool IsCheckBox3 { get; set; }
        public bool IsCheckBox4 { get; set; }

        /// <summary>
        /// The same value goes to IFinHelper.SaveDraftData, IFinDraftModel.Current.LatestSavePoint
        /// and the server save in ConfirmButton_Clicked.
        /// </summary>
        const int lastSavePoint = 9;

        /// <summary>
        /// Cleared only inside the main-thread block in Loading, so later appearances, such as
        /// after closing a modal terms page, do not rebuild the summary.
        /// </summary>
        bool _isFirstLoad = true;
        string url = string.Empty;

        const string _numberFormat = "{0:n0}";
        string _firstName;
        string _lastName;
        DateTime? _custDOB;
        string _custCitizenID;
        string _custFullAddress;
        string _custTotalIncome;
        string _requestAmount;
        string _repaymentDualation;
        string _repaymentAmountPerMonth;
        string _interestRate;
        string _accNoToRecieve;
        BankEntity _bankToRecieve;
        public IFinDraftModel Model { get; set; }

        CustomStatusBar StatusBar;

        int retry4;
        int retry1;
        int retry2;
        int retry3;
        bool finished4;
        bool finished1;
        bool finished2;
        bool finished3;
        bool saved1;
        bool saved2;
        bool saved3;
        bool saved4;
        bool failed;
        const int MAX_RETRY = 3;

        /// <summary>
        /// StatusBar is built before InitializeComponent but added to STStatusBar after it, because
        /// named XAML elements exist only once InitializeComponent has run. Any failure is only
        /// logged, which can leave the page partly built.
        /// </summary>
        public IFinConfirmInformation()
        {
            try
            {
                StatusBar = new CustomStatusBar(4, IFinModel.Instance.StatusBarText, 3);

                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                // Bindings resolve against this page, so IsIndicatorRunning and
                // InterestRateAcceptText are read straight from its properties.
                BindingContext = this;

                STStatusBar.Children.Add(StatusBar);

                UpdateCheckBoxImage(BtnCheckBox1, IsCheckBox1);
                UpdateCheckBoxImage(BtnCheckBox2, IsCheckBox2);
                UpdateCheckBoxImage(BtnCheckBox3, IsCheckBox3);
                UpdateCheckBoxImage(BtnCheckBox4, IsCheckBox4);
                CheckEnabledButton();
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The page view is logged on every appearance, while the summary is loaded only on
                // the first.
                PrinoMex.Current.PostPageView("iFinReviewLoanInformation", "ApplyIFin");

                if (_isFirstLoad)
                {
                    // Loading is not awaited, so OnAppearing returns at once and any error inside
                    // Loading goes to its own catch block.
                    Task.Run(Loading);
                }
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        async Task Loading()
        {
            try
            {
                // Every UI change is queued with BeginInvokeOnMainThread, which returns without
                // waiting. RemoveWaitingSign below can therefore run before the queued
                // SetLayoutInitial has finished.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });

                FullWaitingSign.ShowWaitingSign(this);

                Device.BeginInvokeOnMainThread(() =>
                {
                    SetLayoutInitial();

                    IsIndicatorRunning = false;
                    _isFirstLoad = false;
                });

                FullWaitingSign.RemoveWaitingSign(this);

            }
            catch (Exception ex)
            {
                // On failure the waiting sign is removed before the error dialog is awaited, so
                // the dialog is not hidden behind it.
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);

                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Reads only IFinSaveDraftModel.Instance.saveAllPageDataModel and writes the summary
        /// labels. The empty catch swallows any failure, so labels set before it keep their new
        /// text and the rest keep whatever they had.
        /// </summary>
        void SetLayoutInitial()
        {
            try
            {
                // These prefixes go before the province, district and sub-district names. The
                // district and sub-district pair is replaced when the province description differs
                // from the literal compared below.
                string subDistrict = "แขวง";
                string district = "เขต";
                string provice = "จังหวัด";

                string address1 = string.Empty;
                string address2 = string.Empty;
                string address3 = string.Empty;
                string address4 = string.Empty;
                string addressZipcode = string.Empty;
                string fullAddress = string.Empty;
                

                // "01" selects the home address fields and "02" the office fields. Any other value
                // leaves fullAddress empty, so the address label shows nothing.
                if (IFinSaveDraftModel.Instance.saveAllPageDataModel.Mailing_Address == "01")
                {
                    if (IFinSaveDraftModel.Instance.saveAllPageDataModel.Province_Des != "กรุงเทพมหานคร")
                    {
                        subDistrict = "ตำบล";
                        district = "อำเภอ";
                    }
                    
                    address1 = IFinSaveDraftModel.Instance.saveAllPageDataModel.Address.Trim();
                    address2 = $"{provice}{IFinSaveDraftModel.Instance.saveAllPageDataModel.Province_Des}";
                    address3 = $"{district}{IFinSaveDraftModel.Instance.saveAllPageDataModel.District_Des}";
                    address4 = $"{subDistrict}{IFinSaveDraftModel.Instance.saveAllPageDataModel.Sub_District_Des}";
                    addressZipcode = IFinSaveDraftModel.Instance.saveAllPageDataModel.Zipcode_Des;
                    // The parts are ordered street, sub-district, district, province, zipcode, so
                    // address4 and address3 come before address2. Each prefix joins its name with
                    // no space.
                    fullAddress = $"{address1} {address4} {address3} {address2} {addressZipcode}";
                }

                if (IFinSaveDraftModel.Instance.saveAllPageDataModel.Mailing_Address == "02")
                {
                    if (IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Province_Des != "กรุงเทพมหานคร")
                    {
                        subDistrict = "ตำบล";
                        district = "อำเภอ";
                    }
                    address1 = IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Address.Trim();
                    address2 = $"{provice}{IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Province_Des}";
                    address3 = $"{district}{IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_District_Des}";
                    address4 = $"{subDistrict}{IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Sub_District_Des}";
                    addressZipcode = IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Zipcode_Des;
                    fullAddress = $"{address1} {address4} {address3} {address2} {addressZipcode}";
                }

                LabelFullName.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_First_Name + " " + IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Last_Name;
                LabelCitizanID.Text = Helper.FormatCitizenID(IFinSaveDraftModel.Instance.saveAllPageDataModel.Id_No);
                LabelMoblie.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone;
                LabelFullAddress.Text = fullAddress;
                // "#,#" with the invariant culture groups thousands with commas, so 150000 becomes
                // "150,000". Zero gives an empty string, because "#" prints no insignificant
                // zeros.
                LabelRequestAmount.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Amt.ToString("#,#", CultureInfo.InvariantCulture);
                LabelInterestRate.Text = $"{IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Interest}%";
                LabelRepaymentDulation.Text = $"{IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Term} เดือน";
                LabelRepaymentAmountPerMonth.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Installment.ToString("#,#", CultureInfo.InvariantCulture);
                LabelBankToRecieveName.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Bank_Des;
                ImageBankToRecieveLogo.Source = AccountUtils.GetCircleBankImageSource(IFinSaveDraftModel.Instance.saveAllPageDataModel.Bank_Code);
                LabelAccountNumberToRecieve.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Account_Number;

                // "1" shows the manual repayment text and "2" the automatic one; any other value,
                // null included, clears the label.
                switch (IFinSaveDraftModel.Instance.saveAllPageDataModel.Payment_Type)
                {
                    case "1":
                        LabelReplaymentMethod.Text = IFinResources.ifinconfirminformation_patment_manual;
                        break;
                    case "2":
                        LabelReplaymentMethod.Text = IFinResources.ifinconfirminformation_patment_auto;
                        break;
                    default:
                        LabelReplaymentMethod.Text = string.Empty;
                        break;
                }

            }
            catch (Exception)
            {

            }
        }

        void OnScrolled(object sender, ScrolledEventArgs e)
        {
            ScrollView scrollView = sender as ScrollView;

            // A remaining distance under 21 counts as the bottom. For example, content height
            // 1000, view height 600 and ScrollY 390 leave 10, so the button state is recomputed.
            if (scrollView.ContentSize.Height - scrollView.Height - e.ScrollY < 21)
            {
                CheckEnabledButton();
            }
        }

        void CheckEnabledButton()
        {
            // Only boxes 3 and 4 decide the button; boxes 1 and 2 are saved but never block
            // confirmation.
            if (IsCheckBox3 && IsCheckBox4)
            {
                ConfirmButton.IsEnabled = true;
            }
            else
            {
                ConfirmButton.IsEnabled = false;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the page is not popped
            // by it.
            return true;
        }

        /// <summary>
        /// Two analytics events are sent before any saving starts. The waiting sign then covers
        /// both the helper save and the server save.
        /// </summary>
        public async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickiFinReviewLoanInformationDone", "Y");
            PrinoMex.Current.EvdemexEvent("ifin.confirm", "iFin", "", "Click confirm on confirm page", DateTime.Now);
            FullWaitingSign.ShowWaitingSign(this);

            // SaveData must run before IFinHelper.SaveDraftData so that the stored draft carries
            // the current consent flags.
            SaveData();
            IFinHelper.SaveDraftData(lastSavePoint);


            await Task.Run(async () =>
            {

                // The value is set before the server call, which reads it back as its second
                // argument.
                IFinDraftModel.Current.LatestSavePoint = lastSavePoint;


                ResultEntity saveDraft = await PrinoMex.Current.Connection.IFinSaveDraftData(IFinModel.Instance.DraftId, IFinDraftModel.Current.LatestSavePoint);
                ResultEntity result = saveDraft;
                try
                {
                    // The result is handled on the main thread because DisplayAlert and navigation
                    // are UI calls. The NCB page is pushed only after the user dismisses the
                    // alert.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (!result.IsError())
                        {
                            await DisplayAlert(IFinResources.txt_attention, IFinResources.text_ncb_warning, IFinResources.ok);
                            await NavigationUtils.PushPageWithoutTabBar(this, new IFinConfirmNCBPage());
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                    });
                    // This removal does not wait for the posted block, and the sign is removed
                    // again after the task completes.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }

            });

            FullWaitingSign.RemoveWaitingSign(this);
        }


        private void SaveData()
        {
            // Unticked boxes are written as false as well, so every save overwrites all four
            // consent fields.
            IFinSaveDraftModel.Instance.saveAllPageDataModel.Content_Consent = IsCheckBox1;
            IFinSaveDraftModel.Instance.saveAllPageDataModel.Content_Credit_Risk = IsCheckBox2;
            IFinSaveDraftModel.Instance.saveAllPageDataModel.Content_Interest = IsCheckBox3;
            IFinSaveDraftModel.Instance.saveAllPageDataModel.Content_Terms_Condition = IsCheckBox4;
        }

        /// <summary>
        /// Both images are embedded resources, loaded by manifest name from the BrasaRex
        /// assembly.
        /// </summary>
        void UpdateCheckBoxImage(Image checkBoxImage, bool isCheck)
        {
            checkBoxImage.Source = isCheck ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png") : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
        }
        void OnCheckBoxClicked1(object sender, EventArgs e)
        {
            // Each box handler flips its flag, swaps the image and recomputes the button, so the
            // image and the button always follow the latest flag.
            IsCheckBox1 = !IsCheckBox1;
            UpdateCheckBoxImage(BtnCheckBox1, IsCheckBox1);
            CheckEnabledButton();
        }
        void OnCheckBoxClicked2(object sender, EventArgs e)
        {
            IsCheckBox2 = !IsCheckBox2;
            UpdateCheckBoxImage(BtnCheckBox2, IsCheckBox2);
            CheckEnabledButton();
        }
        void OnCheckBoxClicked3(object sender, EventArgs e)
        {
            IsCheckBox3 = !IsCheckBox3;
            UpdateCheckBoxImage(BtnCheckBox3, IsCheckBox3);
            CheckEnabledButton();
        }
        void OnCheckBoxClicked4(object sender, EventArgs e)
        {
            IsCheckBox4 = !IsCheckBox4;
            UpdateCheckBoxImage(BtnCheckBox4, IsCheckBox4);
            CheckEnabledButton();
        }

        private async void TermAndCon1_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Opens the terms page for box 1 modally. Viewing it does not tick the box, and a
                // failure to open is only logged.
                Page page = new IFinTermAndCon(IFinTermAndCon.TermAndCon.IFinAcceptTermConPage_checkbox1);

                await Navigation.PushModalAsync(page);

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void TermAndCon2_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Works like TermAndCon1_Tapped, but opens the terms page for box 2.
                Page page = new IFinTermAndCon(IFinTermAndCon.TermAndCon.IFinAcceptTermConPage_checkbox2);

                await Navigation.PushModalAsync(page);

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void TermAndCon3_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Works like TermAndCon1_Tapped, but opens the terms page for box 3.
                Page page = new IFinTermAndCon(IFinTermAndCon.TermAndCon.IFinAcceptTermConPage_checkbox3);

                await Navigation.PushModalAsync(page);

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void TermAndCon4_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Works like TermAndCon1_Tapped, but opens the terms page for box 4.
                Page page = new IFinTermAndCon(IFinTermAndCon.TermAndCon.IFinAcceptTermConPage_checkbox4);

                await Navigation.PushModalAsync(page);

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
