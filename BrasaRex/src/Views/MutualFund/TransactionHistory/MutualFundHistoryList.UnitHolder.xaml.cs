/*
 * Builds and runs the unit holder selector at the top of the mutual fund history page, plus the
 * tab handlers that rebind the page. InitAllAccount fetches the accounts, builds a tappable header
 * row with a hidden ListView dropdown, adds both to ContentLayout and then calls ReloadData.
 * Choosing a row stores it in SelectedUnitHolder, writes its number into MFAccount.AccNo, sets
 * both page indices to zero and calls LoadData, so history reloads from the first page for that
 * account. BindingListView fills the dropdown and applies a pending PreSelectedUnitHolder once.
 */
using Newtonsoft.Json;
using BrasaRex.Resources;
using BrasaRex.SAL;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Reflection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Helpers;
using BrasaRex.Helpers.TransHelpers;
using BrasaRex.Views.MutualFund.BuyMFund;
using BrasaRex.ViewModels;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Helpers.FilterHelpers;

namespace BrasaRex.Views.MutualFund.TransactionHistory
{
    public partial class MutualFundHistoryList : ContentPage
    {
        /// <summary>
        /// Handles a row choice in the dropdown. InitAllAccount attaches an inline handler with the
        /// same steps to the ListView it builds.
        /// </summary>
        private void UnitHoderListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (UnitHoderListView.SelectedItem != null)
            {
                SelectedUnitHolder = UnitHoderListView.SelectedItem as AccountEntity;
                OnPropertyChanged("SelectedUnitHolder");
                UnitHoderEntry.Text = "";
                this.UnitHolderLabel.IsVisible = true;

                // The header shows the number in masked form from AccountUtils rather than the raw
                // AccNo.
                var shorten = AccountUtils.GetTypeMaskAccount(this.SelectedUnitHolder.AccNo);
                selectedUnitHolderLabel.Text = shorten;

                // Clearing the selection lets the same row be picked again later. It raises
                // ItemSelected once more with a null item, which the check above turns into a
                // no-op.
                UnitHoderListView.SelectedItem = null;
                CollapseUnitHolderList();

                // MFAccount.AccNo also serves as the header text InitAllAccount falls back to when
                // there is not exactly one account.
                MFAccount.AccNo = this.SelectedUnitHolder.AccNo;
                // Both indices go back to zero before LoadData, so paging starts over for the new
                // account instead of carrying on from the previous account's position.
                currentPageIndex = 0;
                totalPageIndex = 0;
                LoadData(currentPageIndex, currentPageSize);
            }
        }

