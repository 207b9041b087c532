/*
 * Displays one favourite biller as a fixed-height list row, plus the ViewCell that hosts it.
 * Setting BindingContext on the cell assigns the row's Biller property, whose setter and change
 * callback both end in SetBiller. SetBiller fills the labels and logo from either a
 * CustFavBillerEntity or a BillerEntity. Names follow PrinoMex.Current.Language, with Thai text
 * for "th" and English otherwise, and a non-empty nickname replaces the category line.
 */
using System;

using Xamarin.Forms;

using BrasaRex.DTO;
using BrasaRex.CustomControls;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Transfer
{
    public class FavoriteBillerSelectionRow : AbsoluteLayout
    {
        /// <summary>
        /// The change callback is registered here so that values arriving through bindings, not
        /// only direct assignments, reach SetBiller through the Biller setter.
        /// </summary>
        public static readonly BindableProperty BillerProperty = BindableProperty.Create("Biller", typeof(object), typeof(AccountSelectionRow), null, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(OnBillerChanged));

        public object Biller
        {
            get
            {
                return GetValue(BillerProperty);
            }
            set
            {
                SetValue(BillerProperty, value);
                SetBiller(value);
            }
        }

        private static void OnBillerChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as FavoriteBillerSelectionRow).Biller = newvalue;
        }

        // components
        Image placeholderImage, accountImage;
        Label accountLabel, categoryLabel, nameLabel, accountNoLabel;

        /// <summary>
        /// Children are absolutely positioned. The two images share the 40-unit square at (17,30),
        /// and accountImage is added later so it draws over the placeholder. The text lines sit at
        /// heights 20, 39 and 66 with a left margin of 75 that clears the image, above a divider at
        /// 99.
        /// </summary>
        public FavoriteBillerSelectionRow()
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
            this.Children.Add(placeholderImage, new Rectangle(17, 30, 40, 40), AbsoluteLayoutFlags.None);

            accountImage = new CircleImage
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Aspect = Aspect.AspectFill
            };
            this.Children.Add(accountImage, new Rectangle(17, 30, 40, 40), AbsoluteLayoutFlags.None);

            accountLabel = new Label { };
            this.Children.Add(accountLabel, new Rectangle(17, 30, 40, 40), AbsoluteLayoutFlags.None);

            // initialize details
            categoryLabel = new CustomLabel
            {
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                Margin = new Thickness(75, 0, 20, 0),
				IsEllipsize = true
            };
            categoryLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubNavigation");
            // WidthProportional makes the width 1.0 mean the full row width, while x, y and height
            // stay in absolute units.
            this.Children.Add(categoryLabel, new Rectangle(0, 20, 1.0, 20), AbsoluteLayoutFlags.WidthProportional);

            nameLabel = new CustomLabel
            {
                Margin = new Thickness(75, 0, 20, 0),
				IsEllipsize = true
			};
            nameLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold");
            this.Children.Add(nameLabel, new Rectangle(0, 39, 1.0, 30), AbsoluteLayoutFlags.WidthProportional);

            accountNoLabel = new CustomLabel
            {
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(75, 0, 20, 0),
				IsEllipsize = true
            };
            accountNoLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            this.Children.Add(accountNoLabel, new Rectangle(0, 66, 1.0, 20), AbsoluteLayoutFlags.WidthProportional);

            var whiteLine = new BoxView { Color = (Color)Application.Current.Resources["GrayColor"], Opacity = 0.5 };
            this.Children.Add(whiteLine, new Rectangle(0, 99, 1.0, 1), AbsoluteLayoutFlags.WidthProportional);
        }

        public void SetBiller(object b)
        {
            ImageSource imageSource = null;
            string category, name, accountNo;
            if (b is CustFavBillerEntity)
            {
                CustFavBillerEntity billerEntity = b as CustFavBillerEntity;

                if (PrinoMex.Current.Language == "th")
                {
                    category = billerEntity.CategoryNameTH;
                    name = billerEntity.BillerNameTH;
                }
                else
                {
                    category = billerEntity.CategoryNameEN;
                    name = billerEntity.BillerNameEN;
                }

                // A non-empty nickname takes the category line, so the nickname appears above the
                // biller name.
                if (!string.IsNullOrEmpty(billerEntity.BillerNickName))
                {
                    category = billerEntity.BillerNickName;
                }

                // A path starting with "~" is made absolute by dropping the tilde and prefixing
                // the portal base address; any other path must already be an absolute URI, or new
                // Uri throws.
                if (!billerEntity.SYRORELLogoPath.IsNullOrEmptyOrWhiteSpace())
                {
                    var path = billerEntity.SYRORELLogoPath;
                    if (billerEntity.SYRORELLogoPath.StartsWith("~"))
                    {
                        path = "https://www.bankportal.example/portal" + (billerEntity.SYRORELLogoPath.StartsWith("~") ? billerEntity.SYRORELLogoPath.TrimStart('~') : billerEntity.SYRORELLogoPath);
                    }
                    // CachingEnabled lets repeated rows reuse the downloaded logo instead of
                    // fetching it again.
                    imageSource = new UriImageSource
                    {
                        Uri = new Uri(path),
                        CachingEnabled = true
                    };
                }

                // The third line shows Ref1 as the reference number.
                accountNo = billerEntity.Ref1;
            }
            else if (b is BillerEntity)
            {
                BillerEntity billerEntity = b as BillerEntity;

                if (PrinoMex.Current.Language == "th")
                {
                    category = billerEntity.BillerCateT;
                    name = billerEntity.NameTH;
                }
                else
                {
                    category = billerEntity.BillerCateE;
                    name = billerEntity.NameEN;
                }

                if (!string.IsNullOrEmpty(billerEntity.BillerNickName))
                {
                    category = billerEntity.BillerNickName;
                }

                // BillerEntity logo paths are used as given, with no tilde handling.
                if (!billerEntity.ImgPath.IsNullOrWhiteSpace())
                {
                    imageSource = new UriImageSource
                    {
                        Uri = new Uri(billerEntity.ImgPath),
                        CachingEnabled = true
                    };
                }

                accountNo = billerEntity.Ref1;
            }
            else
            {
                // Any object that is neither entity type blanks all three labels and hides the
                // logo.
                category = null;
                name = null;
                imageSource = null;
                accountNo = null;
            }

            // Without a logo, the circle image is hidden so the placeholder beneath it shows.
            if (imageSource != null)
            {
                accountImage.Source = imageSource;
            }
            else
            {
                accountImage.IsVisible = false;
            }
            categoryLabel.Text = category;
            nameLabel.Text = name;
            accountNoLabel.Text = accountNo;
        }
    }

    /// <summary>
    /// Wraps a single FavoriteBillerSelectionRow so a list can show billers; the row is created
    /// once per cell and refilled on each binding context change.
    /// </summary>
    public class FavoriteBillerSelectionRowViewCell : ViewCell
    {
        FavoriteBillerSelectionRow row;

        public FavoriteBillerSelectionRowViewCell()
        {
            row = new FavoriteBillerSelectionRow();

            View = row;
        }

        /// <summary>
        /// Pushes the new binding context into the row before letting the base class finish its own
        /// handling.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            var newValue = BindingContext;

            row.Biller = newValue;

            base.OnBindingContextChanged();
        }
    }
}
