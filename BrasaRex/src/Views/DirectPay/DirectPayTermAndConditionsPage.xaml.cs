using System;
using BrasaRex.ViewModels.DirectPay;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DirectPay
{
    /// <summary>
    /// Terms page of DirectPayTermAndConditionsViewModel: the terms at TermUrl, and agree (NextCommand), enabled once the
    /// terms have been scrolled to the bottom, or disagree (PreviousCommand).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectPayTermAndConditionsPage : ContentPage
    {
        public DirectPayTermAndConditionsPage()
        {
            InitializeComponent();
        }

        private void WebView_ScrolledToBottom(object sender, EventArgs e)
        {
            (BindingContext as DirectPayTermAndConditionsViewModel)?.ScrollToBottomCommand.Execute(null);
        }
    }
}
