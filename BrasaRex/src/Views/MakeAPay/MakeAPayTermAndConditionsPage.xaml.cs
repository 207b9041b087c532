using System;
using BrasaRex.ViewModels.MakeAPay;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MakeAPay
{
    /// <summary>
    /// Terms page of MakeAPayTermAndConditionsViewModel: the terms at TermUrl, and agree (NextCommand), enabled once the
    /// terms have been scrolled to the bottom, or disagree (PreviousCommand).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MakeAPayTermAndConditionsPage : ContentPage
    {
        public MakeAPayTermAndConditionsPage()
        {
            InitializeComponent();
        }

        private void WebView_ScrolledToBottom(object sender, EventArgs e)
        {
            (BindingContext as MakeAPayTermAndConditionsViewModel)?.ScrollToBottomCommand.Execute(null);
        }
    }
}
