/*
 * Builds and runs a unit-holder account picker for the portfolio view: a tappable row shows the
 * chosen account's masked number or an all-accounts placeholder, and a collapsible list below it
 * offers the choices. GetAccountUnitHolder loads the accounts once into _accountFund. When there
 * are two or more, it copies them into _accountFundAllUnit behind a leading all-accounts
 * pseudo-entry and binds that list to the ListView. InitMain builds the row and list controls and
 * picks one of three layouts from _accountFund and _selectedFromMyAcc, so its result depends on
 * whether those were filled first. Selecting a row updates SelectedUnitHolder, rebinds, switches
 * label visibility and collapses the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Essentials;
using System.Net.Http;
using BrasaRex.SAL;
using BrasaRex.API.DTO.MutualFund;
using BrasaRex.DTO;
using BrasaRex.Services;
using ZXing.Net.Mobile.Forms;
using Rg.Plugins.Popup.Extensions;

namespace BrasaRex.Views.MutualFund
{
    public partial class MyPortfolioContentView : ContentView, MutualFundNewMyPortfolio.OnTabBarItemAppearing
    {
        public MyPortfolioContentView()
        {
            InitializeComponent();

            // The worker task only queues Init onto the main thread, so the try/catch guards the
            // scheduling call alone; exceptions thrown inside Init are not caught here.
            Task.Run(async () =>
            {
                try
                {
                    Device.BeginInvokeOnMainThread(Init);
                }
                catch (Exception)
                {
                }
            });
        }

        void Init()
        {
            // BindingContext is assigned only after the three loading calls and the isLoading
            // flag, so the view becomes its own binding source once that state is in place.
            BindingData();
            ReloadData();
            MainLoadForm();
            isLoading = true;
            BindingContext = this;
        }

        /// <summary>
        /// Runs Init on the main thread, as MutualFundSSFRMFLTFPage does with its own loading, since
        /// OnAppearing starts this from a worker task.
        /// </summary>
        private Task Loading()
        {
            // The returned task is already complete, so awaiting Loading does not wait for Init,
            // which runs later on the UI thread.
            Device.BeginInvokeOnMainThread(Init);
            return Task.CompletedTask;
        }
        private void UnitHoderListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem at the end of this handler raises ItemSelected again with a
            // null item; this guard turns that second call into a no-op.
            if (UnitHoderListView.SelectedItem != null)
            {
                SelectedUnitHolder = UnitHoderListView.SelectedItem as AccountEntity;
                OnPropertyChanged("SelectedUnitHolder");
                BindingData();

                // The all-accounts pseudo-entry carries the placeholder text as its AccNo.
                // Choosing it puts that text in the entry and hides both labels, while a real
                // account clears the entry and shows its masked number under the title label.
                if (SelectedUnitHolder.AccNo == MutualFundResources.placeholder_all_account)
                {
                    UnitHoderEntry.Text = SelectedUnitHolder.AccNo;
                    CheckIsVisible("UnitHolderLabel", false);
                    CheckIsVisible("selectedUnitHolderLabel", false);
                }
                else
                {
                    UnitHoderEntry.Text = "";
                    var typeAccountNoMask = AccountUtils.GetTypeMaskAccount(SelectedUnitHolder.AccNo);
                    selectedUnitHolderLabel.Text = typeAccountNoMask;
                    CheckIsVisible("UnitHolderLabel", true);
                    CheckIsVisible("selectedUnitHolderLabel", true);
                }

                UnitHoderListView.SelectedItem = null;
                CollapseUnitHolderList();

            }
        }

        private async Task GetAccountUnitHolder()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                // The inquiry runs only while _accountFund is null, so later calls on the same
                // instance reuse the first response, including an error response.
                if (_accountFund == null)
                {
                    _accountFund = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(7, true);
                }

                // The waiting sign is removed before the error check so it does not stay on screen
                // when the error dialog appears.
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));

                if (_accountFund.IsError())
                {
                    // The dialog and the modal pop are queued on the main thread; the pop runs
                    // only after the dialog's task completes.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(App.Current.MainPage, _accountFund);
                        await Navigation.PopModalAsync();
                    });
                    return;
                }

                allUnitHolderList = _accountFund;

                //find allaccount list
                if (_accountFund.Account.Count <= 1)
                {
                    if (unitHolderEntryLayout.IsEnabled)
                    {
                        unitHolderEntryLayout.IsEnabled = false;
                    }
                }
                else
                {
                    // A fresh list is created on each pass, so running this again does not
                    // duplicate entries in the picker.
                    _accountFundAllUnit.Account = new List<AccountEntity>();
                    var account_all = new AccountEntity
                    {
                        AccNo = MutualFundResources.placeholder_all_account,
                        AccType = DTO.AccountType.MutualFund,
                        AutomationIdSetLabelUnitHolder = "lbl_unitholder1_mutualfund",
                        AutomationIdSetDropDownUnitHolder = "ddl_unitholder1_mutualfund"
                    };
                    _accountFundAllUnit.Account.Add(account_all);

                    // The pseudo-entry uses suffix 1 and real accounts start at 2. For three
                    // accounts the ids become lbl_unitholder2_mutualfund through
                    // lbl_unitholder4_mutualfund, with matching ddl_ ids.
                    int j = 1;
                    foreach (AccountEntity account in _accountFund.Account)
                    {
                        j += 1;

                        var AutoIDLabel = "lbl_unitholder" + j + "_mutualfund";
                        var AutoIDEntry = "ddl_unitholder" + j + "_mutualfund";
                        // These ids are written onto the same AccountEntity objects held in
                        // _accountFund, not onto copies.
                        account.AutomationIdSetLabelUnitHolder = AutoIDLabel;
                        account.AutomationIdSetDropDownUnitHolder = AutoIDEntry;
                        _accountFundAllUnit.Account.Add(account);
                    }


                    Device.BeginInvokeOnMainThread(() =>
                        {
                            UnitHoderListView.ItemsSource = _accountFundAllUnit.Account;
                            // The pre-selection is looked up in _accountFund.Account, so only a
                            // real account can match. It is cleared after a match so it is applied
                            // once; with no match it stays set.
                            if (PreSelectedUnitHolder != null)
                            {
                                foreach (var account in _accountFund.Account)
                                {
                                    if (account.AccNo == PreSelectedUnitHolder)
                                    {
                                        SelectedUnitHolder = account;
                                        OnPropertyChanged("SelectedUnitHolder");
                                        UnitHoderEntry.Text = "";
                                        PreSelectedUnitHolder = null;
                                        break;
                                    }
                                }
                            }
                        });
                }
            
            }
            catch (Exception ex)
            {
                // Removes the waiting sign again in case the exception came from the inquiry
                // before the first removal ran.
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(App.Current.MainPage, ex);
                    await Navigation.PopModalAsync();
                });
            }

        }

        /// <summary>
        /// Shows the stored account result as an error, then closes the modal page. As async void
        /// it cannot be awaited, so its caller continues at once.
        /// </summary>
        private async void reload()
        {
            await ErrorUtils.ShowErrorDialog(App.Current.MainPage, _accountFund);
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Repeats the main-thread block of GetAccountUnitHolder. It needs
        /// _accountFundAllUnit.Account to be built and must run on the UI thread because it sets
        /// the ListView source.
        /// </summary>
        private void change()
        {
            UnitHoderListView.ItemsSource = _accountFundAllUnit.Account;
            if (PreSelectedUnitHolder != null)
            {
                foreach (var account in _accountFund.Account)
                {
                    if (account.AccNo == PreSelectedUnitHolder)
                    {
                        SelectedUnitHolder = account;
                        OnPropertyChanged("SelectedUnitHolder");
                        UnitHoderEntry.Text = "";
                        PreSelectedUnitHolder = null;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Nothing here is awaited, so the body runs synchronously up to the catch.
        /// </summary>
        private async void InitMain()
        {
            try
            {
                unitHolderEntryLayout = new AbsoluteLayout
                {
                    Margin = new Thickness(0, 8, 0, 0),
                    BackgroundColor = Color.White,
                    HeightRequest = 60,
                    AutomationId = "ddl_unitholder_mutualfund"
                };


                selectedUnitHolderLabel = new CustomLabel
                {
                    FontSize = 16,
                    FontFamily = "DalviroCondensed",
                    Margin = new Thickness(75, 0, 0, 0),
                    IsEllipsize = true,
                    AutomationId = "lbl_unitholder_mutualfund"
                };

                // With a single account the dropdown icon is hidden and that account's masked
                // number is shown directly, since there is nothing to pick.
                if (_accountFund != null && _accountFund.Account.Count <= 1)
                {

                    UnitHoderEntry = new SyrorelEntryLineColor
                    {
                        IsEnableEntry = false,
                        IsVisibleIcon = false,
                        IsVisibleLine = false,
                        HeightRequestEntry = 60,
                        Margin = new Thickness(75, 0, 0, 0),
                        IconImageAutomationId = "ddl_unitholder_mutualfund",
                    };

                    selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(_accountFund.Account[0].AccNo);
                }
                else if (_selectedFromMyAcc != null && !_selectedFromMyAcc.AccNo.IsNullOrEmpty())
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

                    selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(_selectedFromMyAcc.AccNo);
                    SelectedUnitHolder = _selectedFromMyAcc;
                    OnPropertyChanged("SelectedUnitHolder");
                }
                else
                {
                    // Default case: the entry shows the all-accounts placeholder text until the
                    // user picks an account.
                    UnitHoderEntry = new SyrorelEntryLineColor
                    {
                        IsEnableEntry = false,
                        IsVisibleIcon = true,
                        IsVisibleLine = false,
                        HeightRequestEntry = 60,
                        IconImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.big_utility_back.png"),
                        Text = MutualFundResources.placeholder_all_account,
                        Margin = new Thickness(75, 0, 0, 0),
                        LabelAutomationId = "lbl_allunitholder_mutualfund"
                    };


                }

                // One recognizer is shared by the entry, icon, title label and selected label, so
                // a tap anywhere on the row reaches UnitHolderEntry_Tapped.
                TapGestureRecognizer tgr = new TapGestureRecognizer();
                tgr.Tapped += UnitHolderEntry_Tapped;

                UnitHoderEntry.GestureRecognizers.Add(tgr);



                // Bounds of (0,0,1,1) with SizeProportional make the entry fill the row. The icon
                // is placed at x=10 with width 57 and ends at x=67, inside the 75-unit left margin
                // that the text controls use.
                unitHolderEntryLayout.Children.Add(UnitHoderEntry, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);


                Image iconAccountImage = new Image
                {
                    AutomationId = "img_mfaccount_mutualfund"

                };
                iconAccountImage.Source = GetSmallAccountImage();
                iconAccountImage.GestureRecognizers.Add(tgr);
                unitHolderEntryLayout.Children.Add(iconAccountImage, new Rectangle(10, 14, 57, 29), AbsoluteLayoutFlags.None);

                UnitHolderLabel = new Label
                {
                    FontSize = 12,
                    FontFamily = "Thongterm-Bold",
                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                    Margin = new Thickness(75, 0, 0, 0),
                    Text = MutualFundResources.label_unit_holder,
                    IsVisible = false,
                    AutomationId = "lbl_unitholdertitle_mutualfund"

                };

                // The && binds tighter than ||, so the title shows when there is exactly one or
                // zero accounts, or when an account was passed in.
                if (_accountFund != null && _accountFund.Account.Count <= 1 || (_selectedFromMyAcc != null && !_selectedFromMyAcc.AccNo.IsNullOrEmpty()))
                {
                    CheckIsVisible("UnitHolderLabel", true);
                }


                UnitHolderLabel.GestureRecognizers.Add(tgr);

                // Inside the 60-high row the title sits at y=10 with height 20, and the selected
                // account label sits below it at y=26 with height 27.
                unitHolderEntryLayout.Children.Add(UnitHolderLabel, new Rectangle(0, 10, 1, 20), AbsoluteLayoutFlags.WidthProportional);
                selectedUnitHolderLabel.GestureRecognizers.Add(tgr);
                unitHolderEntryLayout.Children.Add(selectedUnitHolderLabel, new Rectangle(0, 26, 1, 27), AbsoluteLayoutFlags.WidthProportional);


                // A height of 180 with 60-high rows shows three rows before scrolling. Whether the
                // list starts visible depends on UnitHoderListExpanded.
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

                // This lambda carries the same logic as UnitHoderListView_ItemSelected; the named
                // handler is not the one attached here, so a change to one does not reach the
                // other.
                UnitHoderListView.ItemSelected += (sender, e) =>
                {
                    if (UnitHoderListView.SelectedItem != null)
                    {
                        SelectedUnitHolder = UnitHoderListView.SelectedItem as AccountEntity;
                        OnPropertyChanged("SelectedUnitHolder");
                        BindingData();

                        if (SelectedUnitHolder.AccNo == MutualFundResources.placeholder_all_account)
                        {
                            UnitHoderEntry.Text = SelectedUnitHolder.AccNo;
                            CheckIsVisible("UnitHolderLabel", false);
                            CheckIsVisible("selectedUnitHolderLabel", false);
                        }
                        else
                        {
                            UnitHoderEntry.Text = "";
                            var typeAccountNoMask = AccountUtils.GetTypeMaskAccount(SelectedUnitHolder.AccNo);
                            selectedUnitHolderLabel.Text = typeAccountNoMask;
                            CheckIsVisible("UnitHolderLabel", true);
                            CheckIsVisible("selectedUnitHolderLabel", true);
                        }

                        UnitHoderListView.SelectedItem = null;
                        CollapseUnitHolderList();

                    }
                };

                // Zero spacing keeps the list directly under the picker row, so it opens like a
                // dropdown.
                var stackPicker = new StackLayout { Spacing = 0 };
                stackPicker.Children.Add(unitHolderEntryLayout);
                stackPicker.Children.Add(UnitHoderListView);



                ContentLayout.Children.Add(stackPicker, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            }
            catch(Exception ex)
            {
                // Any failure while building is swallowed. Fields assigned before the failure keep
                // their new controls, but nothing is added to ContentLayout.
                return;
            }
        }
    }
}
