/*
 * Builds a one-row header bar as a grid with three star-sized columns in a 2:6:2 ratio, holding a
 * back arrow, a centred title and a home icon. Tapping the back area passes the bar to
 * NavigationUtils.PopPage, and tapping the home icon calls a separate NavigationUtils navigation
 * method. The title reaches its label through either the Text setter or the TextProperty change
 * callback. All child views are created in the constructor, which the property setters rely on.
 */
using System;
using Xamarin.Essentials;
using BrasaRex.Services;
using BrasaRex.Views.KSE.Feature.Others;
using BrasaRex.Views.KSE.Feature.Others.LoginPage;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature.Component
{
    public class KSEBackNavigationBar : Grid
    {
        private Label _header;
        private Image _backNavigationBar, _home;
        private string _text;
        private bool _backCount;
        private bool _isBackSignVisible;
        private bool isHomeSignVisible;

        /// <summary>
        /// Two-way bindable title; values arriving through bindings reach the label via
        /// OnTextChanged, not through the Text property below.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string),
                typeof(KSEBackNavigationBar), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnTextChanged);

        /// <summary>
        /// Copies a new bound value into the label. A null new value is ignored, so the previous
        /// title stays visible. Only the label is written; _text keeps whatever it held.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var current = bindable as KSEBackNavigationBar;

            if (current != null && newvalue != null)
                current._header.Text = newvalue.ToString();
        }

        /// <summary>
        /// Writes the field and the label directly without SetValue, so TextProperty's stored value
        /// and its change callback are not touched.
        /// </summary>
        public String Text
        {
            get { return _text; }
            set
            {
                _text = value;
                _header.Text = _text;
            }
        }

        /// <summary>
        /// Hides only the arrow image; the tap recognizer sits on the enclosing container, so
        /// tapping that area still pops the page.
        /// </summary>
        public bool IsBackSignVisible
        {
            get { return _isBackSignVisible; }
            set
            {
                _isBackSignVisible = value;
                _backNavigationBar.IsVisible = value;
            }
        }

        public bool IsHomeSignVisible
        {
            get
            {
                return isHomeSignVisible;
            }
            set
            {
                isHomeSignVisible = value;
                _home.IsVisible = value;
            }
        }

        public KSEBackNavigationBar()
        {
            BackgroundColor = (Color)Application.Current.Resources["KSEBackgroundLight"];

            // On iOS only, 20 units of top padding sit above the 50-unit row, making the bar 70
            // units tall there and 50 elsewhere.
            if (Device.RuntimePlatform.Equals("iOS"))
            {
                Padding = new Thickness(0, 20, 0, 0);
            }

            RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            AbsoluteLayout backNavigation = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(-10, 0, 0, 0),
                WidthRequest = 100,
                HeightRequest = 100
            };

            _backNavigationBar = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.KSE.kse_back_navigation.png"),
                WidthRequest = 50,
                HeightRequest = 50
            };

            // Position is proportional, size absolute: the 30x30 box is centred in the 100x100
            // container at x = y = (100 - 30) * 0.5 = 35, and these bounds take precedence over
            // the image's 50-unit requests.
            AbsoluteLayout.SetLayoutBounds(_backNavigationBar,
                new Rectangle(0.5, 0.5, 30, 30));
            AbsoluteLayout.SetLayoutFlags(_backNavigationBar,
                (AbsoluteLayoutFlags.PositionProportional));
            backNavigation.Children.Add(_backNavigationBar);

            var navigationSingleTap = new TapGestureRecognizer();

            navigationSingleTap.Command = new Command(async (obj) =>
            {
                NavigationUtils.PopPage(this);
            });

            backNavigation.GestureRecognizers.Add(navigationSingleTap);

            // _text is still null here, so the title starts empty until Text or TextProperty is
            // set. The -10 side margins let it reach 10 units into each neighbouring column before
            // tail truncation applies.
            _header = new Views.Custom.CustomLabel
            {
                Text = _text,
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["SunflowerYellowColor"],
                Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["Label_SizeM_HeaderBold"],
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Margin = new Thickness(-10, 0, -10, 0),
                LineBreakMode = LineBreakMode.TailTruncation,
            };

            AbsoluteLayout home = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 22,
                HeightRequest = 20,
            };

            _home = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.KSE.kse_home_icon.png"),
            };

            home.Children.Add(_home);

            var hommeSingleTap = new TapGestureRecognizer();

            hommeSingleTap.Command = new Command(async (obj) =>
            {
                NavigationUtils.GotoDalviroExclusivePage();
            });

            // Attached to the image rather than its 22x20 container, so only taps landing on the
            // image navigate, and hiding it removes the target.
            _home.GestureRecognizers.Add(hommeSingleTap);

            Children.Add(backNavigation, 0, 0);
            Children.Add(_header, 1, 0);
            Children.Add(home, 2, 0);

            // The title label uses the bar as its binding context, while bindings set on the bar
            // resolve against the context inherited from the page.
            _header.BindingContext = this;
        }
    }
}
