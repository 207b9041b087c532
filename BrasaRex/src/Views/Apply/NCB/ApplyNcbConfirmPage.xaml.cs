/*
 * Shows a confirmation summary for an NCB request and, on confirm, starts the bureau request. The
 * constructor builds the summary rows from the NCBRequest and TransactionEntity, and keeps the
 * account images in fields. ConfirmButton_Clicked calls ConfirmOTPRequestBureau on a background
 * task. Depending on the response's ConfirmFlow, it either runs
 * TransactionUtil.ExecuteRequestBureau at once with no OTP, or pushes an OTP page. That page is
 * wired to the nested MyOTPCallback, which runs the same call with the entered code and reuses the
 * stored request and images.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Apply.NCB
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplyNcbConfirmPage : ContentPage
    {
        /// <summary>
        /// Kept after construction so the click handler can hand the request and both images to the
        /// OTP callback.
        /// </summary>
        NCBRequest _request;
        TransactionEntity _transaction;
        ImageSource _fromAccountImageSource;
        ImageSource _toAccountImageSource;

        public ApplyNcbConfirmPage(NCBRequest request, TransactionEntity transaction)
        {
            _request = request;
            _transaction = transaction;

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            string ncbDescription = "";
            // Only the exact language code "th" selects the Thai description; every other language
            // falls back to English.
            if (PrinoMex.Current.Language == "th")
            {
                ncbDescription = request.NCB.NCBThai;
            }
            else
            {
                ncbDescription = request.NCB.NCBEnglish;
            }

            string sFullPhoneNo = AccountUtils.GetDisplayMobileNo(request.MobileNo);
            // N2 uses the current culture, so a fee of 1500 renders as "1,500.00 THB" under an
            // English culture; the currency suffix is fixed.
            string ncbFee = string.Format("{0:N2}", request.NCB.NCBFee) + " THB";

            string tranDateTime;
            // A transaction without a timestamp shows "-" rather than leaving the date row blank.
            if (transaction.TranDateTime.HasValue)
            {
                tranDateTime = transaction.TranDateTime.Value.ToDateTimeStringFormat(true, false, 0, false);
            }
            else
            {
                tranDateTime = "-";
            }

            _fromAccountImageSource = AccountUtils.GetCircleAccountImage(request.Account);
            // The source row shows the customer's name with the account number in masked form, not
            // the raw AccNo.
            var customer = new SYRORELConfirmView(_fromAccountImageSource, ApplyResources.apply_ncb_confirm_from, PrinoMex.Current.CustomerFullName, new string[] { AccountUtils.GetTypeMaskAccount(request.Account.AccNo) });

            _toAccountImageSource = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_ncb.png");
            var bank = new SYRORELConfirmView(_toAccountImageSource, ApplyResources.apply_ncb_confirm_to, ncbDescription, null, 15);
            // The arrow view takes both the source and destination rows, so those two are added to
            // the layout together rather than one by one.
            MainLayout.Children.Add(new SYRORELConfirmArrow(customer, bank, 0, 15));


            var name = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png"), ApplyResources.apply_ncb_confirm_name, request.Name, null, 15);
            MainLayout.Children.Add(name);

            string addrLabel;
            // AddressType "1" labels the address as current and "2" as working; any other value,
            // including null, gets the generic address label.
            if (request.AddressType == "1")
                addrLabel = ApplyResources.apply_ncb_confirm_current_address;
            else if (request.AddressType == "2")
                addrLabel = ApplyResources.apply_ncb_confirm_working_address;
            else
                addrLabel = ApplyResources.apply_ncb_confirm_address;

            var addr = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_icon_location.png"), addrLabel, request.Address, null, 15);
            MainLayout.Children.Add(addr);

            var mobile = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png"), ApplyResources.apply_ncb_confirm_mobile_no, sFullPhoneNo, null, 15);
            MainLayout.Children.Add(mobile);

            var amount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.confirm_label_amount, ncbFee, null, 15);
            MainLayout.Children.Add(amount);

            var refNo = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.confirm_label_refno, transaction.RefNo, null, 15);
            MainLayout.Children.Add(refNo);

            var tranDateTimeView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.confirm_label_transaction_date, tranDateTime, null, 15);
            MainLayout.Children.Add(tranDateTimeView);

            // The note row is added only when a memo exists, so the page has one row fewer without
            // it.
            if (!string.IsNullOrEmpty(transaction.Memo))
            {
                var memoView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"), TransferResources.confirm_label_note, transaction.Memo, null, 15);
                MainLayout.Children.Add(memoView);
            }
        }

        public void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            // The waiting sign covers the page while the request runs on a thread-pool task. UI
            // work inside the task is posted back with Device.BeginInvokeOnMainThread.
            FullWaitingSign.ShowWaitingSign(this);
            Task.Run(async () =>
            {
                var response = await PrinoMex.Current.Connection.ConfirmOTPRequestBureau();
                // The sign is removed before the branch, so it is already gone whether an error
                // dialog, the direct execution or the OTP page follows.
                FullWaitingSign.RemoveWaitingSign(this);
                if (response.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(this, response);
                    });
                }
                else
                {
                    // The callback receives the OTP-request response as its transaction. It is
                    // built in both branches, but only the OTP page uses it.
                    var tagetClickEvent = new MyOTPCallback(_request, response, _fromAccountImageSource, _toAccountImageSource);

                    // ConfirmFlow -1 means no code entry, so ExecuteRequestBureau runs with an
                    // empty password and the response's OTPRef. A value of 1 switches the box to
                    // PIN entry with the PIN heading. Any other value uses the normal OTP flow.
                    if (response.ConfirmFlow == -1)
                    {
                        await TransactionUtil.ExecuteRequestBureau(this, response.OTPRef, "", response, _request, _fromAccountImageSource, _toAccountImageSource);
                    }
                    else
                    {
                        string heading = StringResources.OTPPage_header_page;
                        SyrorelOTPBox.OTPFlow flow = SyrorelOTPBox.OTPFlow.Normal;
                        if (response.ConfirmFlow == 1)
                        {
                            flow = SyrorelOTPBox.OTPFlow.PIN;
                            heading = StringResources.OTPBox_Pin;
                        }
                        var otpPage = new ConfirmOTPNewPage(StringResources.button_back, heading, response.OTPRef, tagetClickEvent, flow);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithTabBar(this, otpPage);
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Bridges the OTP page back to the bureau request, carrying the values captured when
        /// confirm was pressed.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            NCBRequest _request;
            TransactionEntity _transaction;
            ImageSource _fromAccountImageSource;
            ImageSource _toAccountImageSource;

            public MyOTPCallback(NCBRequest request, TransactionEntity transaction, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
            {
                _request = request;
                _transaction = transaction;
                _fromAccountImageSource = fromAccountImageSource;
                _toAccountImageSource = toAccountImageSource;
            }

            /// <summary>
            /// Returns ExecuteRequestBureau's result to the page. On false, the entered code is
            /// cleared first so the user can type it again on the same page.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                var result = await TransactionUtil.ExecuteRequestBureau(page, otpReferenceNo, otpPasword, _transaction, _request, _fromAccountImageSource, _toAccountImageSource);
                if (!result)
                {
                    page.ClearOTP();
                }

                return result;
            }

            /// <summary>
            /// Going back pops the OTP page and returns to this confirmation page.
            /// </summary>
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }
        }
    }
}
