/*
 * A tappable selection row for the get-cash options: a title label and a radio button on top, with
 * a one-unit divider line spanning the full width below. Tapping anywhere on the row flips
 * Selected, and checking the radio sets Selected to match. Either way, SelectChanged is raised.
 * The three bindable properties push their new values into the child views through static change
 * callbacks.
 */
using System;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.CreditCard.GetCash
{
    public class GetCashSelection : Grid
    {
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(GetCashSelection), null, BindingMode.OneWay, null, OnTitleTextChanged);
        /// <summary>
        /// Registered under the name Selected, the CLR property it backs, not under the field's
        /// name.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(Selected), typeof(bool), typeof(GetCashSelection), false, BindingMode.OneWay, null, OnSelectedChanged);
        public static readonly BindableProperty IsShowRadioProperty = BindableProperty.Create(nameof(ShowRadio), typeof(bool), typeof(GetCashSelection), false, BindingMode.OneWay, null, OnShowRadioChanged);

        private Label lblTitleName;
        private BoxView lineColor;
        private SyrorelRadioButton radioBtn;

        public event EventHandler SelectChanged;

        public GetCashSelection() : this(null, false, false)
        {
        }

        /// <summary>
        /// Builds a 2×2 grid: row 0 takes the remaining height and row 1 sizes to the line, while
        /// column 0 stretches for the title and column 1 sizes to the radio.
        /// </summary>
        public GetCashSelection(string titleName, bool showRadio, bool isCheck)
        {
            this.Margin = new Thickness(0);
            this.Padding = new Thickness(0);
            this.HeightRequest = 58;

            this.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Star)
            });
            this.RowDefinitions.Add(new RowDefinition()
            {
                Height = GridLength.Auto
            });
            this.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            this.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Auto
            });

            lblTitleName = TitleLabel();
            lineColor = LineBoxView();

            radioBtn = new SyrorelRadioButton { Checked = false, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(0, 0, 20, 0) };
            this.radioBtn.CheckChanged += RadioBtn_CheckChanged;

            // Constructor arguments are written straight to the child views, so TitleText and
            // ShowRadio still read their defaults until they are set.
            lblTitleName.Text = titleName;
            radioBtn.IsVisible = showRadio;

            radioBtn.Checked = isCheck;

            this.Children.Add(lineColor, 0, 1);
            Grid.SetColumnSpan(lineColor, 2);
            this.Children.Add(lblTitleName, 0, 0);
            this.Children.Add(radioBtn, 1, 0);

            TapGestureRecognizer category_tap = new TapGestureRecognizer();
            category_tap.Tapped += TapEvent_Tapped;
            this.GestureRecognizers.Add(category_tap);
        }

        /// <summary>
        /// Copies the radio state into Selected, then raises SelectChanged with the radio as
        /// sender.
        /// </summary>
        private void RadioBtn_CheckChanged(object sender, EventArgs e)
        {
            this.Selected = radioBtn.Checked;
            this.SelectChanged?.Invoke(sender, e);
        }

        private void TapEvent_Tapped(object sender, EventArgs e)
        {
            // Inverts the radio's current state; setting Selected pushes the new value back to the
            // radio through OnSelectedChanged.
            this.Selected = !radioBtn.Checked;
            this.SelectChanged?.Invoke(sender, e);
        }

        private Label TitleLabel()
        {
            Label titleLabel = new Label { Margin = new Thickness(0, 0, 0, 0), Style = (Style)Application.Current.Resources["Style-Label-MainBody"], TextColor = (Xamarin.Forms.Color)Application.Current.Resources["BlackColor"], Text = "", VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center };

            return titleLabel;
        }

        private BoxView LineBoxView()
        {
            BoxView boxview = new BoxView { HeightRequest = 1, Style = (Style)Application.Current.Resources["LineListView"] };

            return boxview;
        }

        /// <summary>
        /// Copies the new title to the label; the null check skips the update if the label has not
        /// been created yet.
        /// </summary>
        private static void OnTitleTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (GetCashSelection)bindable;
            if (control.lblTitleName != null)
            {
                control.lblTitleName.Text = (string)newValue;
            }
        }

        /// <summary>
        /// Keeps the radio in step with Selected whenever the property is set by code or a binding.
        /// </summary>
        private static void OnSelectedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (GetCashSelection)bindable;
            if (control.radioBtn != null)
            {
                control.radioBtn.Checked = (bool)newValue;
            }
        }

        private static void OnShowRadioChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (GetCashSelection)bindable;
            if (control.radioBtn != null)
            {
                control.radioBtn.IsVisible = (bool)newValue;
            }
        }

        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        public bool Selected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public bool ShowRadio
        {
            get { return (bool)GetValue(IsShowRadioProperty); }
            set { SetValue(IsShowRadioProperty, value); }
        }
    }
}
