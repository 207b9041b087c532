using BrasaRex.DTO;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Extensions;
using Task = System.Threading.Tasks.Task;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountDetailPage : ContentPage
    {
    }
}
