/*
 * Builds a menu tile from a menu key: an embedded image named after the key, switched to a _pb
 * variant when SAL.PrinoMex.Current.IsPB is true, above a label looked up in OverviewResources. A
 * tap anywhere on the tile raises Clicked; LongClicked and IconClicked are raised only when
 * callers invoke OnLongClick or OnIconClick. Setting BadgeText flows through OnPropertyChanged
 * into UpdateBadgeDisplay, which adds, updates or removes a red badge. The SetIcon methods lazily
 * create a corner icon and swap its image.
 */
using System;
using Xamarin.Forms;
using BrasaRex.Resources;

namespace BrasaRex.Views.KSE.Feature.Component
{
    public class KSECustomMenu : AbsoluteLayout
    {
        private const bool DYNAMIC_FONT = false;

        private Frame frame;
        private AbsoluteLayout innerLayout;

        private Image icon;

        public event EventHandler<EventArgs> Clicked;

        public event EventHandler<EventArgs> LongClicked;

        public event EventHandler<EventArgs> IconClicked;

        private string _menu;

        public string Menu
        {
            get
            {
                return _menu;
            }
        }

        private string _badgeText;

        private Frame badgeFrame;
        private Label badgeLabel;
        int _topMargin;
        /// <summary>
        /// Every assignment raises a change notification, which the override below turns into a
        /// badge refresh, even when the value is unchanged.
        /// </summary>
        public string BadgeText
        {
            get
            {
                return _badgeText;
            }
            set
            {
                _badgeText = value;
                OnPropertyChanged("BadgeText");
            }
        }

        public string ProductCode { get; set; }

        public KSECustomMenu(string menu)
        {

            _menu = menu;

            int topMargin = 10;

            Image image = new Image
            {
                Source = ImageSource.FromResource($"BrasaRex.Images.Menu.menu_{menu}.png"),
                Aspect = Aspect.AspectFit
            };

            if (SAL.PrinoMex.Current.IsPB)
            {
                image.Source = ImageSource.FromResource($"BrasaRex.Images.Menu.menu_{menu}_pb.png");
            }

            // ResourceManager.GetString returns null for a key with no entry, which leaves the
            // label blank.
            Label label = new Custom.CustomLabel
            {
                Text = OverviewResources.ResourceManager.GetString($"grid_menu_{menu}"),
                TextColor = (Color)Application.Current.Resources["WhiteColor"],
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 5, 0, 5),
                LineHeight = 18f,
                MaxLines = 3,
                LineBreakMode = LineBreakMode.CharacterWrap,
                Style = (Style)Application.Current.Resources["Style-Label-Menu"]
            };
            // Only x is proportional, which centres the 120-unit image: on a 200-wide tile x =
            // (200 - 120) * 0.5 = 40, with y fixed at 10. The label spans the full width from y =
            // 38 for 55 units.
            Children.Add(image, new Rectangle(.5, topMargin, 120, 30), AbsoluteLayoutFlags.XProportional);
            Children.Add(label, new Rectangle(0, 28 + topMargin, 1, 55), AbsoluteLayoutFlags.WidthProportional);

            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                OnClick();
            };
            this.GestureRecognizers.Add(tap);

            UpdateBadgeDisplay();
        }

        /// <summary>
        /// Creates the icon once and reuses it on later calls. Bounds (1, 0, 18, 18) with a
        /// proportional x put it top-right, at x = tile width - 18.
        /// </summary>
        void PrepareIcon()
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
                    Children.Add(icon, new Rectangle(1, 0, 18, 18), AbsoluteLayoutFlags.XProportional);
                }
            }
        }

        public void SetIconChecked()

        {
            this.PrepareIcon();
            this.icon.Source = ImageSource.FromResource("BrasaRex.Images.Menu.menu_checked.png");
        }

        public void SetIconUnchecked()
        {
            this.PrepareIcon();
            this.icon.Source = ImageSource.FromResource("BrasaRex.Images.Menu.menu_unchecked.png");
        }

        public void SetIconDelete()
        {
            this.PrepareIcon();
            this.icon.Source = ImageSource.FromResource("BrasaRex.Images.Menu.menu_checked.png");
        }

        /// <summary>
        /// A caller must invoke this to raise LongClicked; the tile is passed as sender.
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

        public void OnIconClick()
        {
            if (IconClicked != null)
            {
                IconClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Runs for every property change on the tile; the base call keeps normal notifications,
        /// and only BadgeText triggers a badge refresh.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(BadgeText))
            {
                UpdateBadgeDisplay();
            }
        }
        void UpdateBadgeDisplay()
        {
            // Null or empty text removes the frame and clears its reference, so the next non-empty
            // value builds a new one.
            if (string.IsNullOrEmpty(BadgeText))
            {
                if (badgeFrame != null)
                {
                    Children.Remove(badgeFrame);
                    badgeFrame = null;
                }
            }
            else
            {
                if (badgeFrame == null)
                {
                    // Size and margins are fixed from the text length when the frame is built;
                    // later updates only replace the text, so a badge created as "9" stays 18 wide
                    // after becoming "10" until cleared and rebuilt.
                    badgeFrame = new Custom.CustomFrame
                    {
                        BackgroundColor = Color.FromRgb(235, 30, 35),
                        BorderRadius = 9,
                        TranslationX = 25,
                        HasShadow = false,
                        Padding = 0
                    };
                    int padding = 0;
                    // On Android the label's top margin becomes -2, shifting the text up 2 units.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        padding = -2;
                    }

                    badgeLabel = new Label
                    {
                        FontFamily = "DalviroCondensedBold",
                        FontSize = 12,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        Margin = BadgeText.Length > 1 ? new Thickness(5, padding, 5, 0) : new Thickness(0, padding, 0, 0)
                    };

                    badgeFrame.Content = badgeLabel;

                    // One character gives an 18x18 box with corner radius 9, half its side; longer
                    // text uses width -1, which AbsoluteLayout treats as sizing to content. With
                    // _topMargin at its default 0, the top is at y = -6, and TranslationX moves
                    // the badge 25 units right of centre.
                    Children.Add(badgeFrame, new Rectangle(.5, this._topMargin - 6, BadgeText.Length > 1 ? -1 : 18, 18), AbsoluteLayoutFlags.XProportional);
                }
                badgeLabel.Text = BadgeText;
            }
        }
    }
}
