/*
 * Builds one grid row with a title on the left, a value on the right and a thin divider
 * underneath. Text comes either from the constructor, which writes straight into the labels, or
 * from the TitleText and TitleValue bindable properties. Their change callbacks copy each new
 * value into the matching label. Colours and styles are looked up by key in the application
 * resources when the row is built.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.CreditCard.GetCash
{
    public class OverviewDetailRow : Grid
    {
        /// <summary>
        /// Both properties default to null and bind TwoWay by default; the change callback fires
        /// only when the stored value actually changes.
        /// </summary>
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create("TitleText", typeof(string), typeof(OverviewDetailRow), default(string), BindingMode.TwoWay, null, OnTitleTextChanged, null, null, null);
        public static readonly BindableProperty TitleValueProperty = BindableProperty.Create("TitleValue", typeof(string), typeof(OverviewDetailRow), default(string), BindingMode.TwoWay, null, OnTitleValueChanged, null, null, null);

        /// <summary>
        /// Set once in the constructor; afterwards only their Text is updated.
        /// </summary>
        private BoxView lineColor;
        private CustomLabel lblTitleName;
        private Label lblValue;

        public OverviewDetailRow() : this(null, null)
        {
        }

        /// <summary>
        /// Constructor text goes to the labels directly, so TitleText and TitleValue still read
        /// null until they are set.
        /// </summary>
        public OverviewDetailRow(string titleName, string value)
        {
            Margin = new Thickness(0, 0, 0, 0);
            Padding = new Thickness(0, 0, 0, 0);
            // Row 0 has star height, so it gets what remains of the 51 after the auto-sized
            // divider row and the grid's row spacing.
            this.HeightRequest = 51;


            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The value column sizes to its content and the title column takes the remaining
            // width, so a long title is the one that gets less room.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // "PinkishGrayColor" and the other keys used below must exist in
            // Application.Current.Resources before a row is created, because the indexer lookup
            // throws for a missing key.
            lineColor = new BoxView() { Color = (Color)Xamarin.Forms.Application.Current.Resources["PinkishGrayColor"] };
            this.lineColor.HeightRequest = 1;
            lblTitleName = TitleLabel();
            lblValue = ValueLabel();

            lblTitleName.Text = titleName;
            lblValue.Text = value;

            this.Children.Add(lblTitleName, 0, 0);
            this.Children.Add(lblValue, 1, 0);
            this.Children.Add(lineColor, 0, 1);

            // The divider sits in row 1 and spans both columns, so it runs under both labels.
            Grid.SetColumnSpan(lineColor, 2);
        }

        private CustomLabel TitleLabel()
        {
            return new CustomLabel
            {
                Margin = new Thickness(0, 0, 0, 0),
                Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"],
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"],
                Text = "",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                IsEllipsize = true
            };
        }

        private Label ValueLabel()
        {
            var labelVelue = new Label
            {
                Margin = new Thickness(0, 0, 20, 0),
                Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-MainBodyBold"],
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BlackColor"],
                Text = "",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            return labelVelue;
        }


        private static void OnTitleTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as OverviewDetailRow;

            // Copies the new value into the title label; the null check skips the write if the
            // label has not been created yet.
            if (control.lblTitleName != null)
            {
                control.lblTitleName.Text = (string)newValue;
            }
        }

        private static void OnTitleValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as OverviewDetailRow;

            if (control.lblValue != null)
            {
                control.lblValue.Text = (string)newValue;
            }
        }

        /// <summary>
        /// These wrappers go through SetValue and GetValue, so setting them triggers the change
        /// callbacks above.
        /// </summary>
        public string TitleText
        {
            set { SetValue(TitleTextProperty, value); }
            get { return (string)GetValue(TitleTextProperty); }
        }

        public string TitleValue
        {
            set { SetValue(TitleValueProperty, value); }
            get { return (string)GetValue(TitleValueProperty); }
        }
    }
}
