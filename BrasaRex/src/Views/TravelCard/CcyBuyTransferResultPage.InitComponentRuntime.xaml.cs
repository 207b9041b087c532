/*
 * Loads this page's XAML markup at runtime and then resolves each named element into its field.
 * After that, code on the page can work with the receipt layout, the from/to account details, the
 * save and share actions and the Done button.
 */
using BrasaRex.Controllers;
using BrasaRex.Managers;
using BrasaRex.Models;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    public partial class CcyBuyTransferResultPage : ContentPage
    {
        /// <summary>
        /// Must run before any of these fields is used, because until then they hold no elements.
        /// It first builds the page from its markup and then fills each field by looking up an
        /// element by name.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // LoadFromXaml creates the elements and registers their x:Name values in the page's
            // name scope. Every FindByName call below depends on this having already happened.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(CcyBuyTransferResultPage));
            // Each lookup pairs a field with the element of the same name. The type argument must
            // match the element type that the markup declares under that name, or the cast fails.
            ReceiptView = this.FindByName<global::Xamarin.Forms.AbsoluteLayout>("ReceiptView");
            ReceiptMainContent = this.FindByName<global::Xamarin.Forms.StackLayout>("ReceiptMainContent");
            ReceiptHeaderLabel = this.FindByName<global::Xamarin.Forms.Label>("ReceiptHeaderLabel");
            ReceiptTransactionDateLabel = this.FindByName<global::Xamarin.Forms.Label>("ReceiptTransactionDateLabel");
            lblCopy = this.FindByName<global::Xamarin.Forms.Label>("lblCopy");
            headerBackgroundImage = this.FindByName<global::Xamarin.Forms.Image>("headerBackgroundImage");
            serverBackgroundImage = this.FindByName<global::Xamarin.Forms.Image>("serverBackgroundImage");
            // This lookup uses the app's own CustomFrame type rather than a Xamarin.Forms control,
            // so its generic argument names that class.
            MainFrame = this.FindByName<global::BrasaRex.Views.Custom.CustomFrame>("MainFrame");
            MainContent = this.FindByName<global::Xamarin.Forms.StackLayout>("MainContent");
            HeaderLabel = this.FindByName<global::Xamarin.Forms.Label>("HeaderLabel");
            TransactionDateLabel = this.FindByName<global::Xamarin.Forms.Label>("TransactionDateLabel");
            FromToGrid = this.FindByName<global::Xamarin.Forms.Grid>("FromToGrid");
            FromLabel = this.FindByName<global::Xamarin.Forms.Label>("FromLabel");
            ToLabel = this.FindByName<global::Xamarin.Forms.Label>("ToLabel");
            FromAccImage = this.FindByName<global::Xamarin.Forms.Image>("FromAccImage");
            ToAccImage = this.FindByName<global::Xamarin.Forms.Image>("ToAccImage");
            FromAccNameLabel = this.FindByName<global::Xamarin.Forms.Label>("FromAccNameLabel");
            ToAccNameLabel = this.FindByName<global::Xamarin.Forms.Label>("ToAccNameLabel");
            FromAccNoLabel = this.FindByName<global::Xamarin.Forms.Label>("FromAccNoLabel");
            ToAccNoLabel = this.FindByName<global::Xamarin.Forms.Label>("ToAccNoLabel");
            MainImageTransaction = this.FindByName<global::Xamarin.Forms.Image>("MainImageTransaction");
            MainAction = this.FindByName<global::Xamarin.Forms.AbsoluteLayout>("MainAction");
            SaveAction = this.FindByName<global::Xamarin.Forms.AbsoluteLayout>("SaveAction");
            SaveActionImage = this.FindByName<global::Xamarin.Forms.Image>("SaveActionImage");
            SaveActionLabel = this.FindByName<global::Xamarin.Forms.Label>("SaveActionLabel");
            ShareAction = this.FindByName<global::Xamarin.Forms.AbsoluteLayout>("ShareAction");
            ShareActionImage = this.FindByName<global::Xamarin.Forms.Image>("ShareActionImage");
            DoneButton = this.FindByName<global::Xamarin.Forms.Button>("DoneButton");
        }
    }
}
