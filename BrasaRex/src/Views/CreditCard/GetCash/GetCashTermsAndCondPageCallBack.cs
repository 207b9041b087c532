/*
 * Drives the terms-and-conditions step of a credit card get-cash flow. Loading the page subscribes
 * to a "getcash-completed" message, and that message later removes this page from the navigation
 * stack. Agreeing calls AcceptTermsGetCash with the stored card number. It then opens either a
 * revolving preview or a condition picker, and unsubscribes and removes this page once the next
 * page is pushed. Close and disagree also unsubscribe, so each exit path that completes drops the
 * subscription.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using Xamarin.Forms;

namespace BrasaRex.Views.CreditCard.GetCash
{
    public class GetCashTermsAndCondPageCallBack : TermandConditionsPageCallBack
    {
        /// <summary>
        /// Transaction chosen earlier in the flow; agree does nothing when it is null.
        /// </summary>
        private TransactionEntity TranData;
        /// <summary>
        /// These account images are not drawn here; they are handed to whichever page follows
        /// agreement.
        /// </summary>
        private ImageSource _fromAccountImageSource;
        private ImageSource _toAccountImageSource;
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        public GetCashTermsAndCondPageCallBack(TransactionEntity _tranData, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            TranData = _tranData;
            _fromAccountImageSource = fromAccountImageSource;
            _toAccountImageSource = toAccountImageSource;
        }

        public override void OnLoadPage(ContentPage page)
        {
            base.OnLoadPage(page);
            MessagingCenter.Subscribe<object>(this, "getcash-completed", (obj) =>
            {
                // The handler unsubscribes before removing the page, so a repeated message does
                // not try to remove it a second time; the removal is marshalled to the main thread
                // because the message can be sent from any thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MessagingCenter.Unsubscribe<object>(this, "getcash-completed");
                    page.Navigation.RemovePage(page);
                });
            });
        }

        public override void CloseButtonClick(TermandConditionsPage page)
        {
            base.CloseButtonClick(page);
            MessagingCenter.Unsubscribe<object>(this, "getcash-completed");
            page.Navigation.RemovePage(page);
        }
        public override async void AgreeButtonClick(TermandConditionsPage page)
        {
            base.AgreeButtonClick(page);
            try
            {
                if (TranData != null)
                {
                    var transaction = TranData;
                    FullWaitingSign.ShowWaitingSign(page);
                    // The request always carries the revolving type; the stored transaction's own
                    // type decides the next page below.
                    var resultTran = await connection.AcceptTermsGetCash(transaction.FrCardNo, BrasaRex.DTO.TransactionType.ZENVAROGetCashRevolving);
                    FullWaitingSign.RemoveWaitingSign(page);
                    if (!resultTran.IsError())
                    {
                        if (transaction.TransactionType == BrasaRex.DTO.TransactionType.ZENVAROGetCashRevolving)
                        {
                            var PreviewDetailPage = new PreviewDetailPage(resultTran, new GetCashRevolvingDetailCallBack(_fromAccountImageSource, _toAccountImageSource));
                            await page.Navigation.PushAsync(PreviewDetailPage);
                            MessagingCenter.Unsubscribe<object>(this, "getcash-completed");
                            // Removing this page after the push means going back from the next
                            // page skips the terms page.
                            page.Navigation.RemovePage(page);
                            return;
                        }

                        var selectConditionOptionsArray = new List<string>();
                        if (resultTran.ListInterest != null && resultTran.ListInterest.Count > 0)
                        {
                            foreach (var item in resultTran.ListInterest)
                            {
                                // Each interest entry becomes "first|second"; for example, entries
                                // "A" and "B" give "A|B". A null or empty list yields an empty
                                // array, and the picker is still shown.
                                selectConditionOptionsArray.Add(item[0] + @"|" + item[1]);
                            }
                        }
                        await page.Navigation.PushAsync(new SelectConditionPage(selectConditionOptionsArray.ToArray(), resultTran, _fromAccountImageSource, _toAccountImageSource));
                        MessagingCenter.Unsubscribe<object>(this, "getcash-completed");
                        page.Navigation.RemovePage(page);
                        return;
                    }

                    // An error result shows a dialog and leaves this page and its subscription in
                    // place.
                    await ErrorUtils.ShowErrorDialog(page, resultTran);
                }
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(page);
                await ErrorUtils.ShowErrorDialog(page, ex);
                return;
            }
        }
        public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
            base.DisagreeButtonClick(page);
            try
            {
                // Disagree pops this page off the stack, while close removes it directly.
                await page.Navigation.PopAsync();
                MessagingCenter.Unsubscribe<object>(this, "getcash-completed");
            }
            catch (Exception ex)
            {
                return;
            }
        }
    }
}
