using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp.Views.Forms;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;

namespace BrasaRex.Views.TravelCard.TravelCardCustInfoandAddr
{
    public partial class CustomerNameandInfo : ContentPage
    {
    }
}
