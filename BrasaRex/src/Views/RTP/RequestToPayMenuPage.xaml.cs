/*
 * Runs the request-to-pay menu page. The constructor fills SelecetedList with menu entries, each
 * pairing a resource label with an RTPRequest value, and binds the page to itself. When a row is
 * selected, OnSelected switches on selected.rtpRequest, shows a waiting sign and queries
 * PrinoMex.Current.Connection for registration data. Depending on the result it pushes the next
 * page or a terms page, or shows an error. The transfer and bill cases run the query inside
 * Task.Run and post their UI work back with Device.BeginInvokeOnMainThread. An exception in any
 * case hides the waiting sign and shows an error dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.RegisterPromptPay;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.UniversalQR;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TransferResources = BrasaRex.Resources.TransferResources;

namespace BrasaRex.Views.RTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestToPayMenuPage : ContentPage
    {
        /// <summary>
        /// Items source for the menu; being an ObservableCollection, entries added after binding
        /// still reach the view.
        /// </summary>
        public ObservableCollection<SelecetedEntity> SelecetedList { get; set; }
        /// <summary>
        /// OnSelected branches on this property, not on e.SelectedItem, so a tap does nothing while
        /// it is null.
        /// </summary>
        public SelecetedEntity selected { get; set; }
        /// <summary>
        /// BindData runs before InitializeComponent so the list already holds its entries when the
        /// XAML bindings attach; setting BindingContext to this lets the XAML bind to SelecetedList
        /// and selected.
        /// </summary>
        public RequestToPayMenuPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.SelecetedList = new ObservableCollection<SelecetedEntity>();
            this.BindData();
            this.InitializeComponent();
            this.BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Fills the list only when it is null or empty, so a second call adds no duplicates.
        /// Entries appear in the order they are added: Register, DeRegister, SendRequestTransfer,
        /// SendRequestTransferList, BillTransfer.
        /// </summary>
        private void BindData()
        {
            if (SelecetedList == null || SelecetedList.Count < 1)
            {
                SelecetedEntity m1 = new SelecetedEntity();
                SelecetedEntity m2 = new SelecetedEntity();
                SelecetedEntity m3 = new SelecetedEntity();
                SelecetedEntity m4 = new SelecetedEntity();
                SelecetedEntity m5 = new SelecetedEntity();
                SelecetedEntity m6 = new SelecetedEntity();

                m1.selectType = RTPResources.Menu1;
                m1.rtpRequest = RTPRequest.Register;

                m2.selectType = RTPResources.Menu2;
                m2.rtpRequest = RTPRequest.SendRequestTransfer;

                m3.selectType = RTPResources.Menu3;
                m3.rtpRequest = RTPRequest.SendRequestTransferList;

                m4.selectType = RTPResources.Menu4;
                m4.rtpRequest = RTPRequest.BillTransfer;

                m5.selectType = RTPResources.Menu5;
                m5.rtpRequest = RTPRequest.BillPayment;

                m6.selectType = RTPResources.Menu6;
                m6.rtpRequest = RTPRequest.DeRegister;

                SelecetedList.Add(m1);
                SelecetedList.Add(m6);
                SelecetedList.Add(m2);
                SelecetedList.Add(m3);

                SelecetedList.Add(m4);
            }
        }

        
        /// <summary>
        /// Pops this page; any exception from PopAsync is caught and dropped, so the page stays
        /// open.
        /// </summary>
        public async void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The try/catch keeps exceptions inside this async void handler. Each case shows the
        /// waiting sign first, and the catch removes it if a call throws.
        /// </summary>
        private async void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // A sender that is not a ListView throws InvalidCastException here, which the
                // catch below reports.
                var controls = (ListView)sender as ListView;
                // Setting a ListView's SelectedItem to null raises ItemSelected again with a null
                // item. This check makes that second event do nothing.
                if (e.SelectedItem != null && this.selected != null)
                {
                    switch (selected.rtpRequest)
                    {
                        case RTPRequest.Register:
                            {
                                #region Case Register
                                // Both inquiries finish before either result is inspected.
                                // response is used only when the PromptPay list call fails with
                                // one of the two codes below.
                                FullWaitingSign.ShowWaitingSign(this);
                                var ppList = (await PrinoMex.Current.Connection.ListPromptPayAccountForRTP());
                                var response = (await PrinoMex.Current.Connection.CheckMenuAnyID());
                                FullWaitingSign.RemoveWaitingSign(this);

                                if (ppList.IsError())
                                {
                                    // For these two error codes the user is asked whether to
                                    // register PromptPay first. Any other error goes to the
                                    // generic error dialog.
                                    if (ppList.ErrorCode == "M0302" || ppList.ErrorCode == "K0302")
                                    {
                                        // perform something in API fails.
                                        var confirmDialog = await CustomActionAlert.DisplayAlert("", ppList.ErrorMessage, TransferResources.btn_register_promptpay, RegisterResources.CANCEL, true, DestructionPosition.Right);
                                        if (confirmDialog)
                                        {
                                            // The registration terms page opens only if
                                            // CheckMenuAnyID succeeded. Otherwise its error
                                            // response is shown on ResultAppFromPage with a
                                            // failure icon.
                                            if (!response.IsError())
                                            {
                                                var callBack = new RegisterPromptPayTermCallBack(response);
                                                await NavigationUtils.PushPageWithoutTabBar(this, new TermandConditionsPage(SubTypeTermandConditions.RegisterPromptpay, callBack, RegisterResources.H_TermAndCond, null, TermandConditionsPage.NavigationBarMode.Close));
                                            }
                                            else
                                            {
                                                var resultCallBack = new UniversalQRScanPageResultAppFromCallback();
                                                var errorIcon = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                                                await NavigationUtils.PushPageWithTabBar(this, new ResultAppFromPage(response, "", "", errorIcon, "", "", resultCallBack, false));
                                            }

                                        }


                                    }
                                    else
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, ppList);
                                    }
                                }
                                else
                                {
                                    // A successful PromptPay list leads to the RTP terms page;
                                    // RTPTermCallback carries the chosen request type on.
                                    RTPTermCallback rtp = new RTPTermCallback(selected.rtpRequest);
                                    await NavigationUtilsExtension.PushPageWithoutTabBar(this, new TermandConditionsPage(SubTypeTermandConditions.RTPRegister, rtp, RTPResources.RTP_Term, null, TermandConditionsPage.NavigationBarMode.Close));
                                }
                                #endregion
                            }
                            break;
                        case RTPRequest.DeRegister:
                            {
                                #region CaseDeRegister
                                FullWaitingSign.ShowWaitingSign(this);
                                // Runs on the UI thread, so the waiting sign stays up until the
                                // outcome below is shown and RemoveWaitingSign runs.
                                var rtp = await PrinoMex.Current.Connection.RTPInquiryRegisterInfo(true, false, false);
                                if (rtp.IsError())
                                {
                                    await ErrorUtils.ShowErrorDialog(this, rtp);
                                }
                                else if (rtp != null && rtp.RegisterInfo != null && rtp.RegisterInfo.Count > 0)
                                {
                                    // Nullable flags are copied into the Default fields, with null
                                    // becoming false. For example, Receiver null and Requester
                                    // true give ReceiverDefault false and RequesterDefault true.
                                    foreach (var item in rtp.RegisterInfo)
                                    {
                                        if (item != null)
                                        {
                                            item.ReceiverDefault = item.Receiver.GetValueOrDefault(false);
                                            item.RequesterDefault = item.Requester.GetValueOrDefault(false);
                                        }
                                    }
                                    await NavigationUtilsExtension.PushPageWithoutTabBar(this, new RTPRegisterPage(selected.rtpRequest, rtp));
                                }
                                else
                                {
                                    // Reached when the call succeeds but returns no registration
                                    // entries.
                                    await DisplayAlert(null, RTPResources.RTP_DeRegError, StringResources.error_button_ok);
                                }
                                FullWaitingSign.RemoveWaitingSign(this);
                                #endregion
                            }
                            break;
                        case RTPRequest.SendRequestTransfer:
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                // The inquiry and the blocking wait below run off the UI thread.
                                // Every dialog or page push is posted back with
                                // Device.BeginInvokeOnMainThread.
                                await Task.Run(async () =>
                                {
                                    var rtp = await PrinoMex.Current.Connection.RTPInquiryRegisterInfo(true, true, false);
                                    if (rtp.IsError())
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await ErrorUtils.ShowErrorDialog(this, rtp);
                                        });
                                    }
                                    else if (rtp != null && rtp.RegisterInfo != null && rtp.RegisterInfo.Count > 0)
                                    {
                                        // The action sheet lists ProxyIDFormat values, and the
                                        // chosen text comes back in that same formatted form.
                                        var proxyIDList = rtp.RegisterInfo.Select(c => c.ProxyIDFormat).ToList();
                                        // Result blocks this background thread until the user
                                        // picks, while the sheet itself runs on the main thread.
                                        var choose = Device.InvokeOnMainThreadAsync(async () =>
                                        {
                                            return (await DisplayActionSheet(RTPResources.RequestToTransfer_sourceoffund_title, StringResources.button_Cancel, null, proxyIDList.ToArray()));
                                        }).Result;
                                        // Cancelling opens no page; the waiting sign is removed
                                        // further down either way.
                                        if (choose != StringResources.button_Cancel)
                                        {
                                            // Dashes are stripped to match the raw ProxyID, e.g.
                                            // "12-34" becomes "1234". If nothing matches,
                                            // List.Find returns null and entity is passed on as
                                            // null.
                                            var entity = rtp.RegisterInfo.Find(item => item.ProxyID == choose.Replace("-", ""));
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                FullWaitingSign.RemoveWaitingSign(this);
                                                var page = new TransferPage(RTPResources.RequestToTransfer_page_title, StringResources.button_back, entity ,null, null, new RequestTransferPageCallback(),
                                                    TransferPage.TransferPageState.SelectToAccount, TransferPage.TransferPageState.SelectToAccount);
                                                page.MaxLengthNote = 50;

                                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, page);
                                            });
                                        }

                                    }
                                    else
                                    {
                                        // Shown when the user has no registration entries for this
                                        // inquiry.
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await DisplayAlert(null, RTPResources.RTP_RequesterError, StringResources.error_button_ok);
                                        });
                                    }
                                    // Runs as soon as the lambda's own work ends, without waiting
                                    // for the UI work queued above.
                                    FullWaitingSign.RemoveWaitingSign(this);
                                });
                            }
                            break;
                        case RTPRequest.SendRequestTransferList:
                            {
                                // Called on the UI thread, as in the cases above.
                                FullWaitingSign.ShowWaitingSign(this);
                                // Uses the same inquiry flags as SendRequestTransfer. The response
                                // is only checked; RTPTransferListPage gets just the request type.
                                await Task.Run(async () =>
                                {
                                    var receive = await PrinoMex.Current.Connection.RTPInquiryRegisterInfo(true, true, false);
                                    // Every branch of the outcome touches the UI, so the whole
                                    // check is posted to the main thread.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        if (receive.IsError())
                                        {
                                            await ErrorUtils.ShowErrorDialog(this, receive);
                                        }
                                        else if (receive != null && receive.RegisterInfo != null && receive.RegisterInfo.Count > 0)
                                        {
                                            await NavigationUtilsExtension.PushPageWithoutTabBar(this, new RTPTransferListPage(RTPRequest.SendRequestTransferList));
                                        }
                                        else
                                        {
                                            await DisplayAlert(null, RTPResources.RTP_RequesterError, StringResources.error_button_ok);
                                        }
                                    });
                                    // Runs right after the UI work is queued, not after it
                                    // completes.
                                    FullWaitingSign.RemoveWaitingSign(this);
                                });
                            }
                            break;

                        case RTPRequest.BillTransfer:
                        case RTPRequest.BillPayment:
                            {
                                // Copies the request type before the lambda runs, so the page
                                // opened later uses the value from when the row was tapped even if
                                // selected changes meanwhile.
                                var req = selected.rtpRequest;
                                FullWaitingSign.ShowWaitingSign(this);
                                await Task.Run(async () =>
                                {
                                    // BillTransfer and BillPayment share this inquiry, which uses
                                    // a different flag combination from the requester cases. The
                                    // result is checked, and the list page opens with req.
                                    var receive = await PrinoMex.Current.Connection.RTPInquiryRegisterInfo(true, false, true);
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        if (receive.IsError())
                                        {
                                            await ErrorUtils.ShowErrorDialog(this, receive);
                                        }
                                        else if (receive != null && receive.RegisterInfo != null && receive.RegisterInfo.Count > 0)
                                        {
                                            await NavigationUtilsExtension.PushPageWithoutTabBar(this, new RTPTransferListPage(req));
                                        }
                                        else
                                        {
                                            // Uses the receive-side message, unlike the requester
                                            // cases, which show RTP_RequesterError.
                                            await DisplayAlert(null, RTPResources.RTP_ReceiveError, StringResources.error_button_ok);
                                        }
                                    });
                                    FullWaitingSign.RemoveWaitingSign(this);
                                });
                            }
                            break;
                    }
                    // Runs after the selected case's work has been awaited; it
                    // clears the row highlight and fires the null ItemSelected noted above.
                    controls.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                // Removes the waiting sign before showing the error, so a failed call does not
                // leave the sign on screen.
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
