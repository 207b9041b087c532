/*
 * Drives the preview step of a revolving get-cash request as the callback for PreviewDetailPage.
 * OnLoadForm subscribes to a "getcash-completed" message that later removes the preview page.
 * OnAppearing builds the header and the overview rows once from page.TransData. OnSubmit calls
 * PreGetCash and then ConfirmGetCash, and uses the ConfirmFlow value of the response either to
 * execute the transaction directly or to open an OTP or PIN page with a GetCashConfirmOTPCallback.
 * The two image sources are carried through to those next steps.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.DTO;
using Rg.Plugins.Popup.Services;
using BrasaRex.Renderer;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.CreditCard.GetCash
{
    public class GetCashRevolvingDetailCallBack : IPreviewDetailPageCallBack
    {
        private ImageSource _fromAccountImageSource;
        private ImageSource _toAccountImageSource;
        /// <summary>
        /// Set to false after the first OnAppearing, so returning to this page does not add the
        /// overview rows a second time.
        /// </summary>
        private bool _initialForm = true;

        public GetCashRevolvingDetailCallBack(ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            _fromAccountImageSource = fromAccountImageSource;
            _toAccountImageSource = toAccountImageSource;
        }

        public void OnLoadForm(PreviewDetailPage page)
        {

            // Removes the preview page from the stack once a "getcash-completed" message arrives,
            // and stops listening. Navigation must happen on the UI thread.
            MessagingCenter.Subscribe<object>(this, "getcash-completed", (obj) =>
            {
                MessagingCenter.Unsubscribe<object>(this, "getcash-completed");
                Device.BeginInvokeOnMainThread(() =>
                {
                    page.Navigation.RemovePage(page);
                });
            });
        }

        public Task OnAppearing(PreviewDetailPage page, StackLayout mainData, SyrorelTransactionHeaderView txnHeader)
        {
            if (_initialForm)
            {
                if (page.TransData != null)
                {
                    // Both from-account images are built from a temporary AccountEntity that has
                    // only the card number and the credit-card type.
                    txnHeader.FromAccountDefaultImageSource = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity { AccNo = page.TransData.FrCardNo, AccType = AccountType.CreditCard });
                    txnHeader.FromAccountImageSource = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity { AccNo = page.TransData.FrCardNo, AccType = AccountType.CreditCard }, false);
                    txnHeader.ToAccountImageSource = AccountUtils.GetCircleBankImageSource(page.TransData.ToBankCode);

                    // FrAccNameEN is used with the credit-card type label supplied as the fallback
                    // value.
                    txnHeader.FromAccountText = page.TransData.FrAccNameEN.GetValueOrDefault(AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = AccountType.CreditCard }));
                    txnHeader.FromAccountDetailText = AccountUtils.GetTypeMaskAccount(page.TransData.FrCardNo);
                    txnHeader.ToAccountText = page.TransData.ToAccNameEN;
                    txnHeader.ToAccountDetailText = AccountUtils.GetTypeMaskAccount(page.TransData.ToAccNo);

                    var SubHeader = page.SubHeaderLabel();
                    SubHeader.Text = CreditCardResources.GetCash_label_get_cash_overview; // ยอดเงินสดที่ขอรับ 

                    string accno = page.TransData.ToAccNo;
                    // Only bank code "025" gets its account number masked; all other banks show
                    // ToAccNo as stored.
                    if (page.TransData.ToBankCode == "025")
                    {
                        accno = AccountUtils.GetTypeMaskAccount(page.TransData.ToAccNo);
                    }

                    OverviewDetailRow BeneficiaryBankData = new OverviewDetailRow(CreditCardResources.GetCash_label_beneficiary_bank, page.TransData.ToBankName) { Margin = new Thickness(0, 10, 0, 0) };
                    OverviewDetailRow BenNoData = new OverviewDetailRow(CreditCardResources.GetCash_label_account_number, accno);
                    OverviewDetailRow BenAmountData = new OverviewDetailRow(CreditCardResources.GetCash_label_total_amount, page.TransData.Amount.ToDisplayAmount());  // ยอดเงินสดที่ขอรับ 
                    // A missing interest value shows as "0.00%", matching the result page.
                    OverviewDetailRow BenFeeData = new OverviewDetailRow(CreditCardResources.GetCash_label_interest_rate_fee, (page.TransData.ToInterest ?? 0.00m).ToString("0.00") + "%");

                    mainData.Children.Add(SubHeader);
                    mainData.Children.Add(BeneficiaryBankData);
                    mainData.Children.Add(BenNoData);
                    mainData.Children.Add(BenAmountData);
                    mainData.Children.Add(BenFeeData);
                }
                // The indicator is stopped and the flag cleared even when TransData is null, in
                // which case no rows are added.
                page.IsIndicatorRunning = false;
                _initialForm = false;
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// async void, so callers cannot await it; every exception is caught here and shown as
        /// "Server Error.". On each path the pre-call must succeed before the confirm call is made.
        /// </summary>
        public async void OnSubmit(PreviewDetailPage page)
        {
            try
            {
                page.IsIndicatorRunning = true;
                var entity = await page.connection.PreGetCash(page.TransData.FrCardNo, TransactionType.ZENVAROGetCashRevolving, null);
                if (entity != null)
                {
                    if (!entity.IsError())
                    {
                        // entity is replaced by the confirm response, and that response is checked
                        // again below.
                        entity = await page.connection.ConfirmGetCash(page.TransData.FrCardNo, TransactionType.ZENVAROGetCashRevolving);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(page, entity);
                        page.IsIndicatorRunning = false;
                        return;
                    }
                }
                else
                {
                    await page.DisplayAlert(null, "Server Error.", StringResources.button_ok);
                    page.IsIndicatorRunning = false;
                    return;
                }


                if (entity != null)
                {
                    if (!entity.IsError())
                    {
                        // A ConfirmFlow of -1 skips the OTP step and runs the transaction at once,
                        // with an empty string as the second argument.
                        if (entity.ConfirmFlow == -1)
                        {
                            await TransactionUtil.ExecuteGetCash(page, entity.OTPRef, "", entity, _fromAccountImageSource, _toAccountImageSource);
                        }
                        else
                        {

                            string TitleConfirmOTP = StringResources.OTPPage_header_page; ;
                            var flow = Views.Custom.SyrorelOTPBox.OTPFlow.Normal;
                            // Only ConfirmFlow 1 switches to the PIN flow and title; any other
                            // value except -1 uses the normal OTP flow.
                            if (entity.ConfirmFlow == 1)
                            {
                                flow = Views.Custom.SyrorelOTPBox.OTPFlow.PIN;
                                TitleConfirmOTP = StringResources.OTPBox_Pin;
                            }

                            // The confirm response and the image sources are handed to the OTP
                            // callback, which continues the transaction after verification.
                            var otpPage = new Common.ConfirmOTPNewPage(StringResources.button_back, TitleConfirmOTP, entity.OTPRef, new GetCashConfirmOTPCallback(entity, _fromAccountImageSource, _toAccountImageSource), flow);
                            // The indicator is stopped before the push so it is not left running
                            // behind the OTP page.
                            page.IsIndicatorRunning = false;
                            await page.Navigation.PushAsync(otpPage);
                        }
                    }
                    else
                    {
                        page.IsIndicatorRunning = false;
                        await ErrorUtils.ShowErrorDialog(page, entity);
                        return;
                    }
                }
                else
                {
                    page.IsIndicatorRunning = false;
                    await page.DisplayAlert(null, "Server Error.", StringResources.button_ok);
                    return;
                }

            }
            catch (Exception)
            {

                page.IsIndicatorRunning = false;
                await page.DisplayAlert(null, "Server Error.", StringResources.button_ok);
            }
            finally
            {
                // Runs after every early return as well, so the indicator is always cleared when
                // the method ends.
                page.IsIndicatorRunning = false;
            }
        }
    }
}
