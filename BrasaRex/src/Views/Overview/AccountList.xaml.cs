/*
 * Builds the overview's collapsible group cards. Each AccountGroupCard has a header with the
 * group's localized name, a THB total and an account count, then one row per account, then a
 * footer arrow shown while collapsed. Tapping the header or the footer switches the card between
 * 103 units high and 72 plus 70 per account. The change is animated over 250 ms, except on Android
 * with animations turned off. Tapping a row raises AccountSelected with an AccountEventArgs for
 * that account, apart from replaced DSavingDebitCard accounts. The collapsed and animating flags
 * hold the state that the tap handlers and animation callbacks share.
 */
using Newtonsoft.Json;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Payment;
using BrasaRex.Views.Statement;
using BrasaRex.Views.Loan.LoanAccount;
using BrasaRex.Views.Manage;
using BrasaRex.Views.PayBill.BillPaymentScheduleService;
using BrasaRex.Views.Popup;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using BrasaRex.Views.Custom;
using System.Globalization;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Models;

namespace BrasaRex.Views.Overview
{
    /// <summary>
    /// Carries the account a row tap refers to, plus a settable Cancel flag for handlers.
    /// </summary>
    public class AccountEventArgs : EventArgs
    {
        public AccountEntity Account { get; set; }
        public bool Cancel { get; set; }

        public AccountEventArgs() { }
        public AccountEventArgs(AccountEntity account)
        {
            this.Account = account;
        }
    }

    public class AccountGroupCard : CustomFrame
    {
        private AbsoluteLayout header;
        private AbsoluteLayout accountsLayout;
        private AbsoluteLayout footerRow;
        /// <summary>
        /// Set once in the constructor. All expanded heights and footer offsets are derived from
        /// this count.
        /// </summary>
        private int accountCount;

        private const double headerHeight = 72;
        private const double collapsedCardHeight = 103;
        private const double accountRowHeight = 70;
        private const double footerHeight = 32;
        /// <summary>
        /// Width-proportional placement: a width of 1 in the rectangles below means full width, and
        /// x, y and height are in device units.
        /// </summary>
        private const AbsoluteLayoutFlags positionFlags = AbsoluteLayoutFlags.WidthProportional;

        private string _group;
        public List<AccountEntity> Accounts { get; }
        public string Group { get { return _group; } }

        public event EventHandler AccountSelected;

