/*
 * A Xamarin.Forms grid row that shows a caption above a value, with an optional currency suffix
 * after the value and a one-unit separator line beneath. Four bindable properties push each change
 * straight into the child labels through their property-changed callbacks, which rely on the label
 * fields the constructor creates. Styles and colors are looked up by key in
 * Application.Current.Resources when the row is constructed.
 */
using Xamarin.Forms;
using BrasaRex.Resources;

namespace BrasaRex.Views.CreditCard
{
    public class DetailRow : Grid
    {
        // ATTRIBUTE FIELDS

        BoxView separatorLine;
        Label headerLabel;
        Label detailLabel;
        Label currencyLabel;

        // CONSTANT FIELDS

        const double detailHeight = 71;

        // BINDABLE PROPERTIES

        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(DetailRow),
            null, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
            {
                DetailRow control = (DetailRow)bindable;
                // A null value becomes an empty string, so clearing the binding blanks the label.
                control.headerLabel.Text = newValue == null || !(newValue is string) ? "" : (string)newValue;
            });

        public string HeaderText
        {
            set => SetValue(HeaderTextProperty, value);
            get => (string)GetValue(HeaderTextProperty);
        }

        public static readonly BindableProperty DetailTextProperty =
            BindableProperty.Create(nameof(DetailText), typeof(string), typeof(DetailRow), null, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
              {
                  DetailRow control = (DetailRow)bindable;
                  control.detailLabel.Text = newValue == null || !(newValue is string) ? "" : (string)newValue;
              });

        public string DetailText
        {
            set => SetValue(DetailTextProperty, value);
            get => (string)GetValue(DetailTextProperty);
        }

        public static readonly BindableProperty IsShowCurrencyProperty =
            BindableProperty.Create(nameof(IsShowCurrency), typeof(bool), typeof(DetailRow), false, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
            {
                DetailRow control = (DetailRow)bindable;
                // The default is false, matching the label's initial IsVisible, so this callback
                // only has an effect once the value actually changes.
                control.currencyLabel.IsVisible = (bool)newValue;
            });

        public bool IsShowCurrency
        {
            set => SetValue(IsShowCurrencyProperty, value);
            get => (bool)GetValue(IsShowCurrencyProperty);
        }

        /// <summary>
        /// Callbacks do not run for a property's default value, which is why the constructor copies
        /// CurrencyText into the label itself.
        /// </summary>
        public static readonly BindableProperty CurrencyTextProperty =
            BindableProperty.Create(nameof(CurrencyText), typeof(string), typeof(DetailRow),
            StringResources.default_currency_THB, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
            {
                DetailRow control = (DetailRow)bindable;
                // Unlike the header and detail callbacks, null is passed to the label as is, with
                // no empty-string substitution.
                control.currencyLabel.Text = (string)newValue;
            });

        public string CurrencyText
        {
            set => SetValue(CurrencyTextProperty, value);
            get => (string)GetValue(CurrencyTextProperty);
        }

        public DetailRow()
        {
            Margin = new Thickness(0);
            Padding = new Thickness(0);

            // The height is fixed, so the star row gets what is left after the auto row sizes to
            // the separator. For example, 71 minus the 1-unit line and its 5-unit top margin
            // leaves about 65 for the text.
            HeightRequest = detailHeight;

            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            StackLayout stackVertical = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 0
            };

            StackLayout stackHorizontal = new StackLayout
            {
                Margin = new Thickness(0, 1, 20, 0),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 0
            };

            // Each resource key is cast straight to Style or Color, so a missing key or a wrong
            // type fails here, while the row is being built.
            headerLabel = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                Margin = new Thickness(0, 14, 20, 0),
            };

            detailLabel = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-AvailableAmount"],
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                Margin = new Thickness(0),
            };

            // The label starts hidden and holds the current CurrencyText, which is the default
            // currency unless a value was already set.
            currencyLabel = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                Margin = new Thickness(3, 5, 0, 0),
                Text = CurrencyText,
                IsVisible = false
            };

            // Adding the detail first places the currency text to the right of the amount.
            stackHorizontal.Children.Add(detailLabel);
            stackHorizontal.Children.Add(currencyLabel);

            stackVertical.Children.Add(headerLabel);
            stackVertical.Children.Add(stackHorizontal);

            separatorLine = new BoxView
            {
                HeightRequest = 1,
                Color = (Color)Application.Current.Resources["WhiteColor"],
                Margin = new Thickness(0, 5, 0, 0)
            };

            // The text stack goes in row 0 (star) and the separator in row 1 (auto), both in the
            // single column.
            Children.Add(stackVertical, 0, 0);
            Children.Add(separatorLine, 0, 1);
        }
    }
}
