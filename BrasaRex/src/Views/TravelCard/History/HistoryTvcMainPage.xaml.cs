/*
 * Shows a travel card history page that acts as its own binding source for nullable start and end
 * dates and receives filter choices through IHistoryFilter.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryTvcMainPage : ContentPage, IHistoryFilter
    {
        public DateTime? DateStart { get; set; }
        public DateTime? DateEnd { get; set; }

        public HistoryTvcMainPage()
        {
            // Set before InitializeComponent so the XAML's bindings resolve against this page's
            // own properties, such as DateStart and DateEnd.
            BindingContext = this;
            InitializeComponent();
        }

        public async void Handle_OpenFilterPage(object sender, EventArgs e)
        {
        }

        void DateDialog_DateStartSelected(object sender, DateChangedEventArgs e)
        {
        }

        public void DateDialog_DateEndSelected(object sender, DateChangedEventArgs e)
        {
        }

        /// <summary>
        /// IHistoryFilter entry point, which takes two check flags and a non-nullable date range,
        /// unlike the page's nullable DateStart and DateEnd.
        /// </summary>
        public void OnFilterChanged(bool isFxBuySaleCheck, bool isCardSpendingCheck, DateTime from, DateTime to)
        {

        }
    }
}
