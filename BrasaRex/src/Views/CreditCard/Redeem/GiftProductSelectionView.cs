/*
 * Shows the gift products a credit card account can redeem, in a list with a header that gives the
 * account's current points and a row that opens a point-range filter. GiftProductSelectionView
 * fills its ListView from the result of Clone on the product list given to its constructor, or
 * from a server query when both point bounds are given. It shows a spinner and an empty-state
 * label around each load. GiftSelectionRow draws each item through a binding, and a picked item
 * goes to the callback. ProductSelectionActionRow shows the chosen range and opens FilterPointPage
 * with the account's points.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.CreditCard.Redeem
{
    public class GiftProductSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        private IAccountSelectionViewCallback _callback;

        ListView AccountListView;
        ActivityIndicator WaitingSign;

        private RedeemProductList GiftProduct;
        private AccountEntity Account;

        private ProductSelectionActionRow ActionRow;

        Label noReward;
        
        public GiftProductSelectionView(IAccountSelectionViewCallback callback, object account, RedeemProductList giftProduct)
        {
            _callback = callback;
            GiftProduct = giftProduct;
            // Any other account object leaves Account null, and the header then shows 0 points.
            if (account != null && account is AccountEntity)
            {
                this.Account = account as AccountEntity;
            }

            #pragma warning disable
            AccountListView = new ListView()
            {
                RowHeight = 80,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    var giftSelectionRow = new GiftSelectionRow();
                    // The "." path binds the whole list item to GiftProperty, so each new item
                    // reaches the row through OnGiftProductChanged.
                    giftSelectionRow.SetBinding(GiftSelectionRow.GiftProperty, ".");

                    return new ViewCell
                    {
                        View = giftSelectionRow
                    };
                })
            };

            // The list takes the full size of the layout (proportional 1 by 1) at the origin.
            this.Children.Add(AccountListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            WaitingSign = new ActivityIndicator()
            {
                Color = (Color)Application.Current.Resources["YellowColor"]
            };
            // The spinner is centred by proportional position but keeps a fixed 32 by 32 size.
            this.Children.Add(WaitingSign, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);

            noReward = new Label()
            {
                Text = BrasaRex.Resources.CreditCardResources.Redeem_label_no_reward_list,
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false
            };
            // X and width are proportional, but y is a fixed 150 so the label sits below the list
            // header; Refresh moves it to 190 when a range line is shown.
            this.Children.Add(noReward, new Rectangle(0.5, 150, 1, 40), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            this.AccountListView.ItemSelected += (object sender, SelectedItemChangedEventArgs e) =>
            {
                // Setting SelectedItem to null below raises ItemSelected again with null, and this
                // check keeps that second event from reaching the callback; clearing also lets the
                // same item be picked twice.
                if (this.AccountListView.SelectedItem != null)
                {
                    this._callback.OnAccountSelected(this.AccountListView.SelectedItem);
                    this.AccountListView.SelectedItem = null;
                }
            };

            StackLayout stackLayout = new StackLayout()
            {
                Spacing = 0
            };

            // The account's points become the filter page's starting value; a null here becomes 0
            // inside the row.
            ActionRow = new ProductSelectionActionRow(BrasaRex.Resources.CreditCardResources.Redeem_label_action_filter, Account?.CardPoint);
            // A null CardPoint, or no account, is shown as "0".
            var currentPointRow = new ProductSelectionCurrentPointRow((Account?.CardPoint).GetValueOrDefault(0).ToString("N0"));

            stackLayout.Children.Add(currentPointRow);
            stackLayout.Children.Add(ActionRow);

            // As the list header, both rows scroll with the items.
            AccountListView.Header = stackLayout;
        }

        /// <summary>
        /// Can run off the main thread, so every UI change is queued with BeginInvokeOnMainThread
        /// and runs in queue order: hide the empty label, show the spinner, clear the list, show
        /// the result, then hide the spinner. Only when both bounds are set does it query the
        /// server (page 1, 20 items), e.g. frPoint 1000 and toPoint 5000; otherwise it uses the
        /// constructor's list.
        /// </summary>
        public async Task Refresh(string catalogueID, int? frPoint, int? toPoint)
        {
            RedeemProductList data;

            Device.BeginInvokeOnMainThread(() =>
            {
                noReward.IsVisible = false;
            });

            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = true;
                WaitingSign.IsRunning = true;
                // Clearing the source empties the list while the new data loads.
                AccountListView.ItemsSource = null;
            });

            if (frPoint != null && toPoint != null)
            {
                // The bounds are passed unformatted, so 1000 shows as "1000", unlike the header's
                // N0 points.
                ActionRow.Refresh(frPoint.Value.ToString(), toPoint.Value.ToString());
                data = await PrinoMex.Current.Connection.ListProductRedemption(Account.AccNo, catalogueID, frPoint.Value, toPoint.Value, 1, 20, null);
            }
            else
            {
                data = this.GiftProduct.Clone();
            }

            // On error a dialog is shown; the list stays cleared and the empty label stays hidden.
            if (data != null && data.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, data);
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Null data, a null product list and an empty list all show the empty label.
                    if (data != null && data.RedeemProduct != null && data.RedeemProduct.Count > 0)
                    {
                        noReward.IsVisible = false;
                        AccountListView.ItemsSource = data.RedeemProduct;
                    }
                    else
                    {
                        noReward.IsVisible = true;

                        // With a range, the action row shows its extra range line and the header
                        // grows, so the label moves down from 150 to 190.
                        if (frPoint != null && toPoint != null)
                            AbsoluteLayout.SetLayoutBounds(noReward, new Rectangle(0.5, 190, 1, 40));
                        else
                            AbsoluteLayout.SetLayoutBounds(noReward, new Rectangle(0.5, 150, 1, 40));
                    }
                });
            }

            // Queued after the result, so the spinner hides only once the list or label has been
            // updated, on both the error and success paths.
            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = false;
            });
        }

        /// <summary>
        /// The first load runs Refresh on a pool thread with no range, which shows the
        /// constructor's product list; the returned task is not awaited.
        /// </summary>
        public void OnAccountSelectionLoading()
        {
            Task.Run(() => {
                this.Refresh("", null, null);
            });
        }

        public void AddRow_Tapped(object sender, EventArgs e)
        {
            // The modal push is started but not awaited.
            this.Navigation.PushModalAsync(new TransferAddPayeePage());
        }

        public void OnPageDisappearing()
        {

        }
    }


    /// <summary>
    /// One list cell for a RedeemProductEntity: an image, the product name and its point cost.
    /// </summary>
    public class GiftSelectionRow : AbsoluteLayout
    {
        public static readonly BindableProperty GiftProperty = BindableProperty.Create(propertyName: "Gift", returnType: typeof(RedeemProductEntity), declaringType: typeof(GiftSelectionRow), defaultValue: null, propertyChanged: OnGiftProductChanged);

        public RedeemProductEntity Gift
        {
            get { return (RedeemProductEntity)GetValue(GiftProperty); }
            set
            {
                SetValue(GiftProperty, value);
                // Setting Gift from code updates the labels at once. When the binding sets the
                // value, the change handler assigns Gift again; SetValue then gets an equal value,
                // and SetAccountEntity runs.
                SetAccountEntity(value);
            }
        }

        private static void OnGiftProductChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as GiftSelectionRow;

            // A null new value is skipped, so a row whose binding goes to null keeps its old
            // content; SetAccountEntity's null branch runs only when Gift is set to null directly.
            if (control != null && newvalue is RedeemProductEntity)
            {
                control.Gift = newvalue as RedeemProductEntity;
            }
        }

        Image placeholderImage;
        Image accountImage;
        Label accountLabel;
        Label nameLabel, accountNoLabel;

        public GiftSelectionRow()
        {
            placeholderImage = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromResource("BrasaRex.Images.CreditCard.circle_redeem.png", Assembly.GetExecutingAssembly()),
                IsOpaque = true
            };
            // The placeholder, the circle image and accountLabel all share the 40 by 40 spot at
            // (17, 25); later children draw on top, so the placeholder shows where the circle
            // image has no source.
            this.Children.Add(placeholderImage, new Rectangle(17, 25, 40, 40), AbsoluteLayoutFlags.None);

            accountImage = new Custom.CircleImage()
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Aspect = Aspect.AspectFill
            };
            this.Children.Add(accountImage, new Rectangle(17, 25, 40, 40), AbsoluteLayoutFlags.None);

            accountLabel = new Label();
            this.Children.Add(accountLabel, new Rectangle(17, 25, 40, 40), AbsoluteLayoutFlags.None);


            // The left margin of 75 keeps the text clear of the image, which ends at 17 + 40 = 57.
            nameLabel = new Label
            {
                Margin = new Thickness(75, 0, 20, 0)

            };
            nameLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold");
            this.Children.Add(nameLabel, new Rectangle(0, 20, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            accountNoLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(75, 0, 20, 0),
            };
            accountNoLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            this.Children.Add(accountNoLabel, new Rectangle(0, 47, 1, 20), AbsoluteLayoutFlags.WidthProportional);

            BoxView seperator = new BoxView
            {
                Color = (Color)Application.Current.Resources["GrayColor"],
                Opacity = 0.5
            };
            // Placed at y 80, equal to the list's RowHeight, so the line marks the bottom edge of
            // each cell.
            this.Children.Add(seperator, new Rectangle(0, 80, 1, 1), AbsoluteLayoutFlags.WidthProportional);
        }

        /// <summary>
        /// Builds all three values first, then assigns them together, so a null entity clears the
        /// image and both labels.
        /// </summary>
        public void SetAccountEntity(RedeemProductEntity account)
        {
            ImageSource image = null;
            string nameLabelText;
            string accountNoLabelText = "";
            if (account != null)
            {
                nameLabelText = account.ProductName;

                string selectedImg = "";
                // The "th" language prefers the Thai image path and hands the English one to
                // GetValueOrDefault as the fallback; other languages do the reverse.
                if (PrinoMex.Current.Language == "th")
                    selectedImg = account.ImagePathTH.GetValueOrDefault(account.ImagePathEN);
                else
                    selectedImg = account.ImagePathEN.GetValueOrDefault(account.ImagePathTH);


                // Without a path the bundled circle image is used; otherwise the path must be an
                // absolute URI for new Uri to accept it, and the download is cached.
                if (string.IsNullOrEmpty(selectedImg))
                {
                    image = ImageSource.FromResource("BrasaRex.Images.CreditCard.circle_redeem.png", Assembly.GetExecutingAssembly());
                }
                else
                {
                    image = new UriImageSource
                    {
                        Uri = new Uri(selectedImg),
                        CachingEnabled = true
                    };
                }

                // {point} is replaced with PointOnly in N0 format, a null counting as 0, e.g.
                // 12500 becomes "12,500" under an English culture.
                accountNoLabelText = BrasaRex.Resources.CreditCardResources.redeem_format_product_point_only.Replace("{point}", account.PointOnly.GetValueOrDefault(0).ToString("N0"));
            }
            else
            {
                nameLabelText = null;
                image = null;
                accountNoLabelText = null;
            }

            accountImage.Source = image;
            nameLabel.Text = nameLabelText;
            accountNoLabel.Text = accountNoLabelText;
        }
    }


    /// <summary>
    /// A two-column grid: the left cell stacks a caption over a range line that starts hidden, the
    /// right cell holds the action label, and a second row holds a thin line across both columns.
    /// </summary>
    public class ProductSelectionActionRow : Grid
    {
        private Label actionLabel;
        private Label pointSelection;

        private int currentPoint;

        public ProductSelectionActionRow(string actionText, int? maxPoint)
        {
            // Kept only to pass to FilterPointPage when the action label is tapped.
            this.currentPoint = maxPoint.GetValueOrDefault(0);

            Label accountLabel = new Label()
            {
                Text = BrasaRex.Resources.CreditCardResources.Redeem_label_choose_product,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"]
            };
            accountLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");

            pointSelection = new Label()
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                Margin = new Thickness(0, 5, 0, 0)
            };
            pointSelection.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");

            actionLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Text = actionText,
                TextColor = (Color)Application.Current.Resources["ReddishGrayColor"],
                Margin = new Thickness(0, 17, 20, 17)
            };
            actionLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-Action");

            // Without action text the label has no tap handler, so the filter page can't be
            // opened.
            if (!string.IsNullOrEmpty(actionText))
            {
                TapGestureRecognizer TapSelectPoint = new TapGestureRecognizer();
                TapSelectPoint.Tapped += this.TapSelectPoint_Tapped;
                actionLabel.GestureRecognizers.Add(TapSelectPoint);
            }

            StackLayout labelStack = new StackLayout()
            {
                Padding = new Thickness(20, 17, 0, 17),
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 0)
            };

            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The columns split the width 7 to 3 between the labels and the action.
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            labelStack.Children.Add(accountLabel);
            labelStack.Children.Add(pointSelection);

            var line = new BoxView { Color = (Color)Application.Current.Resources["GrayColor"], Opacity = 0.5, HeightRequest = 1 };
            // The line goes in row 1, column 0, and SetColumnSpan below stretches it across both
            // columns.
            this.Children.Add(line, 0, 1);

            Grid.SetColumnSpan(line, 2);

            this.Children.Add(labelStack, 0, 0);
            this.Children.Add(actionLabel, 1, 0);

        }

        /// <summary>
        /// If either string is null or empty, the range line is hidden but keeps its old text.
        /// Otherwise the format gets the bounds as {0} and {1}, e.g. "1000" and "5000".
        /// </summary>
        public void Refresh(string pointFrom, string pointTo)
        {
            var pointLabelFormat = BrasaRex.Resources.CreditCardResources.Redeem_label_showing_point;
            if (string.IsNullOrEmpty(pointFrom) || string.IsNullOrEmpty(pointTo))
            {
                this.pointSelection.IsVisible = false;
            }
            else
            {
                pointSelection.Text = string.Format(pointLabelFormat,
                                                    pointFrom,
                                                    pointTo);
                pointSelection.IsVisible = true;
            }
        }

        private void TapSelectPoint_Tapped(object sender, EventArgs e)
        {
            // Opens the filter with the account's points, or 0; the modal push is not awaited.
            this.Navigation.PushModalAsync(new FilterPointPage(currentPoint));
        }
    }
}
