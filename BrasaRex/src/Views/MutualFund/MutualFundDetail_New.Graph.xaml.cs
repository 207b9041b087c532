/*
 * Switches the mutual fund graph between 3, 6 and 12 month periods and loads it into a web view.
 * Each button handler stores the period in monthGraph, disables its own button and enables the
 * other two, then calls BindingGraph to build the graph URL and set it as the WebView source. In
 * "sim" mode a fixed mockup page is loaded instead of the server graph.
 */
using BrasaRex.Core;
using BrasaRex.Resources;
using BrasaRex.Resources.Strings;
using BrasaRex.SAL;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundDetail_New : ContentPage
    {
        private void Button3M_Clicked(object sender, EventArgs e)
        {
            try
            {
                Custom.FullWaitingSign.ShowWaitingSign(this);

                monthGraph = 3;
                // The disabled button marks the period currently shown, so it cannot be chosen
                // again until another period is picked.
                btn3M.IsEnabled = false;
                btn6M.IsEnabled = true;
                btn1Y.IsEnabled = true;
                BindingGraph(DTO.AccountType.MutualFund, FundCode, monthGraph.ToString());
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                // Runs whether binding succeeds or throws, so the waiting sign shown at the start
                // is always removed.
                Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void Button6M_Clicked(object sender, EventArgs e)
        {
            try
            {
                Custom.FullWaitingSign.ShowWaitingSign(this);
                monthGraph = 6;
                btn3M.IsEnabled = true;
                btn6M.IsEnabled = false;
                btn1Y.IsEnabled = true;
                BindingGraph(DTO.AccountType.MutualFund, FundCode, monthGraph.ToString());
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void Button1Y_Clicked(object sender, EventArgs e)
        {
            try
            {
                Custom.FullWaitingSign.ShowWaitingSign(this);
                monthGraph = 12;
                btn3M.IsEnabled = true;
                btn6M.IsEnabled = true;
                btn1Y.IsEnabled = false;
                BindingGraph(DTO.AccountType.MutualFund, FundCode, monthGraph.ToString());
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        void BindingGraph(DTO.AccountType acctype, String fundcode, String period)
        {
            String acc = acctype.GetHashCode().ToString();
            string DashboardServiceUrl = "";
            // Android gets the width in pixels, while other platforms get ScreenWidth as reported
            // by DeviceInfo.
            double webViewWidth = (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android) ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;

            if (PrinoMex.Current.Mode == "sim")
            {
                DashboardServiceUrl = "https://mockup.example/GraphBrasaRex/Testgrap.html";

            }
            else
            {
                // The URL is server address, service path, graph resource and token, with the
                // account type passed as its GetHashCode value.
                DashboardServiceUrl = PrinoMex.Current.Connection.ServerUrl
                    + connection.ServicePath
                    + ServerResources.ServiceGraph
                    + SendQueryString(acctype.GetHashCode(), fundcode, period, PrinoMex.Current.Mode);
            }
            WebView.Source = new Uri(DashboardServiceUrl);
            WebView.WidthRequest = webViewWidth;
            WebView.IsEnableWebClient = true;
        }
        protected string SendQueryString(params object[] parms)
        {
            // Any null argument makes ToString throw here.
            var strarray = parms.Select(o => o.ToString()).ToArray();
            // For example, arguments 1, "F01", "6", "live" give "?token=1|F01|6|live".
            var token = String.Join("|", strarray);

            return "?token=" + token;
        }
    }
}
