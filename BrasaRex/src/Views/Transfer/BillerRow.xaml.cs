/*
 * Builds a two-column list row that shows a biller's icon and localized name above a thin gray
 * separator. Setting the Biller bindable property, either by binding or in code, fires
 * OnBillerChanged, which passes any non-null value to SetBiller. SetBiller reads the value as a
 * BillerEntity, defines the grid, and creates the icon, name label and separator. It keeps the
 * icon, label and icon frame in private properties.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    public class BillerRow : Grid
    {
        public BillerRow()
        {
			
        }

        /// <summary>
        /// The default value is null and the binding is one-way. Every value change goes to
        /// OnBillerChanged, which is where the row layout is built.
        /// </summary>
        public static readonly BindableProperty BillerProperty =
           BindableProperty.Create("Biller", typeof(object), typeof(AccountSelectionRow), null, BindingMode.OneWay, null, OnBillerChanged);

        public object Biller
        {
            get { return GetValue(BillerProperty); }
            // The change callback builds the row through SetBiller, so a bound value and a value
            // set in code both produce the layout.
            set
            {
                SetValue(BillerProperty, value);
            }
        }

        private Image image { get; set; }
        private Label label { get; set; }
        private Frame innerFrame { get; set; }

        /// <summary>
        /// Runs SetBiller with the new value, so the row is built once for each new non-null value.
        /// </summary>
        private static void OnBillerChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (newvalue == null)
                return;
            (bindable as BillerRow).SetBiller(newvalue);
        }

        public  void SetBiller(object b)
        {
            // Row 0 sizes itself to the icon or name, and row 1 is a fixed one-unit line for the
            // separator. Column 0 fits the icon and column 1 takes the remaining width for the
            // name.
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Zero spacing keeps the separator directly under the content and the name directly
            // beside the icon.
            this.RowSpacing = 0;
            this.ColumnSpacing = 0;

            BillerEntity item = b as BillerEntity;
            // The padding is 0 on the left and 20 on the other sides, which leaves a 20-unit gap
            // between the icon and the name column.
            Frame frame = new Frame { Padding = new Thickness(0, 20, 20, 20), Margin = new Thickness(0), VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand, HasShadow = false };

            // A null or empty ImgPath selects the bundled 40x40 default icon. Otherwise the path
            // goes to the Uri constructor, which throws on a relative or malformed string.
            if (string.IsNullOrEmpty(item.ImgPath))
            {
                this.image = new Image
                {
                    Source = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png"),
                    WidthRequest = 40,
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start
                };

                frame.Content = image;
            }
            else
            {
                image = new CircleImage { Source = ImageSource.FromUri(new Uri(item.ImgPath)), WidthRequest = 32, HeightRequest = 32 };
                // The 42x42 frame with corner radius 21 (half its width) is drawn as a circle. Its
                // one-unit padding and light gray border form a ring around the 32x32 circular
                // image.
                this.innerFrame = new Frame { Padding = new Thickness(1), Margin = new Thickness(0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, HasShadow = false, WidthRequest = 42, HeightRequest = 42, CornerRadius = 21, BorderColor = Color.FromHex("#EEEEEE") };
                this.innerFrame.Content = image;

                frame.Content = innerFrame;
            }

            this.Children.Add(frame, 0, 0);

            // NameTH is shown only when the current language is exactly "th". Any other language,
            // including "en", shows NameEN.
            this.label = new Label
            {
                Text = SAL.PrinoMex.Current.Language.Equals("th") ? item.NameTH : item.NameEN,
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Padding = new Thickness(0, 0, 20, 0)
            };

            this.Children.Add(label, 1, 0);

            // The separator goes into row 1 and spans both columns, so the one-unit gray line runs
            // under both the icon and the name. Opacity 0.5 lightens the GrayColor resource.
            BoxView boxview = new BoxView { Color = (Color)Application.Current.Resources["GrayColor"], Opacity = 0.5 };
            this.Children.Add(boxview, 0, 1);
            Grid.SetColumnSpan(boxview, 2);

        }
    }
}
