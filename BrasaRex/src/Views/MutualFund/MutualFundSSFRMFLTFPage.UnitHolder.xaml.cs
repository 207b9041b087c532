/*
 * Builds the unit-holder selector row at the top of the page, fills it from an account inquiry and
 * reloads the page's subscription and redemption data when a unit holder is picked. __Init creates
 * the controls, awaits the inquiry into _unitholderList behind a waiting sign, then starts Loading
 * on a background thread. LoadUnitholderList reads that shared list and hands UI work back to the
 * main thread, either to show an error, to disable the row, or to fill the list view. Picking a
 * row writes its account number into MFAccount before the reloads run.
 */
using Newtonsoft.Json.Serialization;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.Views.Custom;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundSSFRMFLTFPage : ContentPage, IViewModelCallback
    {
        private void UnitHoderListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null further down raises ItemSelected again with no item,
            // and this check turns that second event into a no-op.
            if (UnitHoderListView.SelectedItem != null)
            {
                SelectedUnitHolder = UnitHoderListView.SelectedItem as AccountEntity;
                OnPropertyChanged("SelectedUnitHolder");

                // The entry text is cleared so the masked account in selectedUnitHolderLabel is
                // what shows.
                UnitHoderEntry.Text = "";
                UnitHolderLabel.IsVisible = true;
                string type = AccountUtils.GetTypeMaskAccount(SelectedUnitHolder.AccNo);
                selectedUnitHolderLabel.Text = type;
                // Clearing the selection lets the same row be picked again later.
                UnitHoderListView.SelectedItem = null;
                CollapseUnitHolderList();

                // The account number must be stored before the reloads, which then use the new
                // account for the current _selectedYear and for the SSF group.
                this.MFAccount.AccNo = SelectedUnitHolder.AccNo;
                LoadSubscriptionLTFRMFByYear(_selectedYear);
                LoadRedeptionLTFRMF(FundGroupCode.SSF.ToString(), true);
            }
        }

        private async void __Init()
        {
            unitHolderEntryLayout = new AbsoluteLayout
            {
                Margin = new Thickness(0,8,0,0),
                BackgroundColor = Color.White,
                HeightRequest = 60
            };

            selectedUnitHolderLabel = new CustomLabel
            {
                FontSize = 16,
                FontFamily = "DalviroCondensed",
                Margin = new Thickness(75, 0, 0, 0),
                IsEllipsize = true,
                AutomationId = "lbl_unitholder_mutualfund"
            };

            // The waiting sign stays up only for the awaited inquiry.
            FullWaitingSign.ShowWaitingSign(this);
            _unitholderList =  await PrinoMex.Current.Connection.ListAccountInquiryByAccType(7, true);
            FullWaitingSign.RemoveWaitingSign(this);

            // With zero or one account the entry has no icon, and the label shows the first
            // account masked or stays empty. A null result falls to the else branch and shows
            // MFAccount.AccNo instead.
            if (_unitholderList != null && _unitholderList.Account.Count <= 1)
            {
                UnitHoderEntry = new SyrorelEntryLineColor
                {
                    IsEnableEntry = false,
                    IsVisibleIcon = false,
                    IsVisibleLine = false,
                    HeightRequestEntry = 60,
                    Margin = new Thickness(75, 0, 0, 0),
                    IconImageAutomationId = "ddl_unitholder_mutualfund"
                };
                selectedUnitHolderLabel.Text = _unitholderList.Account.Count > 0 ? AccountUtils.GetTypeMaskAccount(_unitholderList.Account[0].AccNo) : "";
            }
            else
            {
                UnitHoderEntry = new SyrorelEntryLineColor
                {
                    IsEnableEntry = false,
                    IsVisibleIcon = true,
                    IsVisibleLine = false,
                    HeightRequestEntry = 60,
                    IconImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.big_utility_back.png"),
                    Margin = new Thickness(75, 0, 0, 0),
                    LabelAutomationId = "lbl_allunitholder_mutualfund"
                };
                selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(MFAccount.AccNo);
            }

            // One recognizer is shared by the entry, the image and both labels, so a tap anywhere
            // in the row calls UnitHolderEntry_Tapped.
            var tapGestureSelect = new TapGestureRecognizer();
            tapGestureSelect.Tapped += UnitHolderEntry_Tapped;
            UnitHoderEntry.GestureRecognizers.Add(tapGestureSelect);

            // With SizeProportional, width and height 1 make the entry fill the whole row.
            unitHolderEntryLayout.Children.Add(UnitHoderEntry, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            var img = new Xamarin.Forms.Image { AutomationId = "img_mfaccount_mutualfund" };
            img.Source = GetSmallAccountImage();
            img.GestureRecognizers.Add(tapGestureSelect);
            // The image sits in an absolute 57 by 29 box at x 10, ending at x 67, which is why the
            // labels use a left margin of 75.
            unitHolderEntryLayout.Children.Add(img, new Rectangle(10, 17, 57, 29), AbsoluteLayoutFlags.None);

            UnitHolderLabel = new Label
            {
                FontSize = 12,
                FontFamily = "Thongterm-Bold",
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                Margin = new Thickness(75, 0, 0, 0),
                Text = MutualFundResources.label_unit_holder,
                IsVisible = true,
                AutomationId = "lbl_unitholdertitle_mutualfund"
            };
            UnitHolderLabel.GestureRecognizers.Add(tapGestureSelect);
            // WidthProportional makes width 1 span the row, while y 10 and height 20 stay in
            // device units.
            unitHolderEntryLayout.Children.Add(UnitHolderLabel, new Rectangle(0, 10, 1, 20), AbsoluteLayoutFlags.WidthProportional);

            selectedUnitHolderLabel.GestureRecognizers.Add(tapGestureSelect);
            unitHolderEntryLayout.Children.Add(selectedUnitHolderLabel, new Rectangle(0, 26, 1, 27), AbsoluteLayoutFlags.WidthProportional);

            // A height of 180 with 60-high rows shows three rows before scrolling.
            UnitHoderListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                IsVisible = UnitHoderListExpanded,
                HeightRequest = 180,
                RowHeight = 60,
                BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"],
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() => new Views.MutualFund.UnitHolderSelectionRowViewCell())
            };
            UnitHoderListView.ItemSelected += UnitHoderListView_ItemSelected;

            StackLayout relativeLayout = new StackLayout
            {
                Spacing = 0,
                Children = {unitHolderEntryLayout, UnitHoderListView}
            };

            ContentLayout.Children.Add(relativeLayout, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            
            // Loading runs off the UI thread, which is why LoadUnitholderList posts every UI
            // change through BeginInvokeOnMainThread.
            Task.Run(Loading);
        }

        private async Task LoadUnitholderList()
        {
            try
            {
                // On an error the dialog is shown, and the page is then popped from the modal
                // stack.
                if (_unitholderList.IsError())
                {
                    Device.BeginInvokeOnMainThread(__ShowDialog);
                }
                else
                {
                    allUnitHolderList = _unitholderList;
                    
                    // With one or no account there is nothing to choose, so the row is disabled
                    // instead of filling the list.
                    if(_unitholderList.Account.Count <= 1)
                    {
                        Device.BeginInvokeOnMainThread(__Hide_unitHolderEntryLayout);
                    }else
                    {
                        // The counter rises before use, so the first account gets
                        // lbl_unitholder1_mutualfund and ddl_unitholder1_mutualfund.
                        int i = 0;
                        foreach(AccountEntity uhl in _unitholderList.Account)
                        {
                            i++;
                            var label = "lbl_unitholder" + i.ToString() + "_mutualfund";
                            var ddl = "ddl_unitholder" + i.ToString() + "_mutualfund";
                            uhl.AutomationIdSetLabelUnitHolder = label;
                            uhl.AutomationIdSetDropDownUnitHolder = ddl;
                        }

                        Device.BeginInvokeOnMainThread(__Init_UnitHoderListView);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void SetViewModel()
        {
            // The data is reloaded before the page becomes its own binding context.
            ReloadData();
            BindingContext = this;
        }

        private async void __ShowDialog()
        {
            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, _unitholderList);
            await Navigation.PopModalAsync();
        }

        private void __Hide_unitHolderEntryLayout()
        {
            // The check only avoids setting IsEnabled when it is already false.
            if (unitHolderEntryLayout.IsEnabled)
            {
                unitHolderEntryLayout.IsEnabled = false;
            }
        }

        private void __Init_UnitHoderListView()
        {
            UnitHoderListView.ItemsSource = _unitholderList.Account;
            // The first account whose number matches becomes selected, and PreSelectedUnitHolder
            // is cleared so the match is applied once. With no match it stays set and nothing is
            // selected. Unlike the ItemSelected handler, this neither changes MFAccount nor
            // reloads data.
            if (PreSelectedUnitHolder != null)
            {
                foreach (AccountEntity value in _unitholderList.Account)
                {
                    if (value.AccNo == PreSelectedUnitHolder)
                    {
                        SelectedUnitHolder = value;
                        OnPropertyChanged("SelectedUnitHolder");
                        UnitHoderEntry.Text = "";
                        PreSelectedUnitHolder = null;
                        return;
                    }
                }
            }
        }
    }
}
