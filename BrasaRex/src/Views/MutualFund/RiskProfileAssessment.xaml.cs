/*
 * Code-behind for a page shown without a navigation bar, whose appearing handler passes control to
 * the bound view model's AppearingExecute.
 */
using BrasaRex.ViewModels.Base;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.MutualFund
{
    public partial class RiskProfileAssessment : ContentPage
    {
        public RiskProfileAssessment()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void Handle_Appearing(object sender, EventArgs e)
        {
            // Does nothing while no binding context is set yet, so the page can appear before a
            // view model is attached.
            if (BindingContext != null)
            {
                (BindingContext as ViewModelBase).AppearingExecute();
            }
        }
    }
}
