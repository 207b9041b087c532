using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.SAL.Contact;
using BrasaRex.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    public partial class DebentureSubscriptionSuitResultPage : ContentPage
    {
    }
}
