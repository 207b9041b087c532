/*
 * Shows a range slider for choosing a lower and upper point value, with the maximum capped at the
 * given current point. It sends the chosen pair through MessagingCenter as "redeem-select-point"
 * and then closes the modal.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;

namespace BrasaRex.Views.CreditCard.Redeem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPointPage : ContentPage
    {
        private bool isClick;
        public FilterPointPage() : this(null)
        {
        }

        public int? CurrentPoint { get; set; }

        public FilterPointPage(int? currentPoint)
        {
            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
            CurrentPoint = currentPoint;

            // With a null point, the slider keeps its XAML limits.
            if (currentPoint != null)
            {
                rangeSliderPoint.MaximumValue = (float)currentPoint;
                rangeSliderPoint.UpperValue = (float)currentPoint;
            }

        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            _ = Navigation.PopModalAsync();
        }

        void SelectPoint_Clicked(object sender, EventArgs e)
        {
            // The flag is never reset, so each page instance sends only once.
            if (isClick) return;
            isClick = true;

            // Index 0 holds the lower bound and index 1 the upper.
            var values = new int[2];

            values[0] = int.Parse(rangeSliderPoint.LowerValue.ToString());
            values[1] = int.Parse(rangeSliderPoint.UpperValue.ToString());
            MessagingCenter.Send<object, int[]>(this, "redeem-select-point", values);

            // Reuses the back handler to pop the modal after sending.
            BackButton_Clicked(sender, e);
        }
    }
}
