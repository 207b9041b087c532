/*
 * Shows the net dividends of a mutual fund account and lets the user switch between the unit
 * holder accounts of the same user. The constructor builds a unit-holder header in code through
 * AfterInitialForms, which fetches the mutual fund accounts and then, via Loading and ReloadData,
 * fills a drop-down list with them. BindData fetches the dividends for _account.AccNo and fills
 * DivList, or switches to an empty state. Choosing a unit holder writes its number into _account
 * and runs BindData again, and tapping a dividend row opens DividendDetailPage. Service calls run
 * on background tasks, and every view change is posted to the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.ViewModels;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.DTO.RSPMutualFund;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Internals;

namespace BrasaRex.Views.MutualFund.Dividend
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DividendPage : ContentPage
    {
        public RSPMutualFundList DividendList { get; set; }
        public AccountEntity _account { get; set; }
        public AccountList _unitholderList { get; set; }
        /// <summary>
        /// Set to true once a load has started, so OnAppearing starts BindData only while it is
        /// still false.
        /// </summary>
        bool isloading { get; set; } = false;
        /// <summary>
        /// Drives the empty-state view through a binding on this page, because BindingContext is
        /// the page itself; BindData raises its change by name.
        /// </summary>
        public bool isShowNull { get; set; } = false;
        public string Fundname;
        SAL.SyrorelConnection connection = SAL.PrinoMex.Current.Connection;
        public AccountEntity SelectedUnitHolder { get; set; }

        System.IFormatProvider theCultureInfo;
        AbsoluteLayout unitHolderEntryLayout;
        SyrorelEntryLineColor UnitHoderEntry;
        Label UnitHolderLabel;
        Label selectedUnitHolderLabel;
        ListView UnitHoderListView;
        /// <summary>
        /// True only after an expand animation has finished and false after a collapse has
        /// finished, so it lags behind the visible state while an animation runs.
        /// </summary>
        bool UnitHoderListExpanded;
        AccountList allUnitHolderList;
        /// <summary>
        /// Account number to select once the list is filled; ReloadData clears it after one match
        /// so that it applies only once.
        /// </summary>
        string PreSelectedUnitHolder;
        public DividendPage(AccountEntity account)
        {
            _account = account;
            // Must run before AfterInitialForms and BindData, because they use XAML-created
            // elements such as ContentLayout, DivList, TotalPayout and FullWaitingSign.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            // Async void: it runs synchronously only up to its first await, so the header views
            // and the Loading call follow once the account list has arrived, in parallel with the
            // BindData task started next.
            AfterInitialForms();
            Task.Run(async () =>
            {
                await BindData();
            });
            isloading = true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The constructor sets isloading to true, so this branch does not start a load for a
            // page that was just built.
            if (isloading == false)
            {
                isloading = true;
                Task.Run(async () =>
                {
                    await BindData();
                });
            }

        }
        async Task Loading()
        {
            try
            {
                // Only the act of posting is inside the try; an exception thrown by ReloadData on
                // the main thread is not caught here.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    ReloadData();
                    BindingContext = this;
                });
            }
            catch (Exception)
            {
            }
        }
        private async Task BindData()
        {
            RSPDividendList DividendList;
            // This runs on a Task.Run thread in every caller, so Text and the waiting sign are set
            // through BeginInvokeOnMainThread, like the visibility changes below.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                TotalPayout.Text = string.Format(BrasaRex.Resources.MutualFundResources.Total_payout_as_of, ExtentionStaticClass.ToDateStringFormat(DateTime.Now, 0, false));
                FullWaitingSign.ShowWaitingSign(this);
            });
            // Local DividendList hides the property of the same name; the account number is read
            // when the call starts, so a later change to _account.AccNo needs another BindData
            // run.
            DividendList = await SAL.PrinoMex.Current.Connection.ListRSPDividendByMFAccount(_account.AccNo);

            Device.BeginInvokeOnMainThread(() =>
            {
                // Empty, null or missing dividend data all lead to the else branch, which hides
                // the list and the total and shows the empty state.
                if (DividendList != null && DividendList.RSPDividend != null && DividendList.RSPDividend.Count() > 0)
                {

                    List<DividendRowItem> _list = new List<DividendRowItem>();

                    if (DividendList.RSPDividend != null)
                    {
                        foreach (var Dividend in DividendList.RSPDividend)
                        {
                            DividendRowItem item = new DividendRowItem
                            {
                                FundCode = Dividend.FundCode,
                                FundName = Dividend.FundName,
                                Amount = Decimal.Parse(Dividend.DividendAmountNet),
                                Entity = Dividend
                            };
                            _list.Add(item);
                        }
                    }
                    DivList.ItemsSource = _list;
                    DivList.IsVisible = true;
                    TotalPayout.IsVisible = true;
                    isShowNull = false;
                    OnPropertyChanged("isShowNull");
                }
                else
                {
                    DivList.IsVisible = false;
                    TotalPayout.IsVisible = false;
                    isShowNull = true;
                    OnPropertyChanged("isShowNull");
                }
                // Removed on both branches, so the waiting sign shown at the start of BindData
                // always goes away once data has arrived.
                FullWaitingSign.RemoveWaitingSign(this);
            });
        }


        private void CustomNavigationBar_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
        private async void ListView_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem at the end fires this handler again with null, and this
                // check ignores that second call.
                if (e.SelectedItem != null)
                {

                    var result = e.SelectedItem as DividendRowItem;
                    if (result != null)
                    {
                        if (result != null)
                        {
                            // Stamps the current account number on the entity before it goes to
                            // the detail page, so a unit holder switched on this page carries
                            // over.
                            result.Entity.MFAccountNo = _account.AccNo;
                            // For Thai it adds 543 to the Gregorian year, the Buddhist Era offset;
                            // otherwise the year stays as it is.
                            var year = SAL.PrinoMex.Current.Language == "th" ? DateTime.Now.Year + 543 : DateTime.Now.Year;
                            FullWaitingSign.RemoveWaitingSign(this);
                            await Navigation.PushAsync(new DividendDetailPage(result.Entity, year.ToString()));
                        }
                    }
                    ((ListView)sender).SelectedItem = null;
                }
            }
            catch (Exception)
            {

            }
        }
        public void ReloadData()
        {
            Task.Run(async () =>
            {
                try
                {
                    // Runs after AfterInitialForms has set _unitholderList; if the list is null,
                    // the exception goes to the empty catch below.
                    if (_unitholderList.IsError())
                    {
                        Device.BeginInvokeOnMainThread(() => ErrorShow());
                    }
                    else
                    {
                        this.allUnitHolderList = _unitholderList;

                        // With one account or none, there is nothing to switch to, so the header
                        // is disabled instead of being filled.
                        if (_unitholderList.Account.Count <= 1)
                        {
                            Device.BeginInvokeOnMainThread(() => UnallowedToChangeUnitHolder());
                        }
                        else
                        {
                            var runningNumber = 0;
                            foreach (AccountEntity item in _unitholderList.Account)
                            {
                                // Numbering starts at 1, so the second account gets
                                // lbl_unitholder2_mutualfund and ddl_unitholder2_mutualfund for UI
                                // automation.
                                runningNumber++;
                                string AutomationIdSetLabelUnitHolder = $"lbl_unitholder{runningNumber}_mutualfund";
                                string AutomationIdSetDropDownUnitHolder = $"ddl_unitholder{runningNumber}_mutualfund";
                                item.AutomationIdSetLabelUnitHolder = AutomationIdSetLabelUnitHolder;
                                item.AutomationIdSetDropDownUnitHolder = AutomationIdSetDropDownUnitHolder;
                            }
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // Assigned on the main thread because UnitHoderListView is a view;
                                // the AutomationId values above were set before this, so the rows
                                // can use them.
                                UnitHoderListView.ItemsSource = _unitholderList.Account;
                                if (PreSelectedUnitHolder != null)
                                {
                                    foreach (var item in _unitholderList.Account)
                                    {
                                        if (item.AccNo == PreSelectedUnitHolder)
                                        {
                                            SelectedUnitHolder = item;
                                            OnPropertyChanged("SelectedUnitHolder");
                                            // Clears the entry text so that only
                                            // selectedUnitHolderLabel shows the account, just like
                                            // a manual selection in the list handler.
                                            UnitHoderEntry.Text = "";
                                            PreSelectedUnitHolder = null;
                                            break;
                                        }
                                    }
                                }
                            });

                        }
                    }

                }
                catch (Exception)
                {

                }
            });
        }
        private async void ErrorShow()
        {
            await BrasaRex.Services.ErrorUtils.ShowErrorDialog(Application.Current.MainPage, _unitholderList);
            // Closes the top modal page after the user dismisses the error dialog.
            await Navigation.PopModalAsync();
        }
        private void UnallowedToChangeUnitHolder()
        {
            if (unitHolderEntryLayout.IsEnabled == true)
            {
                unitHolderEntryLayout.IsEnabled = false;
            }
        }
        private async void AfterInitialForms()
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


            FullWaitingSign.ShowWaitingSign(this);
            // Awaited before any header control depends on the result, because both the entry
            // style and the shown account number below depend on the account count.
            _unitholderList = await SAL.PrinoMex.Current.Connection.ListAccountInquiryByAccType(7, true); //Mutualfund account type 7
            FullWaitingSign.RemoveWaitingSign(this);
            // With at most one unit holder, the entry has no icon and shows the first account, or
            // the current account when there is none; otherwise the current account is shown with
            // a drop-down icon.
            if (_unitholderList != null && _unitholderList.Account != null && _unitholderList.Account.Count <= 1)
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

                // Falls back to the page's own account when the list is empty, so the label still
                // shows a masked account number.
                selectedUnitHolderLabel.Text = BrasaRex.Services.AccountUtils.GetTypeMaskAccount((_unitholderList.Account.FirstOrDefault() ?? _account).AccNo);
            }
            else
            {
                UnitHoderEntry = new SyrorelEntryLineColor()
                {
                    IsEnableEntry = false,
                    IsVisibleIcon = true,
                    IsVisibleLine = false,
                    HeightRequestEntry = 60,
                    IconImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.big_utility_back.png"),
                    Margin = new Thickness(75, 0, 0, 0),
                    LabelAutomationId = "lbl_allunitholder_mutualfund"
                };
                selectedUnitHolderLabel.Text = BrasaRex.Services.AccountUtils.GetTypeMaskAccount(_account.AccNo);
            }

            var tapRecognizer = new TapGestureRecognizer();
            // One recognizer is shared by the entry, the image and both labels, so a tap anywhere
            // on the header toggles the list.
            tapRecognizer.Tapped += UnitHolderEntry_Tapped;
            UnitHoderEntry.GestureRecognizers.Add(tapRecognizer);

            unitHolderEntryLayout.Children.Add(UnitHoderEntry, new Rectangle(0, 0, 1.0f, 1.0f), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);


            var kseImage = new Image { AutomationId = "img_mfaccount_mutualfund" };
            var accountImage = GetSmallAccountImage();
            kseImage.Source = accountImage;
            kseImage.GestureRecognizers.Add(tapRecognizer);
            // The image sits at x 10 with a width of 57 and ends at 67, which is why the text
            // views use a left margin of 75.
            unitHolderEntryLayout.Children.Add(kseImage, new Rectangle(10, 14, 57, 29), AbsoluteLayoutFlags.None);

            UnitHolderLabel = new Label()
            {
                FontSize = 12,
                FontFamily = "Selrator-Bold",
                TextColor = (Color)App.Current.Resources["WarmGrayColor"],
                Margin = new Thickness(75, 0, 0, 0),
                Text = BrasaRex.Resources.MutualFundResources.label_unit_holder,
                IsVisible = true,
                AutomationId = "lbl_unitholdertitle_mutualfund"
            };

            UnitHolderLabel.GestureRecognizers.Add(tapRecognizer);
            // Rows sit at y 10 for the title and y 26 for the account number inside the
            // 60-unit-high header, and both widths are proportional to the layout.
            unitHolderEntryLayout.Children.Add(UnitHolderLabel, new Rectangle(0, 10, 1.0f, 20), AbsoluteLayoutFlags.WidthProportional);

            selectedUnitHolderLabel.GestureRecognizers.Add(tapRecognizer);

            unitHolderEntryLayout.Children.Add(selectedUnitHolderLabel, new Rectangle(0, 26, 1.0f, 27), AbsoluteLayoutFlags.WidthProportional);


            UnitHoderListView = new
            ListView(ListViewCachingStrategy.RecycleElement)
            {
                IsVisible = UnitHoderListExpanded,
                HeightRequest = 180,
                RowHeight = 60,
                BackgroundColor = (Color)App.Current.Resources["WhiteGrayColor"],
                ItemTemplate = new DataTemplate(() => new UnitHolderSelectionRowViewCell()),
                SeparatorVisibility = SeparatorVisibility.None
            };



            UnitHoderListView.ItemSelected += (sender, e) =>
             {
                 if (UnitHoderListView.SelectedItem != null)
                 {
                     // The selection rules cover the whole sequence that follows: show the masked
                     // number, clear the selection, collapse the list, then reload the dividends.
                     SelectedUnitHolder = UnitHoderListView.SelectedItem as AccountEntity;
                     this.OnPropertyChanged("SelectedUnitHolder");

                     UnitHoderEntry.Text = "";
                     UnitHolderLabel.IsVisible = true;
                     var accountNo = BrasaRex.Services.AccountUtils.GetTypeMaskAccount(SelectedUnitHolder.AccNo);
                     selectedUnitHolderLabel.Text = accountNo;
                     UnitHoderListView.SelectedItem = null;
                     CollapseUnitHolderList();

                     // Changes AccNo on the same account object that was given to the constructor,
                     // and BindData reads this new number.
                     _account.AccNo = SelectedUnitHolder.AccNo;

                     Task.Run(async () =>
                     {
                         await BindData();
                     });
                 }
             };

            var content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    unitHolderEntryLayout,
                    UnitHoderListView
                }
            };

            // The header and the drop-down together fill ContentLayout proportionally.
            ContentLayout.Children.Add(content, new Rectangle(0, 0, 1.0f, 1.0f), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);

            // Started only after _unitholderList and the header controls exist, because ReloadData
            // reads both.
            Task.Run(Loading);
        }

        private Xamarin.Forms.ImageSource GetSmallAccountImage()
        {
            // Picks the kse or acc image set, e.g.
            // BrasaRex.Images.Account.kse_small_mutualfund.png.
            var prefix = BrasaRex.SAL.PrinoMex.Current.IsKSE ? "kse" : "acc";
            var suffix = "mutualfund";
            return ImageSource.FromResource("BrasaRex.Images.Account." + prefix + "_small_" + suffix + ".png");
        }

        public void UnitHolderEntry_Tapped(object sender, EventArgs e)
        {
            // Toggles by the flag, which changes only when an animation completes.
            if (UnitHoderListExpanded)
            {
                CollapseUnitHolderList();
            }
            else
            {
                ExpandUnitHolderList();
            }
        }

        private void ExpandUnitHolderList()
        {
            if (UnitHoderListExpanded)
            {
                return;
            }

            // Prevent listview can't scroll on android 4.4
            var cantScroll = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android
                && Convert.ToInt32(BrasaRex.SAL.DeviceInfo.Current.OSVersionCode) < 21;

            // Starting from a height of 0 and then making the list visible lets the animation grow
            // it to 180 over 250 ms in 16 ms steps.
            UnitHoderListView.HeightRequest = 0;
            UnitHoderListView.IsVisible = true;
            var expandAnimation = new Animation(d => UnitHoderListView.HeightRequest = d, 0, 180);
            expandAnimation.Commit(this, "expand", 16, 250, Easing.Linear, (arg1, arg2) =>
            {
                // Prevent listview can't scroll on android 4.4
                if (cantScroll)
                {
                    // A height of -1 removes the fixed request, so the list is no longer held at
                    // 180.
                    UnitHoderListView.HeightRequest = -1;
                }
                UnitHoderListExpanded = true;
            });
        }

        private void CollapseUnitHolderList()
        {
            if (!UnitHoderListExpanded)
            {
                return;
            }

            // Always animates from 180, even when an earlier expansion reset the height to -1.
            var collapseAnimation = new Animation(d => UnitHoderListView.HeightRequest = d, 180, 0);
            collapseAnimation.Commit(this, "collapse", 16, 250, Easing.Linear, (arg1, arg2) =>
            {
                // Hidden only when the animation finishes, so the shrinking list stays visible
                // while it collapses.
                UnitHoderListView.IsVisible = false;
                UnitHoderListExpanded = false;
            });
        }
    }
}
