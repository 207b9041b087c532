/*
 * Displays a transfer result page and, each time it appears, tries to save the receipt view
 * through its view model. The constructor applies cover images and hides the navigation bar.
 * OnAppearing optionally hides the iOS status bar, then queues up to three save attempts on the
 * main thread, each waiting longer before it runs.
 */
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using Xamarin.Forms;

namespace BrasaRex.Views.Common
{
    public partial class CommonTransferResultPage : ContentPage
    {
        public CommonTransferResultPage()
        {
            InitializeComponent();
            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The status bar is hidden only on iOS, and only when the PrinoMex flag is set.
            if (Device.RuntimePlatform == "iOS"
                && SAL.PrinoMex.Current.IsFacebookPayMode)
            {
                DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
            }

            CommonTransferResultViewModel vm;
            if (BindingContext != null)
            {
                vm = BindingContext as CommonTransferResultViewModel;
                // A BindingContext of any other type skips saving entirely.
                if (vm!=null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (!vm.saved)
                        {
                            // Each attempt runs only while saved is still false, after delays of 1
                            // s, 1 s, then 2 s.
                            await Task.Delay(1000);
                            await vm.SaveReceipt(ReceiptView, true, true);

                            if (!vm.saved)
                            {
                                await Task.Delay(1000);
                                await vm.SaveReceipt(ReceiptView, true, true);

                                if (!vm.saved)
                                {
                                    await Task.Delay(2000);
                                    // Unlike the first two attempts, the last one passes false as
                                    // its second argument.
                                    await vm.SaveReceipt(ReceiptView, false, true);
                                    // This runs only after the first two attempts fail, and it
                                    // enables the button whether or not this third save succeeds.
                                    DoneButton.IsEnabled = true;
                                }
                            }
                        }
                    });
                }
            }
        }
    }
}
