/*
 * Shows the transfer landing page with its logo and, when the next button is clicked, loads master
 * data through the view model. On success it opens the amount page with the loaded countries,
 * currencies, vostro banks and bank charge types. On failure it posts an error event, shows a
 * dialog and pops itself. An isProcessing flag blocks overlapping clicks, and the waiting sign is
 * always removed afterwards.
 */
using System;
using BrasaRex.DTO;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.SAL;

using BrasaRex.Views.BillPayment;

using BrasaRex.API.v1;

using BrasaRex.Services;

using BrasaRex.ViewModels.TransferSwift;

namespace BrasaRex.Views.TransferSwift
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferSwiftLandingPage : ContentPage
    {
        /// <summary>
        /// Created once per page, so the Error and lists read after GetMasterData come from that
        /// same call.
        /// </summary>
        private TransferSwiftLandingPageViewModel vm;

        /// <summary>
        /// The async void handler can be clicked again while it awaits, so this flag makes repeat
        /// clicks return until the current run finishes.
        /// </summary>
        private bool isProcessing;

        public TransferSwiftLandingPage()
        {

            vm = new TransferSwiftLandingPageViewModel();

            NavigationPage.SetHasNavigationBar(this, false);

            this.InitializeComponent();

            this.SwiftImage.Source = ImageSource.FromResource("BrasaRex.Images.TransferSwift.swift_logo.png");

        }

        public async void OnNextButtonClicked(object sender, EventArgs args)
        {
            if (isProcessing)
            {
                return;
            }

            try
            {
                isProcessing = true;
                PrinoMex.Current.PostEvent("SwiftTransfer", "ClickSwiftOverviewTransferButton", "Y");

                Custom.FullWaitingSign.ShowWaitingSign(this);

                // A false result means vm.Error holds the failure, which is used for both the
                // event text and the dialog.
                if (!await this.vm.GetMasterData())
                {
                    PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", this.MappingError(this.vm.Error));

                    await ErrorUtils.ShowErrorDialog(this, this.vm.Error);
                    await this.PopPage();

                    return;
                }

                await this.PushPageWithoutTabBar(new TransferSwiftSpecifyAmountPage(this.vm.Countries, this.vm.Currencies, this.vm.VostroBanks, this.vm.BankChargeTypes));
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                // Runs on success, failure and exception paths alike, so the spinner is cleared
                // and the button works again.
                Custom.FullWaitingSign.RemoveWaitingSign(this);
                isProcessing = false;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PrinoMex.Current.PostPageView("SwiftTransferOverview", "SwiftTransfer");
        }

        /// <summary>
        /// Returns the entity's own message when it has text; null or empty falls back to the
        /// generic unexpected-error string with " (X12)" appended.
        /// </summary>
        private string MappingError(BaseEntity error)
        {
            if (!String.IsNullOrEmpty(error.ErrorMessage))
            {
                return error.ErrorMessage;
            }
            else
            {
                return BrasaRex.Resources.StringResources.error_message_unexpected + " (X12)";
            }
        }
    }
}
