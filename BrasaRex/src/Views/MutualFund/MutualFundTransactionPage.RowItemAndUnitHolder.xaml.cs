/*
 * Part of the mutual fund transaction page that holds the row model for scheduled items and
 * handles choosing a unit holder account. Picking from the list, or matching a preselected account
 * number during binding, sets SelectedUnitHolder, clears the search entry and raises a property
 * change. Only a list pick also copies the account number into MFAccount and reruns firstSetUp.
 * The fund grouping helpers each await BindData with a flow type and true.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Assets;
using BrasaRex.DTO;
using BrasaRex.Gesture;
using BrasaRex.Models.MutualFund;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.MutualFund;
using BrasaRex.Utilities;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund.Scheduling;
using BrasaRex.Views.MutualFund.Share;
using BrasaRex.Views.MutualFund.Templates;
using BrasaRex.Views.MutualFund.WaitingApproval;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundTransactionPage : ContentPage
    {
        #region Field
        /// <summary>
        /// Derives from an ObservableCollection of its own type, so a row can also hold child rows
        /// besides its display fields.
        /// </summary>
        public class ScheduleRowItem : System.Collections.ObjectModel.ObservableCollection<ScheduleRowItem>
        {
            public string FundCode { get; set; }
            public string FundName { get; set; }
            public string Amount { get; set; }
            public string ScheduleDisplay { get; set; }
            public string AccountNo { get; set; }
            public string Datesuffix { get; set; }
            public string Unit { get; set; }
            public bool fund_code { get; set; }
            public bool fund_name { get; set; }
            public ImageSource UriImage { get; set; }
            public DTO.RSPMutualFund.RSPMutualFundEntity Entity { get; set; }
            public string MFAccountNo { get; set; }
            /// <summary>
            /// Built again on each read from the asset helper, so every row gets the default icon
            /// without storing it.
            /// </summary>
            public ImageSource UriImageSourceDefault
            {
                get
                {
                    return MutualFundUtils.GetAssetCompImage("iconDefault");
                }
            }
        }
        #endregion

        /// <summary>
        /// A null selection is ignored, and that matters: setting SelectedItem to null below fires
        /// this event again, and the check stops it there.
        /// </summary>
        private new void OnSelectedItem(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                SelectedUnitHolder = e.SelectedItem as AccountEntity;

                OnPropertyChanged("SelectedUnitHolder");
                UnitHoderEntry.Text = "";

                this.UnitHolderLabel.IsVisible = true;
                // The label shows the masked form of the account number, not the raw value.
                var accountType = AccountUtils.GetTypeMaskAccount(SelectedUnitHolder.AccNo);

                selectedUnitHolderLabel.Text = accountType;
                // Clearing the selection lets the same account be tapped again later.
                UnitHoderListView.SelectedItem = null;
                CollapseUnitHolderList();
                // MFAccount gets the chosen account number before firstSetUp runs.
                this.MFAccount.AccNo = SelectedUnitHolder.AccNo;
                firstSetUp();
            }
        }

        #region Contructor
        void ReloadDataAndBind()
        {
            ReloadData();
            BindingContext = this;
        }

        /// <summary>
        /// The dialog is awaited before the modal page is popped, so the user sees the error first.
        /// </summary>
        private async void exceptionCatch()
        {
            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, _unitholderList);
            await Navigation.PopModalAsync();
        }
        /// <summary>
        /// Only disables the entry layout; if it is already disabled, nothing changes.
        /// </summary>
        private void OnUnitHolderSelectionCompleted() {
            if (unitHolderEntryLayout.IsEnabled)
            {
                unitHolderEntryLayout.IsEnabled = false;
            }
        }
        #endregion

        #region MyRegion
        private void BindUnitHolderList()
        {
            this.UnitHoderListView.ItemsSource = _unitholderList.Account;

            // The first account whose AccNo equals the preselected value wins.
            // PreSelectedUnitHolder is cleared so a later rebind won't select it again; if nothing
            // matches, it stays set.
            if (PreSelectedUnitHolder != null)
            {
                //find and replace
                foreach (var acc in _unitholderList.Account)
                {
                    if (acc.AccNo == PreSelectedUnitHolder)
                    {
                        this.SelectedUnitHolder = acc;
                        OnPropertyChanged("SelectedUnitHolder");
                        UnitHoderEntry.Text = "";
                        PreSelectedUnitHolder = null;
                        return;
                    }
                }
            }
        }
        #endregion

        #region Onclick Navigation MenuTab Bar

        #region Manage funcation
        async Task BindFundGroup()
        {
            await BindData(MFFlowType.groupFund_Fund, true);
        }
        async Task BindAssetManagementGroup()
        {
            await BindData(MFFlowType.groupFund_AssetMng, true);
        }
        async Task BindFundTypeGroup()
        {
            await BindData(MFFlowType.groupFund_FundType, true);
        }
        /// <summary>
        /// Makes the same call as BindFundGroup.
        /// </summary>
        async Task RebindFundGroup()
        {
            await BindData(MFFlowType.groupFund_Fund, true);
        }
        #endregion        

        #endregion
    }
}
