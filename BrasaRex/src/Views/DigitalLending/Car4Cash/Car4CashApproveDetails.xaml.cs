/*
 * Shows a loan approval confirmation: the constructor stores the approved amount, monthly payment
 * and installment count, binds the page to itself for the check icon and fills the labels. The
 * hardware back button is disabled, so the two buttons are the only ways out.
 */
using System;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashApproveDetails : ContentPage
    {
        private ImageSource _imageIcon;
        public ImageSource ImageIcon
        {
            get { return _imageIcon; }
            set
            {
                _imageIcon = value;
                this.OnPropertyChanged("ImageIcon");
            }
        }
        private double _approveAmount;
        private double _paidPerMonthAmount;
        private int? _monthlyPeriod;
        /// <summary>
        /// Groups digits and shows no decimals, rounding, so 1234567.8 shows as "1,234,568" under
        /// an en-US culture.
        /// </summary>
        private const string _numberFormat = "{0:n0}";
        public Car4CashApproveDetails(decimal? approveAmount, decimal? paidPerMonthAmount, int? installment)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            ImageIcon = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png");
            // Both amounts must be non-null, since casting a null decimal? to double throws.
            _approveAmount = (double)approveAmount;
            _paidPerMonthAmount = (double)paidPerMonthAmount;
            _monthlyPeriod = installment;
            BindingContext = this;
            SetIntitialLayout();
        }

        private void SetIntitialLayout()
        {
            LabelApproveAmount.Text = string.Format(_numberFormat, _approveAmount);
            LabelAmountPerMonth.Text = string.Format(_numberFormat, _paidPerMonthAmount);
            LabelMonthlyPeriod.Text = Helper.ObjToStr(_monthlyPeriod);
        }

        private void OnButtonClicked(object sender, EventArgs e)
        {
            NavigationUtils.GoToOverviewPage();
            Navigation.RemovePage(this);
        }

        private void OnCheckStatusButtonClicked(object sender, EventArgs e)
        {
            // Needs at least two pages on the stack, since it checks the page just below this one.
            var page = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2];
            if(page is Car4CashApplicationStatusPage)
            {
                // Removing the status page first means the pop lands on the page under it, not
                // back on the status page.
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
            }
            NavigationUtils.PopPage(this);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the page stays open.
            return true;
        }
    }
}
