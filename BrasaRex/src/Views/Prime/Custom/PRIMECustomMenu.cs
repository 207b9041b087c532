/*
 * Builds a tappable menu tile with an embedded-resource image centred above a caption of up to two
 * lines, plus an optional right-edge status icon and a red text badge. The constructor lays out
 * the image and caption and wires a tap on the tile to the Clicked event. LongClicked and
 * IconClicked fire only when callers invoke OnLongClick or OnIconClick. Setting BadgeText raises a
 * property change, which the OnPropertyChanged override routes to UpdateBadgeDisplay to add,
 * refresh or remove the badge.
 */
using System;
using BrasaRex.Views.Custom;
using BrasaRex.Util;
using Xamarin.Forms;
 
namespace BrasaRex.Views.Prime.Custom
{
    public class PRIMECustomMenu : AbsoluteLayout
    {
        private const bool DYNAMIC_FONT = false;
 
        public event EventHandler<EventArgs> Clicked;
        public event EventHandler<EventArgs> LongClicked;
        public event EventHandler<EventArgs> IconClicked;
 
        private Frame frame;
        private AbsoluteLayout innerLayout;
        private Image icon;
 
        private string _menu;
        private string _menuName;
        private int _primeId;
        private string _badgeText;
        private Frame badgeFrame;
        private Label badgeLabel;
        /// <summary>
        /// Base Y for the badge, which is placed 6 units above it; at its default of 0 the badge
        /// sits at Y -6.
        /// </summary>
        private int _topMargin;
        public string Menu => _menu;
        public string MenuName => _menuName;
        public int PrimeId => _primeId;
        /// <summary>
        /// The setter raises a change notification even when the value is unchanged, so
        /// UpdateBadgeDisplay reruns on every assignment.
        /// </summary>
        public string BadgeText { get => _badgeText; set { _badgeText = value; OnPropertyChanged("BadgeText"); } }
        public string ProductCode { get; set; }
 
