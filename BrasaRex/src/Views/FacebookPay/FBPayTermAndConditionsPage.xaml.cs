using System;
using BrasaRex.ViewModels.FacebookPay;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.FacebookPay
{
    /// <summary>
    /// Terms page of FBPayTermAndConditionsViewModel: the terms at TermUrl, and agree (NextCommand), enabled once the
    /// terms have been scrolled to the bottom, or disagree (PreviousCommand).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FBPayTermAndConditionsPage : ContentPage
    {
        public FBPayTermAndConditionsPage()
        {
            InitializeComponent();
        }

        private void WebView_ScrolledToBottom(object sender, EventArgs e)
        {
            (BindingContext as FBPayTermAndConditionsViewModel)?.ScrollToBottomCommand.Execute(null);
        }
    }
}
