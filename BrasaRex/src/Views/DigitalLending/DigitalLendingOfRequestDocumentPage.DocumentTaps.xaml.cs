/*
 * Handles two kinds of tap on the lending request page. Tapping a required-document row finds the
 * matching entry in the shared RegisterDetailModel.Current.Page0 list, posts an event chosen by
 * its document code, and opens either the photo list or the photo intro page. Tapping a bank in
 * the bank list switches which account inputs are visible, may clear earlier account and payment
 * choices, stores the bank in Page0 and refreshes the pickers from it. Both handlers are async
 * void, so each catches its own exceptions, logs them and shows an error dialog.
 */
using BrasaRex.DTO;
using BrasaRex.Extensions;
using BrasaRex.SAL;
using BrasaRex.Service.Services.DigitalLending;
using BrasaRex.Service.Services.Master;
using BrasaRex.Services;
using BrasaRex.Services.MasterDatas;
using BrasaRex.Views.Transfer;
using System;
using System.Linq;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfRequestDocumentPage : Xamarin.Forms.ContentPage
    {
        private async void OnGridListItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            try
            {
                // Rows that are not DataList, or that have no Doc or DocMapId, are ignored without
                // navigating.
                if (!(e.SelectedItem is DataList row) || row.Doc == null || row.Doc.DocMapId == null)
                    return;

                SetRegisterModel();

                // The first request document with the same DocMapId wins. A null list or no match
                // leaves model null, so the tap does nothing.
                RequestDocumentModel model = RegisterDetailModel.Current.Page0.RequestDocumentList?.FirstOrDefault(o => o.RequireDocument?.DocMapId == row.Doc.DocMapId);
                if (model != null)
                {
                    // The code is upper-cased, so "cid" matches "CID". A code not listed here
                    // posts no event but still navigates below.
                    switch (model.RequireDocument?.DocCode?.ToUpperInvariant())
                    {
                        case "CID":
                        case "PLOAN01":
                            PrinoMex.Current.PostEvent("ApplyIFin", "ClickUploadCitizenId", "Y");
                            break;
                        case "PLOAN03":
                        case "BBP":
                        case "BS3":
                        case "BS6":
                            PrinoMex.Current.PostEvent("ApplyIFin", "ClickUploadPassBook", "Y");
                            break;
                        case "PLOAN02":
                        case "PSL":
                            PrinoMex.Current.PostEvent("ApplyIFin", "ClickUploadSalarySlip", "Y");
                            break;
                    }
                    SetRegisterModel();
                    // A document that already has images opens the photo list. One with a null or
                    // empty image list opens the intro page with a new, empty image model.
                    if (model.Images != null && model.Images.Count > 0)
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfListPhotoPage(model));
                    }
                    else
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfIntroducePhotoPage(model, new RequestDocumentModelOfImages()));
                    }
                }
            }
            catch (Exception error)
            {
                Helper.DebugError(this, error);
                await ErrorUtils.ShowErrorDialog(this, error);
            }
        }

        private async void OnTapped(object sender, EventArgs e)
        {
            try
            {
                if (this.BankListView.SelectedItem != null)
                {
                    this.SelectedBank = this.BankListView.SelectedItem as BankEntity;
                    // A bank code that IsFenlarexBankCode accepts shows the account picker and the
                    // deduction-method section. Any other bank shows a free-text account entry
                    // instead.
                    var isbay = AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode);
                    if (isbay)
                    {
                        telnetroAccount.IsVisible = true;
                        otherAccount.IsVisible = false;
                        Lorbelormethod.IsVisible = true;
                    }
                    else
                    {
                        telnetroAccount.IsVisible = false;
                        otherAccount.IsVisible = true;
                        Lorbelormethod.IsVisible = false;
                        // Only a non-Fenlarex bank that differs from the stored one resets the receive
                        // account, deduction account, deduction day and pay method. A null BankReceive
                        // counts as differing, and this comparison runs before BankReceive is
                        // overwritten below.
                        if (RegisterDetailModel.Current.Page0.BankReceive == null || !RegisterDetailModel.Current.Page0.BankReceive.BankCode.Equals(SelectedBank.BankCode, StringComparison.OrdinalIgnoreCase)) {
                            RegisterDetailModel.Current.Page0.AccountReceiveNumberOption = null;
                            RegisterDetailModel.Current.Page0.AccountDeductedNumberOption = null;
                            RegisterDetailModel.Current.Page0.DayDeductedOption = null;
                            // A non-Fenlarex bank always falls back to paying by self, since the
                            // deduction method section is hidden for it.
                            RegisterDetailModel.Current.Page0.IsPayBySelf = true;
                            RegisterDetailModel.Current.Page0.IsPayByDeductedFromAccount = false;
                        }
                    }
                    RegisterDetailModel.Current.Page0.BankReceive = SelectedBank;
                    // The picker and entry are set again from the stored option. After a reset the
                    // option is null, so the entry becomes "".
                    this.picker_telnetroAccount.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(this.picker_telnetroAccount.ctrPicker.Items, RegisterDetailModel.Current.Page0.AccountReceiveNumberOption);
                    this.entry_otherAccount.Text = RegisterDetailModel.Current.Page0.AccountReceiveNumberOption != null ? RegisterDetailModel.Current.Page0.AccountReceiveNumberOption.Value : "";
                    this.SetUI_SelectPayBy();

                    this.OnPropertyChanged("SelectedBank");
                    // The search text and the selection are cleared and the list is collapsed, so
                    // the next tap starts from an empty search.
                    this.BankEntry.Text = "";
                    this.BankListView.SelectedItem = null;
                    this.CollapseBankList();
                    this.SetModel();
                }
            }
            catch (Exception error)
            {
                Helper.DebugError(this, error);
                await ErrorUtils.ShowErrorDialog(this, error);
            }
        }

    }
}