        public PRIMECustomMenu(string menu, string menuName, int primeId)
        {
            // Any exception during setup, such as a missing resource key, is swallowed, and the
            // tile keeps only the children added before the failure.
            try
            {
                this._menu = menu;
                this._menuName = menuName;
                this._primeId = primeId;

                // Vertical offset shared by image and caption: the image sits at Y 10 and the
                // caption at Y 28 + 10 = 38.
                int i = 10;
 
 
                // The resource name is built from the menu key; for example, menu "home" loads
                // BrasaRex.Images.Menu.menu_home.png.
                Image image = new Image
                {
                    Source = ImageSource.FromResource("BrasaRex.Images.Menu.menu_" + menu + ".png"),
                    Aspect = Aspect.AspectFit,
                };
 
                Label label = new CustomLabel
                {
                    Text = menuName,
                    TextColor = (Color)Application.Current.Resources["WhiteColor"],
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = 5,
                    LineHeight = 18,
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    Style = (Style)Application.Current.Resources["Style-Label-Menu"],
                };

                // Only X is proportional: 0.5 centres the 120x30 image horizontally, while Y,
                // width and height are absolute units.
                this.Children.Add(image, new Rectangle(0.5, i, 120, 30), AbsoluteLayoutFlags.XProportional);
                // The width flag with value 1 stretches the caption across the whole tile, and Y
                // 38 places it just below the 30-high image, with 55 units for its two lines.
                this.Children.Add(label, new Rectangle(0, 28 + i, 1, 55), AbsoluteLayoutFlags.WidthProportional);
 
                TapGestureRecognizer gesture = new TapGestureRecognizer();
                gesture.Tapped += (object sender, EventArgs e) => { OnClick(); };
                this.GestureRecognizers.Add(gesture);
 
                // BadgeText is still null at this point, so this call adds nothing; the badge
                // appears once BadgeText is set.
                UpdateBadgeDisplay();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates the status icon on first use and reuses it after that, so a tile that never
        /// shows an icon carries no extra child. Proportional X 1 at Y 0 pins the 18x18 icon to the
        /// right edge, inside innerLayout when one exists and otherwise in this layout.
        /// </summary>
        private void PrepareIcon()
        {
            if (icon == null)
            {
                icon = new Image
                {
                    Margin = new Thickness(3),
                    Aspect = Aspect.AspectFill
                };
                if (innerLayout != null)
                {
                    innerLayout.Children.Add(icon, new Rectangle(1, 0, 18, 18), AbsoluteLayoutFlags.XProportional);
                }
                else
                {
                    this.Children.Add(icon, new Rectangle(1, 0, 18, 18), AbsoluteLayoutFlags.XProportional);
                }
            }
        }
 
        /// <summary>
        /// Each icon setter first ensures the icon exists, then swaps only its image source.
        /// </summary>
        public void SetIconChecked()
        {
            PrepareIcon();
            icon.Source = ImageSource.FromResource("BrasaRex.Images.Menu.menu_checked.png");
        }
 
        public void SetIconUnchecked()
        {
            PrepareIcon();
            icon.Source = ImageSource.FromResource("BrasaRex.Images.Menu.menu_unchecked.png");
        }
 
        public void SetIconDelete()
        {
            PrepareIcon();
            icon.Source = ImageSource.FromResource("BrasaRex.Images.Menu.menu_checked.png");
        }
 
        /// <summary>
        /// Raises LongClicked only when a handler is attached; the constructor wires no gesture
        /// here, so callers must invoke this.
        /// </summary>
        public void OnLongClick()
        {
            if (LongClicked != null)
            {
                LongClicked(this, new EventArgs());
            }
        }
 
        public void OnClick()
        {
            if (Clicked != null)
            {
                Clicked(this, new EventArgs());
            }
        }
 
        /// <summary>
        /// Raises IconClicked only when a handler is attached; like OnLongClick, it runs only when
        /// called directly.
        /// </summary>
        public void OnIconClick()
        {
            if (IconClicked != null)
            {
                IconClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// The base call runs first so bindings see the change; only BadgeText then triggers a
        /// badge update, and every other name passes straight through.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "BadgeText")
            {
                UpdateBadgeDisplay();
            }
        }
 
        /// <summary>
        /// An empty or null BadgeText removes the badge and clears badgeFrame; showing text
        /// again later builds and adds a new frame.
        /// </summary>
        private void UpdateBadgeDisplay()
        {
            if (string.IsNullOrEmpty(BadgeText))
            {
                if (badgeFrame != null)
                {
                    this.Children.Remove(badgeFrame);
                    badgeFrame = null;
                }
            }
            else
            {
                // Frame and label are built only when none exists, so the badge width and label
                // margin are fixed from the text length at that moment. Later text changes only
                // replace the label text, so a badge first built for "5" keeps its 18-wide circle
                // when the text becomes "12".
                if (badgeFrame == null)
                {
                    badgeFrame = new CustomFrame
                    {
                        // Do not update this Color. It is the Red Notification Color. Value is #EB1E23
                        BackgroundColor = Color.FromRgb(235, 30, 35),
                        BorderRadius = 9,
                        TranslationX = 25,
                        HasShadow = false,
                        Padding = 0
                    };
 
                    // On Android the label gets a top margin of -2, which nudges the text up;
                    // other platforms use 0.
                    var i = 0;
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        i = -2;
                    }
 
                    badgeLabel = new Label
                    {
                        FontFamily = "DalviroCondensedBold",
                        FontSize = 12,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        Margin = BadgeText.Length > 1 ? new Thickness(5, i, 5, 0) : new Thickness(0, i, 0, 0),
                    };
 
                    badgeFrame.Content = badgeLabel;
                    // Width -1 lets the layout size a multi-character badge to its content, while
                    // a single character gets a fixed 18x18 circle.
                    this.Children.Add(badgeFrame, new Rectangle(0.5, _topMargin - 6, BadgeText.Length > 1 ? -1 : 18, 18), AbsoluteLayoutFlags.XProportional);
                }
                // Runs for both a new and an existing frame, so repeated BadgeText assignments
                // only refresh the text.
                badgeLabel.Text = BadgeText;
            }
        }
    }
}
