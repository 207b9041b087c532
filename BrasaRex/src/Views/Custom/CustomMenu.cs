/*
 * Builds one tappable menu tile: an icon from embedded resources, a caption from
 * OverviewResources, an optional yellow rounded border, an optional tap area in the top-right
 * corner, and a red badge driven by BadgeText. Taps are forwarded as Clicked or IconClicked
 * events. SetIconChecked, SetIconUnchecked and SetIconDelete create a check image on first use and
 * toggle it together with the border. Setting BadgeText routes through OnPropertyChanged to
 * UpdateBadgeDisplay, which adds, updates or removes the badge.
 */
using BrasaRex.Resources;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// CustomMenu.
    /// </summary>
    public class CustomMenu : AbsoluteLayout
    {
        private const bool DYNAMIC_FONT = false;
        private Frame frame;
        private Image icon;
        string _menu;
        /// <summary>
        /// The menu code selects both resources: for menu "12" the image is
        /// BrasaRex.Images.Menu.menu_12.png and the caption key is grid_menu_12. topMargin is the
        /// icon's vertical offset, and the caption and badge are placed relative to it.
        /// </summary>
        public CustomMenu(string menu, int topMargin = 16, bool hasFrame = false, bool hasIconClick = false)
        {
            _menu = menu;
            // Kept for UpdateBadgeDisplay, which places the badge at _topMargin - 6, so it must be
            // set before that method first runs.
            _topMargin = topMargin;
            this.BackgroundColor = Color.White;

            Image img = new Image
            {
                Source = ImageSource.FromResource(@"BrasaRex.Images.Menu.menu_" + menu + ".png"),
                Aspect = Aspect.AspectFit,
            };

            Label label = new CustomLabel
            {
                Text = OverviewResources.ResourceManager.GetString("grid_menu_" + menu),
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = menu == "39" ? LayoutOptions.FillAndExpand : LayoutOptions.Center,                
                Margin = new Thickness(5),
                LineHeight = 18,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.CharacterWrap,
                Style = (Style)Application.Current.Resources["Style-Label-Menu"]
            };

            // The frame is added before the icon and caption so they draw over it. Bounds
            // (0,0,1,1) with All flags stretch it over the whole tile.
            if (hasFrame)
            {
                frame = new Frame
                {
                    BorderColor = (Color)Application.Current.Resources["SunflowerYellowColor"],
                    CornerRadius = 11,
                    Margin = new Thickness(0),
                    HasShadow = false,
                    Padding = new Thickness(0)
                };
                this.Children.Add(frame, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            }

            // X 0.5 is proportional, which centres the 120 by 30 icon horizontally, while Y is the
            // absolute topMargin. With the default 16, the caption starts at Y 46, spans the full
            // tile width, and sizes its height automatically through -1.
            this.Children.Add(img, new Rectangle(0.5, (double)topMargin, 120, 30), AbsoluteLayoutFlags.XProportional);
            this.Children.Add(label, new Rectangle(0, (double)(30 + topMargin), 1, -1), AbsoluteLayoutFlags.WidthProportional);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) => OnClick();
            this.GestureRecognizers.Add(tapGestureRecognizer);

            if (hasIconClick)
            {
                // An empty 32 by 32 layout pinned to the right edge (proportional X 1) at the top;
                // it serves only as a hit area that raises IconClicked.
                var iconTab = new AbsoluteLayout();
                TapGestureRecognizer iconTabGesture = new TapGestureRecognizer();
                iconTabGesture.Tapped += (sender, e) => OnIconClick();
                iconTab.GestureRecognizers.Add(iconTabGesture);
                this.Children.Add(iconTab, new Rectangle(1, 0, 32, 32), AbsoluteLayoutFlags.XProportional);
            }

            if (menu.Equals("26"))
            {
                AutomationId = "btn_mutualfund";
            }

            // BadgeText is still null inside the constructor, so this call adds no badge; one
            // appears once BadgeText is set afterwards.
            UpdateBadgeDisplay();
        }

        #region Props

        public string Menu => _menu;

        private string _badgeText;
        public string BadgeText
        {
            get => _badgeText;
            set
            {
                _badgeText = value;
                OnPropertyChanged("BadgeText");
            }
        }

        public string ProductCode { get; set; }

        #endregion

        /// <summary>
        /// Creates the check image once, 30 by 30 in the top-right corner, and reuses it on every
        /// later call.
        /// </summary>
        private void PrepareIcon()
        {
            if (icon == null)
            {
                icon = new Image
                {
                    Margin = new Thickness(6),
                    Aspect = Aspect.AspectFill,
                    Source = ImageSource.FromResource(@"BrasaRex.Images.Menu.menu_checked.png")
                };
                this.Children.Add(icon, new Rectangle(1, 0, 30, 30), AbsoluteLayoutFlags.XProportional);
            }
        }

        public void SetIconChecked()
        {
            PrepareIcon();
            icon.IsVisible = true;
            if (frame != null)
                frame.IsVisible = true;
        }

        public void SetIconUnchecked()
        {
            PrepareIcon();
            icon.IsVisible = false;
            if (frame != null)
                frame.IsVisible = false;
        }

        /// <summary>
        /// Does the same as SetIconChecked: it shows the check image and, when hasFrame was true,
        /// the border.
        /// </summary>
        public void SetIconDelete()
        {
            PrepareIcon();
            icon.IsVisible = true;
            if (frame != null)
                frame.IsVisible = true;
        }

        public event EventHandler<System.EventArgs> Clicked;
        public event EventHandler<System.EventArgs> LongClicked;
        public event EventHandler<System.EventArgs> IconClicked;

        public void OnLongClick()
        {
            if (LongClicked != null)
            {
                LongClicked(this, new System.EventArgs());
            }
        }

        public void OnClick()
        {
            if (Clicked != null)
            {
                Clicked(this, new System.EventArgs());
            }
        }

        public void OnIconClick()
        {
            if (IconClicked != null)
            {
                IconClicked(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// BadgeText is the only property whose change refreshes the badge.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "BadgeText")
                UpdateBadgeDisplay();
        }

        private Frame badgeFrame;
        private Label badgeLabel;
        private int _topMargin;

        /// <summary>
        /// For non-empty text the badge is built once, and its width and label margins come from
        /// BadgeText's length at that moment; later text does not recompute them. For example, "5"
        /// gives an 18 by 18 badge with no side margins, while "12" gives auto width with side
        /// margins of 5. Y is _topMargin - 6 (10 with the default margin), and TranslationX 25
        /// shifts the badge right of the centred icon. Null or empty text removes the badge and
        /// clears the field, so the next text rebuilds it with fresh sizing.
        /// </summary>
        private void UpdateBadgeDisplay()
        {
            if (!string.IsNullOrEmpty(BadgeText))
            {
                if (badgeFrame == null)
                {
                    badgeFrame = new CustomFrame
                    {
                        BackgroundColor = Color.FromRgb(235, 30, 35),
                        BorderRadius = 9,
                        TranslationX = 25,
                        HasShadow = false,
                        Padding = new Thickness(0)
                    };
                    var margin = 0;
                    if (Device.RuntimePlatform == "Android")
                    {
                        margin = -2;
                    }

                    badgeLabel = new Label
                    {
                        FontFamily = "DalviroCondensedBold",
                        FontSize = 12,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        Margin = (BadgeText.Length > 1) ? new Thickness(5, margin, 5, 0) 
                                                        : new Thickness(0, margin, 0, 0)
                    };
                    badgeFrame.Content = badgeLabel;
                    this.Children.Add(badgeFrame, new Rectangle(0.5, _topMargin-6, (BadgeText.Length > 1) ? -1 : 18, 18), AbsoluteLayoutFlags.XProportional);
                }

                badgeLabel.Text = BadgeText;
            }
            else
            {
                if (badgeFrame != null)
                {
                    this.Children.Remove(badgeFrame);
                    badgeFrame = null;
                }
            }
        }
    }
}
