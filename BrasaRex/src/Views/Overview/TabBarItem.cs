/*
 * Builds a tab bar entry with an inactive and an active icon at the same spot and a caption below
 * them; IsActive decides which icon shows. On Android the active state swaps between two pre-built
 * caption labels, a bold one and a regular one. On other platforms the single caption switches its
 * font to bold. Setting BadgeText raises a property change, and OnPropertyChanged routes it to
 * UpdateBadgeDisplay, which adds, refreshes or removes a small rounded badge near the icon.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.Overview
{
    public class TabBarItem : AbsoluteLayout
    {
        public String Tag { get; set; }

        Image _inactiveImage;
        /// <summary>
        /// This property is write-only: it passes the source to the image built in the constructor.
        /// The source does not affect visibility, which IsActive alone controls.
        /// </summary>
        public ImageSource InactiveImage
        {
            set
            {
                _inactiveImage.Source = value;
            }
        }

        Image _activeImage;
        public ImageSource ActiveImage
        {
            set
            {
                _activeImage.Source = value;
            }
        }

        bool _isActive;
        /// <summary>
        /// Each set refreshes icon visibility and caption style at once, even if the value is
        /// unchanged.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                _isActive = value;
                UpdateDisplay();
            }
        }

        String _text;
        public String Text
        {
            get
            {
                return _text;
            }
            // Both labels get the text, so the Android swap between them keeps the same caption.
            // Off Android _activeLabel is null and only _label is updated.
            set
            {
                _text = value;
                _label.Text = value;

                if (_activeLabel != null)
                {
                    _activeLabel.Text = value;
                }
                
            }
        }

        Label _label;

        Label _activeLabel;

        public TabBarItem()
        {
            _inactiveImage = new Image();
            // X .5 is proportional and the rest are absolute, so the 30x30 image is centered
            // horizontally and sits 4 down; the active image uses the same rectangle to overlay it
            // exactly.
            Children.Add(_inactiveImage, new Rectangle(.5, 4, 30, 30), AbsoluteLayoutFlags.XProportional);

            _activeImage = new Image();
            Children.Add(_activeImage, new Rectangle(.5, 4, 30, 30), AbsoluteLayoutFlags.XProportional);

            if (Device.RuntimePlatform == "Android")
            {
                _activeLabel = new Label
                {
                    FontSize = 11,
                    FontFamily = "DalviroCondensedBold",
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#888585")
                };
                // Width and height of -1 let the label size itself to its text. It shares _label's
                // position, so only visibility decides which caption is seen.
                Children.Add(_activeLabel, new Rectangle(.5, 32, -1, -1), AbsoluteLayoutFlags.XProportional);
            }


            _label = new Label
            {
                FontSize = 11,
                FontFamily = "DalviroCondensed",
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#888585")
            };
            Children.Add(_label, new Rectangle(.5, 32, -1, -1), AbsoluteLayoutFlags.XProportional);

            // Applies the starting state. _isActive is false, so the inactive icon and regular
            // caption show, and BadgeText is null, so no badge is built.
            UpdateDisplay();
            UpdateBadgeDisplay();
        }

        private void UpdateDisplay()
        {
            _inactiveImage.IsVisible = !_isActive;
            _activeImage.IsVisible = _isActive;

            // The return keeps Android out of the font change below; there the bold and regular
            // captions are separate labels whose visibility is toggled.
            if (Device.RuntimePlatform == "Android")
            {
                _label.IsVisible = !_isActive;
                _activeLabel.IsVisible = _isActive;
                return;
            }

            _label.FontFamily = _isActive ? "DalviroCondensedBold" : "DalviroCondensed";
        }

        String _badgeText;
        public String BadgeText
        {
            get
            {
                return _badgeText;
            }
            set
            {
                _badgeText = value;
                // Raising the change is what reaches the override below and rebuilds or removes
                // the badge.
                OnPropertyChanged("BadgeText");
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only BadgeText is handled here; every other property name goes to the base only.
            if (propertyName == "BadgeText")
            {
                UpdateBadgeDisplay();
            }

        }

        Frame _badgeFrame;
        Label _badgeLabel;
        private void UpdateBadgeDisplay()
        {
            // Null or empty text removes the badge and clears the field, so the next non-empty
            // text builds a new frame.
            if (String.IsNullOrEmpty(BadgeText))
            {
                if (_badgeFrame != null)
                {
                    Children.Remove(_badgeFrame);
                    _badgeFrame = null;
                }
            } else
            {
                // The frame and label are built once and then reused; later non-empty values only
                // replace the label text.
                if (_badgeFrame == null)
                {
                    _badgeFrame = new Frame
                    {
                        BackgroundColor = Color.FromRgb(0, 166, 255),
                        CornerRadius = 9,
                        TranslationX = 15,
                        HasShadow = false,
                        Padding = 0
                    };

                    _badgeLabel = new Label
                    {
                        FontFamily = "DalviroCondensed",
                        FontSize = 12,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        Margin = new Thickness(6, 0)
                    };
                    _badgeFrame.Content = _badgeLabel;

                    // The badge is centered like the icon, then TranslationX 15 moves its center
                    // to the 30-wide icon's right edge. Height 18 with CornerRadius 9 gives it
                    // round ends.
                    Children.Add(_badgeFrame, new Rectangle(.5, 3, -1, 18), AbsoluteLayoutFlags.XProportional);
                }

                _badgeLabel.Text = BadgeText;
                
            }
                

        }
    }
}
