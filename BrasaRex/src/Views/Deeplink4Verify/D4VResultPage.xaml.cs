/*
 * Full-screen page: the constructor drops the navigation bar, and each appearance hides the status
 * bar.
 */
namespace BrasaRex.Views.Deeplink4Verify;

using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class D4VResultPage : ContentPage {
    public D4VResultPage() {
        this.InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);
    }

    protected override void OnAppearing() {
        base.OnAppearing();
        // Runs on every appearance, so returning to this page hides the bar again.
        DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
    }
}
