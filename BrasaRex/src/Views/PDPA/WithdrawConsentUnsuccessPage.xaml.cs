/*
 * Shows a full-screen page after a consent withdrawal fails, with a resource title and the error
 * message from the returned entity, both bound to the page itself. The navigation bar is hidden
 * and the back button is blocked, so the Done handler is the only exit.
 */
using BrasaRex.Services;
using BrasaRex.DTO;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.PDPA
{
    public partial class WithdrawConsentUnsuccessPage : ContentPage
    {
        public string ResultTitle { get; set; }
        private string resultMessage;
        public string ResultMessage 
        { 
            get { return resultMessage; }
            // Raises change notification so bound views update if the message changes after
            // binding.
            set { resultMessage = value; OnPropertyChanged("ResultMessage"); }
        }

        #region Constructors

        public WithdrawConsentUnsuccessPage(BaseEntity confirmResult)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.ResultTitle = BrasaRex.Resources.PDPAResources.withdraw_consent_unsuccess_title;
            this.ResultMessage = confirmResult.ErrorMessage;
            // Set last because ResultTitle raises no notification, so it must already hold its
            // value when bindings first read it.
            this.BindingContext = this;
        }

        #endregion Constructors

        #region Override Methods

        protected override bool OnBackButtonPressed()
        {
            //set behavior to nothing by returning true, do not allow user to go back
            return true;
        }

        #endregion Override Methods

        public void DoneButton_Clicked(object sender, EventArgs e)
        {
            // Returns the user to the overview page.
            NavigationUtils.GoToOverviewPage();
        }
    }
}
