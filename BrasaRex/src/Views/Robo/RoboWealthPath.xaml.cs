/*
 * Shows a wealth-path projection for a RoboEntity: the constructor seeds the bindable year,
 * starting-amount and periodic-amount strings from the entity, fills a 60-entry year list and
 * selects its tenth entry. The three entry handlers strip non-digit characters on each text
 * change. Leaving either money entry, or picking a year, calls BindingWPGraph. BindingWPGraph
 * fetches HTML for the current values on a background task, then on the main thread loads it into
 * WebViewWP, copies the amount span's text into lblAmountDefault and sets Graph() as the script to
 * run.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    public partial class RoboWealthPath : ContentPage
    {
        private string _lblAmountDefault { get; set; }
        public string lblAmountDefault
        {
            get { return _lblAmountDefault; }
            set
            {
                _lblAmountDefault = value;
                OnPropertyChanged("lblAmountDefault");
            }
        }

        private string _Year { get; set; }
        public string Year
        {
            get { return _Year; }
            set
            {
                _Year = value;
                OnPropertyChanged("Year");
            }
        }

        private string _YourMoney { get; set; }

        public string YourMoney
        {
            get { return _YourMoney; }
            set
            {
                _YourMoney = value;
                OnPropertyChanged("YourMoney");
            }
        }

        private string _PMMoney { get; set; }

        public string PMMoney
        {
            get { return _PMMoney; }
            set
            {
                _PMMoney = value;
                OnPropertyChanged("PMMoney");
            }
        }

        private string _txtYearDetail { get; set; }
        public string txtYearDetail
        {
            get { return _txtYearDetail; }
            set
            {
                _txtYearDetail = value;
                OnPropertyChanged("txtYearDetail");
            }
        }

        public List<string> ContentList { get; set; }
        private int _Index;
        public int Index
        {
            get { return _Index; }
            set
            {
                _Index = value;
                OnPropertyChanged("Index");
            }
        }
        /// <summary>
        /// Stays false until the picker handler first accepts a selection. Before that, a selection
        /// at index 0 is ignored; afterwards every selection is accepted.
        /// </summary>
        bool isloading = false;
        public RoboEntity _robo { get; set; } = new RoboEntity();

        public RoboWealthPath( RoboEntity robo)
        {
            _robo = robo;
            Year = "10";
            YourMoney = _robo.wealthPathPV.ToString();
            PMMoney = _robo.wealthPathPMT.ToString();
            // The n0 format adds group separators and drops decimals, so 1234567.8 shows as
            // 1,234,568 under an en-US culture.
            lblAmountDefault = string.Format("{0:n0}", _robo.wealthPathVal);
           
            txtYearDetail = string.Format(RoboResources.Robo_WP_Year_Detail_1,Year);

            InitializeComponent();
            BindingData();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;

        }

        public void BindingData()
        {
            if (ContentList == null)
            {
                ContentList = new List<string>();
            }

            // Adds labels for years 1 to 60, so list position i holds year i+1. Because the list
            // is only created when null, a second call appends another 60 labels.
            for (int i = 1; i < 61; i++)
            {
                ContentList.Add(string.Format(BrasaRex.Resources.RoboResources.Robo_WP_Year, i));
            }
            // Position 9 is year 10, matching the Year of "10" set in the constructor.
            Index = 9;
            // ContentList has a plain auto-property setter, so its change notice is raised here by
            // hand.
            OnPropertyChanged("ContentList");
        }

        public void BindingWPGraph()
        {
            // Runs on the thread pool. Any exception is caught and discarded, so a failed fetch
            // leaves the web view and amount label as they were.
            Task.Run(async () =>
            {
                try
                {

                    // In "sim" mode the web view is hidden and no request is made.
                    if (PrinoMex.Current.Mode == "sim")
                    {
                        this.WebViewWP.IsVisible = false;
                        return;
                    }

                    // Android takes the pixel width; other platforms take ScreenWidth. The value
                    // becomes the web view's WidthRequest below.
                    var width = Device.RuntimePlatform == "Android" ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;

                    var Url = $"{PrinoMex.Current.Connection.ServerRobo}{(ServerResources.ServiceRoboWP)}"
                    + SendQueryString(PrinoMex.Current.CustomerProfile.CustomerID, Year, YourMoney.GetValueOrDefault("0"), PMMoney.GetValueOrDefault("0"));

                    // The request carries the year, both amounts, and the entity's investor type
                    // and solution IDs.
                    var html = await PrinoMex.Current.Connection.GetURLRoboWealthPath(Year, YourMoney.GetValueOrDefault("0"), PMMoney.GetValueOrDefault("0"), _robo.InvestortypeID, _robo.SolutionID);

                    // The view and the bound amount are only changed on the main thread, after the
                    // HTML has arrived.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var htmlSource = new HtmlWebViewSource
                        {
                            BaseUrl = PrinoMex.Current.Connection.ServerRobo,
                            Html = html
                        };
                        // The group is lazy and allows line breaks, so it captures everything up
                        // to the first </span> after the amount span.
                        var SomeStuff = new Regex("<span id=\"lblAmount\">(?<Content>(\\r|\\n|.)*?)</span>");
                        var matchModel = SomeStuff.Match(html);
                        // This replaces the starting value with the text found in the server's
                        // HTML, and keeps the last value when no amount span is found.
                        if (matchModel.Success)
                            lblAmountDefault = matchModel.Groups["Content"].Value;

                        WebViewWP.HtmlSource = htmlSource.Html;
                        WebViewWP.HtmlBaseUri = htmlSource.BaseUrl;
                        WebViewWP.WidthRequest = width;
                        WebViewWP.IsVisible = true;

                        if (Device.RuntimePlatform == "Android")
                        {

                            // Android gets the "javascript:" prefix; other platforms call Graph()
                            // directly.
                            WebViewWP.EvaluateJavascript = "javascript:Graph();";
                        }
                        else
                        {
                            WebViewWP.EvaluateJavascript = "Graph();";
                        }
                    });
                }
                catch (Exception)
                { }
           

            });
        }

        private string SendQueryString(params object[] parms)
        {
            // The values are joined with pipes, so ("42", "10", "5000", "100") gives
            // "?token=42|10|5000|100".
            var strs = parms.Select(o => o.ToString()).ToArray();
            var str = string.Join("|", strs);
            return "?token=" + str;
        }

        private void EntryYear_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps only ASCII digits, so a Year of "1a2" becomes "12".
            var strBuilder = new StringBuilder();
            foreach (var c in Year)
            {
                if (c >= '0' && c <= '9')
                {
                    strBuilder.Append(c);
                }
            }
            var checkResult = strBuilder.ToString();
            // Reassigns only when a character was removed. Clean text therefore raises no further
            // change notice.
            if (Year.Length != checkResult.Length) Year = checkResult;
        }

        private void EntryYear_Unfocused(object sender, FocusEventArgs e)
        {
        }

        private void EntryYourMoney_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same digit filter as the year entry: "5,000" becomes "5000".
            var strBuilder = new StringBuilder();
            foreach (var c in YourMoney)
            {
                if (c >= '0' && c <= '9')
                {
                    strBuilder.Append(c);
                }
            }
            var checkResult = strBuilder.ToString();
            // Writes back only when something was stripped.
            if (YourMoney.Length != checkResult.Length) YourMoney = checkResult;
        }

        private void EntryPMMoney_TextChanged(object sender, TextChangedEventArgs e)
        {
            var strBuilder = new StringBuilder();
            foreach (var c in PMMoney)
            {
                if (c >= '0' && c <= '9')
                {
                    strBuilder.Append(c);
                }
            }
            var checkResult = strBuilder.ToString();
            // As with the other entries, an unchanged value is not reassigned.
            if (PMMoney.Length != checkResult.Length) PMMoney = checkResult;
        }

        private void EntryPMMoney_Unfocused(object sender, FocusEventArgs e)
        {
            // Leaving the entry requests a new graph with the filtered amounts.
            BindingWPGraph();
        }

        private void EntryYourMoney_Unfocused(object sender, FocusEventArgs e)
        {
            BindingWPGraph();
        }

        private void SyrorelBindablePicker_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            // Before the first accepted event, index 0 is skipped. For example, SelectedIndex 9
            // passes, sets Year to "10", and from then on any index, including 0, is accepted.
            if (isloading || e.SelectedIndex > 0)
            {
                // Picker positions are zero-based and years start at 1, so the year is the index
                // plus one.
                Year = (e.SelectedIndex + 1).ToString();
                txtYearDetail = string.Format(BrasaRex.Resources.RoboResources.Robo_WP_Year_Detail_1, Year);
                isloading = true;
                BindingWPGraph();
            }
        }
    }

   
}
