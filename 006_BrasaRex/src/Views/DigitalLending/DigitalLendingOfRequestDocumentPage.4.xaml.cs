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
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRequestDocumentPage : Xamarin.Forms.ContentPage
    {
        private async void OnGridListItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            try
            {
                // Rows without a document or a DocMapId are ignored, so tapping them opens
                // nothing.
                if (!(e.SelectedItem is DataList row) || row.Doc == null || row.Doc.DocMapId == null)
                    return;

                SetRegisterModel();

                // The row is matched to the registration model by DocMapId; if no model matches,
                // no page is pushed and no event is posted.
                RequestDocumentModel model = RegisterDetailModel.Current.Page0.RequestDocumentList?.FirstOrDefault(o => o.RequireDocument?.DocMapId == row.Doc.DocMapId);
                if (model != null)
                {
                    // DocCode is upper-cased with the invariant culture, so the code's case does
                    // not change which event is posted; codes not listed post no event.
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
                    // A document that already has images opens the photo list; one with no images,
                    // or a null list, opens the intro page with a new, empty image entry.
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
                        // account, deduction account, deduction day and pay method. BankReceive
                        // must be non-null here, so this comparison runs before BankReceive is
                        // overwritten below.
                        if (!RegisterDetailModel.Current.Page0.BankReceive.BankCode.Equals(SelectedBank.BankCode, StringComparison.OrdinalIgnoreCase)) {
                            RegisterDetailModel.Current.Page0.AccountReceiveNumberOption = null;
                            RegisterDetailModel.Current.Page0.AccountDeductedNumberOption = null;
                            RegisterDetailModel.Current.Page0.DayDeductedOption = null;
                            // A non-Fenlarex bank always falls back to paying by self, since the
                            // deduction method section is hidden for it.
                            RegisterDetailModel.Current.Page0.IsPayBySelf = true;
                            RegisterDetailModel.Current.Page0.IsPayByDeductedFromAccount = false;
                        }
                    }
                    // The stored bank is replaced only after the comparison above, so it still
                    // holds the previous choice there.
                    RegisterDetailModel.Current.Page0.BankReceive = SelectedBank;
                    // Both account controls are refreshed from the same option; after a reset they
                    // show no selection and an empty text.
                    this.picker_telnetroAccount.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(this.picker_telnetroAccount.ctrPicker.Items, RegisterDetailModel.Current.Page0.AccountReceiveNumberOption);
                    this.entry_otherAccount.Text = RegisterDetailModel.Current.Page0.AccountReceiveNumberOption != null ? RegisterDetailModel.Current.Page0.AccountReceiveNumberOption.Value : "";
                    this.SetUI_SelectPayBy();

                    this.OnPropertyChanged("SelectedBank");
                    // The search text and list selection are cleared after the choice is applied,
                    // so the same bank can be tapped again.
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

        protected override async void OnAppearing() { 
            // This placeholder is overwritten with an empty string when the bank list loads, and
            // stays only when the list failed.
            this.BankEntry.Text = Helper.PleaseSelectOption.NameDisplay;
            SelectedBank = RegisterDetailModel.Current.Page0.BankReceive;
            if (RegisterDetailModel.Current.MyBankList.IsError() || RegisterDetailModel.Current.MyBankList.Bank == null)
            {
                // On a bank list error the list and account sections are left unchanged, but the
                // rest of the page is still set up below.
                await ErrorUtils.ShowErrorDialog(Xamarin.Forms.Application.Current.MainPage, RegisterDetailModel.Current.MyBankList);
            }
            else
            {
                this.BankListView.ItemsSource = RegisterDetailModel.Current.MyBankList.Bank;
                var isNullSelected = SelectedBank == null;
                if (isNullSelected)
                {
                    // With no stored bank, the first Fenlarex bank in the list is preselected; if none
                    // exists, BankReceive stays null and the other-bank fields are shown.
                    var bank_models = RegisterDetailModel.Current.MyBankList.Bank.FirstOrDefault(o => AccountUtils.IsFenlarexBankCode(o.BankCode));
                    SelectedBank = bank_models;
                    RegisterDetailModel.Current.Page0.BankReceive = SelectedBank;
                }
                if (RegisterDetailModel.Current.Page0.BankReceive != null && AccountUtils.IsFenlarexBankCode(RegisterDetailModel.Current.Page0.BankReceive.BankCode))
                {
                    telnetroAccount.IsVisible = true;
                    otherAccount.IsVisible = false;
                    Lorbelormethod.IsVisible = true;
                    // Defaults apply only when no bank was stored before, so values already chosen
                    // survive a return to this page.
                    if (isNullSelected)
                    {
                        RegisterDetailModel.Current.Page0.AccountReceiveNumberOption = null;
                        RegisterDetailModel.Current.Page0.IsPayBySelf = false;
                        RegisterDetailModel.Current.Page0.IsPayByDeductedFromAccount = true;
                    }
                }
                else
                {
                    telnetroAccount.IsVisible = false;
                    otherAccount.IsVisible = true;
                    Lorbelormethod.IsVisible = false;
                    if (isNullSelected)
                    {
                        RegisterDetailModel.Current.Page0.AccountReceiveNumberOption = null;
                                RegisterDetailModel.Current.Page0.IsPayBySelf = true;
                        RegisterDetailModel.Current.Page0.IsPayByDeductedFromAccount = false;
                    }
                }
                OnPropertyChanged("SelectedBank");
                this.BankEntry.Text = "";
            }
            this.SetUI_SelectWorkStatusOf();
                this.SetUI_SelectPayBy();
            // The binding context is set after the model and visibility are updated, so bindings
            // read the final values.
            this.BindingContext = this;
            this.IsIndicatorRunning = false;
        }
    }
}
