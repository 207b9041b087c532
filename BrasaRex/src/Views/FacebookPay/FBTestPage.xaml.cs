/*
 * Test page that shows a loading animation under a blur overlay, which fades in when the test
 * button is clicked.
 */
using BrasaRex.Services;
using BrasaRex.Views.CustomPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.FacebookPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FBTestPage : TransitionPage
    {
        public FBTestPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // The overlay starts hidden and fully transparent, so the first click can fade it in
            // from zero.
            blurView.IsVisible = false;
            blurView.Opacity = 0;

            test.Clicked += async (sender, e) =>
            {
                loadingView.StartAnimation();
                blurView.IsVisible = true;
                blurView.FadeTo(1);
            };
        }
    }
}
