/*
 * Shows a confirmation screen for registering an account against a mobile number, a citizen ID or
 * both, and then submits that registration. The constructor stores the account, the transaction
 * list and the two selection flags. OnAppearing builds the detail rows into DetailStackLayout,
 * taking identifiers and references from the transaction list. NextButton_Clicked confirms with
 * the server connection, then either opens the OTP page when mobile is selected or completes the
 * registration directly and opens the result page. The selection flags, with the derived _isOne,
 * are passed on to whichever page follows.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RegisterPromptPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : ContentPage
    {
        private AccountEntity _account;
        /// <summary>
        /// Set only at the end of a full build in OnAppearing, so that later appearances, such as
        /// coming back from a pushed page, do not add the same rows again.
        /// </summary>
        private bool _isLoaded;
        private TransactionList _transactionList;
        private string _mobileNo;
        private string _citizenId;
        private bool _isMobile;
        private bool _isCitizen;
        /// <summary>
        /// False only when both mobile and citizen ID are selected, otherwise true; passed
        /// unchanged to the OTP page and the result page.
        /// </summary>
        private bool _isOne;
        private bool _isRunFullWaitingSign;
        /// <summary>
        /// Busy flag that NextButton_Clicked holds true while its server calls run; raising the
        /// change notification lets bindings on this page follow it.
        /// </summary>
        public bool IsRunFullWaitingSign { get { return _isRunFullWaitingSign; } set { _isRunFullWaitingSign = value; OnPropertyChanged("IsRunFullWaitingSign"); } }

        public ConfirmationPage(AccountEntity account, TransactionList transactionList, string mobileNo, string citizenId, bool isMobile = false, bool isCitizen = false)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            _account = account;
            _transactionList = transactionList;
            _mobileNo = mobileNo;
            _citizenId = citizenId;
            _isMobile = isMobile;
            _isCitizen = isCitizen;

            // Worked example: isMobile true and isCitizen true give _isOne false; true with false,
            // false with true, or both false all give true.
            if (isMobile && isCitizen != false) { _isOne = false; }
            else { _isOne = true; }

            // The page is its own binding context, which is how IsRunFullWaitingSign reaches its
            // bindings.
            BindingContext = this;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            string title;
            string fullName;
            string accountType;

            // Identifier and reference texts start empty, so a row still appears with a blank
            // value when Ref1 or RefNo is null.
            string mobileNo = "";
            string reference = "";

            string label;
            string mobileNoLabel;

            string citizenIdeNo = "";
            string referenceCitizenId = "";

            string dateLabel;
            string dateDetail = "";

            if (!_isLoaded)
            {
                string name = PrinoMex.Current.CustomerFirstName;
                string surName = PrinoMex.Current.CustomerLastName;

                fullName = name + " " + surName;

                var image = AccountUtils.GetCircleAccountImage(_account);
                title = RegisterPromptPayResources.regpp_account_name;
                accountType = AccountUtils.GetTypeMaskAccount(_account.AccNo);

                var view = new SYRORELConfirmView(image, title, fullName, new[] { accountType });
                DetailStackLayout.Children.Add(view);

                // With no transactions only the account row is added, because the identifier rows
                // and the date row below all read from Transaction[0].
                if (_transactionList.Transaction.Count == 0)
                {
                    return;
                }

                // With two transactions the citizen ID comes from index 0 and the mobile number
                // from index 1, and each row is added only when its flag is set.
                if (_transactionList.Transaction.Count == 2)
                {
                    if (_isMobile)
                    {
                        var image1 = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png");
                        mobileNoLabel = RegisterPromptPayResources.regpp_mobile_no;

                        if (_transactionList.Transaction[1].Ref1 != null) { mobileNo = AccountUtils.GetDisplayMobileNo(_transactionList.Transaction[1].Ref1); }

                        if (_transactionList.Transaction[1].RefNo != null) { reference = RegisterPromptPayResources.regpp_reference + " " + _transactionList.Transaction[1].RefNo; }

                        var mobileNoView = new SYRORELConfirmView(image1, mobileNoLabel, mobileNo, new[] { reference });
                        DetailStackLayout.Children.Add(mobileNoView);
                    }

                    if (_isCitizen)
                    {
                        var image2 = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Apply.confirm_citizen_id.png");
                        label = RegisterPromptPayResources.regpp_citizen_id;

                        if (_transactionList.Transaction[0].Ref1 != null) { citizenIdeNo = AccountUtils.GetDisplayCitizenID(_transactionList.Transaction[0].Ref1); }

                        if (_transactionList.Transaction[0].RefNo != null) { referenceCitizenId = RegisterPromptPayResources.regpp_reference + " " + _transactionList.Transaction[0].RefNo; }

                        var citizenIdView = new SYRORELConfirmView(image2, label, citizenIdeNo, new[] { referenceCitizenId });
                        DetailStackLayout.Children.Add(citizenIdView);
                    }
                }
                else if (_transactionList.Transaction.Count == 1)
                {
                    // With one transaction, that single entry becomes a mobile row when _isMobile
                    // is set and a citizen ID row otherwise, whatever _isCitizen holds.
                    if (_isMobile)
                    {
                        var image1 = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png");
                        mobileNoLabel = RegisterPromptPayResources.regpp_mobile_no;

                        if (_transactionList.Transaction[0].Ref1 != null) { mobileNo = AccountUtils.GetDisplayMobileNo(_transactionList.Transaction[0].Ref1); }

                        if (_transactionList.Transaction[0].RefNo != null) { reference = RegisterPromptPayResources.regpp_reference + " " + _transactionList.Transaction[0].RefNo; }

                        var _confirmView1 = new SYRORELConfirmView(image1, mobileNoLabel, mobileNo, new[] { reference });
                        DetailStackLayout.Children.Add(_confirmView1);
                    }
                    else
                    {
                        var image2 = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Apply.confirm_citizen_id.png");
                        label = RegisterPromptPayResources.regpp_citizen_id;

                        if (_transactionList.Transaction[0].Ref1 != null) { citizenIdeNo = AccountUtils.GetDisplayCitizenID(_transactionList.Transaction[0].Ref1); }

                        if (_transactionList.Transaction[0].RefNo != null) { referenceCitizenId = RegisterPromptPayResources.regpp_reference + " " + _transactionList.Transaction[0].RefNo; }

                        var _confirmView2 = new SYRORELConfirmView(image2, label, citizenIdeNo, new[] { referenceCitizenId });
                        DetailStackLayout.Children.Add(_confirmView2);
                    }
                }
                // The date row is added for every non-zero count, including counts above two,
                // where no identifier row is built. It uses the first transaction's time and stays
                // blank when that has no value.
                var image3 = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png");
                dateLabel = RegisterPromptPayResources.regpp_transaction_date;

                if (_transactionList.Transaction[0] != null)
                {
                    if (_transactionList.Transaction[0].TranDateTime.HasValue)
                    {
                        dateDetail = _transactionList.Transaction[0].TranDateTime.ToDateTimeStringFormat();
                    }
                }

                var _view3 = new SYRORELConfirmView(image3, dateLabel, dateDetail);
                DetailStackLayout.Children.Add(_view3);

                _isLoaded = true;
            }
        }

        private void CalcelButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            // Set before the first await so the busy state shows for the whole server round trip;
            // every branch below sets it back to false.
            IsRunFullWaitingSign = true;

            // Confirmation is sent before any registration step; if it reports an error, the user
            // stays on this page and sees the error dialog.
            ResultEntity resultConfirm = await PrinoMex.Current.Connection.ConfirmRegisterAnyID();

            if (!resultConfirm.IsError())
            {
                if (_isMobile)
                {
                    // Mobile registrations continue to OTP entry using the ResultID returned by
                    // the confirmation; the busy flag is cleared only after the push has
                    // completed.
                    await NavigationUtils.PushPageWithoutTabBar(this, new RegistrationOTPPage(resultConfirm.ResultID, _isOne, _isMobile, _isCitizen));
                    IsRunFullWaitingSign = false;
                }
                else
                {
                    // Without mobile, registration is completed here with a null argument, and its
                    // result is passed to ResultPage without any error check on this page.
                    RegisterAnyIDResultEntity resultRegisterAnyID = await PrinoMex.Current.Connection.RegisterAnyID(null);
                    IsRunFullWaitingSign = false;

                    var _resultPage = new ResultPage(resultRegisterAnyID, _isOne, _isMobile, _isCitizen);
                    await NavigationUtils.PushAndRemoveNavigationStack(this, _resultPage, 1);
                }
            }
            else
            {
                // Cleared on the error path as well, so the busy flag is false before the error
                // dialog is awaited.
                IsRunFullWaitingSign = false;
                await ErrorUtils.ShowErrorDialog(this, resultConfirm);
                return;
            }
        }
    }
}