        public AccountGroupCard(string group, List<AccountEntity> accounts, bool collapsed)
        {
            this._group = group;
            this.Accounts = accounts;
            this.accountCount = accounts.Count;
            this.collapsed = collapsed;

            Padding = new Thickness(0);
            IsClippedToBounds = true;
            BackgroundColor = Color.FromHex("#F8F8F8");
            Margin = new Thickness(10, 0, 10, 10);
            HasShadow = false;
            BorderRadius = 6;

            var content = new AbsoluteLayout();
            // The starting height follows the starting state. For example, three accounts expanded
            // give 72 + 3 × 70 = 282; collapsed gives 103.
            content.HeightRequest = collapsed ? collapsedCardHeight : (headerHeight + (accountRowHeight * accountCount));

            //--- Header Row ---
            string groupName = BrasaRex.Resources.OverviewResources.ResourceManager.GetString("overview_group_name_" + group);
            string groupText = BrasaRex.Resources.OverviewResources.ResourceManager.GetString("overview_group_total_" + group);
            decimal groupTotal = 0M;

            int totalAccountCount = 0;
            int someNotShown = 0;
            int shownCount = 0;
            // Accounts in error, and accounts with no display balance, are left out of the total
            // and counted in someNotShown. shownCount counts the ones that were added.
            foreach (AccountEntity account in accounts)
            {
                totalAccountCount++;

                if (!account.IsError())
                {
                    decimal? decTmp = AccountUtils.GetDisplayBalance(account);
                    if (decTmp != null)
                    {
                        groupTotal += decTmp.Value;
                        shownCount++;
                    }
                    else
                    {
                        someNotShown++;
                    }
                }
                else
                {
                    someNotShown++;
                }
            }

            header = new AbsoluteLayout();
            header.BackgroundColor = Color.White;
            header.HeightRequest = 73;
            header.IsClippedToBounds = true;
            var headerGrid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(40) }
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = GridLength.Auto },
                            new ColumnDefinition { Width = GridLength.Auto }
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(10, 0, 10, 0)
            };
            // The name-and-total grid sits 12 units down the header, 30 units high, across its
            // full width.
            header.Children.Add(headerGrid, new Rectangle(0, 12, 1, 30), positionFlags);
            var label1 = new CustomLabel
            {
                Text = groupName,
                IsEllipsize = true
            };
            label1.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainNumber");
            headerGrid.Children.Add(label1, 0, 0);

            var label2 = new Label
            {
                Text = (shownCount > 0) ? groupTotal.ToString("N2", System.Globalization.CultureInfo.InvariantCulture) : OverviewResources.overview_not_available,
                HorizontalTextAlignment = TextAlignment.End
            };
            label2.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainNumber");
            headerGrid.Children.Add(label2, 1, 0);
            var label3 = new Label
            {
                Text = "THB",
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(4, 0, 0, 0)
            };
            label3.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            headerGrid.Children.Add(label3, 2, 0);

            var label4 = new Label
            {
                Text = totalAccountCount.ToString() + " " + ((totalAccountCount == 1) ? OverviewResources.overview_unit_account : OverviewResources.overview_unit_accounts),
                TextColor = (Color)Application.Current.Resources["GrayColor"],
                Margin = new Thickness(10, 0, 0, 0)
            };
            label4.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            header.Children.Add(label4, new Rectangle(0, 44, 1, 20), positionFlags);

            var label5 = new Label
            {
                Text = groupText,
                TextColor = (Color)Application.Current.Resources["GrayColor"],
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 0, 10, 0)
            };
            label5.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            // label4 and label5 share the same rectangle. Left alignment with a left margin and
            // right alignment with a right margin put the count and the group text at opposite
            // ends of one line.
            header.Children.Add(label5, new Rectangle(0, 44, 1, 20), positionFlags);

            var bv = new BoxView
            {
                Color = (Color)Application.Current.Resources["GrayColor"],
                Opacity = 0.84
            };
            // A one-unit grey separator at y 71, along the header's bottom edge.
            header.Children.Add(bv, new Rectangle(0, 71, 1, 1), positionFlags);

            //--- Footer row ----
            footerRow = new AbsoluteLayout();
            footerRow.BackgroundColor = Color.White;
            footerRow.Opacity = this.collapsed ? 1 : 0;
            // The footer is visible and opaque only when the card starts collapsed.
            footerRow.IsVisible = this.collapsed;

            var img = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_yellow.png"),
                Aspect = Aspect.Fill,
                AutomationId = "btnExpandAccountGroup"
            };
            // The arrow is 18×18, centred by proportional position inside the footer.
            footerRow.Children.Add(img, new Rectangle(0.5, 0.5, 18, 18), AbsoluteLayoutFlags.PositionProportional);

            //--- Child accounts ---
            accountsLayout = new AbsoluteLayout();
            accountsLayout.Opacity = this.collapsed ? 0 : 1;

            for (int accountIndex = 0; accountIndex < accounts.Count; accountIndex++)
            {
                AccountEntity account = accounts[accountIndex];

                AbsoluteLayout rowLayout;
                if (account.AccType == AccountType.PrepaidCard)
                {
                    // PrepaidCard accounts use AccountRowTvc and all others use AccountRow. The
                    // second argument is true for every row but the last, e.g. true, true, false
                    // for three accounts.
                    rowLayout = new AccountRowTvc(account, (accountIndex < accounts.Count - 1));
                }
                else
                {
                    rowLayout = new AccountRow(account, (accountIndex < accounts.Count - 1));
                }
                // Each row is stacked at index × 70, so the third row starts at y 140 inside
                // accountsLayout.
                accountsLayout.Children.Add(rowLayout, new Rectangle(0, (accountIndex * accountRowHeight), 1, accountRowHeight), positionFlags);
                // Replaced DSavingDebitCard rows get no tap recognizer, so they never raise
                // AccountSelected.
                if (!(account.CardStatus == DTO.TravelCard.CardStatus.REPLACED_CARD && account.AccType == AccountType.DSavingDebitCard))
                {
                    var accountTap = new TapGestureRecognizer();
                    // The handler captures the loop-local account, so each row reports its own
                    // account.
                    accountTap.Tapped += (sender, e) =>
                    {
                        if (AccountSelected != null)
                        {
                            AccountSelected.Invoke(this, new AccountEventArgs(account));
                        }
                    };
                    rowLayout.GestureRecognizers.Add(accountTap);
                }
            }
            // The account list keeps its full height below the header even when collapsed. The
            // card clips to its bounds, so its smaller height hides the rows.
            content.Children.Add(accountsLayout, new Rectangle(0, headerHeight, 1, (accountRowHeight * accountCount)), positionFlags);

            // Children added later are drawn on top in an AbsoluteLayout. The header and then the
            // footer therefore cover the list, and the footer sits over the first row at y 72.
            content.Children.Add(header, new Rectangle(0, 0, 1, headerHeight), positionFlags);
            content.Children.Add(footerRow, new Rectangle(0, headerHeight, 1, footerHeight), positionFlags);

            Content = content;

            // Header and footer taps run the same toggle, chosen by the current collapsed flag.
            var headerTap = new TapGestureRecognizer();
            headerTap.Tapped += (sender, e) =>
            {
                if (this.collapsed)
                {
                    Expand();
                }
                else
                {
                    Collapse();
                }
            };
            header.GestureRecognizers.Add(headerTap);

            var footerTap = new TapGestureRecognizer();
            footerTap.Tapped += (sender, e) =>
            {
                if (this.collapsed)
                {
                    Expand();
                }
                else
                {
                    Collapse();
                }
            };
            footerRow.GestureRecognizers.Add(footerTap);
        }

        /// <summary>
        /// animating makes Collapse and Expand ignore calls made while a transition is running.
        /// collapsed changes only when a transition finishes.
        /// </summary>
        bool animating;
        bool collapsed;
        public bool IsCollapsed
        {
            get { return collapsed; }
        }
        private void Collapse()
        {
            if (animating)
            {
                return;
            }
            animating = true;

            // On Android with animations off, the card jumps straight to its collapsed state and
            // returns without starting an animation.
            if (!DependencyService.Get<IAnimationService>().IsAnimationEnabled() && Device.RuntimePlatform == Device.Android)
            {
                footerRow.IsVisible = true;
                accountsLayout.IsVisible = false;
                collapsed = true;
                animating = false;
                HeightRequest = collapsedCardHeight;
                footerRow.Opacity = 1;
                return;
            }

            var mainFrameExpand = new Animation(d =>
            {
                // The card height runs from its current Height down to 103.
                HeightRequest = d;
            }, Height, collapsedCardHeight);

            var footerButtonTransition = new Animation(d =>
            {
                // The footer starts 70 × count units below its slot and slides back to 0,
                // following the card's shrinking bottom edge; e.g. 3 accounts give 210 to 0.
                footerRow.TranslationY = d;
            }, (accountRowHeight * accountCount), 0);

            var footerButtonShow = new Animation(d =>
            {
                footerRow.Opacity = d;
                // The footer fades in while the account list fades out, over the same 0 to 1
                // progress.
                accountsLayout.Opacity = 1 - d;
            }, 0, 1);

            // The footer is made visible at zero opacity before the fade so it does not flash at
            // full opacity.
            footerRow.Opacity = 0;
            footerRow.IsVisible = true;

            // Animate
            var animation = new Animation();
            animation.Add(0, 1, mainFrameExpand);
            animation.Add(0, 1, footerButtonTransition);
            animation.Add(0, 1, footerButtonShow);
            // Runs at 16 ms per frame for 250 ms, linear. The finish callback sets collapsed and
            // clears animating, which lets taps toggle again.
            animation.Commit(this, "collapse", 16, 250, Easing.Linear, (arg1, arg2) =>
            {
                collapsed = true;
                animating = false;
            });
        }
        private void Expand()
        {
            if (animating)
            {
                return;
            }
            animating = true;

            // Same shortcut as Collapse: the expanded layout and height are set directly.
            if (!DependencyService.Get<IAnimationService>().IsAnimationEnabled() && Device.RuntimePlatform == Device.Android)
            {
                footerRow.Opacity = 0;
                footerRow.IsVisible = false;
                accountsLayout.IsVisible = true;
                accountsLayout.Opacity = 1;
                collapsed = false;
                animating = false;
                HeightRequest = (headerHeight + (accountRowHeight * accountCount));
                return;
            }

            // Determine ending value
            var mainFrameEnd = (headerHeight + (accountRowHeight * accountCount));
            var accountsLayoutHeight = (accountRowHeight * accountCount);

            // Now do the animation
            var mainFrameExpand = new Animation(d =>
            {
                HeightRequest = d;
            }, Height, mainFrameEnd);

            var footerButtonTransition = new Animation(d =>
            {
                // The footer slides down by the list height, e.g. 0 to 210 for three accounts,
                // staying at the growing bottom edge.
                footerRow.TranslationY = d;
            }, 0, accountsLayoutHeight);

            var footerButtonHide = new Animation(d =>
            {
                // The footer fades out while the account list fades in.
                footerRow.Opacity = 1 - d;
                accountsLayout.Opacity = d;
            }, 0, 1);

            // Animate
            var animation = new Animation();
            animation.Add(0, 1, mainFrameExpand);
            animation.Add(0, 1, footerButtonTransition);
            animation.Add(0, 1, footerButtonHide);
            // Expand commits under the same "collapse" name as Collapse. Its finish callback hides
            // the footer, so the footer no longer takes taps while the card is expanded.
            animation.Commit(this, "collapse", 16,250, Easing.Linear, (arg1, arg2) =>
            {
                collapsed = false;
                animating = false;
                footerRow.IsVisible = false;
            });
        }
    }
}
