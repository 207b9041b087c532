/*
 * Runs the get-cash terms step inside a web view page. Loading the form subscribes to
 * "getcash-completed" and hides the checkbox, remark and back bar. It also enables agree, shows
 * the close bar and points the terms web view at a language-specific remark page on the server.
 * Agreeing sends AcceptTermsGetCash for the card in the page's source data and pushes either a
 * revolving preview or a condition picker. Unlike the terms page callback above, this page stays
 * in the stack until the completion message removes it.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund;
using Xamarin.Forms;

namespace BrasaRex.Views.CreditCard.GetCash
{
    public class GetCashWebViewPageCallBack : WebViewPageCallback
    {
        private ImageSource _fromAccountImageSource;
        private ImageSource _toAccountImageSource;
        /// <summary>
        /// These are explicit interface implementations, so the delegates are reachable only
        /// through a WebViewPageCallback reference; nothing in this class assigns them.
        /// </summary>
        Action<WebViewPage, object> WebViewPageCallback.OnAgreeClick { get; set; }
        Action<WebViewPage> WebViewPageCallback.OnDisagreeClick { get; set; }
        /// <summary>
        /// Taken from PrinoMex.Current when the callback is created; used both for the terms
        /// request and to build the resource URL.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        public GetCashWebViewPageCallBack(ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            _fromAccountImageSource = fromAccountImageSource;
            _toAccountImageSource = toAccountImageSource;
        }

        public async void OnAgreeClickExecute(WebViewPage page, object sourceData)
        {

            try
            {
                // Source data that is null or not a TransactionEntity makes agree do nothing.
                if (sourceData != null && sourceData is TransactionEntity)
                {
                    var transaction = sourceData as TransactionEntity;
                    FullWaitingSign.ShowWaitingSign(page);
                    // As in the terms page callback, the request always carries the revolving
                    // type, and the transaction's own type picks the next page.
                    var resultTran = await connection.AcceptTermsGetCash(transaction.FrCardNo, BrasaRex.DTO.TransactionType.ZENVAROGetCashRevolving);
                    FullWaitingSign.RemoveWaitingSign(page);
                    if (!resultTran.IsError())
                    {
                        if (transaction.TransactionType == BrasaRex.DTO.TransactionType.ZENVAROGetCashRevolving)
                        {
                            var PreviewDetailPage = new PreviewDetailPage(resultTran, new GetCashRevolvingDetailCallBack(_fromAccountImageSource, _toAccountImageSource));
                            await page.Navigation.PushAsync(PreviewDetailPage);
                            // The web view page is not removed here; the "getcash-completed"
                            // handler registered in OnLoadForm takes it off the stack later.
                            return;
                        }

                        var selectConditionOptionsArray = new List<string>();
                        if (resultTran.ListInterest != null && resultTran.ListInterest.Count > 0)
                        {
                            foreach (var item in resultTran.ListInterest)
                            {
                                // Interest entries are joined as "first|second" strings; an absent
                                // or empty list still opens the picker, with no options.
                                selectConditionOptionsArray.Add(item[0] + @"|" + item[1]);
                            }
                        }
                        await page.Navigation.PushAsync(new SelectConditionPage(selectConditionOptionsArray.ToArray(), resultTran, _fromAccountImageSource, _toAccountImageSource));
                        return;
                    }

                    // Error results show a dialog and leave the page open.
                    await ErrorUtils.ShowErrorDialog(page, resultTran);
                }
            }
            catch (Exception ex)
            {
                // The waiting sign is removed here too, because an exception from the request
                // skips the removal on the normal path.
                FullWaitingSign.RemoveWaitingSign(page);
                await ErrorUtils.ShowErrorDialog(page, ex);
                return;
            }
        }

        public async void OnDisagreeClickExecute(WebViewPage page)
        {
            try
            {
                // Disagree only pops the page.
                await page.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                return;
            }
        }

        public void OnLoadForm(WebViewPage page, object sourceData, Grid checkBox, CustomWebView term_conds, CustomWebView remark, Label titleHeader, Custom.SyrorelBackNavigationBar backNav, Custom.SyrorelCloseNavigationBar closeNav, Button agree)
        {
            try
            {
                MessagingCenter.Subscribe<object>(this, "getcash-completed", (obj) =>
                {
                    // This handler unsubscribes at once, on whatever thread sent the message, and
                    // defers only the page removal to the main thread.
                    MessagingCenter.Unsubscribe<object>(this, "getcash-completed");
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        page.Navigation.RemovePage(page);
                    });
                });
                TransactionEntity transaction = null;
                if (sourceData != null && sourceData is TransactionEntity)
                {
                    transaction = sourceData as TransactionEntity;
                }
                // These visibility changes run even when the source data is not a transaction; in
                // that case the web view gets no URL.
                checkBox.IsVisible = false;
                if (remark != null)
                {
                    remark.IsVisible = false;
                }
                backNav.IsVisible = false;
                agree.IsEnabled = true;
                closeNav.IsVisible = true;
                if (transaction != null)
                {
                    string urlOutsideApp = "";
                    // Every resource URL starts with ServerUrl followed by ServicePath, then
                    // "/resource/".
                    urlOutsideApp = connection.ServerUrl + connection.ServicePath;
                    // The file name is chosen by transaction type and the upper-cased current
                    // language. For example, language "en" with an installment transaction gives
                    // ".../resource/REMARK_ZENVARO_GETCASH_INS_EN.html"; every type other than
                    // installment gets the REV file.
                    if (transaction.TransactionType == BrasaRex.DTO.TransactionType.ZENVAROGetCashRevolving)
                    {
                        term_conds.Source = new UrlWebViewSource
                        {
                            Url = urlOutsideApp + "/resource/REMARK_ZENVARO_GETCASH_REV_" + PrinoMex.Current.Language.ToUpper() + ".html"
                        };
                    }
                    else if (transaction.TransactionType == BrasaRex.DTO.TransactionType.ZENVAROGetCashInstallment)
                    {
                        term_conds.Source = new UrlWebViewSource
                        {
                            Url = urlOutsideApp + "/resource/REMARK_ZENVARO_GETCASH_INS_" + PrinoMex.Current.Language.ToUpper() + ".html"
                        };
                    }
                    else
                    {
                        term_conds.Source = new UrlWebViewSource
                        {
                            Url = urlOutsideApp + "/resource/REMARK_ZENVARO_GETCASH_REV_" + PrinoMex.Current.Language.ToUpper() + ".html"
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                return;
            }
        }
    }
}
