/*
 * Draws one biller row: a placeholder icon with a circular logo placed over it, a bold ellipsized
 * name and a thin bottom border. The Biller property takes either a CustFavBillerEntity or a
 * BillerEntity. SetBiller picks the Thai or English name from the current language and builds a
 * cached URI image from the logo path. When there is no logo, the logo view is hidden so the
 * placeholder shows through.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.COOP
{
    public class CoopBillerSelectionRow : AbsoluteLayout
    {
        /// <summary>
        /// Changes made through bindings reach OnBillerChanged, which goes back through the Biller
        /// setter, so SetBiller also runs for bound values.
        /// </summary>
        public static readonly BindableProperty BillerProperty = BindableProperty.Create(
            nameof(Biller), typeof(object), typeof(Transfer.AccountSelectionRow), null, BindingMode.OneWay,
            null, OnBillerChanged, null, null, null);

        public object Biller
        {
            get => GetValue(BillerProperty);
            // On a direct set, SetValue raises OnBillerChanged, which calls this setter again. The
            // second SetValue sees an equal value and raises nothing, so SetBiller runs twice and
            // the recursion stops there.
            set
            {
                SetValue(BillerProperty, value);
                SetBiller(value);
            }
        }

        private static void OnBillerChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as CoopBillerSelectionRow).Biller = newvalue;
        }

        private Image placeholderImage;

        private Image accountImage;

        private Label nameLabel;

        public CoopBillerSelectionRow()
        {
            placeholderImage = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromResource("BrasaRex.Images.Coop.Iconx3.png"),
                IsOpaque = true,
            };
            // Same rectangle as accountImage; added first, so the logo draws on top of the
            // placeholder when visible.
            Children.Add(placeholderImage, new Rectangle(17, 30, 40, 40), AbsoluteLayoutFlags.None);

            accountImage = new CircleImage
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Aspect = Aspect.AspectFill,
            };
            Children.Add(accountImage, new Rectangle(17, 30, 40, 40), AbsoluteLayoutFlags.None);

            nameLabel = new CustomLabel
            {
                Margin = new Thickness(75, 0, 20, 0),
                IsEllipsize = true,
            };
            nameLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
            // Spans the full width at y 39 with a 75 left margin, clearing the icon that ends at x
            // 57.
            Children.Add(nameLabel, new Rectangle(0, 39, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            BoxView borderLine = new BoxView()
            {
                Color = (Color)Application.Current.Resources["GrayColor"],
                Opacity = 0.5,
            };
            // One-unit line at y 99, the last row of the 100-high cell.
            Children.Add(borderLine, new Rectangle(0, 99, 1, 1), AbsoluteLayoutFlags.WidthProportional);
        }

        public void SetBiller(object b)
        {
            // Stays null when there is no usable logo path, which hides accountImage below.
            var selectedBillerImgUrl = null as ImageSource;
            string billerName;
            if (b is CustFavBillerEntity)
            {
                var f = b as CustFavBillerEntity;
                // Only the exact code "th" selects Thai; every other language falls back to
                // English.
                if (PrinoMex.Current.Language == "th")
                {
                    billerName = f.BillerNameTH;
                }
                else
                {
                    billerName = f.BillerNameEN;
                }
                if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(f.SYRORELLogoPath))
                {
                    var temp = f.SYRORELLogoPath;
                    // A leading "~" marks a site-relative path. All leading tildes are trimmed and
                    // the portal base is prefixed, so "~/img/a.png" becomes the base followed by
                    // "/img/a.png".
                    if (f.SYRORELLogoPath.StartsWith("~"))
                    {
                        temp = $"https://www.onlinebanking.example/Portal.WebSite" + (f.SYRORELLogoPath.StartsWith("~") ? f.SYRORELLogoPath.TrimStart(new char[] { '~' }) : f.SYRORELLogoPath);
                    }
                    selectedBillerImgUrl = new UriImageSource
                    {
                        Uri = new Uri(temp),
                        CachingEnabled = true
                    };
                }

            }
            else if (b is BillerEntity)
            {
                var f = b as BillerEntity;
                if (PrinoMex.Current.Language == "th")
                {
                    billerName = f.NameTH;
                }
                else
                {
                    billerName = f.NameEN;
                }
                // ImgPath is used as given, with no "~" handling.
                if (!ExtentionStaticClass.IsNullOrWhiteSpace(f.ImgPath))
                {
                    selectedBillerImgUrl = new UriImageSource
                    {
                        Uri = new Uri(f.ImgPath),
                        CachingEnabled = true
                    };
                }
            }
            else
            {
                // Null or any other type clears the name and hides the logo.
                billerName = null;
                selectedBillerImgUrl = null;
            }

            // When hidden, the old Source is kept but not shown, so a recycled row does not
            // display the previous biller's logo.
            if (selectedBillerImgUrl == null)
            {
                accountImage.IsVisible = false;
            }
            else
            {
                accountImage.Source = selectedBillerImgUrl;
                accountImage.IsVisible = true;
            }
            nameLabel.Text = billerName;
        }
    }
}
