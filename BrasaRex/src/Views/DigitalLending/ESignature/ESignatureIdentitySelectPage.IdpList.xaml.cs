/*
 * Fills the page's picker with banks or e-signature identity providers, and handles a pick from
 * it. Both lists are kept on the IFinSaveDraftModel singleton, so the server is called only when
 * the cached value is null. Each load path binds BankListView on the main thread and then restores
 * a saved choice from ESigIDPSelection, or hides ImageBank and LabelBank when none applies.
 * SetAndGetIDPList may lower the requested IAL level before the call, and flattens the provider
 * groups into BankEntity rows. OnSelectBank records the tapped row, shows the bank image and
 * label, collapses the list and rechecks the button state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resource;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature.NDIDTransaction;
using BrasaRex.Views.DigitalLending.IFin;
using Rg.Plugins.Popup.Extensions;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureIdentitySelectPage : ContentPage
    {

        /// <summary>
        /// Binds the cached bank list and restores the saved choice; it touches views, so
        /// GetBankListAsync calls it through Device.BeginInvokeOnMainThread.
        /// </summary>
        private void LoadBankList()
        {
                BankListView.ItemsSource = IFinSaveDraftModel.Instance.MyBankList.Bank;
                if (IFinSaveDraftModel.Instance.ESigIDPSelection.BankName == null)
                {
                    ImageBank.IsVisible = false;
                    LabelBank.IsVisible = false;
                }
                else
                {
                    // Raising the change by name makes bindings on SelectedBank refresh, and the
                    // search text is cleared so the full list shows.
                    SelectedBank = IFinSaveDraftModel.Instance.ESigIDPSelection;
                    OnPropertyChanged("SelectedBank");
                    BankEntry.Text = "";
                }
        }

        /// <summary>
        /// Loads banks from the server only when the cached Bank collection is null; otherwise it
        /// reuses the cache through LoadBankList.
        /// </summary>
        async Task GetBankListAsync()
        {
            try
            {
                // Set to false after any fetch attempt, so a failed fetch does not fall through to
                // the cached path below.
                bool useCachedList = true;
                if (IFinSaveDraftModel.Instance.MyBankList.Bank == null)
                {
                    var result = await PrinoMex.Current.Connection.IFinBankList();
                    // On an error result the alert is shown and the cache stays null, so the next
                    // call tries the server again.
                    if (result.IsError())
                    {
                        await IFinHelper.ShowErrorDisplayAlert(this, result);
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                           {
                               // Storing the result on the singleton makes later calls take the
                               // cached path.
                               IFinSaveDraftModel.Instance.MyBankList = result;
                               BankListView.ItemsSource = IFinSaveDraftModel.Instance.MyBankList.Bank;
                               if (IFinSaveDraftModel.Instance.ESigIDPSelection.BankName == null)
                               {
                                   ImageBank.IsVisible = false;
                                   LabelBank.IsVisible = false;
                               }
                               else
                               {
                                   SelectedBank = IFinSaveDraftModel.Instance.ESigIDPSelection;
                                   OnPropertyChanged("SelectedBank");
                                   BankEntry.Text = "";
                               }
                           });
                    }
                    useCachedList = false;
                }
                // An empty cached list leaves the view as it is.
                if (useCachedList && IFinSaveDraftModel.Instance.MyBankList.Bank != null && IFinSaveDraftModel.Instance.MyBankList.Bank.Count > 0)
                {
                    Device.BeginInvokeOnMainThread(LoadBankList);
                }
            }
            catch (Exception)
            {
                // Any exception ends the load with no alert, and the awaiting caller completes
                // normally.
                string name = GetType().Name;
            }
        }

        /// <summary>
        /// Returns true once the provider list is queued for display, and false on an error
        /// response, a response with no provider collections, or an exception. The waiting sign is
        /// removed in the finally block on every exit.
        /// </summary>
        async Task<bool> SetAndGetIDPList()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                NDIDv5IdentityProvideList resultListDP = new NDIDv5IdentityProvideList();
                // A cached ListIDP skips both the selfie check and the server call.
                if (IFinSaveDraftModel.Instance.ListIDP == null)
                {
                    decimal? IALF = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IAL;
                    // A level of 2.3 or more is kept only if the selfie photo check passes; for
                    // example, 2.5 with a failed or throwing check is sent as 2.2. A null level or
                    // one below 2.3 is passed through unchanged.
                    if (IALF != null && IALF >= 2.3m)
                    {
                        bool resultNDIDv52 = false;
                        try
                        {
                            ResultEntity result = await PrinoMex.Current.Connection.IFinESigCheckSelfiePhotoInECM(IFinModel.Instance.DraftId);
                            // An exception from the check leaves this false, which is treated the
                            // same as an error result.
                            resultNDIDv52 = !result.IsError();
                        }
                        catch (Exception ex)
                        {
                        }
                        if (!resultNDIDv52)
                        {
                            IALF = 2.2m;
                        }
                    }
                    resultListDP = await PrinoMex.Current.Connection.IFinESignatureListIdp(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No, IFinModel.Instance.DraftId, IALF, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.AAL, "ndid");
                }
                else
                {
                    resultListDP = IFinSaveDraftModel.Instance.ListIDP;
                }
                if (resultListDP.IsError())
                {
                    PrinoMex.Current.PostPageView("IFinESignatureSelectedIDP", "resultListDP");
                    // The unsuccess page replaces the navigation stack instead of being pushed on
                    // top of it; both branches are queued on the main thread, and false is
                    // returned without waiting for them.
                    if (resultListDP.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async delegate
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultListDP, null));
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async delegate
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, resultListDP);
                        });
                    }
                    return false;
                }
                // A response with none of the three provider collections is treated as a failure without
                // any alert, so the caller sees false and the page shows nothing new.
                if (resultListDP.Idps == null && resultListDP.IdpsByIden == null && resultListDP.IdpsByAgent == null)
                {
                    return false;
                }
                // Kept in the field before the list is built, so other code on the page sees the
                // same response that fills the view.
                providerList = resultListDP;
                Device.BeginInvokeOnMainThread(delegate
                {
                    List<BankEntity> list = new List<BankEntity>();
                    bool selected = false;
                    // In agent mode only IdpsByAgent is listed; otherwise the IdpsByIden entries
                    // come first and the Idps entries follow, each group in its response order.
                    if (IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent.HasValue && IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent.Value)
                    {
                        if (resultListDP.IdpsByAgent != null)
                        {
                            foreach (IdentityProvideEntity item in resultListDP.IdpsByAgent)
                            {
                                list.Add(new BankEntity
                                {
                                    BankABBR = item.IdpID,
                                    BankCode = item.CompanyCode,
                                    BankNameTH = item.MarketingNameTH,
                                    BankNameEN = ((!(PrinoMex.Current.Mode == "sim")) ? item.MarketingNameEN : item.MarketingNameTH),
                                    BankIName = item.IdpName
                                });
                            }
                        }
                    }
                    else
                    {
                        if (resultListDP.IdpsByIden != null)
                        {
                            foreach (IdentityProvideEntity item2 in resultListDP.IdpsByIden)
                            {
                                list.Add(new BankEntity
                                {
                                    BankABBR = item2.IdpID,
                                    BankCode = item2.CompanyCode,
                                    BankNameTH = item2.MarketingNameTH,
                                    BankNameEN = ((!(PrinoMex.Current.Mode == "sim")) ? item2.MarketingNameEN : item2.MarketingNameTH),
                                    BankIName = item2.IdpName
                                });
                            }
                        }
                        if (resultListDP.Idps != null)
                        {
                            foreach (IdentityProvideEntity item3 in resultListDP.Idps)
                            {
                                list.Add(new BankEntity
                                {
                                    BankABBR = item3.IdpID,
                                    BankCode = item3.CompanyCode,
                                    BankNameTH = item3.MarketingNameTH,
                                    BankNameEN = ((!(PrinoMex.Current.Mode == "sim")) ? item3.MarketingNameEN : item3.MarketingNameTH),
                                    BankIName = item3.IdpName
                                });
                            }
                        }
                    }
                    BankListView.ItemsSource = list;
                    // The saved choice is restored only when its BankName matches a listed entry.
                    // For example, if the saved provider is missing from the new response, the
                    // image and label are hidden, but SelectedBank is not reset here.
                    selected = list.Where((BankEntity x) => x.BankName == IFinSaveDraftModel.Instance.ESigIDPSelection.BankName).Count() > 0;
                    if (IFinSaveDraftModel.Instance.ESigIDPSelection.BankName == null || !selected)
                    {
                        ImageBank.IsVisible = false;
                        LabelBank.IsVisible = false;
                    }
                    else
                    {
                        SelectedBank = IFinSaveDraftModel.Instance.ESigIDPSelection;
                        OnPropertyChanged("SelectedBank");
                        BankEntry.Text = "";
                    }
                });
                // The delegate above may run after this returns, so a true result does not mean
                // the list is already shown.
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
        /// An async void event handler, so exceptions are caught here and shown as a dialog rather
        /// than passed to the caller.
        /// </summary>
        public async void OnSelectBank(object sender, EventArgs e)
        {
            // The tag is posted before the selection is checked, so it is sent even when no item
            // is selected.
            IFinHelper.TagPostElement("BankForReceiveMoney", "Y");
            try
            {
                if (BankListView.SelectedItem != null)
                {
                    SelectedBank = (BankEntity)BankListView.SelectedItem;
                    PostElementBankSelected(SelectedBank.BankIName);
                    OnPropertyChanged("SelectedBank");
                    BankEntry.Text = "";
                    // The list's selection is cleared after the value is copied into SelectedBank,
                    // and the null check above ignores any call that arrives with no selection.
                    BankListView.SelectedItem = null;
                    ImageBank.IsVisible = true;
                    LabelBank.IsVisible = true;
                    CollapseBankList();
                    CheckEnableButton();
                }
            }
            catch (Exception ex)
            {
                Exception e2 = ex;
                Helper.DebugError(this, e2);
                await ErrorUtils.ShowErrorDialog(this, e2);
            }
        }
    }
}
