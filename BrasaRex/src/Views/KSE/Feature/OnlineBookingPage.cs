using BrasaRex.Views.KSE.Feature.Component;
using Xamarin.Forms;

namespace BrasaRex.Views.KSE.Feature
{
    /// <summary>
    /// Opened from the online booking entry of the KSE menu (MainPage.OnOnlineBookingMenuTapped):
    /// the KSE back bar over the booking heading. The code base holds no booking content for it.
    /// </summary>
    public class OnlineBookingPage : ContentPage
    {
        public OnlineBookingPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Content = new StackLayout
            {
                Children =
                {
                    new KSEBackNavigationBar { Text = BrasaRex.Resources.KSEResources.kse_event_booking }
                }
            };
        }
    }
}
