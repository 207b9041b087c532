/*
 * A Xamarin.Forms page labels ten controls 1 to 10 in its constructor and handles their Clicked
 * events. The first two handlers await calls on the shared PrinoMex.Current.Connection object, and
 * the other handlers have empty bodies, so their clicks do nothing.
 */
using BrasaRex.SAL;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MockupServicePage : ContentPage
    {
        public MockupServicePage()
        {
            InitializeComponent();
            // Setting the page as its own binding context lets XAML bindings resolve against this
            // class's members.
            BindingContext = this;
            // The labels must be set after InitializeComponent, because the named Service fields
            // are only assigned there.
            Service1.Text = "1";
            Service2.Text = "2";
            Service3.Text = "3";
            Service4.Text = "4";
            Service5.Text = "5";
            Service6.Text = "6";
            Service7.Text = "7";
            Service8.Text = "8";
            Service9.Text = "9";
            Service10.Text = "10";
        }

        private async void Service1_Clicked(object sender, System.EventArgs e)
        {
            // An exception from this await resurfaces inside an async void handler, where no
            // caller can catch it.
            await PrinoMex.Current.Connection.CheckRegisterDebentureCondition();
        }

        private async void Service2_Clicked(object sender, System.EventArgs e)
        {
            // Any result this call returns is discarded here.
            await PrinoMex.Current.Connection.GetRegisterDebenture();
        }

        private async void Service3_Clicked(object sender, System.EventArgs e)
        {
        }

        private async void Service4_Clicked(object sender, System.EventArgs e)
        {
        }

        private async void Service5_Clicked(object sender, System.EventArgs e)
        {
        }

        private async void Service6_Clicked(object sender, System.EventArgs e)
        {
        }

        private async void Service7_Clicked(object sender, System.EventArgs e)
        {
        }

        private async void Service8_Clicked(object sender, System.EventArgs e)
        {
        }

        private async void Service9_Clicked(object sender, System.EventArgs e)
        {
        }

        private async void Service10_Clicked(object sender, System.EventArgs e)
        {
        }

        private async void Service10_Clicked_1(object sender, System.EventArgs e)
        {
        }
    }
}
