/*
 * Runs the identity-provider selection step of an e-signature flow. The user expands a bank list
 * and picks a bank, and CheckEnableButton is re-run after each change. Pressing next stores the
 * bank in the shared IFinSaveDraftModel.Instance and matches it against providerList to build
 * getSelectIDP and a node and service ID, then posts them to the server; only on success does a
 * confirmation dialog open. Confirming that dialog runs a chain of steps: the request to the
 * provider, a remote draft save, a SQLite save, and a push of the countdown page. Each step runs
 * only if the one before returned true.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.Custom;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureIdentitySelectPage : ContentPage
    {
        /// <summary>
        /// Resolves the chosen bank into provider data and reports it to the server, returning true
        /// only when the call succeeds. Returns false both on a server error, after showing the
        /// unsuccess page or an alert, and on any exception, which shows nothing.
        /// NextButton_OnClicked uses the result to decide whether to open the confirmation dialog.
        /// </summary>
        private async Task<bool> SelectedIDP()
        {
            ResultEntity resultSelectIDP;
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                string nodeID = null;
                string serviceID = null;
                // Scans IdpsByIden, Idps and IdpsByAgent in that order, matching IdpID against
                // BankABBR. No loop breaks on a match, so a later match overwrites an earlier one.
                // For example, if a bank appears in both Idps and IdpsByAgent, the IdpsByAgent
                // entry is what gets sent. If nothing matches, getSelectIDP keeps its previous
                // value.
                if (providerList.IdpsByIden != null)
                {
                    foreach (var item in providerList.IdpsByIden)
                    {
                        if (item.IdpID == SelectedBank.BankABBR)
                        {
                            getSelectIDP = new IdentityProvideEntity
                            {
                                IdpID = item.IdpID,
                                IdpName = item.IdpName,
                                MaxIAL = item.MaxIAL,
                                MaxAAL = item.MaxAAL,
                                CompanyCode = item.CompanyCode
                            };
                        }
                    }
                }
                if (providerList.Idps != null)
                {
                    foreach (var item in providerList.Idps)
                    {
                        if (item.IdpID == SelectedBank.BankABBR)
                        {
                            getSelectIDP = new IdentityProvideEntity
                            {
                                IdpID = item.IdpID,
                                IdpName = item.IdpName,
                                MaxIAL = item.MaxIAL,
                                MaxAAL = item.MaxAAL,
                                CompanyCode = item.CompanyCode
                            };
                        }
                    }
                }
                if (providerList.IdpsByAgent != null)
                {
                    foreach (var item in providerList.IdpsByAgent)
                    {
                        if (item.IdpID == SelectedBank.BankABBR)
                        {
                            getSelectIDP = new IdentityProvideEntity
                            {
                                IdpID = item.IdpID,
                                IdpName = item.IdpName,
                                MaxIAL = item.MaxIAL,
                                MaxAAL = item.MaxAAL,
                                CompanyCode = item.CompanyCode
                            };
                        }
                    }
                }
                // Finds the service whose source list refers to the chosen bank. The break only
                // leaves the inner loop, so a later service with a matching source replaces nodeID
                // and serviceID. Both stay null when nothing matches.
                if (providerList?.Service != null)
                {
                    foreach (var item in providerList?.Service)
                    {
                        if (item.ASList?.AsSource != null)
                        {
                            foreach (var item2 in item.ASList.AsSource)
                            {
                                if (item2.ReferenceIdpID == SelectedBank.BankABBR)
                                {
                                    nodeID = item2.NodeID;
                                    serviceID = item.ServiceID;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Transaction ID, GUID and ID number all come from the draft model filled by
                // earlier pages.
                var result3 = await PrinoMex.Current.Connection.IFinESignatureSelectedIDP(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, getSelectIDP, nodeID, serviceID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No);
                resultSelectIDP = result3;
                // IsUnsuccessPage picks between replacing this page with the unsuccess page and
                // staying here with an error alert. Both paths return false, so no confirmation
                // dialog follows.
                if (resultSelectIDP.IsError())
                {
                    PrinoMex.Current.PostPageView("IFinESignatureSelectedIDP", "SelectIDP");
                    if (resultSelectIDP.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () => await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultSelectIDP), 1));
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () => await IFinHelper.ShowErrorDisplayAlert(this, resultSelectIDP));
                    }
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                // Runs on every exit path, including the exception path, so the waiting sign shown
                // above is always removed.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// A null SelectedBank leaves the earlier ESigIDPSelection in place. NextButton_OnClicked
        /// still checks that selection for null before opening the dialog.
        /// </summary>
        private void SaveData()
        {
            if (SelectedBank != null)
            {
                IFinSaveDraftModel.Instance.ESigIDPSelection = SelectedBank;
            }
        }

        /// <summary>
        /// Builds the dialog title and message around the saved bank name. When
        /// IsSelectNDIDV5byAgent is true, it switches to the service-point wording with the bank
        /// name on its own line; a null flag counts as false.
        /// </summary>
        private void ShowDisplayAlert()
        {
            string text = string.Format("ยืนยันตัวตนผ่านแอปฯ {0}", IFinSaveDraftModel.Instance.ESigIDPSelection.BankName);
            string text2 = string.Format("ท่านต้องการยืนยันตัวตนผ่านแอปฯ {0} ที่เคยบันทึกใบหน้าไว้แล้ว", IFinSaveDraftModel.Instance.ESigIDPSelection.BankName);
            if (IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent != null &&
                IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent.Value)
            {
                text = string.Format("ยืนยันตัวตนผ่านจุดให้บริการ{0}{1}", Environment.NewLine, IFinSaveDraftModel.Instance.ESigIDPSelection.BankName);
                text2 = string.Format("ท่านต้องการยืนยันตัวตนผ่านจุดให้บริการ{0}{1}", Environment.NewLine, IFinSaveDraftModel.Instance.ESigIDPSelection.BankName);
            }
            DglDisplayAlert dglDisplayAlert = new DglDisplayAlert(text, text2, IFinResources.ifin_canceltext, IFinResources.ifinconfirminformation_disclosure_accept, 256.0);
            DglDisplayAlert.Show(this, dglDisplayAlert);
            // Each call creates a new dialog instance, so these handlers attach to that fresh
            // instance only.
            dglDisplayAlert.BtnRightClicked += DglDisplayAlert_BtnRightClicked;
            dglDisplayAlert.BtnLeftClicked += DglDisplayAlert_BtnLeftClicked;
        }
        /// <summary>
        /// Restores the terms checkbox from the saved draft so returning to the page keeps the
        /// earlier consent.
        /// </summary>
        private void OnLoadSaveTermAndCon()
        {
            Term47.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.NDIDTerm;
        }

        /// <summary>
        /// Sends an analytics tag for the chosen bank based on its English name. A name matching
        /// none of the constants posts nothing.
        /// </summary>
        void PostElementBankSelected(string bankNameEn)
        {
            switch (bankNameEn)
            {
                case BBLBankName:
                    IFinHelper.TagPostElement("BBL", "Y");
                    break;
                case CIMBTBankName:
                    IFinHelper.TagPostElement("CIMBT", "Y");
                    break;
                case KBANKBankName:
                    IFinHelper.TagPostElement("KBANK", "Y");
                    break;
                case KKPBBankName:
                    IFinHelper.TagPostElement("KKPB", "Y");
                    break;
                case KTBBankName:
                    IFinHelper.TagPostElement("KTB", "Y");
                    break;
                case SCBBankName:
                    IFinHelper.TagPostElement("SCB", "Y");
                    break;
                case TTBBankName:
                    IFinHelper.TagPostElement("TTB", "Y");
                    break;
                case GHBBankName:
                    IFinHelper.TagPostElement("GHB", "Y");
                    break;
                case GSBBankName:
                    IFinHelper.TagPostElement("GSB", "Y");
                    break;
            }
        }

        /// <summary>
        /// The isLoaded guard makes loading the provider list and restoring the terms happen once
        /// per page instance. Later appearances, such as coming back from a pushed page, only
        /// re-run CheckEnableButton.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Title = "NDIDSelectIdP";
                IFinHelper.TagPostPageView(this);

                if (!isLoaded)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    // ListIDP runs on a background task that is not awaited, so the lines after it
                    // continue without waiting for the list to load.
                    Task.Run(async () =>
                    {
                        await ListIDP();
                    });
                    OnLoadSaveTermAndCon();
                    isLoaded = true;
                    FullWaitingSign.RemoveWaitingSign(this);
                }

                Device.BeginInvokeOnMainThread(() => {
                    CheckEnableButton();
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so leaving this page goes through
        /// BackButton_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Runs on the main thread. The confirmation dialog opens only when SelectedIDP succeeded
        /// and a bank selection exists in the draft model.
        /// </summary>
        private void NextButton_OnClicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () => {
                FullWaitingSign.ShowWaitingSign(this);
                bool isProcess = true;
                SaveData();
                if(isProcess)
                {
                    isProcess = await SelectedIDP();
                }
                if(isProcess && IFinSaveDraftModel.Instance.ESigIDPSelection != null)
                {
                    ShowDisplayAlert();
                }
                FullWaitingSign.RemoveWaitingSign(this);
            });
        }
        /// <summary>
        /// The cancel button only closes the dialog; the selection stays stored in the draft model.
        /// </summary>
        private void DglDisplayAlert_BtnLeftClicked(object sender, EventArgs e)
        {
            DglDisplayAlert.Close(this);
        }
        /// <summary>
        /// Confirm button. Each step in the queued work runs only if the previous one returned
        /// true. A failed provider request therefore skips both saves and the navigation, and the
        /// draft is saved at lastSavePoint before the countdown page is pushed.
        /// </summary>
        private void DglDisplayAlert_BtnRightClicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () => {
                FullWaitingSign.ShowWaitingSign(this);
                bool isProcess = true;

                if (isProcess)
                {
                    isProcess = await TryToSubmitRequestToIDP();
                }
                if (isProcess)
                {
                    isProcess = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                }
                if (isProcess)
                {
                    IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                }
                if (isProcess)
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureCountDownPage());
                }
                FullWaitingSign.RemoveWaitingSign(this);
            });
            DglDisplayAlert.Close(this);
        }

        /// <summary>
        /// If the page directly below is the channel page, it is popped. Otherwise the stack is
        /// reset to a new channel page. Setting isProcess to false after the pop keeps the second
        /// branch from also running.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            bool isProcess = true;
            // Reads the entry one below the top of the stack, which is this page's predecessor.
            if (isProcess && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ESignatureIdentityChannelPage)
            {
                isProcess = false;
                await NavigationUtils.PopPage(this);
            }
            if(isProcess)
            {
                isProcess = false;
                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureIdentityChannelPage(), 0);
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Any change to the consent checkbox re-runs CheckEnableButton so the next button follows
        /// the consent state.
        /// </summary>
        private void CheckBoxConsent_Checked(object sender, EventArgs e)
        {
            if (CheckBoxConsent.IsChecked)
            {
                CheckBoxConsent.IsChecked = true;
            }
            else
            {
                CheckBoxConsent.IsChecked = false;
            }
            CheckEnableButton();
        }

        private void LbDetails_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Toggles the bank list between expanded and collapsed. Failures are logged and shown in
        /// an error dialog.
        /// </summary>
        public async void Bank_Tapped(object sender, EventArgs e)
        {
            IFinHelper.TagPostElement("BankForReceiveMoney", "Y");
            try
            {
                if (IsBankListExpanded)
                {
                    CollapseBankList();
                }
                else
                {
                    ExpandBankList();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// The null check skips the selection event raised when SelectedItem is reset to null
        /// below.
        /// </summary>
        public async void Bank_Selected(object sender, EventArgs e)
        {
            IFinHelper.TagPostElement("BankForReceiveMoney", "Y");
            try
            {
                if (BankListView.SelectedItem != null)
                {
                    // Stores the bank, tags it, and clears the search entry and list selection. It
                    // then shows the bank image and label, collapses the list and re-checks the
                    // next button.
                    SelectedBank = (BankEntity)BankListView.SelectedItem;
                    PostElementBankSelected(SelectedBank.BankIName);
                    OnPropertyChanged(nameof(SelectedBank));
                    BankEntry.Text = "";
                    BankListView.SelectedItem = null;
                    ImageBank.IsVisible = true;
                    LabelBank.IsVisible = true;

                    CollapseBankList();
                    CheckEnableButton();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Opens a page that displays an external service-point page with an empty title. The
        /// finally block removes the waiting sign even when the push throws.
        /// </summary>
        private async void FindNdidServicePointTapped(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar(this, new ReviewTermPage()
                {
                    TitlePage = "",
                    Uri = "https://www.bank.example/bank/th/PersonalBanking/DepositProducts/digital-services/i-confirm-service.html"
                }); 
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception exception)
            {
                Helper.DebugError(this, exception);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
