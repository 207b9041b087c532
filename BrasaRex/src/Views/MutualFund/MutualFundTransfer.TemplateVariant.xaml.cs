/*
 * Binds a new MutualFundTransferModel to the page; the confirm button passes that same model to
 * TransferConfirm_Mutual_Page, titled with the fund's Thai or English name, and the back button
 * pops the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using BrasaRex.Models;
using BrasaRex.Views.Transfer;
using BrasaRex.Helpers;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundTransfer : ContentPage
    {
        public MutualFundTransfer()
        {
            InitializeComponent();

            // Button_Clicked casts BindingContext back to MutualFundTransferModel, so replacing it
            // with another type would make that cast throw.
            this.BindingContext = new MutualFundTransferModel();

        }

        void Button_Clicked(object sender, EventArgs e)
        {
            TransferConfirm_Mutual_Page page = new TransferConfirm_Mutual_Page((MutualFundTransferModel)this.BindingContext);
            // Only the culture string "th" selects nameT; every other language gets nameE.
            if (LanguageUtils.GetCurrentCultureLanguageString() == "th")
            {
                page.Title = ((MutualFundTransferModel)this.BindingContext).fundListDetail.nameT;
            }
            else
            {
                page.Title = ((MutualFundTransferModel)this.BindingContext).fundListDetail.nameE;

            }
            // The push is not awaited, so this handler returns before navigation finishes.
            Navigation.PushAsync(page);
        }

        void SyrorelTransactionHeaderView_BackButtonClicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        void SyrorelTransactionHeaderView_FromAccountImageClicked(object sender, EventArgs e)
        {

        }

        void SyrorelTransactionHeaderView_ToAccountImageClicked(object sender, EventArgs e)
        {

        }
    }
}
