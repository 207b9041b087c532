/*
 * Builds one white menu tile on an absolute layout: an icon loaded from an embedded resource, a
 * centred caption below it, a thin divider on the right edge and, unless it is the last row,
 * another along the bottom. The caller controls how far the icon and caption sit from the top.
 */
using Xamarin.Forms;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Overview
{
    public class DsavingAccountdetailButton : AbsoluteLayout
    {
        private const bool DYNAMIC_FONT = false;
        public CustomLabel Text
        {
            get { return _text; }
            set { _text = value; }
        }
        public Image Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        private CustomLabel _text;
        private Image _icon;

        public DsavingAccountdetailButton(string menuName, string labelText, int topMargin = 16, bool isLastRow = false)
        {
            #region CONFIG
            BackgroundColor = Color.White;
            _icon = new Image
            {
                Source = ImageSource.FromResource(menuName),
                Aspect = Aspect.AspectFit,
                HeightRequest = 36,
                WidthRequest = 36
            };
            _text = new CustomLabel();
            BoxView hLineDoc1;
            BoxView hLineDoc2;
            // Both caption variants match, except that the iOS one adds 5 units of top padding.
            if (Device.RuntimePlatform == "iOS")
            {
                _text = new CustomLabel
                {
                    Text = labelText,
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0, 5, 0, 0),
                    Margin = new Thickness(0, 5, 0, 0),
                    LineHeight = 14f,
                    FontSize = 13
                };

            }
            else
            {
                _text = new CustomLabel
                {
                    Text = labelText,
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 5, 0, 0),
                    LineHeight = 14f,
                    FontSize = 13
                };

            }
            // The style is bound as a dynamic resource, so it follows later changes to
            // "Style-Label-TVCMenu" in the application resources.
            _text.SetDynamicResource(Label.StyleProperty, "Style-Label-TVCMenu");
            // Only X is proportional, so 0.5 centres the 120×30 box horizontally while Y stays
            // absolute: with the default topMargin of 16 the icon starts 16 units down.
            Children.Add(_icon, new Rectangle(0.5, topMargin, 120, 30), AbsoluteLayoutFlags.XProportional);
            // The caption begins 33 units below the icon's top (49 with the default margin), spans
            // the full width (proportional 1) and is 55 units tall.
            Children.Add(_text, new Rectangle(0, (33 + topMargin), 1, 55), AbsoluteLayoutFlags.WidthProportional);
            hLineDoc1 = new BoxView { HeightRequest = 1, Style = (Style)Application.Current.Resources["LineListView"] };
            // All bounds are proportional: X = 1 pins the divider to the right edge, Y = 0.5
            // centres it, and it is 1% wide and full height.
            Children.Add(hLineDoc1,
                new Rectangle(1, 0.5, 0.01, 1),
                AbsoluteLayoutFlags.All
            );
            // The bottom divider is pinned to the bottom edge at full width and 1% height, and the
            // last row leaves it out.
            if (!isLastRow)
            {
                hLineDoc2 = new BoxView { HeightRequest = 1, Style = (Style)Application.Current.Resources["LineListView"] };
                Children.Add(hLineDoc2,
                    new Rectangle(0.5, 1, 1, 0.01),
                    AbsoluteLayoutFlags.All
                );
            }

            #endregion
        }
    }
}
