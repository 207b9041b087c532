/*
 * Draws one selectable account row as an absolute layout. At the left is a circular account
 * picture. Beside it a grid holds the account name, balance and currency, with the masked account
 * number below and a thin separator at the bottom. Setting the bindable Account property runs the
 * static SetAccountEntity, which works out the texts by account type and writes the labels at
 * once, while the picture sources are posted to the main thread. Credit cards show two extra
 * pictures stacked over the default one; other account types clear and hide them so a reused row
 * keeps no old card picture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.Services;
using System.Globalization;
using BrasaRex.Views.CustomKeyboard;
using System.IO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Content;

namespace BrasaRex.Views.MutualFund
{
    /// <summary>
    /// Every child is placed with explicit bounds; with WidthProportional a width of 1 means the
    /// full row width while x, y and height stay in device units, so the drawn content ends with
    /// the separator at 79 to 80.
    /// </summary>
    class MutualFundBuySelectionRow : AbsoluteLayout
    {
        Image accountImage;
        /// <summary>
        /// Card pictures share the 40x40 spot of accountImage; because they are added to Children
        /// later they render above it, and they start hidden until a credit card is bound.
        /// </summary>
        Image accountImageCC_Byte;
        Image accountImageCC_Url;
        Label accountTypeLabel;
        Label accountBalanceLabel;
        Label currencyLabel;
        Label accountNoLabel;

        /// <summary>
        /// OneWay bindable property; each change of value calls OnAccountChanged, which fills the
        /// row.
        /// </summary>
        public static readonly BindableProperty AccountProperty =
            BindableProperty.Create(
                propertyName: nameof(Account),
                returnType: typeof(AccountEntity),
                declaringType: typeof(MutualFundBuySelectionRow),
                defaultValue: default(AccountEntity),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnAccountChanged);

        public AccountEntity Account
        {
            get { return (AccountEntity)GetValue(AccountProperty); }
            set { SetValue(AccountProperty, value); }
        }
        static void OnAccountChanged(BindableObject bindable, object oldvalue, object newvalue)
        {

            var control = bindable as MutualFundBuySelectionRow;
            // A null or non-account value fails the pattern test, so the row keeps whatever it
            // showed before.
            if (control != null && newvalue is AccountEntity account)
            {
                SetAccountEntity(control, newvalue as AccountEntity);
            }

        }
        public MutualFundBuySelectionRow()
        {
            // A single 80-unit row; the Auto columns 1 and 2 size to the balance and currency
            // texts, and star column 0 gives the name whatever width is left.
            var layout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(80)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Margin = new Thickness(62, 0, 34, 0)
            };


            accountTypeLabel = new CustomLabel
            {
                VerticalTextAlignment = TextAlignment.Start,
                IsEllipsize = true
            };
            accountTypeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            accountBalanceLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Start
            };
            accountBalanceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            currencyLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Start
            };
            currencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

            layout.Children.Add(accountTypeLabel, 0, 0);
            layout.Children.Add(accountBalanceLabel, 1, 0);
            layout.Children.Add(currencyLabel, 2, 0);


            // This replaces the margin set in the initializer; the left 75 clears the picture (x
            // 17 plus width 40) and lines the grid up with accountNoLabel.
            layout.Margin = new Thickness(75, 0, 20, 0);
            // The grid sits at y 20, 30 units high, across the full width.
            Children.Add(layout, new Rectangle(0, 20,1, 30), AbsoluteLayoutFlags.WidthProportional);

            accountNoLabel = new Label
            {
                TextColor = (Color)App.Current.Resources["BrownishGrayColor"],
                VerticalOptions = LayoutOptions.Start
            };
            accountNoLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            accountNoLabel.Margin = new Thickness(75, 0, 20, 0);
            // The account number line starts at y 45, under the grid's 20 to 50 band, with the
            // same side margins.
            Children.Add(accountNoLabel, new Rectangle(0, 45, 1, 20), AbsoluteLayoutFlags.WidthProportional);

            BoxView boxView = new BoxView()
            {
                Color = (Color)App.Current.Resources["GrayColor"],
                Opacity = 0.5
            };
            // One-unit separator at y 79, the last line of the 80-unit row.
            Children.Add(boxView, new Rectangle(0, 79, 1, 1), AbsoluteLayoutFlags.WidthProportional);

            accountImage = new CircleImage()
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Aspect = Aspect.AspectFit
            };

            Children.Add(accountImage, new Rectangle(17, 20, 40, 40), AbsoluteLayoutFlags.None);

            accountImageCC_Byte = new CircleImage()
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Aspect = Aspect.AspectFit,
                IsVisible = false
            };

            Children.Add(accountImageCC_Byte, new Rectangle(17, 20, 40, 40), AbsoluteLayoutFlags.None);

            accountImageCC_Url = new CircleImage()
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Aspect = Aspect.AspectFit,
                IsVisible = false
            };

            Children.Add(accountImageCC_Url, new Rectangle(17, 20, 40, 40), AbsoluteLayoutFlags.None);

        }

        /// <summary>
        /// Fills only the pictures, the name and the account number of this row; the balance and
        /// currency labels and the visibility of the card pictures are left as they are. A null
        /// account returns with no change.
        /// </summary>
        public void SetAccountEntity(AccountEntity account)
        {
            if (account == null)
            {
                return;
            }

            var accountImageSourceDefualt = AccountUtils.GetCircleAccountImage(account);
            var accountImageSource = accountImageSourceDefualt;
            var accountImageSourceURL = accountImageSourceDefualt;
            var accountTypeLabelText = AccountUtils.GetDisplayAccountNickName(account);

            string accountNoLabelText = AccountUtils.GetTypeMaskAccount(account.AccNo);
            decimal? balance = AccountUtils.GetDisplayBalance(account);
            if (account.AccType == AccountType.CreditCard)
            {
                // A missing limit counts as zero here.
                balance = account.AvailCreditLimit != null ? account.AvailCreditLimit : 0.00M;
                // The card-image sources are looked up for this card on every bind.
                accountImageSource = AccountUtils.GetCircleAccountCreditCardImage(account, false, false);
                accountImageSourceURL = AccountUtils.GetCircleAccountCreditCardImage(account, false, true);

            }
            else if (account.AccType == AccountType.KeyinCC)
            {
                accountNoLabelText = "";
                accountTypeLabelText = StringResources.add_credit_card;
                // For the key-in card entry the name label gets proportional bounds with y 0.5 and
                // vertically centred text, since there is no account number line under it.
                AbsoluteLayout.SetLayoutFlags(accountTypeLabel, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(accountTypeLabel, new Rectangle(0, 0.5, 1, 1));
                accountTypeLabel.VerticalTextAlignment = TextAlignment.Center;
            }
            // Picture sources are posted to the main thread, so they change after the labels
            // below, which are set on the calling thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (account.AccType == AccountType.CreditCard)
                {
                    PrepareImage(accountImage, account.AccType, accountImageSourceDefualt);
                    PrepareImageCC(accountImageCC_Byte, account.AccType, accountImageSource);
                    PrepareImageCC(accountImageCC_Url, account.AccType, accountImageSourceURL);
                }
                else
                {
                    PrepareImage(accountImage, account.AccType, accountImageSourceDefualt);
                }
            });

            accountTypeLabel.Text = accountTypeLabelText;

            accountNoLabel.Text = accountNoLabelText;
        }

        /// <summary>
        /// The key-in card entry always gets the embedded add-card picture; any other type shows
        /// the given source.
        /// </summary>
        public void PrepareImage(Image img, AccountType accType, ImageSource imageSource)
        {
            if (accType == AccountType.KeyinCC)
            {
                img.Source = ImageSource.FromResource("BrasaRex.Images.Common.add_credit_card.png");
            }
            else
            {
                img.Source = imageSource;
            }
        }


        /// <summary>
        /// Takes accountImage out of Children and makes the field refer to a new image, plain for a
        /// key-in card and circular with AspectFill otherwise; this method does not add the new
        /// image to Children.
        /// </summary>
        public void PrepareImage_bak(AccountType accType, ImageSource imageSource)
        {
            if (accountImage != null && Children.Contains(accountImage))
            {
                Children.Remove(accountImage);
            }
            if (accType == AccountType.KeyinCC)
            {
                accountImage = new Image()
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Aspect = Aspect.AspectFit,
                    Source = ImageSource.FromResource("BrasaRex.Images.Common.add_credit_card.png")
                };
            }
            else
            {
                accountImage = new CircleImage()
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Aspect = Aspect.AspectFill,
                    Source = imageSource
                };
            }
        }

        /// <summary>
        /// Sets a card picture source; the account type is not consulted.
        /// </summary>
        public void PrepareImageCC(Image imgCC, AccountType accType, ImageSource imageSource)
        {
            imgCC.Source = imageSource;
        }
        /// <summary>
        /// Called by OnAccountChanged. The guard checks the control's stored Account, while the
        /// texts come from the account argument, which is the same new value on that path. Each
        /// branch assigns every label text, so values from a previously bound account are
        /// overwritten.
        /// </summary>
        public static void SetAccountEntity(MutualFundBuySelectionRow control, AccountEntity account)
        {
            if (control.Account == null)
            {
                return;
            }

            var accountImageSourceDefualt = AccountUtils.GetCircleAccountImage(account);
            var accountImageSource = accountImageSourceDefualt;
            var accountImageSourceURL = accountImageSourceDefualt;
            var accountTypeLabelText = AccountUtils.GetDisplayAccountNickName(account);

            string accountNoLabelText = AccountUtils.GetTypeMaskAccount(account.AccNo);
            decimal? balance = AccountUtils.GetDisplayBalance(account);
            string accountBalanceLabelText = "";
            string currencyLabelText = "";
            if (account.AccType == AccountType.CreditCard)
            {
                // Because a null limit is mapped to 0.00, the balance always has a value here, and
                // only IsError leads to the not-available text.
                balance = account.AvailCreditLimit != null ? account.AvailCreditLimit : 0.00M;
                if (!balance.HasValue || account.IsError())
                {
                    accountBalanceLabelText = TransferResources.transfer_not_available;
                    currencyLabelText = "";
                }
                else
                {
                    // Two decimals with invariant grouping, so 1234.5 shows as 1,234.50; an empty
                    // currency code falls back to THB.
                    accountBalanceLabelText = balance.Value.ToString("N2", CultureInfo.InvariantCulture);
                    currencyLabelText = !string.IsNullOrEmpty(account.CurrencyCode) ? account.CurrencyCode : "THB";
                }

                // The card images are looked up for this card on every bind, so a reused row
                // that showed another card gets this card's pictures.
                accountImageSource = AccountUtils.GetCircleAccountCreditCardImage(account, false, false);
                accountImageSourceURL = AccountUtils.GetCircleAccountCreditCardImage(account, false, true);

            }
            else if (account.AccType == AccountType.KeyinCC)
            {
                accountBalanceLabelText = "";
                currencyLabelText = "";
                accountNoLabelText = "";
                accountTypeLabelText = StringResources.add_credit_card;
                AbsoluteLayout.SetLayoutFlags(control.accountTypeLabel, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(control.accountTypeLabel, new Rectangle(0, 0.5, 1, 1));
                control.accountTypeLabel.VerticalTextAlignment = TextAlignment.Center;
            }
            else if (account.AccGroup == AccountGroup.Owner)
            {
                // Only owner-group accounts show a balance, taken from GetDisplayBalance; a null
                // balance or an error shows the not-available text instead.
                if (!balance.HasValue || account.IsError())
                {
                    accountBalanceLabelText = TransferResources.transfer_not_available;
                    currencyLabelText = "";
                }
                else
                {
                    accountBalanceLabelText = balance.Value.ToString("N2", CultureInfo.InvariantCulture);
                    currencyLabelText = !string.IsNullOrEmpty(account.CurrencyCode) ? account.CurrencyCode : "THB";
                }
            }
            else
            {
                // Any other account shows neither a balance nor a currency.
                accountBalanceLabelText = "";
                currencyLabelText = "";
            }
            // Image work is queued for the main thread and runs after the label texts below are
            // written.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (account.AccType == AccountType.CreditCard)
                {
                    PrepareControlImage(control.accountImage, account.AccType, accountImageSourceDefualt);
                    // Both card pictures become visible over the default picture; the URL one is
                    // topmost because it was added last.
                    control.accountImageCC_Byte.IsVisible = true;
                    control.accountImageCC_Url.IsVisible = true;
                    PrepareControlImageCC(control.accountImageCC_Byte, account.AccType, accountImageSource);
                    PrepareControlImageCC(control.accountImageCC_Url, account.AccType, accountImageSourceURL);
                }
                else
                {
                    PrepareControlImage(control.accountImage, account.AccType, accountImageSourceDefualt);
                    // The card images of a row that no longer shows a credit card are cleared.
                    control.accountImageCC_Byte.Source = null;
                    control.accountImageCC_Url.Source = null;
                    control.accountImageCC_Byte.IsVisible = false;
                    control.accountImageCC_Url.IsVisible = false;
                }
            });

            control.accountTypeLabel.Text = accountTypeLabelText;
            control.accountBalanceLabel.Text = accountBalanceLabelText;
            control.currencyLabel.Text = currencyLabelText;
            control.accountNoLabel.Text = accountNoLabelText;
        }

        /// <summary>
        /// Static counterpart of PrepareImage used on the bindable path: the key-in card entry gets
        /// the embedded add-card picture, and others get the given source.
        /// </summary>
        public static void PrepareControlImage(Image imgtmp, AccountType accType, ImageSource imageSource)
        {

            if (accType == AccountType.KeyinCC)
            {
                imgtmp.Source = ImageSource.FromResource("BrasaRex.Images.Common.add_credit_card.png");
            }
            else
            {
                imgtmp.Source = imageSource;
            }
        }



        /// <summary>
        /// Static counterpart of PrepareImageCC; the source is set whatever the account type.
        /// </summary>
        public static void PrepareControlImageCC(Image imgCC, AccountType accType, ImageSource imageSource)
        {
            imgCC.Source = imageSource;
        }

    }
}
