/*
 * Builds a selectable list of accounts under a localized group heading. SelectAccountGroup adds a
 * heading label, then one SelectAccountRow for each non-null account. A row shows the account
 * images, its name and masked number, and a separator line. When selection is enabled, tapping a
 * row flips its tick image and raises the row's Selected delegate. The group turns that into an
 * AccountSelected event carrying the account, and flips the row back if a handler sets Cancel on
 * the event arguments.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Overview;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Register
{
    class SelectAccountGroup : StackLayout
    {
        /// <summary>
        /// Raised with the group, not the row, as sender and an AccountEventArgs for the tapped
        /// account. A handler can veto the selection through Cancel.
        /// </summary>
        public event EventHandler AccountSelected;
        public SelectAccountGroup(string group, List<AccountEntity> accounts, bool isshowimageselect = true)
        {
            Spacing = 0;
            Margin = new Thickness(20, 0, 0, 0);
            Padding = 0;

            // The key is built from the group value, so group "Savings" looks up
            // "overview_group_name_Savings". ResourceManager.GetString returns null for an unknown
            // key, which leaves the heading blank.
            var nameGroup = BrasaRex.Resources.OverviewResources.ResourceManager.GetString($"overview_group_name_{group}");
            var groupLbl = new Xamarin.Forms.Label { Text = nameGroup, Margin = new Thickness(0, 20, 0, 22) };
            groupLbl.SetDynamicResource(Xamarin.Forms.Label.StyleProperty, "Style-Label-SubNavigation");
            Children.Add(groupLbl);

            foreach (var account in accounts)
            {
                // Null entries are skipped, so the list can hold fewer rows than the input has
                // entries.
                if (account != null)
                {
                    var row = new SelectAccountRow(account, isshowimageselect);
                    // Without selection, no handler is attached, so the group never raises
                    // AccountSelected.
                    if (isshowimageselect)
                    {
                        row.Selected += (sender, e) =>
                        {
                            if (AccountSelected != null)
                            {
                                var accountEventArgs = new AccountEventArgs(account);
                                AccountSelected(this, accountEventArgs);
                                // The row has already toggled itself before raising Selected, so
                                // toggling again restores its previous look when the selection is
                                // vetoed.
                                if (accountEventArgs.Cancel)
                                {
                                    row.ToggleSelected();
                                }
                            }
                        };
                    }
                    Children.Add(row);
                }
            }
        }
    }

    class SelectAccountRow : Grid
    {
        private Image imageSelect;
        private bool isChange = false;
        /// <summary>
        /// This is a public delegate field rather than an event, so code outside the row can also
        /// replace or invoke it. The group only adds to it with +=.
        /// </summary>
        public EventHandler Selected;
        private Image defaultImage, imageByte;
        public SelectAccountRow(AccountEntity account, bool isshowimageselect = true)
        {
            // Row 0 holds the content and row 1 the separator. Of the three columns, the two
            // auto-width ones hold the image and the text, and the star column holds the tick.
            RowDefinitions.Add(new RowDefinition
            {
                Height = new Xamarin.Forms.GridLength(1, GridUnitType.Star)
            });
            RowDefinitions.Add(new RowDefinition
            {
                Height = Xamarin.Forms.GridLength.Auto
            });

            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = Xamarin.Forms.GridLength.Auto
            });
            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = Xamarin.Forms.GridLength.Auto
            });
            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new Xamarin.Forms.GridLength(1, GridUnitType.Star)
            });

            ColumnSpacing = 0;
            RowSpacing = 0;
            Padding = 0;
            Margin = new Thickness(0, 1, 0, 0);

            var accountName = "";
            // A null or empty nickname falls back to the display name of the account type.
            if (!string.IsNullOrEmpty(account.AccNickName))
            {
                accountName = account.AccNickName;
            }
            else
            {
                accountName = AccountUtils.GetDisplayAccountType(account);
            }
            var typeMask = AccountUtils.GetTypeMaskAccount(account.AccNo);
            Xamarin.Forms.StackLayout stackLbl;
            Xamarin.Forms.Label lblName, lblAccount;
            Xamarin.Forms.Image img;
            Xamarin.Forms.BoxView lineView;
            // The tap recognizer is attached only when selection is enabled, so read-only rows
            // ignore taps.
            if (isshowimageselect)
            {
                var s = new TapGestureRecognizer();
                s.Tapped += (sender, e) =>
                {
                    SelectChange_Clicked(sender, e);
                };
                GestureRecognizers.Add(s);
            }


            stackLbl = new StackLayout { Margin = new Thickness(16, 0, 0, 0), Spacing = 0, Padding = 0 };
            lblName = new CustomLabel { Text = accountName, IsEllipsize = true };
            lblName.SetDynamicResource(Xamarin.Forms.Label.StyleProperty, "Style-Label-MainBodyBold");
            lblAccount = new Label { Text = typeMask, TextColor = (Color)Application.Current.Resources["GrayColor"] };
            lblAccount.SetDynamicResource(Xamarin.Forms.Label.StyleProperty, "Style-Label-SubBody");
            // Credit cards get two extra images in the same cell. All three images are stacked in
            // cell (0,0), and later children draw over earlier ones, so img is on top.
            if (account.AccType == AccountType.CreditCard)
            {
                defaultImage = new Image
                {
                    Source = AccountUtils.GetSmallAccountImage(account, true, false),
                    WidthRequest = 44,
                    HeightRequest = 28.2,
                    VerticalOptions = LayoutOptions.Center,
                };
                imageByte = new Image
                {
                    Source = AccountUtils.GetSmallAccountImage(account, false, false),
                    WidthRequest = 44,
                    HeightRequest = 28.2,
                    VerticalOptions = LayoutOptions.Center,
                };
            }
            img = new Image
            {
                Source = AccountUtils.GetSmallAccountImage(account, false, true),
                WidthRequest = 44,
                HeightRequest = 28.2,
                VerticalOptions = LayoutOptions.Center,
            };
            // Starts with its own resource image and is hidden when selection is disabled.
            // ToggleSelected later switches it between the tick and plain circle images.
            imageSelect = new Image
            {
                Source = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Common.utility_ovel44_1.png"),
                HeightRequest = 19,
                WidthRequest = 19,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 20, 0),
                IsVisible = isshowimageselect
            };
            lineView = new Xamarin.Forms.BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.StartAndExpand, Margin = new Thickness(0, 11, 0, 11), Style = (Xamarin.Forms.Style)Application.Current.Resources["LineListView"] };

            stackLbl.Children.Add(lblName);
            stackLbl.Children.Add(lblAccount);
            if (account.AccType == AccountType.CreditCard)
            {
                Children.Add(defaultImage, 0, 0);
                Children.Add(imageByte, 0, 0);
            }
            Children.Add(img, 0, 0);
            Children.Add(stackLbl, 1, 0);
            // The tick sits in the star column with End alignment, which pushes it to the right
            // edge.
            Children.Add(imageSelect, 2, 0);
            Children.Add(lineView, 0, 1);
            // The separator spans all three columns so that it runs the full row width.
            Xamarin.Forms.Grid.SetColumnSpan(lineView, 3);
        }

        void SelectChange_Clicked(object sender, EventArgs e)
        {

            // The row toggles before notifying, so listeners see the new state and may have to
            // undo it.
            ToggleSelected();
            if (Selected != null) Selected(sender, e);
        }

        public void ToggleSelected()
        {
            // The state starts as false, so the first tap shows the tick and a second tap shows
            // multiSelectCircle.
            isChange = !isChange;
            if (isChange)
            {
                imageSelect.Source = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircleTick.png");
            }
            else
            {
                imageSelect.Source = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");
            }
        }
    }
}
