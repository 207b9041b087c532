/*
 * Fills the installment-term and bank-province pickers for the fourth registration step from
 * lookup data on RegisterDetailModel.Current, then restores earlier choices saved in Page4. Data
 * flows from the shared model's LOV and branch lists into this page's lists, then into the
 * pickers, and the selected province then drives SetBranchFromProvince. Any exception is logged
 * and shown in a dialog rather than escaping this async void method.
 */
using Newtonsoft.Json;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Effects;
using BrasaRex.Services;
using param_interface;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfRegisterDetailPage4 : ContentPage
    {
        private async void OnPageLoadingAsync()
        {
            try
            {
                DurationInstallmentList.Clear();
                DurationInstallmentList2.Clear();
                // Every REQUEST_TERM entry goes into the first list, but the second list skips ids
                // "12" and "18", compared case-insensitively. For example, ids 6, 12 and 24 give
                // the second list 6 and 24 only.
                foreach (var item in Helper.LoadLovList(RegisterDetailModel.Current.ResponseDataLovList, "REQUEST_TERM", true))
                {
                    DurationInstallmentList.Add(item.NameDisplay);
                    if (!"12".Equals(item.DglLovId, StringComparison.OrdinalIgnoreCase) && !"18".Equals(item.DglLovId, StringComparison.OrdinalIgnoreCase))
                    {
                        DurationInstallmentList2.Add(item.NameDisplay);
                    }
                }
                BankProvinceList.Clear();
                var branch = RegisterDetailModel.Current.ResponseDataBranchList.Branch.Where(o => !"-1".Equals(o.Id, StringComparison.OrdinalIgnoreCase));
                // The branch with Id "-1" becomes the leading prompt entry. If no such branch
                // exists, a "Please select" placeholder is built instead, so the province list
                // always starts with a prompt.
                var first = RegisterDetailModel.Current.ResponseDataBranchList.Branch.FirstOrDefault(o => "-1".Equals(o.Id, StringComparison.OrdinalIgnoreCase)) ?? new DGLBranchEntity { Id = "-1", Code = "-1", NameTh = "กรุณาเลือก", NameEn = "Please select" };

                BankProvinceList.Add(first.NameDisplay);


                var provinceNames = new List<string>();
                // Loan applications and Thai language use Thai province names. English uses
                // English names, with branches ordered by English branch name first. Distinct
                // keeps the first occurrence of each name.
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.ApplyType == DigitalLendingType.Loan)
                {
                    provinceNames = branch.Select(o => o.ProvinceTh).Distinct().ToList();
                }
                else if (Helper.IsEngLanguage)
                {
                    provinceNames = branch.OrderBy(o => o.NameEn).Select(o => o.ProvinceEn).Distinct().ToList();
                }
                else
                {
                    provinceNames = branch.Select(o => o.ProvinceTh).Distinct().ToList();
                }

                foreach (var item in provinceNames)
                {
                    BankProvinceList.Add(item);
                }

                // Clearing ItemsSource first makes the picker rebind even when the same list
                // instance is assigned again.
                picker_duration_installment.ctrPicker.ItemsSource = null;
                picker_duration_installment.ctrPicker.ItemsSource = DurationInstallmentList;
                picker_duration_installment.lblDisplayData.Text = "";
                picker_duration_installment.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_duration_installment.ctrPicker.Items, RegisterDetailModel.Current.Page4.DurationOption);

                picker_bank_select_province.ctrPicker.ItemsSource = null;
                picker_bank_select_province.ctrPicker.ItemsSource = BankProvinceList;
                picker_bank_select_province.lblDisplayData.Text = "";
                picker_bank_select_province.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_bank_select_province.ctrPicker.Items, RegisterDetailModel.Current.Page4.ProvinceOption);

                // This must run after the province picker is filled, because it reads that
                // picker's selected item.
                this.SetBranchFromProvince(Helper.ObjToStr(picker_bank_select_province.SelectedItem));

                // Unless Page2's province value is "10", the Bangkok-branch row is hidden and the
                // sign-at-branch tap handler runs with null arguments.
                if (RegisterDetailModel.Current.Page2.ProvinceOption == null || !"10".Equals(RegisterDetailModel.Current.Page2.ProvinceOption.Value, StringComparison.OrdinalIgnoreCase))
                {
                    textbranchbangkok.IsVisible = false;
                    imagebranchbangkok.IsVisible = false;
                    linebranchbangkok.IsVisible = false;
                    LabelIsSignAtBankBranch_Tapped(null, null);
                }

                TxtAmountMin.Text = RegisterDetailModel.Current.Page4.AmountMin;

                // These UI updates run last so they see the restored amount and picker selections.
                this.SetUI_SelectAmount();
                this.SetUI_SelectSignAt();

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
