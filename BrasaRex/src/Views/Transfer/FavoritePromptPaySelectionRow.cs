/*
 * Displays one PromptPay account as a list row, driven by a bindable property whose setter calls
 * SetPromptPay. The layout holds the circle image, the name label, the account number label and a
 * divider, giving a row about 70 units tall.
 */
using Xamarin.Forms;

using BrasaRex.DTO;
using BrasaRex.CustomControls;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Transfer
{
    internal class FavoritePromptPaySelectionRow : AbsoluteLayout
    {
        /// <summary>
        /// Registering the change callback sends bound values through the PromptPay setter and so
        /// into SetPromptPay.
        /// </summary>
        public static readonly BindableProperty PromptPayProperty = BindableProperty.Create("PromptPay", typeof(object), typeof(AccountSelectionRow), null, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(OnPromptPayChanged));

        public object PromptPay
        {
            get
            {
                return GetValue(PromptPayProperty);
            }
            set
            {
                SetValue(PromptPayProperty, value);
                SetPromptPay(value);
            }
        }

        private static void OnPromptPayChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as FavoritePromptPaySelectionRow).PromptPay = newvalue;
        }

        // components
        Image placeholderImage, accountImage;
        Label accountLabel, categoryLabel, nameLabel, accountNoLabel;

        public FavoritePromptPaySelectionRow()
        {
            // initialize image
            placeholderImage = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png"),
                IsOpaque = true
            };

            // Aspect is AspectFit here, so the PromptPay image is scaled to fit inside the 40-unit
            // circle at (17,15) rather than filling it.
            accountImage = new CircleImage
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Aspect = Aspect.AspectFit
            };
            this.Children.Add(accountImage, new Rectangle(17, 15, 40, 40), AbsoluteLayoutFlags.None);

            accountLabel = new Label
            {
       
            };

            // initialize details
            categoryLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                Margin = new Thickness(75, 0, 20, 0),
            };
            categoryLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubNavigation");

            nameLabel = new Label
            {
                Margin = new Thickness(75, 0, 20, 0),
            };
            nameLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold");
            // The name at height 15 and the account number at 39 share the 75-unit left margin
            // that clears the image; the divider sits at 69.
            this.Children.Add(nameLabel, new Rectangle(0, 15, 1.0, 30), AbsoluteLayoutFlags.WidthProportional);

            accountNoLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(75, 0, 20, 0),
            };
            accountNoLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            this.Children.Add(accountNoLabel, new Rectangle(0, 39, 1.0, 20), AbsoluteLayoutFlags.WidthProportional);

            var whiteLine = new BoxView { Color = (Color)Application.Current.Resources["GrayColor"], Opacity = 0.5 };
            this.Children.Add(whiteLine, new Rectangle(0, 69, 1.0, 1), AbsoluteLayoutFlags.WidthProportional);
        }

        /// <summary>
        /// An AccountEntity supplies the image from AccountUtils.GetImagePromptPay, the nickname
        /// and the account number; any other value sets the image and both placed labels to null.
        /// </summary>
        public void SetPromptPay(object b)
        {
            ImageSource imageSource = null;
            string category = "", name = "", accountNo = "";
            if (b is AccountEntity)
            {
                AccountEntity acctEntity = b as AccountEntity;

                if (acctEntity!=null) {

                    imageSource = AccountUtils.GetImagePromptPay(acctEntity);
                    name = acctEntity.AccNickName;
                    accountNo = acctEntity.AccNo;
                }
            }
            else
            {
                category = null;
                name = null;
                imageSource = null;
                accountNo = null;
            }

            // Unlike the biller row, the image source is always assigned, including null, and the
            // category label is always cleared.
            accountImage.Source = imageSource;
            categoryLabel.Text = "";
            nameLabel.Text = name;
            accountNoLabel.Text = accountNo;
        }
    }
}
