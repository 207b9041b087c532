/*
 * Shows a confirmation screen for setting up an auto debit from the customer's account to a
 * biller, then starts the confirmation with the server when the user taps confirm. The constructor
 * builds every row of MainLayout up front. The rows are a from/to arrow, optional reference rows,
 * the reference number and the transaction date. ConfirmButton_Clicked calls the server on a
 * background task and looks at ConfirmFlow to choose what comes next. The auto debit either runs
 * at once, or a ConfirmOTPNewPage opens in OTP or PIN mode. MyOTPCallback carries the biller and
 * both images to that page so the execution step can reuse them.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Apply.AutoPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplyAutoPayConfirmPage : ContentPage
    {
        private AccountEntity _account;
        private BillerEntity _biller;
        private TransactionEntity _transaction;
        /// <summary>
        /// Both images are kept in fields so ConfirmButton_Clicked can pass them on to the auto
        /// debit execution and to the OTP callback.
        /// </summary>
        private ImageSource _fromAccountImageSource;
        private ImageSource _toAccountImageSource;

        public ApplyAutoPayConfirmPage(AccountEntity account, BillerEntity biller, TransactionEntity transaction)
        {
            _account = account;
            _biller = biller;
            _transaction = transaction;

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            var confirmRefTextValue = transaction.RefNo;
            // A null TranDateTime shows "-" in the date row instead of a formatted date.
            var dateValue = transaction.TranDateTime != null ? ((DateTime)transaction.TranDateTime).ToDateTimeStringFormat(true, false, 0, false) : "-";


            ImageSource toAllAccountImageSource = null;
            string imageurlbilcode = null;
            string accountName = null;
            string ref1 = null;
            string ref2 = null;
            string ref3 = null;
            var acctosubtitle = biller.AccountNo;
            var toAccountRef1 = biller.Ref1;
            var toAccountRef2 = biller.Ref2;
            var toAccountRef3 = biller.Ref3;

            // A card-style image is built only when UseImageCreditCard is true and Ref1 is not
            // blank, because Ref1 is used as the account number. In every other case the default
            // bill icon is used.
            if (biller.UseImageCreditCard.GetValueOrDefault(false) && !biller.Ref1.IsNullOrEmptyOrWhiteSpace())
            {
                var myAccount = new AccountEntity
                {
                    AccNo = biller.Ref1
                };

                toAllAccountImageSource = AccountUtils.GetCircleAccountImage(myAccount);
            }
            else
            {
                toAllAccountImageSource = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png");
                if (!biller.ImgPath.IsNullOrEmpty())
                {
                    // The remote image path is only remembered here, because toView does not exist
                    // yet. It is loaded after toView is created.
                    imageurlbilcode = biller.ImgPath;
                }

            }

            // A non-empty nickname wins over the name. Without one, the Thai name is used only
            // when the language is exactly "th", and the English name for any other language.
            if (!string.IsNullOrEmpty(biller.BillerNickName))
            {
                accountName = biller.BillerNickName;
            }
            else
            {
                accountName = PrinoMex.Current.Language == "th" ? biller.NameTH : biller.NameEN;
            }

            // These are the row labels, not the values. An empty label hides that reference row
            // further down, even when the biller has a value for it.
            if (PrinoMex.Current.Language == "th")
            {
                ref1 = biller.Ref1Thai;
                ref2 = biller.Ref2Thai;
                ref3 = biller.Ref3Thai;
            }
            else
            {
                ref1 = biller.Ref1Eng;
                ref2 = biller.Ref2Eng;
                ref3 = biller.Ref3Eng;
            }


            this._fromAccountImageSource = AccountUtils.GetCircleAccountImage(_account);

            // The subtitle shows the source account number in masked form.
            var fromView = new SYRORELConfirmView(_fromAccountImageSource, ApplyResources.apply_autopay_confirm_from, PrinoMex.Current.CustomerFullName, new string[] { AccountUtils.GetTypeMaskAccount(_account.AccNo) });
            this._toAccountImageSource = toAllAccountImageSource;
            var toView = new SYRORELConfirmView(_toAccountImageSource, ApplyResources.apply_autopay_confirm_to, accountName, new string[] { AccountUtils.GetTypeMaskAccount(acctosubtitle) });
            // The order of the Children.Add calls is the on-screen order: arrow, Ref1 to Ref3,
            // reference number, date.
            MainLayout.Children.Add(new SYRORELConfirmArrow(fromView, toView));

            if (imageurlbilcode != null)
            {
                // This runs after toView exists and loads the biller image from ImgPath into it.
                toView.LoadImageFromUrl(imageurlbilcode);
            }


            if (!string.IsNullOrEmpty(ref1))
            {
                // The raw Ref1 value and its selection list go through GetDisplayRefValue to get
                // the text shown. Only this reference row gets an icon; the Ref2 and Ref3 rows
                // pass null.
                toAccountRef1 = AccountUtils.GetDisplayRefValue(biller.Ref1SelectionList, toAccountRef1);
                MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), ref1, toAccountRef1, paddingHorizontal: 15));
            }

            if (!string.IsNullOrEmpty(ref2))
            {
                toAccountRef2 = AccountUtils.GetDisplayRefValue(biller.Ref2SelectionList, toAccountRef2);
                MainLayout.Children.Add(new SYRORELConfirmView(null, ref2, toAccountRef2, paddingHorizontal: 15));
            }

            if (!string.IsNullOrEmpty(ref3))
            {
                toAccountRef3 = AccountUtils.GetDisplayRefValue(biller.Ref3SelectionList, toAccountRef3);
                MainLayout.Children.Add(new SYRORELConfirmView(null, ref3, toAccountRef3, paddingHorizontal: 15));
            }

            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.confirm_label_refno, confirmRefTextValue, paddingHorizontal: 15));
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.confirm_label_transaction_date, dateValue, paddingHorizontal: 15));
            
        }

        public void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.EvdemexEvent("autudebit.confirm", "Auto debit", "", "Click confirm on confirmation page", DateTime.Now);
            // The waiting sign is shown before the background task starts. It is removed as soon
            // as the server call returns, on success or error.
            FullWaitingSign.ShowWaitingSign(this);
            // The task is not awaited, so the handler returns at once. Dialogs and navigation
            // inside it are sent through Device.BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                var response = await PrinoMex.Current.Connection.ConfirmOTPApplyAutoDebit();
                FullWaitingSign.RemoveWaitingSign(this);

                if (response.IsError())
                {
                    // On error the server's message is shown and the user stays on this page.
                    Device.BeginInvokeOnMainThread(async () => await this.DisplayAlert(null,response.ErrorMessage,StringResources.button_ok));
                }
                else
                {

                    // The callback is only used in the OTP branch, but it is built before the
                    // branch is chosen.
                    var callback = new MyOTPCallback(response, _biller, _fromAccountImageSource, _toAccountImageSource);
                    // A missing ConfirmFlow counts as 0. The value -1 skips the OTP page and runs
                    // the auto debit at once with an empty password. The value 1 switches to PIN
                    // mode with the PIN header. Any other value, for example null giving 0, keeps
                    // Normal mode with the OTP header.
                    if (response.ConfirmFlow.GetValueOrDefault(0) == -1)
                    {
                        await TransactionUtil.ExecuteApplyAutoDebit(this, response.OTPRef, "" ,response, _biller, _fromAccountImageSource, _toAccountImageSource);
                    }
                    else
                    {

                        var headerText = StringResources.OTPPage_header_page;
                        var flow = SyrorelOTPBox.OTPFlow.Normal;
                        if (response.ConfirmFlow.GetValueOrDefault(0) == 1)
                        {
                            flow = SyrorelOTPBox.OTPFlow.PIN;
                            headerText = StringResources.OTPBox_Pin;
                        }

                        var otpPage = new ConfirmOTPNewPage(StringResources.button_back, headerText, response.OTPRef, callback,flow);
                        // The OTP page is pushed on the main thread, because this code runs inside
                        // Task.Run.
                        Device.BeginInvokeOnMainThread(async () =>{ await NavigationUtils.PushPageWithTabBar(this, otpPage);});
                    }
                }
            });
        }

        /// <summary>
        /// The confirm response is passed in as the transaction, so the OTP reference and flow data
        /// from the server reach ExecuteApplyAutoDebit unchanged.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            private TransactionEntity _transaction;
            private BillerEntity _biller;
            private ImageSource _fromAccountImageSource;
            private ImageSource _toAccountImageSource;

            public MyOTPCallback(TransactionEntity transaction, BillerEntity biller, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
            {
                _transaction = transaction;
                _biller = biller;
                _fromAccountImageSource = fromAccountImageSource;
                _toAccountImageSource = toAccountImageSource;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                // Popping the OTP page returns the user to this confirmation page. The pop is not
                // awaited.
                page.Navigation.PopAsync();

            }

            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {

                var result = await TransactionUtil.ExecuteApplyAutoDebit(page,otpReferenceNo,otpPasword,_transaction,_biller,_fromAccountImageSource,_toAccountImageSource);
                if (result == false)
                {
                    // A failed execution clears the entered OTP so the user can try again. The
                    // result is also returned, telling the OTP page whether the confirm succeeded.
                    page.ClearOTP();
                }

                return result;
            }
        }
    }
}