        /// <summary>
        /// Re-assigns the page as its own binding context so that bindings read their properties
        /// again. The work is posted to the main thread because it touches the UI.
        /// </summary>
        private async Task RefreshBindingContext()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    BindingContext = this;
                    // This inner try is needed because the posted action runs later on the main
                    // thread. The outer try only guards the posting itself.
                    try
                    {
                        if (mutualfundHistory != null)
                        {
                            // Reads Count and discards the value. Any exception from that read is
                            // swallowed by the surrounding catch.
                            _ = mutualfundHistory.Count;
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it. It shows the error carried by
        /// _unitholderList over the main page, then pops this modal page once the dialog finishes.
        /// </summary>
        async void ShowErrorDialog()
        {
            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, _unitholderList);

            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// This works one way only: it disables the header row if it is enabled and never
        /// re-enables it.
        /// </summary>
        void ChangeUnitHolderSelectionViewState()
        {
            if (unitHolderEntryLayout.IsEnabled)
            {
                unitHolderEntryLayout.IsEnabled = false;
            }
        }

        /// <summary>
        /// Must run after _unitholderList is loaded and UnitHoderListView exists, since both are
        /// dereferenced here.
        /// </summary>
        void BindingListView()
        {
            UnitHoderListView.ItemsSource = _unitholderList.Account;
            if (PreSelectedUnitHolder != null)
            {
                // Only the first account whose AccNo matches is taken. PreSelectedUnitHolder is
                // then cleared so the preselection applies once. If nothing matches, it stays set
                // and no account is selected.
                foreach (var account in _unitholderList.Account)
                {
                    if (account.AccNo == PreSelectedUnitHolder)
                    {
                        SelectedUnitHolder = account;
                        OnPropertyChanged("SelectedUnitHolder");
                        UnitHoderEntry.Text = "";
                        PreSelectedUnitHolder = null;
                        return;
                    }
                }
            }
        }

        #region UnitHolderFragment
        /// <summary>
        /// Order matters. The layout and header label are created before the account inquiry, the
        /// entry style depends on its result, and ReloadData runs only after the whole selector is
        /// attached to ContentLayout.
        /// </summary>
        async void InitAllAccount()
        {
            unitHolderEntryLayout = new AbsoluteLayout()
            {
                Margin = new Thickness(0, 8, 0, 0),
                BackgroundColor = Color.White,
                HeightRequest = 60
            };

            selectedUnitHolderLabel = new CustomLabel()
            {
                FontSize = 16,
                FontFamily = "DalviroCondensed",
                Margin = new Thickness(75, 0, 0, 0),
                IsEllipsize = true,
                AutomationId = "lbl_unitholder_mutualfund"
            };

            // The full-screen waiting sign covers the page while the account inquiry is awaited.
            FullWaitingSign.ShowWaitingSign(this);

            _unitholderList = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(7, true);
            FullWaitingSign.RemoveWaitingSign(this);
            // With at most one account the selector shows no dropdown icon and displays the first
            // account directly. Account[0] is read only when there is exactly one; with no accounts
            // the label shows the account passed to the page, as in AfterInitialForms.
            if (_unitholderList != null && _unitholderList.Account.Count <= 1)
            {
                UnitHoderEntry = new SyrorelEntryLineColor()
                {
                    IsEnableEntry = false,
                    IsVisibleIcon = false,
                    IsVisibleLine = false,
                    HeightRequestEntry = 60,
                    Margin = new Thickness(75, 0, 0, 0),
                    IconImageAutomationId = "ddl_unitholder_mutualfund"
                };

                selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(_unitholderList.Account.Count == 1 ? _unitholderList.Account[0].AccNo : MFAccount.AccNo);
            }
            else
            {
                // This branch covers a null result or more than one account. The entry shows an
                // icon, and the header shows MFAccount.AccNo until the user picks a row.
                UnitHoderEntry = new SyrorelEntryLineColor()
                {
                    IsEnableEntry = false,
                    IsVisibleIcon = true,
                    IsVisibleLine = false,
                    HeightRequestEntry = 60,
                    IconImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.big_utility_back.png", (Assembly)null),
                    Margin = new Thickness(75, 0, 0, 0),
                    LabelAutomationId = "lbl_allunitholder_mutualfund"
                };

                selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(MFAccount.AccNo);
            }

            // One recognizer instance is shared by the entry, the icon and both labels, so a tap
            // anywhere on the header row reaches UnitHolderEntry_Tapped.
            var gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += UnitHolderEntry_Tapped;

            UnitHoderEntry.GestureRecognizers.Add(gestureRecognizer);
            // With SizeProportional, Rectangle(0, 0, 1, 1) makes the entry fill the whole
            // 60-unit-high header row.
            unitHolderEntryLayout.Children.Add(UnitHoderEntry, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            var accountBicon = new Image()
            {
                AutomationId = "img_mfaccount_mutualfund"
            };
            var accountBiconImage = GetSmallAccountImage();
            accountBicon.Source = accountBiconImage;
            accountBicon.GestureRecognizers.Add(gestureRecognizer);
            // Flags.None makes these values absolute. The icon sits at x 10, y 17 and is 57 by 29,
            // which is why the entry and both labels use a left margin of 75 to start right of it.
            unitHolderEntryLayout.Children.Add(accountBicon, new Rectangle(10, 17, 57, 29), AbsoluteLayoutFlags.None);

            UnitHolderLabel = new Label()
            {
                FontSize = 12,
                FontFamily = "Thongterm-Bold",
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                Margin = new Thickness(75, 0, 0, 0),
                Text = MutualFundResources.label_unit_holder,
                IsVisible = true,
                AutomationId = "lbl_unitholdertitle_mutualfund"
            };
            UnitHolderLabel.GestureRecognizers.Add(gestureRecognizer);
            // WidthProportional keeps the full width while y and height stay absolute. The title
            // spans y 10 to 30, and the selected number below it spans y 26 to 53, inside the
            // 60-unit row.
            unitHolderEntryLayout.Children.Add(UnitHolderLabel, new Rectangle(0, 10, 1, 20), AbsoluteLayoutFlags.WidthProportional);

            selectedUnitHolderLabel.GestureRecognizers.Add(gestureRecognizer);
            unitHolderEntryLayout.Children.Add(selectedUnitHolderLabel, new Rectangle(0, 26, 1, 27), AbsoluteLayoutFlags.WidthProportional);

            // With RowHeight 60 and HeightRequest 180, three accounts show before the list
            // scrolls. RecycleElement reuses row cells while scrolling, and the list starts
            // visible or hidden according to UnitHoderListExpanded.
            UnitHoderListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                IsVisible = UnitHoderListExpanded,
                HeightRequest = 180,
                RowHeight = 60,
                BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"],
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    return new UnitHolderSelectionRowViewCell();
                })
            };
            // Same steps as UnitHoderListView_ItemSelected, attached inline to this list instance.
            UnitHoderListView.ItemSelected += new EventHandler<SelectedItemChangedEventArgs>((object sender, SelectedItemChangedEventArgs e) =>
            {
                if (UnitHoderListView.SelectedItem != null)
                {
                    SelectedUnitHolder = UnitHoderListView.SelectedItem as AccountEntity;
                    OnPropertyChanged("SelectedUnitHolder");
                    UnitHoderEntry.Text = "";
                    this.UnitHolderLabel.IsVisible = true;

                    var shorten = AccountUtils.GetTypeMaskAccount(this.SelectedUnitHolder.AccNo);
                    selectedUnitHolderLabel.Text = shorten;

                    UnitHoderListView.SelectedItem = null;
                    CollapseUnitHolderList();

                    MFAccount.AccNo = this.SelectedUnitHolder.AccNo;
                    currentPageIndex = 0;
                    totalPageIndex = 0;
                    LoadData(currentPageIndex, currentPageSize);
                }
            });

            // Spacing 0 places the dropdown directly under the header row.
            var stackLayout = new StackLayout
            {
                Spacing = 0,
                Children = { unitHolderEntryLayout, UnitHoderListView }
            };

            ContentLayout.Children.Add(
                stackLayout,
                new Rectangle(0, 0, 1, 1),
                AbsoluteLayoutFlags.SizeProportional
                );

            // History is loaded only after the selector has been added to ContentLayout.
            ReloadData();
        }

        #endregion

        #region FilterBuy

        /// <summary>
        /// Each tab handler awaits BindData with its own MFFlowType: groupFund_Fund here, and
        /// groupFund_AssetMng and groupFund_FundType in the next two.
        /// </summary>
        private async Task BtnSwitchTab_OnClick()
        {
            await BindData(MFFlowType.groupFund_Fund);
        }

        private async Task BtnBuyTab_OnClick()
        {
            await BindData(MFFlowType.groupFund_AssetMng);
        }

        private async Task BtnSellTab_OnClick()
        {
            await BindData(MFFlowType.groupFund_FundType);
        }

        #endregion
    }
}
