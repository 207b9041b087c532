/*
 * Builds one white tile for a debit card menu grid. The value's lowercased name selects the tile's
 * embedded icon and its resource label. Tapping the tile raises a gesture that carries the menu
 * value. Divider lines are drawn on the right edge, and on the bottom edge unless the tile is in
 * the last row.
 */
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline
{
    public class ZENDEREXDebitcardCustomMenu : AbsoluteLayout
    {
        const bool DYNAMIC_FONT = false;

        /// <summary>
        /// The constructor sets this gesture's CommandParameter to the menu value but sets no
        /// Command, so callers attach behaviour through TapGesture.
        /// </summary>
        private TapGestureRecognizer _tapGestureRecognizer;
        private JHWDebitcardMenu _menu;
        private CustomLabel _text;
        private Image _icon;

        public TapGestureRecognizer TapGesture { get => _tapGestureRecognizer; set => _tapGestureRecognizer = value; }
        public JHWDebitcardMenu Menu => _menu;
        public CustomLabel Text { get => _text; set => _text = value; }
        public Image Icon { get => _icon; set => _icon = value; }

        public ZENDEREXDebitcardCustomMenu(JHWDebitcardMenu menu, JHWCardStatus cardStatus, int topMargin = 16, bool isLastRow = false)
        {
            _menu = menu;
            // The name keys both lookups; for example, a value whose ToString gives "Pay" loads
            // menu_pay.png and the string menu_pay.
            string menuName = menu.ToString().ToLower();

            this.BackgroundColor = Color.White;

            string resourceName = "BrasaRex.Images.OpenAccOnline.Menu.menu_" + menuName + ".png";
            _icon = new Image
            {
                Source = ImageSource.FromResource(resourceName),
                Aspect = Aspect.AspectFit
            };

            _text = new CustomLabel
            {
                Text = ZENDEREXResources.ResourceManager.GetString("menu_" + menuName),
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(-2, 0),
                LineHeight = 14
            };
            _text.SetDynamicResource(StyleProperty, "Style-Label-TVCMenu");

            // XProportional with X=0.5 centres the 120-wide icon, while Y stays absolute, so
            // topMargin moves it down.
            this.Children.Add(_icon, new Rectangle { X = 0.5, Y = topMargin, Height = 30, Width = 120 }, AbsoluteLayoutFlags.XProportional);
            // The label starts 33 units below the icon's top (30 of icon plus a 3 gap) and spans
            // the full width.
            this.Children.Add(_text, new Rectangle { X = 0, Y = 33 + topMargin, Height = 55, Width = 1 }, AbsoluteLayoutFlags.WidthProportional);

            _tapGestureRecognizer = new TapGestureRecognizer { CommandParameter = menu };
            GestureRecognizers.Add(_tapGestureRecognizer);

            // Right line
            BoxView lineRight = new BoxView { HeightRequest = 1, Style = (Style)Application.Current.Resources["LineListView"] };
            // With All flags, X=1 pins this line to the right edge at 1% width and full height.
            this.Children.Add(lineRight, new Rectangle { X = 1, Y = 0.5, Width = 0.01, Height = 1 }, AbsoluteLayoutFlags.All);

            // Bottom line
            if (!isLastRow)
            {
                BoxView lineBottom = new BoxView { HeightRequest = 1, Style = (Style)Application.Current.Resources["LineListView"] };
                // Y=1 pins the line to the bottom edge across the full width.
                this.Children.Add(lineBottom, new Rectangle { X = 0.5, Y = 1, Width = 1, Height = 0.01 }, AbsoluteLayoutFlags.All);
            }
        }
    }
}
