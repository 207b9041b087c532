/*
 * Shows the closing confirmation screen of an NDID identity-provider flow and moves the user on
 * when Done is tapped. The shared IDPUtils.StatusPage value decides both the text set in the
 * constructor and the branch taken on Done. For approval, Done resets the language, leaves for the
 * overview or login page and clears IDP data. For self-enrollment, it checks the IAL level over
 * PrinoMex.Current.Connection and opens the IDP main menu with the result.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;

namespace BrasaRex.Views.NDID.IDP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDPSuccessPage : ContentPage
    {
        private IDPEntity _idpEntity;

        public IDPSuccessPage(IDPEntity idpEntity = null, string message = null)
        {
            this._idpEntity = idpEntity;

            InitializeComponent();

            // If StatusPage is neither value, the texts defined in the XAML stay unchanged.
            if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.ApproveIDP)
            {
                this.FlowCompleted.MessageTitle = NDIDResources.idp_success_title;
                // In the ApproveIDP case, idpEntity must be non-null even though it defaults to
                // null, because its BankName fills the {RPNAME} placeholder.
                this.FlowCompleted.MessageDetail = NDIDResources.idp_success_subtitle.Replace("{RPNAME}", idpEntity.BankName);
            }
            else if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.SelfEnrollment)
            {
                this.FlowCompleted.MessageTitle = NDIDResources.idp_enrollment_success_title;
                this.FlowCompleted.MessageDetail = message;
                this.dStatementNote.IsVisible = false;
            }

            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void Done_Clicked(object sender, EventArgs eventArgs)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.ApproveIDP)
                {
                    NDIDUtils.ResetLanguage(this);

                    NavigationUtils.GoToOverviewPageOrLoginPage();

                    IDPUtils.ClearIDPData();
                }
                else if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.SelfEnrollment)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    
                    ResultEntity response = await PrinoMex.Current.Connection.CheckIALLevel();

                    // A null or error response shows the error dialog and keeps this page open.
                    if (response == null || response.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, response);
                    }
                    else
                    {
                        NDIDUtils.SetLanguage();

                        await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPMainMenuPage(response), 1);
                    }

                    // Runs after both outcomes, so the waiting sign never stays on screen.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }
    }
}
