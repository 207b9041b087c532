/*
 * Shows a graph as a web page in a WebView. BindingGraph joins the connection's server URL,
 * service path and graph service name with a token query built from its arguments, then points the
 * WebView at that address. In "sim" mode a fixed address is loaded instead. Navigation events are
 * passed on to subscribers, and a failed load hides the WebView.
 */
using BrasaRex.SAL;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using BrasaRex.Resources;

namespace BrasaRex.Views.QUAVARIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QUAVARIAPieGraph : StackLayout
    {
        public event EventHandler Navigating;
        public event EventHandler Navigated;

        public QUAVARIAPieGraph()
        {
            InitializeComponent();
        }

        public void BindingGraph(bool IsAllPercentage, string Data, string Symbol = "")
        {
            double deviceWidth;
            if (Device.RuntimePlatform == "Android")
            {
                deviceWidth = DeviceInfo.Current.ScreenWidthPixels;
            }
            else
            {
                deviceWidth = DeviceInfo.Current.ScreenWidth;
            }

            string html = @$"{PrinoMex.Current.Connection.ServerUrl}{PrinoMex.Current.Connection.ServicePath}{ServerResources.ServiceQUAVARIAGraph}{SendQueryString(IsAllPercentage, Data, Symbol)}";

            // In "sim" mode the address built above is replaced by the fixed one.
            if (PrinoMex.Current.Mode == "sim")
            {
                IsAllPercentage = true;
                Data = "10";
                Symbol = "ABC";
                html = @"http://graph-gateway.example/Gateway.Service/QUAVARIAGraph.aspx?token=True|23000;23000;23000;23000;23000;23000|QUAVARIA;QUAVARIA;QUAVARIA;QUAVARIA;QUAVARIA;QUAVARIA";
                WebView.Source = new Uri(html);
            }
            else
            {
                WebView.Source = new Uri(html);
            }
        }

        /// <summary>
        /// Joins each argument's ToString with "|" after "?token=", so (false, "10", "ABC") gives
        /// "?token=False|10|ABC". A null argument throws inside ToString.
        /// </summary>
        string SendQueryString(params object[] parms)
        {
            var strArray = parms.Select(o => o.ToString()).ToArray();
            string parm = string.Join("|", strArray);
            return $"?token={parm}";
        }

        void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            Navigating?.Invoke(sender, e);
        }
        void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            Navigated?.Invoke(sender, e);
            // Subscribers are told first. Any result other than Success then hides the WebView,
            // and nothing here shows it again.
            if (e.Result != WebNavigationResult.Success)
            {
                WebView.IsVisible = false;
            }
        }
    }
}
