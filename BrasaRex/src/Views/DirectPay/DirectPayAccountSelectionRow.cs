/*
 * A row that shows one account for DirectPay selection: a 40-unit icon on the left, the nickname
 * and a registered marker on the first line, the masked account number below, and a faint
 * separator at the bottom. The bindable Account property feeds SetAccountEntity, which fills the
 * labels and calls PrepareImage to put in the icon for the account type. The constructor builds
 * the fixed layout once, and a change of account recreates only the image.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.DirectPay
{
    public class DirectPayAccountSelectionRow : AbsoluteLayout
    {
        Image accountImage;
        Label accountTypeLabel;
        Label accountRegisterStatus;
        Label accountNoLabel;
        public bool IsEnable = true;

        /// <summary>
        /// Setting the property stores the value and fills the row at once, so direct assignment
        /// and bindings passing through OnAccountChanged both reach SetAccountEntity.
        /// </summary>
        public AccountEntity Account
        {
            get
            {
                return (AccountEntity)GetValue(AccountProperty);
            }
            set
            {
                SetValue(AccountProperty, value);
                SetAccountEntity(value);
            }
        }

        public static readonly BindableProperty AccountProperty =
           BindableProperty.Create(
               "Account",
               typeof(AccountEntity),
               typeof(DirectPayAccountSelectionRow),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: OnAccountChanged);

        /// <summary>
        /// Ignores targets that are not this row and values that are not an AccountEntity, so a
        /// null new value leaves the previous account's text and image on screen.
        /// </summary>
        private static void OnAccountChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            DirectPayAccountSelectionRow view = bindable as DirectPayAccountSelectionRow;
            if ((view != null) && (newvalue is AccountEntity))
            {
                view.Account = newvalue as AccountEntity;
            }
        }

        public DirectPayAccountSelectionRow()
        {

            // First text line: the nickname column takes the remaining width and the status column
            // sizes to its text.
            var labelLayout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition{Height = new GridLength(30)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition{Width = GridLength.Auto},
                    new ColumnDefinition{Width = GridLength.Auto}
                },
                Margin = new Thickness(62, 0, 34, 0)
            };
            accountTypeLabel = new CustomLabel
            {
                VerticalTextAlignment = TextAlignment.Start,
                IsEllipsize = true
            };
            accountTypeLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold");
            accountRegisterStatus = new Label
            {
                VerticalTextAlignment = TextAlignment.Start
            };
            accountRegisterStatus.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold");
            labelLayout.Children.Add(accountTypeLabel, 0, 0);
            labelLayout.Children.Add(accountRegisterStatus, 1, 0);

            // A left margin of 75 clears the icon, which sits at x 17 and is 40 wide, so it ends
            // at 57.
            labelLayout.Margin = new Thickness(75, 0, 20, 0);
            // With WidthProportional, width 1 spans the whole row while y 20 and height 30 stay in
            // absolute units; the number label below starts at y 45.
            this.Children.Add(labelLayout, new Rectangle(0, 20, 1, 30),
                AbsoluteLayoutFlags.WidthProportional);

            accountNoLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                VerticalOptions = LayoutOptions.Start
            };
            accountNoLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            accountNoLabel.Margin = new Thickness(75, 0, 20, 0);
            this.Children.Add(accountNoLabel, new Rectangle(0, 45, 1, 20),
                AbsoluteLayoutFlags.WidthProportional);

            BoxView boxView = new BoxView()
            {
                Color = (Color)Application.Current.Resources["GrayColor"],
                Opacity = 0.5,
            };
            // A 1-unit separator at y 79 marks the bottom of a row about 80 units tall.
            this.Children.Add(boxView, new Rectangle(0, 79, 1, 1),
                AbsoluteLayoutFlags.WidthProportional);
        }

        public void SetAccountEntity(AccountEntity account)
        {
            // A null account leaves every label and the icon as they were.
            if (account != null)
            {
                var accountImageSource = AccountUtils.GetCircleAccountImage(account);
                string accountNickname = account.GetDisplayAccountNickName();
                var accountnow = AccountUtils.GetTypeMaskAccount(account.AccNo);

                // The status text stays empty unless IsRegistered is exactly true.
                string registeredText = "";
                if (account.IsRegistered == true)
                {
                    registeredText = MakeAPayResources.DirectPay_Regis_Account_Status;
                }
                PrepareImage(account.AccType, accountImageSource);
                accountRegisterStatus.Text = registeredText;
                accountTypeLabel.Text = accountNickname;
                accountNoLabel.Text = accountnow;
            }

        }

        public void PrepareImage(AccountType accType, ImageSource imageSource)
        {
            // Removing the previous icon first keeps a single image in the row when the account
            // changes.
            if (accountImage != null && this.Children.Contains(accountImage))
                this.Children.Remove(accountImage);
            // Key-in cards get a bundled add-card icon fitted inside the 40 by 40 box and ignore
            // imageSource; other types show imageSource cropped into a circle.
            if (accType == AccountType.KeyinCC)
            {
                this.accountImage = new Image()
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Aspect = Aspect.AspectFit,
                    Source = ImageSource.FromResource("BrasaRex.Images.Common.add_credit_card.png")
                };
            }
            else
            {
                this.accountImage = new CircleImage()
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Aspect = Aspect.AspectFill,
                    Source = imageSource
                };
            }
            this.Children.Add(accountImage, new Rectangle(17, 20, 40, 40), AbsoluteLayoutFlags.None);
        }
    }
}
