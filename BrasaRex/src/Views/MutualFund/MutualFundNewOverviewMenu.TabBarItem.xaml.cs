/*
 * Builds a mutual fund overview page from XAML and a tab bar item that marks its selected state
 * with a bold label and a yellow underline. The page's loader fills the page from its XAML, then
 * looks up each named element and keeps it in a field. The tab item stacks two labels and a line
 * in one AbsoluteLayout, and IsActive decides which of them are visible. A count badge is built
 * the first time BadgeText is set to a non-empty value and removed again when it is cleared.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundNewOverviewMenu : ContentPage
    {
        void __InitComponentRuntime() {
            // Loading must come first, because the FindByName lookups below can only find elements
            // after the XAML has been applied to this page.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(MutualFundNewOverviewMenu));
            mainLayout = this.FindByName<Xamarin.Forms.Grid>("mainLayout");
            Graph1 = this.FindByName<Xamarin.Forms.Image>("Graph1");
            Graph1_white = this.FindByName<Xamarin.Forms.Image>("Graph1_white");
            Graph2 = this.FindByName<Xamarin.Forms.Image>("Graph2");
            Graph2_white = this.FindByName<Xamarin.Forms.Image>("Graph2_white");
            PieGraph = this.FindByName<Xamarin.Forms.Frame>("PieGraph");
            WebView = this.FindByName<BrasaRex.Views.Custom.CustomWebView>("WebView");
            stFundGroup = this.FindByName<Xamarin.Forms.StackLayout>("stFundGroup");
            DataValue1 = this.FindByName<Xamarin.Forms.Label>("DataValue1");
            TextDataValue1 = this.FindByName<Xamarin.Forms.Label>("TextDataValue1");
            DataValue2 = this.FindByName<Xamarin.Forms.Label>("DataValue2");
            TextDataValue2 = this.FindByName<Xamarin.Forms.Label>("TextDataValue2");
            DataValue3 = this.FindByName<Xamarin.Forms.Label>("DataValue3");
            TextDataValue3 = this.FindByName<Xamarin.Forms.Label>("TextDataValue3");
            DataValue4 = this.FindByName<Xamarin.Forms.Label>("DataValue4");
            TextDataValue4 = this.FindByName<Xamarin.Forms.Label>("TextDataValue4");
            DataValue5 = this.FindByName<Xamarin.Forms.Label>("DataValue5");
            TextDataValue5 = this.FindByName<Xamarin.Forms.Label>("TextDataValue5");
            DataValue6 = this.FindByName<Xamarin.Forms.Label>("DataValue6");
            TextDataValue6 = this.FindByName<Xamarin.Forms.Label>("TextDataValue6");
            GainLoss = this.FindByName<Xamarin.Forms.StackLayout>("GainLoss");
            GainLossPer = this.FindByName<Xamarin.Forms.Button>("GainLossPer");
            LineGraph = this.FindByName<Xamarin.Forms.Frame>("LineGraph");
            WebViewLineGraph = this.FindByName<BrasaRex.Views.Custom.CustomWebView>("WebViewLineGraph");
            lblNoData = this.FindByName<Xamarin.Forms.Label>("lblNoData");
            Period = this.FindByName<Xamarin.Forms.StackLayout>("Period");
            PickerPeriod = this.FindByName<BrasaRex.Views.MutualFund.MFSyrorelBindablePicker>("PickerPeriod");
            MutualFundGrid = this.FindByName<Xamarin.Forms.Grid>("MutualFundGrid");
        }
    }

    public class MutualFundNewTabBarItem : AbsoluteLayout
    {

        Label label;
        Label activeLabel;
        BoxView lineColor;

        /// <summary>
        /// The default is "", so the change callback only runs once a different id is assigned, and
        /// only then do the labels get it.
        /// </summary>
        public static readonly BindableProperty LabelAutomationIdProperty = BindableProperty.Create(nameof(LabelAutomationId), typeof(string), typeof(MutualFundNewTabBarItem), "", BindingMode.OneWay, propertyChanged: OnLabelAutomationIdPropertyChanged);
        public string Tag
        {
            set;
            get;
        }

        private bool _isActive;

        /// <summary>
        /// Every assignment, even of the same value, runs UpdateDisplay, so the visible parts
        /// always match _isActive after a set.
        /// </summary>
        public bool IsActive
        {
            set
            {
                _isActive = value;
                UpdateDisplay();

            }
            get
            {
                return _isActive;
            }
        }
        /// <summary>
        /// This field initializer runs before the constructor body, so Application.Current must
        /// exist and hold a "SunflowerYellowColor" entry whenever a tab item is created.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["SunflowerYellowColor"];
        private Thickness _marginLine = new Thickness(0, 0, 0, 0);


        private string _text;
        public string Text
        {
            set
            {
                _text = value;
                // label is always created in the constructor, so this assignment needs no null
                // check, and the text is copied to both labels so that switching state shows the
                // same words.
                label.Text = value;
                if (activeLabel != null)
                    activeLabel.Text = value;
            }
            get
            {
                return _text;
            }
        }

        private string _badgeText;

        /// <summary>
        /// A plain CLR property: it raises no change notification itself, so the badge is refreshed
        /// directly from the setter.
        /// </summary>
        public string BadgeText
        {
            set
            {
                _badgeText = value;
                UpdateBadgeDisplay();
            }
            get
            {
                return _badgeText;
            }
        }

        public string LabelAutomationId
        {
            set
            {
                SetValue(LabelAutomationIdProperty, value);
            }
            get
            {
                return (string)GetValue(LabelAutomationIdProperty);
            }
        }

        public MutualFundNewTabBarItem()
        {

            activeLabel = new Label
            {

                FontSize = 16,
                FontFamily = "DalviroCondensedBold",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#3a3433")
            };

            // Width 1 is proportional, meaning full width, while x, y and the height of 57 are
            // absolute units; label gets the same bounds, so the two labels sit exactly on top of
            // each other.
            AbsoluteLayout.SetLayoutFlags(activeLabel, AbsoluteLayoutFlags.WidthProportional);
            AbsoluteLayout.SetLayoutBounds(activeLabel, new Xamarin.Forms.Rectangle(0, 0, 1, 57));
            this.Children.Add(activeLabel);


            label = new Label
            {

                FontSize = 16,
                FontFamily = "DalviroCondensed",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#888585")

            };
            AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.WidthProportional);
            AbsoluteLayout.SetLayoutBounds(label, new Xamarin.Forms.Rectangle(0, 0, 1, 57));
            this.Children.Add(label);

            lineColor = new BoxView
            {
                Color = LineYellow,
                Margin = _marginLine
            };

            // With proportional y = 1 the line's bottom edge meets the layout's bottom edge, and
            // width 1 spans the full width. For example, in a 57-unit-tall item the 2-unit line
            // covers y 55 to 57.
            AbsoluteLayout.SetLayoutFlags(lineColor, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            AbsoluteLayout.SetLayoutBounds(lineColor, new Xamarin.Forms.Rectangle(0, 1, 1, 2));
            this.Children.Add(lineColor);

            // _isActive starts false, so this shows the grey label and hides the bold label and
            // the line; BadgeText is still null, so no badge is created yet.
            UpdateDisplay();
            UpdateBadgeDisplay();
        }

        /// <summary>
        /// Exactly one of the two labels is visible at a time, and the underline is shown only
        /// together with the bold label.
        /// </summary>
        void UpdateDisplay()
        {
            label.IsVisible = !_isActive;
            activeLabel.IsVisible = _isActive;
            lineColor.IsVisible = _isActive;
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Any change notification named "BadgeText" also rebuilds the badge; the update reuses
            // the existing frame, so repeated calls only reset its text.
            if (propertyName == "BadgeText")
            {
                UpdateBadgeDisplay();
            }
        }
        Frame badgeFrame;
        Label badgeLabel;
        void UpdateBadgeDisplay()
        {
            // Null or empty text removes the frame from the layout and drops it, so a later
            // non-empty value builds a fresh frame and label.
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
                    badgeFrame = new Frame
                    {
                        BackgroundColor = Color.FromRgb(0, 166, 255),
                        CornerRadius = 9,
                        TranslationX = 15,
                        HasShadow = false,
                        Padding = 0
                    };

                    badgeLabel = new Label
                    {
                        FontFamily = "DalviroCondensed",
                        FontSize = 12,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        Margin = new Xamarin.Forms.Thickness(6, 0)
                    };


                    badgeFrame.Content = badgeLabel;
                    // X 0.5 with XProportional centres the badge horizontally, and the
                    // TranslationX of 15 then shifts it 15 units right of centre. It sits 3 units
                    // from the top, and its width fits the text. The height of 18 is twice the
                    // corner radius of 9, which gives fully rounded ends.
                    AbsoluteLayout.SetLayoutBounds(badgeFrame, new Xamarin.Forms.Rectangle(0.5f, 3, AbsoluteLayout.AutoSize, 18));
                    AbsoluteLayout.SetLayoutFlags(badgeFrame, AbsoluteLayoutFlags.XProportional);
                    Children.Add(badgeFrame);
                }
                badgeLabel.Text = BadgeText;
            }
        }

        static void OnLabelAutomationIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The callback is static, so it casts to reach the instance; the labels already exist
            // because they are built in the constructor.
            MutualFundNewTabBarItem item = (MutualFundNewTabBarItem)bindable;
            item.label.AutomationId = (string)newValue;
            item.activeLabel.AutomationId = (string)newValue;
        }
    }
}
