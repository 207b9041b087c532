/*
 * Shows the outcome of a redeemed annual privilege: its name, description, redeem and expiry
 * dates, and the redemption code in one of three forms. The constructor stores the values, and
 * OnAppearing starts Loading on a background task. Loading shows a waiting sign and queues
 * SetLayoutInitial on the main thread to fill the labels; if that step throws, it navigates to a
 * red failure screen. The three tap handlers share selectedCodeTypeFlag with ClearCodeTypeButton
 * to switch which code panel and highlighted button are shown.
 */
using BrasaRex.Views.RENVILIA.Feature.Model;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Services.KSE;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature.Privileges.Annual
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnualRedeemSuccessCode : ContentPage
    {
        /// <summary>
        /// Raises a change notification so XAML bindings refresh; the page binds to itself, set at
        /// the end of the constructor.
        /// </summary>
        public string code { get { return _code; } set { _code = value; OnPropertyChanged("code"); } }
        public string PrivilegeName { get { return _privilegeName; } set { _privilegeName = value; OnPropertyChanged("PrivilegeName"); } }

        private string _privilegeName;
        private string _redeemDateText;
        private string _redeemDescription;
        private DateTime _redeemDate;
        private DateTime _dueDate;
        private string _code;
        private bool _exceptionFlag;

        /// <summary>
        /// Holds a CodeType cast to int. It starts at int's default, so before any tap
        /// ClearCodeTypeButton resets only the button whose CodeType equals that default, if any.
        /// </summary>
        private int selectedCodeTypeFlag;

        private readonly ImageSource _codeSelected = ImageSource.FromResource("BrasaRex.Images.KSE.kse_code_selected.png");
        private readonly ImageSource _codeUnselected = ImageSource.FromResource("BrasaRex.Images.KSE.kse_code_unselected.png");
        private readonly ImageSource _barcodeSelected = ImageSource.FromResource("BrasaRex.Images.KSE.kse_barcode_selected.png");
        private readonly ImageSource _barcodeUnselected = ImageSource.FromResource("BrasaRex.Images.KSE.kse_barcode_unselected.png");
        private readonly ImageSource _qrcodeSelected = ImageSource.FromResource("BrasaRex.Images.KSE.kse_qrcode_selected.png");
        private readonly ImageSource _qrcodeUnselected = ImageSource.FromResource("BrasaRex.Images.KSE.kse_qrcode_unselected.png");

        private PrivilegeBanner _privilegeBanner;
        private int _privilegeID;

        /// <summary>
        /// NO_GREEN_ICON makes SetLayoutInitial hide the success icon and header and show the back
        /// and home signs; any other mode leaves the XAML defaults.
        /// </summary>
        private AnnualRedeemSuccessCodeMode _currentMode;

        public AnnualRedeemSuccessCode(AnnualRedeemSuccessCodeMode mode, string privilegeName, string privilegeCode, DateTime redeemDate, DateTime dueDate, string redeemDescription)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            _currentMode = mode;
            _redeemDate = redeemDate;
            _redeemDescription = redeemDescription;
            _dueDate = dueDate;

            _privilegeName = privilegeName;
            // Assigned through the property so a change notification is raised, while the name
            // above is written straight to its field.
            code = privilegeCode;

            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reset on every appearance so a later failure can again push the failure screen once.
            _exceptionFlag = false;
            Task.Run(Loading);
        }

        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Queued because the label updates touch UI elements, and Loading runs off the
                // main thread.
                Device.BeginInvokeOnMainThread(SetLayoutInitial);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Stops a second failure from pushing another copy of the failure screen.
                    if (_exceptionFlag)
                    {
                        return;
                    }
                    _exceptionFlag = true;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(Mode.RED, KSEResources.kse_privilegePage_annual, KSEResources.kse_finalpage_redeemfailed_header, KSEResources.kse_error_message, KSEResources.kse_done, null), 1);
                });
            }
            finally
            {
                // Runs on both success and failure, so the waiting sign is removed in either case.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void SetLayoutInitial()
        {
            if(_currentMode == AnnualRedeemSuccessCodeMode.NO_GREEN_ICON)
            {
                NavigationBar.IsBackSignVisible = true;
                NavigationBar.IsHomeSignVisible = true;

                GreenIcon.IsVisible = false;
                Header.IsVisible = false;
            }

            LabelPrivilegeName.Text = _privilegeName;
            LabelRedeemDescription.Text = _redeemDescription;


            // Years are taken apart from the date format so the Thai offset can be added. For
            // example, a redeem year of 2000 displays as 2543 when the language is "th".
            var translatedRedeemYear = _redeemDate.Year;
            var translatedDueYear = _dueDate.Year;
            if (BrasaRex.SAL.PrinoMex.Current.Language.Equals("th"))
            {
                translatedRedeemYear += 543;
                translatedDueYear += 543;
            }

            // The "dd MMMM" pattern gives the day and the month name from the current culture, and
            // the adjusted year is appended after them.
            RedeemDateLabel.Text = KSEResources.kse_redeemSuccessWithCode_redeemDate_label + " " + _redeemDate.ToString("dd MMMM") + " " + translatedRedeemYear;
            ExpireDateLabel.Text = KSEResources.kse_redeemSuccessWithCode_expireDate_label + " " + _dueDate.ToString("dd MMMM") + " " + translatedDueYear;
        }

        private void OnCodeTapped(object sender, EventArgs e)
        {
            // Tapping the type that is already selected does nothing, so the image and panel are
            // not reset.
            if (selectedCodeTypeFlag == (int)CodeType.CODE)
                return;

            // Must run before the flag changes, because ClearCodeTypeButton reads the flag to find
            // the previously selected button.
            ClearCodeTypeButton();

            CodeStack.IsVisible = true;
            BarCodeStack.IsVisible = false;
            QRCodeStack.IsVisible = false;

            CodeBtn.Source = _codeSelected;
            selectedCodeTypeFlag = (int)CodeType.CODE;
        }

        private void OnBarCodeTapped(object sender, EventArgs e)
        {
            if (selectedCodeTypeFlag == (int)CodeType.BARCODE)
                return;

            ClearCodeTypeButton();

            CodeStack.IsVisible = false;
            BarCodeStack.IsVisible = true;
            QRCodeStack.IsVisible = false;

            BarCodeBtn.Source = _barcodeSelected;
            selectedCodeTypeFlag = (int)CodeType.BARCODE;
        }

        private void OnQRCodeTapped(object sender, EventArgs e)
        {
            if (selectedCodeTypeFlag == (int)CodeType.QRCODE)
                return;

            ClearCodeTypeButton();

            CodeStack.IsVisible = false;
            BarCodeStack.IsVisible = false;
            QRCodeStack.IsVisible = true;

            QRCodeBtn.Source = _qrcodeSelected;
            selectedCodeTypeFlag = (int)CodeType.QRCODE;
        }

        private async void OnMainMenuClicked(object sender, EventArgs e)
        {
            await NavigationUtils.PushAndRemoveNavigationStack(this, new PrivilegePage(), 1);
        }

        /// <summary>
        /// Reverts only the button of the currently flagged type to its unselected image. A flag
        /// matching no case leaves every button unchanged.
        /// </summary>
        private void ClearCodeTypeButton()
        {
            switch (selectedCodeTypeFlag)
            {
                case (int)CodeType.CODE:
                    CodeBtn.Source = _codeUnselected;
                    break;

                case (int)CodeType.BARCODE:
                    BarCodeBtn.Source = _barcodeUnselected;
                    break;

                case (int)CodeType.QRCODE:
                    QRCodeBtn.Source = _qrcodeUnselected;
                    break;
            }
        }
    }
}
