/*
 * Builds a Xamarin.Forms grid row for choosing a credit card payment amount: the full amount, the
 * minimum amount, or an amount the user enters. The constructor lays out a subtitle, optional
 * amount and currency labels, a hidden tick image and a divider line. Tapping anywhere on the row
 * sets IsSelected to true. Through the property's change callback, that shows the tick. The tap
 * then raises SelectedChanged. A tap never clears IsSelected; only outside code or the two-way
 * binding can set it back to false.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.CreditCard
{
    public class SelectionAmountRow : Grid
    {
        public enum AmountType
        {
            Full_Amount, Minimum_Amount, Enter_Amount
        }

        /// <summary>
        /// Defaults to false and binds two-way by default; the callback runs only when the stored
        /// value changes.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected),
            typeof(bool), typeof(SelectionAmountRow), false, BindingMode.TwoWay, null, OnIsSelectedChanged);

        static void OnIsSelectedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SelectionAmountRow;
            var isSelected = (bool)newValue;
            // The tick's visibility mirrors the selection; the image starts hidden to match the
            // default of false.
            control.imgSelected.IsVisible = isSelected;
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public event EventHandler SelectedChanged;

        private readonly Image imgSelected;

        /// <summary>
        /// For the full and minimum types, a null _amount is shown as zero; the Enter_Amount type
        /// ignores _amount.
        /// </summary>
        public SelectionAmountRow(AmountType _type, decimal? _amount = null)
        {
            Margin = new Thickness(0);
            Padding = new Thickness(0);
            RowSpacing = 0;
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            // The subtitle column takes the remaining width, amount and currency size to their
            // content, and the tick gets a fixed 60 units.
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(60) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(20) });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(15) });
            // Rows are 20 units of top spacing, the content row, 15 units of spacing, then the
            // divider row.
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            var lineBox = LineBoxView();
            // Grid coordinates are column then row, so the divider sits at row 3 and spans all
            // four columns.
            Children.Add(lineBox, 0, 3);
            Grid.SetColumnSpan(lineBox, 4);
            var lblSubTitle = SubHeaderLabel();
            var lblAmounnt = DetailAmountLabel();
            var lblCurrency = DetailCurrencyLabel();
            imgSelected = SelectionImage();

            // Enter_Amount and any unlisted value show only the subtitle; their blanked amount and
            // currency labels are never added to the grid.
            switch (_type)
            {
                case AmountType.Full_Amount:
                    lblSubTitle.Text = BrasaRex.Resources.CreditCardResources.Payment_full_amount;
                    lblAmounnt.Text = (_amount ?? 0.00m).ToDisplayAmount();
                    Children.Add(lblAmounnt, 1, 1);
                    Children.Add(lblCurrency, 2, 1);
                    break;
                case AmountType.Minimum_Amount:
                    lblSubTitle.Text = BrasaRex.Resources.CreditCardResources.Payment_minimum_amount;
                    lblAmounnt.Text = (_amount ?? 0.00m).ToDisplayAmount();
                    Children.Add(lblAmounnt, 1, 1);
                    Children.Add(lblCurrency, 2, 1);
                    break;
                case AmountType.Enter_Amount:
                default:
                    lblSubTitle.Text = BrasaRex.Resources.CreditCardResources.Payment_enter_an_amount;
                    lblAmounnt.Text = "";
                    lblCurrency.Text = "";
                    break;
            }

            // The subtitle and the tick share the content row with the amount labels.
            Children.Add(lblSubTitle, 0, 1);
            Children.Add(imgSelected, 3, 1);

            var gr = new TapGestureRecognizer();
            gr.Tapped += TapClick_Tapped;
            this.GestureRecognizers.Add(gr);
        }

        void TapClick_Tapped(object sender, EventArgs e)
        {
            // Sets true even if already selected, so the callback does not rerun, but
            // SelectedChanged still fires on every tap.
            IsSelected = true;
            SelectedChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Each helper looks up application resources by key and casts them, so those keys must
        /// exist with matching types.
        /// </summary>
        private Label SubHeaderLabel()
        {
            return new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                Text = "",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
        }
        private Label DetailAmountLabel()
        {
            return new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                Text = ""
            };
        }
        private Label DetailCurrencyLabel()
        {
            return new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                Text = "THB"
            };
        }
        /// <summary>
        /// The side margins of 20 each plus the width of 18 make 58, which fits the 60-unit column.
        /// </summary>
        private Image SelectionImage()
        {
            return new Image
            {
                Margin = new Thickness(20, 0, 20, 0),
                WidthRequest = 18,
                HeightRequest = 13,
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_tick.png"),
                IsVisible = false
            };
        }
        private BoxView LineBoxView()
        {
            return new BoxView
            {
                HeightRequest = 1,
                Style = (Style)Application.Current.Resources["LineListView"]
            };
        }
    }
}
