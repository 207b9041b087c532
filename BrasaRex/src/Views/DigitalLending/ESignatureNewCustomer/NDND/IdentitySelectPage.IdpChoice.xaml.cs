/*
 * Drives the identity-provider choice in an electronic-signature flow. The user picks a bank from
 * an expandable list, and Next stores that bank in the shared IFinSaveDraftModel draft, then sends
 * the matching provider entry, node ID and service ID to the server through SelectedIDP. On
 * success a confirmation dialog appears. Confirming it submits the request to the provider, saves
 * the draft remotely and to SQLite, and opens a countdown page, each step running only if the one
 * before succeeded. Fields such as SelectedBank, getSelectIDP, providerList and isLoaded, plus the
 * IFinSaveDraftModel singleton, carry state between these handlers.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.DtoModel.ESignSaveAll;
using BrasaRex.ViewModels.DtoServicesReq.NDIDApp;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDID;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.NDID;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SettingsHelper = BrasaRex.SAL.PrinoMex;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDND
{
    public partial class IdentitySelectPage : ContentPage
    {
        /// <summary>
        /// Resolves the selected bank against providerList and reports the choice to the server,
        /// returning true only when the call succeeds without error. SelectedBank.BankABBR is
        /// compared with IdP IDs in three provider lists, and with the reference IdP IDs of each
        /// service's AS sources. The provider entry is copied into the shared getSelectIDP field,
        /// which later steps such as TryToSubmitRequestToIDP can read. Any exception, including a
        /// null providerList or SelectedBank, ends in the catch and returns false. The waiting sign
        /// is always removed in finally.
        /// </summary>
        private async Task<bool> SelectedIDP()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                string NodeIDSelectIDP = null;
                string ServiceIDSelectIDP = null;


                // The lists are scanned in a fixed order and each match overwrites getSelectIDP.
                // An ID found in both IdpsByIden and IdpsByAgent therefore ends up with the agent
                // entry. If no list matches, getSelectIDP keeps whatever it held before.
                if (providerList.IdpsByIden != null)
                {
                    foreach (var value in providerList.IdpsByIden)
                    {
                        if (value.IdpID == SelectedBank.BankABBR)
                        {
                            getSelectIDP = new IdentityProvideEntity()
                            {
                                IdpID = value.IdpID,
                                IdpName = value.IdpName,
                                MaxIAL = value.MaxIAL,
                                MaxAAL = value.MaxAAL,
                                CompanyCode = value.CompanyCode
                            };
                            break;
                        }
                    }
                }

                if (providerList.Idps != null)
                {
                    foreach (var value in providerList.Idps)
                    {
                        if (value.IdpID == SelectedBank.BankABBR)
                        {
                            getSelectIDP = new IdentityProvideEntity()
                            {
                                IdpID = value.IdpID,
                                IdpName = value.IdpName,
                                MaxIAL = value.MaxIAL,
                                MaxAAL = value.MaxAAL,
                                CompanyCode = value.CompanyCode
                            };
                            break;
                        }
                    }
                }

                // This loop has no break, so if several agent entries share the ID, the last one
                // wins.
                if (providerList.IdpsByAgent != null)
                {
                    foreach (var value in providerList.IdpsByAgent)
                    {
                        if (value.IdpID == SelectedBank.BankABBR)
                        {
                            getSelectIDP = new IdentityProvideEntity()
                            {
                                IdpID = value.IdpID,
                                IdpName = value.IdpName,
                                MaxIAL = value.MaxIAL,
                                MaxAAL = value.MaxAAL,
                                CompanyCode = value.CompanyCode
                            };
                        }
                    }
                }

                // The break below leaves only the inner AS-source loop, so a later service with a
                // matching source overwrites both IDs. If nothing matches, both stay null and are
                // sent that way.
                if (providerList?.Service != null)
                {
                    foreach (var serviceValue in providerList?.Service)
                    {
                        if (serviceValue.ASList?.AsSource != null)
                        {
                            foreach (var asValue in serviceValue.ASList.AsSource)
                            {
                                if (asValue.ReferenceIdpID == SelectedBank.BankABBR)
                                {
                                    NodeIDSelectIDP = asValue.NodeID;
                                    ServiceIDSelectIDP = serviceValue.ServiceID;
                                    break;
                                }
                            }
                        }
                    }
                }



                // Transaction ID, GUID and ID number come from the draft singleton, so the draft
                // must already hold the e-signature data when Next is pressed.
                ResultEntity result = await SettingsHelper.Current.Connection.NewESignatureSelectedIDP(
                     IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                     IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                     getSelectIDP,
                     NodeIDSelectIDP,
                     ServiceIDSelectIDP,
                     IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No);

                var resultSelectIDP = result;


                // A page view is posted on error before the user is shown either the unsuccessful
                // page or an alert.
                if (resultSelectIDP.IsError())
                {
                    SettingsHelper.Current.PostPageView("IFinESignatureSelectedIDP", "SelectIDP");

                    // The unsuccessful page replaces part of the navigation stack. Any other error
                    // stays on this page with an alert. Both are marshalled to the main thread
                    // because this method can resume off it.
                    if (resultSelectIDP.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultSelectIDP, null), 1);
                        });

                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, resultSelectIDP, false);
                        });
                    }

                    return false;

                }

                return true;
            }
            catch (Exception)
            {
                return false;

            }
            finally
            {

                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Copies the chosen bank into the draft. A null SelectedBank leaves any earlier draft
        /// selection in place, so ShowDisplayAlert may still run with that older value.
        /// </summary>
        private void SaveData()
        {
            if (SelectedBank != null)
            {
                IFinSaveDraftModel.Instance.ESigIDPSelection = SelectedBank;
            }
        }
        /// <summary>
        /// Builds Thai header and body text around the stored bank name. Agent selection
        /// (IsSelectNDIDV5byAgent true) switches to the service-point wording and puts the bank
        /// name on a new line. Cancel and confirm texts come from resources.
        /// </summary>
        private void ShowDisplayAlert()
        {
            string headerText = string.Format("ยืนยันตัวตนผ่านแอปฯ {0}", IFinSaveDraftModel.Instance.ESigIDPSelection.BankName);
            string bodyText = string.Format("ท่านต้องการยืนยันตัวตนผ่านแอปฯ {0} ที่เคยบันทึกใบหน้าไว้แล้ว", IFinSaveDraftModel.Instance.ESigIDPSelection.BankName);

            if (IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent.HasValue)
            {
                if (IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent.Value)
                {
                    headerText = string.Format("ยืนยันตัวตนผ่านจุดให้บริการ{0}{1}", Environment.NewLine, IFinSaveDraftModel.Instance.ESigIDPSelection.BankName);
                    bodyText = string.Format("ท่านต้องการยืนยันตัวตนผ่านจุดให้บริการ{0}{1}", Environment.NewLine, IFinSaveDraftModel.Instance.ESigIDPSelection.BankName);
                }
            }

            DglDisplayAlert displayAlert = new DglDisplayAlert(
                headerText, bodyText, IFinResources.ifin_canceltext, IFinResources.ifinconfirminformation_disclosure_accept,
                256);
            DglDisplayAlert.Show(this, displayAlert);
            // Handlers are attached to this new dialog instance, so each Next press wires a fresh
            // dialog. The right button confirms and the left button cancels.
            displayAlert.BtnRightClicked += this.DglDisplayAlert_BtnRightClicked;
            displayAlert.BtnLeftClicked += this.DglDisplayAlert_BtnLeftClicked;

        }
        /// <summary>
        /// Restores the terms checkbox from the NDIDTerm flag saved in the draft, so returning to
        /// the page keeps the earlier consent.
        /// </summary>
        void OnLoadSaveTermAndCon()
        {
            Term47.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.NDIDTerm;
        }
        /// <summary>
        /// Maps the bank's English name, matched against the class's name constants, to a short tag
        /// and posts it with value "Y" for analytics. A name that matches no constant posts
        /// nothing.
        /// </summary>
        private void PostElementBankSelected(string bankNameEn)
        {
            switch (bankNameEn)
            {
                case KTBBankName:
                    IFinHelper.TagPostElement("KTB", "Y");
                    break;
                case TTBBankName:
                    IFinHelper.TagPostElement("TTB", "Y");
                    break;
                case CIMBTBankName:
                    IFinHelper.TagPostElement("CIMBT", "Y");
                    break;
                case SCBBankName:
                    IFinHelper.TagPostElement("SCB", "Y");
                    break;
                case BBLBankName:
                    IFinHelper.TagPostElement("BBL", "Y");
                    break;
                case KBANKBankName:
                    IFinHelper.TagPostElement("KBANK", "Y");
                    break;
                case KKPBBankName:
                    IFinHelper.TagPostElement("KKPB", "Y");
                    break;
                case GHBBankName:
                    IFinHelper.TagPostElement("GHB", "Y");
                    break;
                case GSBBankName:
                    IFinHelper.TagPostElement("GSB", "Y");
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// The title is set and the page view is tagged on every appearance. Loading the provider
        /// list and restoring the terms checkbox happen only on the first appearance, guarded by
        /// isLoaded.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                this.Title = "NDIDSelectIdP";

                IFinHelper.TagPostPageView(this);

                if (!this.isLoaded)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    // ListIDP runs on a background task that is not awaited, so the lines after it
                    // run without waiting for the list.
                    Task.Run(async () =>
                    {
                        await ListIDP();

                    });

                    OnLoadSaveTermAndCon();

                    this.isLoaded = true;

                    FullWaitingSign.RemoveWaitingSign(this);
                }

                // The Next button state is re-evaluated on the main thread each time the page
                // appears.
                Device.BeginInvokeOnMainThread(() =>
                {
                    CheckEnableButton();
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Returning true consumes the hardware back button, so leaving the page only happens
        /// through BackButton_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        /// <summary>
        /// Runs the whole Next sequence on the main thread: save the selection, call SelectedIDP,
        /// then show the confirmation dialog only if that call returned true and the draft holds a
        /// selection.
        /// </summary>
        private void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        FullWaitingSign.ShowWaitingSign(this);

                        bool isProcessing = true;
                        SaveData();

                        if (isProcessing)
                        {
                            isProcessing = await SelectedIDP();

                        }

                        // The waiting sign is removed before the dialog opens so it does not cover
                        // the dialog. Removal is repeated afterwards and in finally, so it happens
                        // on every path.
                        if (isProcessing && IFinSaveDraftModel.Instance.ESigIDPSelection != null)
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            ShowDisplayAlert();

                        }
                        FullWaitingSign.RemoveWaitingSign(this);

                    }
                    catch (Exception ex)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        Helper.DebugError(this, ex);

                    }
                    finally
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Cancel only closes the dialog and leaves the selection in the draft as it is.
        /// </summary>
        private void DglDisplayAlert_BtnLeftClicked(object sender, EventArgs e)
        {
            DglDisplayAlert.Close(this);
        }
        /// <summary>
        /// Confirm chains the remaining steps through isProcessing, so each one runs only if the
        /// previous returned true. The dialog is closed right after the work is queued, without
        /// waiting for it.
        /// </summary>
        private void DglDisplayAlert_BtnRightClicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    bool isProcessing = true;
                    if (isProcessing)
                    {
                        isProcessing = await TryToSubmitRequestToIDP();
                    }

                    if (isProcessing)
                    {
                        // The draft is saved to the server under IFinModel's draft ID and
                        // lastSavePoint, and then, only if that save succeeds, mirrored locally to
                        // SQLite with the same keys.
                        isProcessing = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                    }

                    if (isProcessing)
                    {
                        IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                    }

                    if (isProcessing)
                    {
                        // The countdown page is pushed only after the request and both saves
                        // succeed. On any failure the user stays here with the waiting sign
                        // removed.
                        await NavigationUtils.PushPageWithoutTabBar(this, new CountDownPage());
                    }

                    FullWaitingSign.RemoveWaitingSign(this);

                }
                catch (Exception ex)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
            DglDisplayAlert.Close(this);
        }
        /// <summary>
        /// Goes back to IdentityChannelPage. If the page directly below this one in the stack is
        /// IdentityChannelPage it is popped to. Otherwise, including when this page is alone in the
        /// stack, a new IdentityChannelPage replaces the stack.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                bool isProcess = true;
                if (isProcess && this.Navigation.NavigationStack.Count > 1)
                {
                    // NavigationStack[Count - 2] is the page under the current one. For example,
                    // with a stack of [Home, IdentityChannelPage, this], Count is 3 and index 1 is
                    // checked.
                    if (isProcess && this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 2] is IdentityChannelPage)
                    {
                        isProcess = false;
                        await NavigationUtils.PopPage(this);
                    }
                    else
                    {
                        isProcess = false;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new IdentityChannelPage(), 0);
                    }
                }

                // isProcess is still true here only when the stack held one page, since both
                // branches above clear it.
                if (isProcess)
                {
                    isProcess = false;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new IdentityChannelPage(), 0);

                }

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Writes the checkbox's current state back to it and then re-evaluates whether the Next
        /// button is enabled.
        /// </summary>
        private void CheckBoxConsent_Checked(object sender, EventArgs e)
        {
            try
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
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void LbDetails_Tapped(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Toggles the bank list between expanded and collapsed, tagging the tap first. Errors are
        /// logged and shown in a dialog.
        /// </summary>
        public async void Bank_Tapped(object sender, EventArgs e)
        {
            IFinHelper.TagPostElement("BankForReceiveMoney", "Y");
            try
            {
                if (IsBankListExpanded)
                    CollapseBankList();
                else
                    ExpandBankList();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Handles a row choice in the bank list. It stores the bank, tags it, clears the search
        /// entry, shows the bank image and label, collapses the list and re-checks the Next button.
        /// </summary>
        public async void Bank_Selected(object sender, EventArgs e)
        {
            IFinHelper.TagPostElement("BankForReceiveMoney", "Y");
            try
            {
                // Setting SelectedItem to null below raises this event again, and this check makes
                // that second call do nothing.
                if (BankListView.SelectedItem != null)
                {
                    // The list items are expected to be BankEntity, so any other item type throws
                    // here and goes to the error dialog.
                    SelectedBank = (BankEntity)BankListView.SelectedItem;
                    PostElementBankSelected(SelectedBank.BankNameEN);
                    // Raises the change by name so bindings to SelectedBank refresh the shown
                    // bank.
                    OnPropertyChanged("SelectedBank");
                    BankEntry.Text = "";
                    // Clearing the selection lets the same row be picked again later and still
                    // raise the event.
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
        /// Opens the service-point information page in ReviewTermPage with an empty title and a
        /// fixed web address, keeping the waiting sign up while the page is pushed.
        /// </summary>
        private async void FindNdidServicePointTapped(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureNewCustomer.TermAndCondition.ReviewTermPage()
                {
                    TitlePage = "",
                    Uri = "https://www.bank.example/th/digital-services/confirm-service.html"
                });
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
