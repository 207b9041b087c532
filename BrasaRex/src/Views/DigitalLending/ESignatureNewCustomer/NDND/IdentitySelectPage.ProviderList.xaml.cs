/*
 * Fills the page's provider list and restores a provider saved earlier on the shared
 * IFinSaveDraftModel singleton. InitBankEntry fills the list at once from the cached bank list,
 * while InitializeData first fetches the bank list when none is cached and keeps it on the
 * singleton. InitProviderList fetches or reuses an NDID identity-provider list and maps it into
 * BankEntity rows. On failure it shows an unsuccess page or an error alert instead. OnSelected
 * copies a tapped row into SelectedBank. UI changes after an await are queued with
 * Device.BeginInvokeOnMainThread, so they can run after the method has returned.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.Views.Transfer;
using static BrasaRex.Views.Transfer.BankSelectionRow;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDND
{
    public partial class IdentitySelectPage : ContentPage
    {

        private void InitBankEntry()
        {
            try
            {
                // set keep props
                BankEntry.Text = "เลือกผู้ให้บริการ";

                // If MyBankList itself is null this throws; the catch below logs it and the list
                // stays unfilled.
                BankListView.ItemsSource = IFinSaveDraftModel.Instance.MyBankList.Bank;

                // A saved selection is restored only when it has a BankName; the ?. lets a missing
                // selection fall into the else branch.
                if (IFinSaveDraftModel.Instance.ESigIDPSelection?.BankName != null)
                {
                    SelectedBank = IFinSaveDraftModel.Instance.ESigIDPSelection;
                    // Raising PropertyChanged tells anything bound to SelectedBank to read the
                    // restored value.
                    OnPropertyChanged(nameof(SelectedBank));

                    // The prompt text is cleared once a saved provider is shown in its place.
                    BankEntry.Text = "";
                }
                else
                {
                    // With nothing chosen, the provider image and label stay hidden until
                    // OnSelected turns them back on.
                    ImageBank.IsVisible = false;
                    LabelBank.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        private async Task InitializeData()
        {
            try
            {
                // NOTE: Get BankList
                if (IFinSaveDraftModel.Instance.MyBankList.Bank == null)
                {
                    var result = await PrinoMex.Current.Connection.NewESignatureBankList();
                    // On error only an alert is shown; the list and the prompt are left as they
                    // were.
                    if (result.IsError())
                    {
                        await IFinHelper.ShowErrorDisplayAlert(this, result);
                    }
                    else
                    {
                        // The UI update is queued, so InitializeData can complete before the list
                        // is filled.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                BankEntry.Text = "เลือกผู้ให้บริการ";

                                IFinSaveDraftModel.Instance.MyBankList = result;

                                BankListView.ItemsSource = IFinSaveDraftModel.Instance.MyBankList.Bank;

                                if (IFinSaveDraftModel.Instance.ESigIDPSelection?.BankName != null)
                                {
                                    SelectedBank = IFinSaveDraftModel.Instance.ESigIDPSelection;
                                    OnPropertyChanged(nameof(SelectedBank));

                                    BankEntry.Text = "";
                                }
                                else
                                {
                                    ImageBank.IsVisible = false;
                                    LabelBank.IsVisible = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                Helper.DebugError(this, ex);
                            }
                        });
                    }
                }
                else
                {
                    // A cached but empty list skips the UI update entirely, leaving the prompt and
                    // visibility untouched.
                    if (IFinSaveDraftModel.Instance.MyBankList.Bank != null && IFinSaveDraftModel.Instance.MyBankList.Bank.Count > 0)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                // set keep props
                                BankEntry.Text = "เลือกผู้ให้บริการ";

                                BankListView.ItemsSource = IFinSaveDraftModel.Instance.MyBankList.Bank;

                                if (IFinSaveDraftModel.Instance.ESigIDPSelection?.BankName != null)
                                {
                                    SelectedBank = IFinSaveDraftModel.Instance.ESigIDPSelection;
                                    OnPropertyChanged(nameof(SelectedBank));

                                    BankEntry.Text = "";
                                }
                                else
                                {
                                    ImageBank.IsVisible = false;
                                    LabelBank.IsVisible = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                Helper.DebugError(this, ex);
                            }
                        });
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the fetch or the alert ends the method here without being
                // rethrown.
                var pageName = GetType().Name;
            }
        }

        private async Task<bool> InitProviderList()
        {
            try
            {
                // The waiting sign is shown before any await. The finally block removes it on
                // every exit path, including early returns and exceptions.
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                // This instance is replaced in both branches below.
                NDIDv5IdentityProvideList resultListDP = new NDIDv5IdentityProvideList();

                if (IFinSaveDraftModel.Instance.ListIDP == null)
                {
                    // เรียก API NDIDListIDP
                    resultListDP = await PrinoMex.Current.Connection.NewESignatureListIDP(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No, IFinModel.Instance.DraftId, "ndid");
                }
                else
                {
                    // A cached provider list skips the API call and goes through the same error
                    // and mapping checks as a fresh one.
                    resultListDP = IFinSaveDraftModel.Instance.ListIDP;
                }

                // NOTE: check error
                if (resultListDP.IsError())
                {
                    // nameof yields the literal text "resultListDP" as the second value of the
                    // page-view record.
                    PrinoMex.Current.PostPageView("IFinESignatureSelectedIDP", nameof(resultListDP));

                    // IsUnsuccessPage is read with .Value. If it is null, that throws, and the
                    // catch returns false with no message shown.
                    if (resultListDP.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The unsuccess page is given the failed result to display.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultListDP, null), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async() => 
                        {
                            // NOTE: show error display text
                            await IFinHelper.ShowErrorDisplayAlert(this, resultListDP);
                        });
                    }

                    // Both error branches return false before their queued navigation or alert has
                    // run.
                    return false;
                }
                else
                {
                    // NOTE: check data null
                    if (resultListDP.Idps == null && resultListDP.IdpsByIden == null)
                    {
                        return false;
                    }
                    else
                    {
                        // The raw result is kept on the page before the queued UI work maps it.
                        providerList = resultListDP;

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            BankEntry.Text = "เลือกผู้ให้บริการ";

                            List<BankEntity> listIDP = new List<BankEntity>();

                            // NOTE: add IDP to list
                            if (IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent != null && IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent.Value == true)
                            {
                                // A null IdpsByAgent still reaches the end with an empty list and
                                // the method returns true.
                                if (resultListDP.IdpsByAgent != null)
                                {

                                    foreach (var idp in resultListDP.IdpsByAgent)
                                    {
                                        listIDP.Add(new BankEntity()
                                        {
                                            BankABBR = idp.IdpID,
                                            BankCode = idp.CompanyCode,
                                            BankNameTH = idp.MarketingNameTH,
                                            BankNameEN = PrinoMex.Current.Mode == "sim" ? idp.MarketingNameTH : idp.MarketingNameEN,
                                            BankIName = idp.IdpName,
                                        });
                                    }
                                }
                            }
                            else
                            {
                                if (resultListDP.IdpsByIden != null)
                                {
                                    foreach (var idp in resultListDP.IdpsByIden)
                                    {
                                        listIDP.Add(new BankEntity()
                                        {
                                            BankABBR = idp.IdpID,
                                            BankCode = idp.CompanyCode,
                                            BankNameTH = idp.MarketingNameTH,
                                            BankNameEN = idp.MarketingNameEN,
                                            BankIName = idp.IdpName,
                                        });
                                    }
                                }

                                if (resultListDP.Idps != null)
                                {
                                    foreach (var idp in resultListDP.Idps)
                                    {
                                        listIDP.Add(new BankEntity()
                                        {
                                            BankABBR = idp.IdpID,
                                            BankCode = idp.CompanyCode,
                                            BankNameTH = idp.MarketingNameTH,
                                            BankNameEN = idp.MarketingNameEN,
                                            BankIName = idp.IdpName,
                                        });
                                    }
                                }
                            }

                            // The mapped provider list replaces whatever ItemsSource an earlier
                            // init set.
                            BankListView.ItemsSource = listIDP;

                            bool IsHasBank = false;

                            // A saved provider is restored only if some mapped row has the same
                            // BankName. With no saved selection, this compares against null.
                            IsHasBank = listIDP.Where(x => x.BankName == IFinSaveDraftModel.Instance.ESigIDPSelection?.BankName).Count() > 0;
                            
                            // The non-null BankName check stops rows whose BankName is null from
                            // counting as a match when nothing was saved.
                            if (IFinSaveDraftModel.Instance.ESigIDPSelection?.BankName != null && IsHasBank)
                            {
                                // The saved object itself becomes SelectedBank, not the matching
                                // row from listIDP.
                                SelectedBank = IFinSaveDraftModel.Instance.ESigIDPSelection;
                                OnPropertyChanged(nameof(SelectedBank));

                                BankEntry.Text = "";
                            }
                            else
                            {
                                ImageBank.IsVisible = false;
                                LabelBank.IsVisible = false;
                            }
                        });

                        // True means provider data existed, even if the mapped list ends up empty.
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // NOTE: do nothing
                return false;
            }
            finally
            {
                // The sign is removed as soon as the method exits, which can be before the queued
                // list update has run.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async void OnSelected()
        {
            // The tag is posted on every call, before the selection check, even when nothing is
            // selected.
            IFinHelper.TagPostElement("BankForReceiveMoney", "Y");
            try
            {
                // With no current selection, the call does nothing beyond the tag above.
                if (BankListView.SelectedItem != null)
                {
                    // An item that is not a BankEntity throws here. The catch then logs it and
                    // shows an error dialog.
                    SelectedBank = (BankEntity)BankListView.SelectedItem;
                    // The English name is what gets recorded for the chosen provider.
                    PostElementBankSelected(SelectedBank.BankNameEN);
                    OnPropertyChanged(nameof(SelectedBank));
                    BankEntry.Text = "";
                    // After this reset, SelectedBank is the only record of the choice.
                    BankListView.SelectedItem = null;

                    // This reverses the hiding done by the init paths when no provider had been
                    // saved.
                    ImageBank.IsVisible = true;
                    LabelBank.IsVisible = true;

                    // Make sure the bank list is collapsed
                    CollapseBankList();
                    // CheckEnableButton runs after SelectedBank is set, so it sees the new choice.
                    CheckEnableButton();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // This method is async void, so the dialog is the only way the caller learns of a
                // failure here.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
