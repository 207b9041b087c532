/*
 * Provides a biller picker for the transfer flow: a list of the customer's favorite billers, plus
 * header rows for adding a new biller and scanning a barcode. The row and cell types render a
 * biller entity with a localized name, a nickname override and an optional logo. The selection
 * view loads the favorites in the background and forwards the chosen biller to its callback. After
 * it pushes the add or scan page, it listens for MessagingCenter messages that report a chosen
 * biller or a closed page, and removes those listeners once either arrives.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.UniversalQR;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Favorite;
using BrasaRex.Views.UniversalQR;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    /// <summary>
    /// Row layout for one biller: a default icon, a circular logo drawn over it in the same spot,
    /// and a bold name to the right of both.
    /// </summary>
    public class BillerSelectionRow : AbsoluteLayout
    {

        /// <summary>
        /// Placeholder icon that is never hidden; it shows through only when accountImage is
        /// hidden.
        /// </summary>
        Image placeholderImage;
        Image accountImage;
        Label accountLabel;
        Label nameLabel;

        /// <summary>
        /// A change of the bindable value calls OnBillerChanged, which routes it through the Biller
        /// setter so the row redraws.
        /// </summary>
        public static readonly BindableProperty BillerProperty = BindableProperty.Create(
                propertyName: "Biller",
                returnType: typeof(object),
                declaringType: typeof(AccountSelectionRow),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnBillerChanged);

        public object Biller
        {
            get { return GetValue(BillerProperty); }
            // Assigning directly also calls SetBiller, so the visuals update whether the value
            // comes from code or from a binding.
            set
            {
                SetValue(BillerProperty, value);
                SetBiller(value);
            }
        }

        private static void OnBillerChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as BillerSelectionRow).Biller = newvalue;
        }

        public BillerSelectionRow()
        {
            placeholderImage = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromResource(
                    @"BrasaRex.Images.Favorite.default_Fav_Bill.png"),
                IsOpaque = true
            };

            // Same rectangle as the logo below; the logo is added later, so it is drawn on top and
            // hides the placeholder when visible.
            Children.Add(placeholderImage, new Rectangle(20, 20, 40, 40), AbsoluteLayoutFlags.None);

            accountImage = new CircleImage
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Aspect = Aspect.AspectFill,
            };

            Children.Add(accountImage, new Rectangle(20, 20, 40, 40), AbsoluteLayoutFlags.None);

            accountLabel = new Label
            {

            };

            Children.Add(
                    accountLabel,
                    new Rectangle(20, 20, 40, 40),
                    AbsoluteLayoutFlags.None
               );


            // The left margin of 75 clears the 40-wide icon placed at x 20, which ends at x 60,
            // and leaves a gap before the text.
            nameLabel = new Label
            {
                Margin = new Thickness(75, 0, 20, 0),
                VerticalTextAlignment = TextAlignment.Center,
            };
            nameLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");

            // Width proportional 1 stretches the label across the row; y 25 with height 30 centres
            // it on the 40-high icon at y 20.
            Children.Add(
                    nameLabel,
                    new Rectangle(0, 25, 1, 30),
                    AbsoluteLayoutFlags.WidthProportional
               );

            // Thin separator drawn at y 79, one unit high and full width, along the row's bottom
            // edge.
            BoxView bottomLineBox = new BoxView
            {
                Color = (Color)Application.Current.Resources["GrayColor"],
                Opacity = 0.5,
            };

            Children.Add(bottomLineBox, new Rectangle(0, 79, 1, 1), AbsoluteLayoutFlags.WidthProportional);
        }

        /// <summary>
        /// Chooses the text and logo by runtime type; for any other type, including null, it clears
        /// both. Each call overwrites both the name and the logo visibility, so a row reused for a
        /// new item never keeps the previous biller's logo.
        /// </summary>
        public void SetBiller(object b)
        {
            ImageSource imageSource = null;
            String text;

            if (b is CustFavBillerEntity)
            {
                var biller = b as CustFavBillerEntity;

                // A Thai UI uses the TH names; every other language falls back to the EN names.
                if (PrinoMex.Current.Language == "th")
                {
                    _ = biller.CategoryNameTH;
                    text = biller.BillerNameTH;
                }
                else
                {
                    _ = biller.CategoryNameEN;
                    text = biller.BillerNameEN;
                }

                // A non-empty nickname overrides the localized name. For example, a nickname of
                // "Home power" is shown instead of BillerNameEN.
                if(!String.IsNullOrEmpty(biller.BillerNickName))
                {
                    text = biller.BillerNickName;
                }

                // The path is known to be non-blank, so it has a first character to drop. The
                // remainder is appended to the connection's server URL and service path to build
                // the absolute logo address.
                if (!biller.SYRORELLogoPath.IsNullOrEmptyOrWhiteSpace())
                {

                    var conn = PrinoMex.Current.Connection;
                    var src = conn.ServerUrl + conn.ServicePath + biller.SYRORELLogoPath.Substring(1);

                    // new Uri throws if the joined string is not a valid absolute URI. Caching
                    // lets recycled rows reuse a downloaded logo.
                    imageSource = new UriImageSource
                    {
                        Uri = new Uri(src),
                        CachingEnabled = true,
                    };

                }

                _ = biller.Ref1;

            }
            else if (b is BillerEntity)
            {
                var biller = b as BillerEntity;

                if (PrinoMex.Current.Language == "th")
                {
                    _ = biller.BillerCateT;
                    text = biller.NameTH;
                }
                else
                {
                    _ = biller.BillerCateE;
                    text = biller.NameEN;
                }

                if (!String.IsNullOrEmpty(biller.BillerNickName))
                {
                    text = biller.BillerNickName;
                }

                // Unlike the favorite case, ImgPath is used as the full URI with no server prefix.
                if (!biller.ImgPath.IsNullOrWhiteSpace())
                {
                    imageSource = new UriImageSource
                    {
                        Uri = new Uri(biller.ImgPath),
                        CachingEnabled = true,
                    };
                }

                _ = biller.Ref1;
            }
            else
            {
                text = null;
                imageSource = null;
            }

            // With no source, the logo is hidden so the placeholder beneath it is visible.
            if (imageSource != null)
            {
                accountImage.Source = imageSource;
                accountImage.IsVisible = true;
            }
            else
            {
                accountImage.IsVisible = false;
            }

            nameLabel.Text = text;
        }
    }

    /// <summary>
    /// List cell that wraps one BillerSelectionRow and hands it the cell's binding context as the
    /// biller.
    /// </summary>
    public class BillerSelectionRowViewCell : ViewCell
    {
        BillerSelectionRow row;

        public BillerSelectionRowViewCell()
        {
            row = new BillerSelectionRow();
            View = row;
        }

        protected override void OnBindingContextChanged()
        {
            var bindingContext = BindingContext;
            // Passing the context as the biller lets SetBiller pick the rendering by the item's
            // type.
            row.Biller = bindingContext;

            base.OnBindingContextChanged();
        }
    }

    /// <summary>
    /// Favorite-biller picker shown inside the transfer screen; selection, filtering and the host
    /// page are delegated to the callback.
    /// </summary>
    public class BillerSelectionView : AbsoluteLayout, IAccountSelectionView
    {

        private IAccountSelectionViewCallback _callback;

        private ListView AccountListView;
        private ActivityIndicator WaitingSign;

        public BillerSelectionView(IAccountSelectionViewCallback callback)
        {
            _callback = callback;

            // With RecycleElement, cells are reused and rebound as the list scrolls, so row
            // contents depend only on each new binding context.
            AccountListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                RowHeight = 100,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() => new FavoriteBillerSelectionRowViewCell())
            };

            Children.Add(AccountListView, new Rectangle(0, 0, 1, 1),
                AbsoluteLayoutFlags.SizeProportional);

            WaitingSign = new ActivityIndicator
            {
                Color = (Color)Application.Current.Resources["YellowColor"],
            };

            Children.Add(
                    WaitingSign,
                    new Rectangle(0.5, 0.5, 32, 32),
                    AbsoluteLayoutFlags.PositionProportional
               );

            AccountListView.ItemSelected += (sender, e) =>
            {
                // Clearing the selection below raises ItemSelected again with a null item; this
                // check ignores that second event.
                if (AccountListView.SelectedItem == null)
                    return;

                _callback.OnAccountSelected(AccountListView.SelectedItem);

                // The selection is cleared after the callback so the same biller can be tapped
                // again; posting it defers the reset until this event has finished.
                Device.BeginInvokeOnMainThread(() =>
                    {
                        AccountListView.SelectedItem = null;
                    }
                );
            };

            StackLayout accountTitleLayout = new StackLayout
            {
                Spacing = 0
            };

            AccountSelectionActionRow addRow = new AccountSelectionActionRow(
                TransferResources.payment_action_add_a_new_biller,
                ImageSource.FromResource("BrasaRex.Images.Common.utility_search.png"),
                19,
                19);

            AccountSelectionActionRow scanRow = new AccountSelectionActionRow(
                TransferResources.payment_action_scan_barcode,
                ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_barcode.png"),
                19,
                19);

            AccountSelectionGroupHeaderRow groupRow = new AccountSelectionGroupHeaderRow(
                TransferResources.payment_group_favorite_billers);

            accountTitleLayout.Children.Add(addRow);
            accountTitleLayout.Children.Add(scanRow);
            accountTitleLayout.Children.Add(groupRow);


            TapGestureRecognizer addRow_Tapped = new TapGestureRecognizer();
            addRow_Tapped.Tapped += AddRow_Tapped;
            addRow.GestureRecognizers.Add(addRow_Tapped);

            TapGestureRecognizer scanRow_Tapped = new TapGestureRecognizer();
            scanRow_Tapped.Tapped += ScanRow_Tapped;
            scanRow.GestureRecognizers.Add(scanRow_Tapped);

            AccountListView.Header = accountTitleLayout;

            // Another part of the app can request the scanner by sending this message. Opening it
            // then removes the pending biller listeners.
            MessagingCenter.Subscribe<object>(this, "BillPaymentScan-open", (sender) =>
            {
                OpenUniversalQRScanPage();
                UnsubscribeBillerSelection();
            });
        }

        /// <summary>
        /// Shows the spinner, fetches the favorites, then either shows an error dialog or fills the
        /// list. Every UI change is posted to the main thread because this method runs on a
        /// background task.
        /// </summary>
        public async Task Refresh()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = true;
                WaitingSign.IsRunning = true;
            });

            CustFavBillerList billerList = await PrinoMex.Current.Connection.ListFavoriteBiller();

            Device.BeginInvokeOnMainThread(() =>
            {
                // Only visibility is reset here; the indicator is shown again at the start of the
                // next refresh.
                WaitingSign.IsVisible = false;
            });

            // On error the list keeps its previous items and only the dialog is shown.
            if (billerList.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, billerList);
                });
            }
            else
            {
                List<CustFavBillerEntity> billers = new List<CustFavBillerEntity>();

                foreach (var acc in billerList.CustFavBiller)
                {
                    // The callback decides which favorites this flow can use; the rest are left
                    // out of the list.
                    if (_callback.IsAccountSelectable(acc))
                    {

                        acc.Ref1 = acc.Ref1;
                        billers.Add(acc);
                    }
                }

                Device.BeginInvokeOnMainThread(() =>
                    {
                        AccountListView.ItemsSource = billers;
                    }
                );
            }
        }


        public void OnAccountSelectionLoading()
        {
            // Runs the refresh on a thread-pool task so the caller does not wait for the network
            // request.
            Task.Run(Refresh);
        }

        public async void AddRow_Tapped(object sender, EventArgs e)
        {
            // Listening starts after the modal push completes; the search page then reports a
            // picked biller or its own closing through the messages handled in
            // SubscribeBillerSelection.
            await  Navigation.PushModalAsync(new NavigationPage(new SearchAddFavBillPage(Common.BillerFlow.FromTransaction)));
            SubscribeBillerSelection();

        }

        public void ScanRow_Tapped(object sender, EventArgs e)
        {
            OpenUniversalQRScanPage();
        }

        public async void OpenUniversalQRScanPage()
        {
            // An empty account is passed to the scanner when there is no callback or the host page
            // is not a TransferPage with an AccountEntity source.
            AccountEntity fraccount = new AccountEntity();
            if (_callback != null)
            {
                Page currentPage = this._callback.GetPage();
                if (currentPage is TransferPage && (currentPage as TransferPage).FromAccount is AccountEntity)
                {
                    fraccount = (currentPage as TransferPage).FromAccount as AccountEntity;
                }
            }

            // Android asks for camera access at runtime; if the user refuses, the scanner is not
            // opened and nothing else happens.
            if (Device.RuntimePlatform == Device.Android)
            {
                //requesting permission for camera
                var cameraPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (cameraPermissionStatus != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
                    cameraPermissionStatus = results[Permission.Camera];
                }

                if (cameraPermissionStatus == PermissionStatus.Granted)
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new UniversalQRScanPage(fraccount, true, false));
                    SubscribeBillerSelection();
                }
            }
            else
            {
                await NavigationUtils.PushPageWithoutTabBar(this, new UniversalQRScanPage(fraccount, true, false));
                SubscribeBillerSelection();
            }
        }

        /// <summary>
        /// Prevents registering the same handlers twice when add and scan are both used before
        /// either message arrives.
        /// </summary>
        bool subscribed;

        void SubscribeBillerSelection()
        {
            if (subscribed) return;
            subscribed = true;

            MessagingCenter.Subscribe<object, BillerEntity>(this, "selected-biller", (sender, b) =>
            {
                // Listeners are removed before forwarding, so only the first selection message
                // reaches the callback.
                UnsubscribeBillerSelection();
                _callback.OnAccountSelected(b);
            });

            MessagingCenter.Subscribe<object>(this, "AddBillerPage-close", (sender) =>
            {
                UnsubscribeBillerSelection();
            });

        }

        /// <summary>
        /// Drops the listeners and clears the flag, so the next add or scan action subscribes
        /// again.
        /// </summary>
        void UnsubscribeBillerSelection()
        {
            MessagingCenter.Unsubscribe<object, BillerEntity>(this, "selected-biller");
            MessagingCenter.Unsubscribe<object>(this, "AddBillerPage-close");
            MessagingCenter.Unsubscribe<object, BillerEntity>(this, "BillPaymentScan-open");
            subscribed = false;
        }

        /// <summary>
        /// Required by the view interface; no cleanup is done when the page disappears.
        /// </summary>
        public void OnPageDisappearing()
        {
        }
    }
}
