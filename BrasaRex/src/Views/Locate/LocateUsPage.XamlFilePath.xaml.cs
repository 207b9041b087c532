/*
 * Associates the partial LocateUsPage ContentPage class with its XAML markup file path.
 */
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Locate
{
#pragma warning disable
    [XamlFilePath("Views/Locate/LocateUsPage.xaml")]
#pragma warning restore
    public partial class LocateUsPage : ContentPage
    {
    }
}
