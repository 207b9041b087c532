/*
 * Each time the page is given a size, the receipt view's requested width is set to the main
 * frame's current width.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.TransferSwift;
using Xamarin.Essentials;

namespace BrasaRex.Views.TransferSwift
{
    public partial class TransferResultPage : ContentPage
    {
        TransferResultPageViewModel viewModel;

        bool isFav;

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // This uses MainFrame's laid-out width, not the page width passed in.
            ReceiptView.WidthRequest = MainFrame.Width;
        }


    }
}
