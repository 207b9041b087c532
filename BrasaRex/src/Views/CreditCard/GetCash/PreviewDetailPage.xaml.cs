/*
 * Callback contract for PreviewDetailPage with synchronous OnLoadForm and OnSubmit. It also has an
 * awaitable OnAppearing that receives the main StackLayout and a SyrorelTransactionHeaderView, and
 * every member takes the page.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace BrasaRex.Views.CreditCard.GetCash
{
    public interface IPreviewDetailPageCallBack
    {
        void OnLoadForm(PreviewDetailPage page);
        Task OnAppearing(PreviewDetailPage page, StackLayout mainData, Custom.SyrorelTransactionHeaderView txnHeader);
        void OnSubmit(PreviewDetailPage page);
    }
}
