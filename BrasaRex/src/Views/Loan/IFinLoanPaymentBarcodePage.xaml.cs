/*
 * Shows a loan payment barcode for one account. The constructor stores the account and barcode
 * result, builds the XAML controls, then decodes the Base64 barcode image and fills labels for the
 * barcode value, service code, account reference, amount due and card name. The page binds to
 * itself, so its flag properties drive the XAML through change notifications. The loading
 * indicator is switched on in the constructor and switched off on the first OnAppearing only.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Loan
{

    public partial class IFinLoanPaymentBarcodePage : ContentPage
    {
        private bool _isIndicatorRunning = false;
        private bool _isShowNoData = false;
        AccountEntity account;
        StatementList statement;
        ResultEntity BarCode;
        private bool _isOldBilling = false;

        SyrorelConnection connection = PrinoMex.Current.Connection;

        int indexHistory = -1;

        public IFinLoanPaymentBarcodePage(AccountEntity _account, ResultEntity barcode)
        {
            // Order matters here: BeforeInitialForm stores the inputs first, and AfterInitialForm
            // must follow InitializeComponent because the named image and label controls it sets
            // exist only after the XAML is loaded.
            BeforeInitialForm(_account, barcode);
            InitializeComponent();
            AfterInitialForm();
        }
        bool _initialForm = true;
        bool _isCurrentBilling = true;
        /// <summary>
        /// Each setter raises OnPropertyChanged with the property name so that bindings on this
        /// page, which is its own BindingContext, pick up the new value.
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
                this.OnPropertyChanged("IsIndicatorRunning");
            }
        }
        public bool IsShowNoData
        {
            get
            {
                return _isShowNoData;
            }
            set
            {
                _isShowNoData = value;
                this.OnPropertyChanged("IsShowNoData");
            }
        }
        public bool IsCurrentBilling
        {
            get
            {
                return _isCurrentBilling;
            }
            set
            {
                _isCurrentBilling = value;
                this.OnPropertyChanged("IsCurrentBilling");
            }
        }
        public bool IsOldBilling
        {
            get
            {
                return _isOldBilling;
            }
            set
            {
                _isOldBilling = value;
                this.OnPropertyChanged("IsOldBilling");
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The flag makes this run once; later appearances, such as returning from another
                // page, leave the indicator as it is.
                if (_initialForm)
                {
                    IsIndicatorRunning = false; //show data
                    _initialForm = false;
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Pops the top page of the modal stack and returns that page.
        /// </summary>
        async Task<Page> LogOutAndClose()
        {
            return await Navigation.PopModalAsync();
        }
        private void AfterInitialForm()
        {
            try
            {
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
                this.BindingContext = this;
                if (BarCode != null && !BarCode.IsError())
                {                    
                    string barcodeString = BarCode.ResultValue;
                    // ResultValue must be Base64 image bytes; bad or missing input throws, the error
                    // is shown and the image is left empty while the labels below are still filled.
                    try
                    {
                        byte[] dataImg = Convert.FromBase64String(barcodeString);

                        // The factory opens a fresh MemoryStream over the same decoded bytes each
                        // time the image source reads it.
                        BarcodeImageDisplay.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(dataImg));
                    }
                    catch (Exception ex)
                    {
                        // The error dialog is queued on the main thread rather than shown inline
                        // during construction.
                        Device.BeginInvokeOnMainThread(async () => await Services.ErrorUtils.ShowErrorDialog(this, ex));
                    }
                }

                // This runs even when BarCode is null or an error result; a null BarCode leaves
                // the barcode value empty while the other labels are still filled.
                LabelBarcodeValue.Text = BarCode?.ResultID;
                LabelServiceCode.Text = account.ServiceCode;
                LabelAccountRef1.Text = Services.AccountUtils.GetDisplayAccountNo(account.ACRef1);
                LabelMinimumPaymentAmount.Text = account.TotalBalanceDue.ToDisplayAmount() + " " + "THB";

                // For Thai, the page shows the Thai card name, passing the English name and then
                // an empty string as GetValueOrDefault fallbacks; any other language reverses the
                // two names.
                if(SAL.PrinoMex.Current.Language == "th")
                {
                    LabelName.Text = account.CardNameTH.GetValueOrDefault(account.CardNameEN.GetValueOrDefault(""));
                }
                else
                {
                    LabelName.Text = account.CardNameEN.GetValueOrDefault(account.CardNameTH.GetValueOrDefault(""));
                }
            }
            catch (Exception ex)
            {

            }
        }
        private void BeforeInitialForm(AccountEntity _account, ResultEntity barcode)
        {
            try
            {
                // These change notifications fire before BindingContext is assigned, so they only
                // set the backing fields, which the bindings read once the context is set.
                this.IsIndicatorRunning = true;
                this.IsShowNoData = false;

                account = _account;
                BarCode = barcode;
            }
            catch (Exception ex)
            {

            }
        }
    }
}
