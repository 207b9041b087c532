/*
 * Shows an IDP failure screen. The constructor picks a title from the current IDPUtils.StatusPage,
 * copies the error message from the given result and binds the page to itself. Tapping Done resets
 * the language, clears stored IDP data and then leaves for the overview or login page.
 */
using System;
using BrasaRex.DTO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.Services;

namespace BrasaRex.Views.NDID.IDP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDPUnsuccessPage : ContentPage
    {
        BaseEntity _result;

        public string ResultTitle { get; set; }

        public string ResultMessage { get; set; }

        public IDPUnsuccessPage(BaseEntity result)
        {
            _result = result;

            // Any status outside the four named cases gets the same generic title as ApproveIDP.
            if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.ApproveIDP)
            {
                ResultTitle = NDIDResources.idp_unsuccess_title;
            }
            else if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.SelfEnrollment)
            {
                ResultTitle = NDIDResources.idp_enrollment_unsuccess_title;
            }
            else if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.Unenrollment)
            {
                ResultTitle = NDIDResources.idp_unenrollment_unsuccess_title;
            }
            else if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.Statement)
            {
                ResultTitle = NDIDResources.idp_dstatement_unsuccess_title;
            }
            else
            {
                ResultTitle = NDIDResources.idp_unsuccess_title;
            }

            // A null result throws here, before the page is built.
            ResultMessage = result.ErrorMessage;

            // Both properties are set before InitializeComponent and BindingContext because they
            // raise no change notification, so values set later would not reach the bindings.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }

        void Done_Clicked(object sender, EventArgs eventArgs)
        {
            NDIDUtils.ResetLanguage(this);
            IDPUtils.ClearIDPData();
            NavigationUtils.GoToOverviewPageOrLoginPage();
        }

    }
}
