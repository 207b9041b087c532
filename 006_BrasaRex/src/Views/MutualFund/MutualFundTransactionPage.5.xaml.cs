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
        /// One scheduled-plan row, its display text and the source entity; the class is also a
        /// collection of its own type, which lets it serve as a group in a grouped list.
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
            public RSPMutualFund.RSPMutualFundEntity Entity { get; set; }
            public string MFAccountNo { get; set; }
            /// <summary>
            /// A fallback picture for rows whose UriImage cannot be shown.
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
        /// Runs only for a real selection; setting SelectedItem to null below fires this handler
        /// again with a null item, which the guard ignores.
        /// </summary>
        private new void OnSelectedItem(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                SelectedUnitHolder = e.SelectedItem as AccountEntity;

                OnPropertyChanged("SelectedUnitHolder");
                UnitHoderEntry.Text = "";

                this.UnitHolderLabel.IsVisible = true;
                var accountType = AccountUtils.GetTypeMaskAccount(SelectedUnitHolder.AccNo);

                selectedUnitHolderLabel.Text = accountType;
                // Clearing the selection lets the same account be picked again later, as
                // ItemSelected fires only when the selection changes.
                UnitHoderListView.SelectedItem = null;
                CollapseUnitHolderList();
                // The chosen account number is copied to MFAccount before firstSetUp, which may
                // read it.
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

        protected override async void OnAppearing()
        {
            // The header controls are built again on every OnAppearing, and each pass adds another
            // stack layout to ContentLayout.
            unitHolderEntryLayout = new AbsoluteLayout { Margin = new Thickness(0, 8, 0, 0), BackgroundColor = Color.White, HeightRequest = 60 };
            selectedUnitHolderLabel = new CustomLabel { FontSize = 16, FontFamily = "DalviroCondensed", Margin = new Thickness(75, 0, 0, 0), IsEllipsize = true, AutomationId = "lbl_unitholder_mutualfund" };

            FullWaitingSign.ShowWaitingSign(this);
            // The account list loads before the layout is built, because the single-account branch
            // below reads its first entry and exceptionCatch passes this result to the error
            // dialog.
            _unitholderList = await PrinoMex.Current.Connection.ListAccountInquiryByAccType((int)AccountType.Mutual_Fund, isRemoveDupAcc: true);
            FullWaitingSign.RemoveWaitingSign(this);

            // With zero or one account, no drop-down icon is shown and the label shows the first
            // account, so Account[0] throws when the list is present but empty.
            if (_unitholderList != null && _unitholderList.Account.Count <= 1)
            {
                UnitHoderEntry = new SyrorelEntryLineColor { IsEnableEntry = false, IsVisibleIcon = false, IsVisibleLine = false, HeightRequestEntry = 60, Margin = new Thickness(75, 0, 0, 0), IconImageAutomationId = "ddl_unitholder_mutualfund" };
                selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(_unitholderList.Account[0].AccNo);
            }
            else
            {
                UnitHoderEntry = new SyrorelEntryLineColor { IsEnableEntry = false, IsVisibleIcon = true, IsVisibleLine = false, HeightRequestEntry = 60, IconImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.big_utility_back.png"), Margin = new Thickness(75, 0, 0, 0), LabelAutomationId = "lbl_allunitholder_mutualfund" };
                selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(this.MFAccount.AccNo);
            }
            // One recognizer is shared by the entry, the image and both labels, so a tap anywhere
            // on the header runs UnitHolderEntry_Tapped.
            var tap = new TapGestureRecognizer();
            tap.Tapped += UnitHolderEntry_Tapped;
            UnitHoderEntry.GestureRecognizers.Add(tap);
            unitHolderEntryLayout.Children.Add(UnitHoderEntry, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            var image = new Image { AutomationId="img_mfaccount_mutualfund" };
            image.Source = GetSmallAccountImage();
            image.GestureRecognizers.Add(tap);
            unitHolderEntryLayout.Children.Add(image, new Rectangle(10, 17, 57, 29));

            UnitHolderLabel = new Label { FontSize = 12, FontFamily = "Thongterm-Bold", TextColor = (Color)Application.Current.Resources["WarmGrayColor"], Margin = new Thickness(75, 0, 0, 0), Text = MutualFundResources.label_unit_holder, IsVisible = true, AutomationId="lbl_unitholdertitle_mutualfund" };
            UnitHolderLabel.GestureRecognizers.Add(tap);

            unitHolderEntryLayout.Children.Add(UnitHolderLabel, new Rectangle(0, 10, 1, 20), AbsoluteLayoutFlags.WidthProportional);
            selectedUnitHolderLabel.GestureRecognizers.Add(tap);
            unitHolderEntryLayout.Children.Add(selectedUnitHolderLabel, new Rectangle(0, 26, 1, 27), AbsoluteLayoutFlags.WidthProportional);

            // With RecycleElement, rows reuse cells, so UnitHolderSelectionRowViewCell has to take
            // all its content from its binding context.
            UnitHoderListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                IsVisible = this.UnitHoderListExpanded,
                HeightRequest = 180,
                RowHeight = 60,
                BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"],
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() => { return new UnitHolderSelectionRowViewCell(); })
            };

            UnitHoderListView.ItemSelected += OnSelectedItem;

            StackLayout stackLayout = new StackLayout { Spacing = 0 };
            stackLayout.Children.Add(unitHolderEntryLayout);
            stackLayout.Children.Add(UnitHoderListView);

            ContentLayout.Children.Add(stackLayout, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            // Loading runs on a worker thread and is not awaited, so the header is on screen
            // before it ends and any exception it throws is not seen here.
            _ = System.Threading.Tasks.Task.Run(Loading);
        }
        private async void exceptionCatch()
        {
            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, _unitholderList);
            await Navigation.PopModalAsync();
        }
        /// <summary>
        /// Locks the header after a selection; the check keeps a repeated call from setting
        /// IsEnabled again.
        /// </summary>
        private void OnUnitHolderSelectionCompleted() {
            if (unitHolderEntryLayout.IsEnabled)
            {
                unitHolderEntryLayout.IsEnabled = false;
            }
        }
        #endregion

        #region MyRegion
        /// <summary>
        /// The list must already be loaded, as _unitholderList.Account is read without a null
        /// check.
        /// </summary>
        private void BindUnitHolderList()
        {
            this.UnitHoderListView.ItemsSource = _unitholderList.Account;

            // A preset account number is matched once; on a match it is cleared so a later rebind
            // keeps the customer's choice, and with no match the current selection stays as it is.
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
        /// Binds the same flow with the same flag as BindFundGroup.
        /// </summary>
        async Task RebindFundGroup()
        {
            await BindData(MFFlowType.groupFund_Fund, true);
        }
        #endregion        

        #endregion
    }
}
