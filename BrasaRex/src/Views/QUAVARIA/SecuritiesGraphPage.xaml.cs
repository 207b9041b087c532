/*
 * Shows a securities sub-account's holdings as a pie graph with per-holding rows and colour-coded
 * legend entries, and offers a bill-payment quick action. Each time the page appears, Loading runs
 * on a background task. It builds the quick action bar once, fetches the portfolio and works out
 * each holding's share of total market value, then builds the rows on the main thread. It then
 * fetches billers, feeds semicolon-joined values and symbols to the graph control and looks up a
 * source account. Three completion flags (portfolio, biller, graph) drive the waiting indicator,
 * which stays visible until all three are set.
 */
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.Views.Overview;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using BrasaRex.Views.Service;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Http.Formatting;
using BrasaRex.DTO;
using BrasaRex.SAL;

namespace BrasaRex.Views.QUAVARIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecuritiesGraphPage : ContentPage
    {
		/// <summary>
		/// Starts as an empty list in the constructor and is replaced by each portfolio fetch; the
		/// percentage and graph-string builders read it, and SeeMore_Tapped passes it on.
		/// </summary>
		private SecuritiesPortList response;
		/// <summary>
		/// Read by PayBillButton_Clicked to fill the action sheet and to find the chosen biller.
		/// </summary>
		private BillerList responseBillerList;
        /// <summary>
        /// Looked up only while null, so the first account found is kept for every later bill
        /// payment.
        /// </summary>
        AccountEntity FromAccount;
		/// <summary>
		/// Set only after a successful fetch, so a failed portfolio or biller load is retried on
		/// the next appearance.
		/// </summary>
		private bool _isBillerLoaded;
		/// <summary>
		/// Guards the biller-name list so repeated taps do not add the names again.
		/// </summary>
		private bool _isBillerAdded;
		private bool _isPortfolioLoaded;
        /// <summary>
        /// Read together by IsAllLoaded; the graph flag is driven by the graph control's navigation
        /// events, not by Loading.
        /// </summary>
        private bool _isGraphCompleted;
        private bool _isBillerCompleted;
        private bool _isPorfolioCompleted;
        private string _accNo;
        public string AccNo
        {
            set
            {
                _accNo = value;
                OnPropertyChanged("AccNo");
            }
            get
            {
                return _accNo;
            }
        }
        private string _displayaccNo;
        public string DisplayAccNo
        {
            get
            {
                // The stored value is the raw sub-account number; masking is applied on every
                // read.
                return AccountUtils.GetTypeMaskAccountNoHyphen(_displayaccNo);
            }
            set
            {
                _displayaccNo = value;
                OnPropertyChanged("DisplayAccNo");
            }
        }
        private string _accName;
        public string AccName
        {
            set
            {
                _accName = value;
                OnPropertyChanged("AccName");
            }
            get
            {
                return _accName;
            }
        }
        /// <summary>
        /// Keeps the quick action bar from being added again on later appearances.
        /// </summary>
        private bool _isLoaded = false;
        private string MainAccNo;
        private SecuritiesEntity _security;
        public SecuritiesEntity Security
        {
            set
            {
                _security = value;
                OnPropertyChanged("Security");
            }
            get
            {
                return _security;
            }
        }
        private bool _isShowWaitingSign;
        public bool IsShowWaitingSign
        {
            get
            {
                return _isShowWaitingSign;
            }
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged("IsShowWaitingSign");
            }
        }
        private bool _isShowGraph;

        public bool IsShowGraph
        {
            get { return _isShowGraph; }
            set
            {
                _isShowGraph = value;
                OnPropertyChanged("IsShowGraph");
            }
        }

        private bool _isShowSeeMore;

        public bool IsShowSeeMore
        {
            get { return _isShowSeeMore; }
            set
            {
                _isShowSeeMore = value;
                OnPropertyChanged("IsShowSeeMore");
            }
        }

        private bool _isShowYourFund;

        public bool IsShowYourFund
        {
            get { return _isShowYourFund; }
            set
            {
                _isShowYourFund = value;
                OnPropertyChanged("IsShowYourFund");
            }
        }

        /// <summary>
        /// Last strings sent to the graph, kept so SeeMore_Tapped can hand the same data to
        /// FundAllocationPage.
        /// </summary>
        private string _data;
        private string _symbol;

        /// <summary>
        /// Biller display names shown as the action sheet's buttons, filled on the first tap.
        /// </summary>
        private List<string> list = new List<string>();
        /// <summary>
        /// Twenty colours; holdings are coloured by position, wrapping after the twentieth, so the
        /// 21st holding reuses the first colour.
        /// </summary>
        private string[] _color = new string[] { "#00b7ad", "#007c6e", "#0f61a1", "#00e8b0", "#5491f6", "#5276c4", "#d4e24e", "#fec500", "#ff9d25", "#df433f",
            "#c03944", "#de4b77", "#d52121", "#9d1212", "#1c3b7c", "#adbc20", "#ac5900", "#00645f", "#ff939c", "#ffd955" };
        /// <summary>
        /// Properties are set before BindingContext is assigned; AccNo and DisplayAccNo both
        /// receive the sub-account number, the latter shown masked.
        /// </summary>
        public SecuritiesGraphPage(string MainAccNo, string SubAccNo, string Name, SecuritiesEntity security)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            AccName = Name;
            AccNo = SubAccNo;
            DisplayAccNo = SubAccNo;
            Security = security;
            response = new SecuritiesPortList();

            this.MainAccNo = MainAccNo;
            BindingContext = this;
        }

        /// <summary>
        /// Each stage is guarded by its own flag, so later appearances only repeat stages that have
        /// not succeeded, while the graph binding and account lookup run on every call.
        /// </summary>
        private async Task Loading()
        {
            if (!_isLoaded)
            {
                List<QuickActionButton> quickActionButtons = new List<QuickActionButton>();
                // Loading runs off the UI thread via Task.Run, so every change to the visual tree
                // is marshalled back to the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Add your quick action buttons
                    QuickActionButton billPaymentButton = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"), QUAVARIAResources.quavaria_payment);
                    quickActionButtons.Add(billPaymentButton);
                    var billPaymentTapped = new TapGestureRecognizer();
                    billPaymentTapped.Tapped += PayBillButton_Clicked;
                    billPaymentButton.GestureRecognizers.Add(billPaymentTapped);
                    quickActionBarRow.Children.Add(new QuickActionBar(quickActionButtons),
                        new Rectangle(0.0, 0.0, 1.0, 1.0),
                        AbsoluteLayoutFlags.SizeProportional);
                });
                _isLoaded = true;
            }
            if (!_isPortfolioLoaded)
            {
                // Clearing the flag before the request and setting it afterwards keeps the waiting
                // indicator up for the length of the fetch.
                _isPorfolioCompleted = false;
                setWaitingSign();
                response = await PrinoMex.Current.Connection.ListPortfolio(MainAccNo, AccNo);
                _isPorfolioCompleted = true;
                setWaitingSign();
                // Runs before the rows are built because the legend entries read GraphPercentage.
                ComputePortfolioGraphPercentage();
                if (!response.IsError())
                {
                    if (response.SecuritiesPort != null)
                    {
                        // Only the first four holdings get a legend entry, so "see more" is
                        // offered once there are five or more.
                        if (response.SecuritiesPort.Count > 4)
                        {
                            IsShowSeeMore = true;
                        }
                        else
                        {
                            IsShowSeeMore = false;
                        }

                        if (response.SecuritiesPort.Count == 0)
                        {
                            IsShowGraph = false;
                            IsShowYourFund = false;
                        }
                        else
                        {
                            IsShowGraph = true;
                            IsShowYourFund = true;
                        }
                    }
                            
                    // The rows are built on the main thread; _isPortfolioLoaded is set inside this
                    // callback, after Loading itself has continued.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        int i = 0, j = 0;
                        if (response.SecuritiesPort != null)
                        foreach(var itemDetail in response.SecuritiesPort)
                        {
                            // i wraps to stay inside the 20-entry colour array, while j keeps
                            // counting so only holdings 0 to 3 get a legend entry.
                            i = i % 20;
                            PortDetailRow detail = new PortDetailRow
                            {
                                Symbol = itemDetail.Symbol,
                                ImageColor = Color.FromHex(_color[i]),
                                AvaiVolume = itemDetail.AvailVol.GetValueOrDefault(0),
                                Average = itemDetail.AvgPrice.GetValueOrDefault(0),
                                Market = itemDetail.MarketPrice.GetValueOrDefault(0),
                                UnrealizePL = itemDetail.Unrealized.GetValueOrDefault(0),
                            };

                            BoxView line = new BoxView()
                            {
                                HeightRequest = 1,
                                Margin = new Thickness(20, 0, 0, 0),
                                Color = (Color)Application.Current.Resources["WhiteColor"]
                            };
                            ListStackLayout.Children.Add(detail);
                            ListStackLayout.Children.Add(line);

                            if (j < 4)
                            {
                                PortSymbol symbol = new PortSymbol
                                {
                                    Margin = new Thickness(20, 10),
                                    ImageColor = Color.FromHex(_color[i]),
                                    Symbol = itemDetail.Symbol,
                                    Percentage = itemDetail.GraphPercentage.GetValueOrDefault(0).ToString("0.00") + "%"
                                };
                                ListSymbol.Children.Add(symbol);
                            }

                            i++;
                            j++;
                        }

                        // Covers the null list too, since the earlier visibility block only runs
                        // when the list exists.
                        if (response.SecuritiesPort == null || response.SecuritiesPort.Count == 0)
                        {
                            IsShowSeeMore = false;
                            IsShowYourFund = false;
                            IsShowGraph = false;
                        }

                        _isPortfolioLoaded = true;
                    });
                }
                else
                {
                    // The flag stays false, so the portfolio is requested again the next time the
                    // page appears.
                    await ErrorUtils.ShowErrorDialog(this, response);
                    _isPortfolioLoaded = false;
                }
            }
            if (!_isBillerLoaded)
            {
                _isBillerCompleted = false;
                setWaitingSign();
                // Billers are filtered only by this category string; the other arguments are
                // passed as null.
                responseBillerList = await PrinoMex.Current.Connection.ListBiller
                    (null, "Securities-Derivatives-QUAVARIA", null, null);
                _isBillerCompleted = true;
                setWaitingSign();
                // On failure no dialog is shown and the flag stays false, so the list is requested
                // again on the next appearance.
                if (!responseBillerList.IsError())
                {
                    _isBillerLoaded = true;
                }
            }
            // Built from whatever response holds now; if it is an error result, both strings are
            // empty.
            _data = CreateDataToSendGraphService();
            _symbol = CreateSymbolToSendGraphService();
            Device.BeginInvokeOnMainThread(() =>
            {
                PieGraph.BindingGraph(true, _data, _symbol);
            });

            try
            {
                // Picks the account flagged as primary; if none is, the first Saving, eSaving or
                // Current account. Any exception is swallowed and FromAccount stays null.
                if (FromAccount == null)
                {
                    AccountList response2 = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false,
                    1, null, false);
                    if (response2 != null && response2.Account != null && response2.Account.Count > 0)
                    {
                        FromAccount = response2.Account.Find(delegate (AccountEntity item)
                        {
                            return item.PrimaryAcc.GetValueOrDefault(false);
                        });
                        if (FromAccount == null)
                        {
                            FromAccount = response2.Account.Find(delegate (AccountEntity item)
                            {
                                return item.AccType == AccountType.Saving || item.AccType == AccountType.eSaving || item.AccType == AccountType.Current;
                            });
                        }
                    }
                }
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Loading is started without being awaited, so the page shows at once and the data fills
        /// in afterwards.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                Task.Run(async () =>
                {
                    await Loading();
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the name list once, shows it as an action sheet and opens a bill-payment transfer
        /// page for the biller whose display name matches the choice. With no names, the tap does
        /// nothing.
        /// </summary>
        async void PayBillButton_Clicked(object sender, EventArgs e)
        {
            if (!_isBillerAdded && responseBillerList != null && responseBillerList.Biller != null)
            {
                foreach (BillerEntity item in responseBillerList.Biller)
                {
                    list.Add(item.BillerNameDisplay);
                }
                _isBillerAdded = true;
            }
            if (list.Count != 0)
            {
                // Returns the tapped title, or the cancel text, which is then compared against the
                // biller names.
                string action = await DisplayActionSheet(null, LandingResources.contact_cancel, null, list.ToArray());
                foreach (BillerEntity item in responseBillerList.Biller)
                {
                    if (action == item.BillerNameDisplay)
                    {
                        try
                        {
                            var amtMin = item.AmtMin;
                            // The biller's first reference is set to this sub-account number
                            // before the biller is handed to the transfer page.
                            item.Ref1 = AccNo;
                            var state = BrasaRex.Views.Transfer.TransferPage.TransferPageState.SelectFromAccount;
                            var transferPage = new BrasaRex.Views.Transfer.TransferPage(TransferResources.transfer_pay_a_bill,
                                StringResources.button_back, FromAccount, item, amtMin.ToDisplayAmount(),
                                new BrasaRex.Views.Transfer.BillPaymentTransferPageCallback(),
                                state, state);
                            await Navigation.PushAsync(transferPage);
                        }
                        catch (Exception) { }
                    }
                }
            }
        }

        /// <summary>
        /// Hands over the current portfolio and the same graph strings, so the allocation page can
        /// draw the same graph.
        /// </summary>
        private async void SeeMore_Tapped(object sender, System.EventArgs e)
        {
            string TemsubAccNo = "";
            TemsubAccNo = AccNo;
            await NavigationUtils.PushPageWithoutTabBar(this, new FundAllocationPage(response, _data, _symbol, TemsubAccNo));
        }

        /// <summary>
        /// A holding's value is AvailVol × MarketPrice, counted only when AvailVol and AvgPrice
        /// both have values, with a missing MarketPrice taken as 0. Example: holdings worth 100 ×
        /// 10 = 1000 and 300 × 10 = 3000 give a total of 4000 and percentages of 25 and 75.
        /// </summary>
        private void ComputePortfolioGraphPercentage()
        {
            decimal TotalOverAllAccount = new decimal(0.00);
            if(!response.IsError() && response.SecuritiesPort != null)
            {
                //Find sum of networth for all symbol
                foreach (SecuritiesPortEntity c in response.SecuritiesPort)
                {
                    if (c.AvailVol.HasValue && c.AvgPrice.HasValue)
                    {
                        c.AvaiVol_X_MarketPrice = ((decimal)c.AvailVol.GetValueOrDefault(0)) * (c.MarketPrice.GetValueOrDefault(0));
                        TotalOverAllAccount += c.AvaiVol_X_MarketPrice;
                    }
                }

                //Find percentage
                foreach (SecuritiesPortEntity c in response.SecuritiesPort)
                {
                    // With a zero total no percentages are set, which avoids dividing by zero;
                    // skipped holdings keep whatever GraphPercentage they already had.
                    if (TotalOverAllAccount != 0)
                    {
                        if (c.AvailVol.HasValue && c.AvgPrice.HasValue)
                        {
                            c.GraphPercentage = (c.AvaiVol_X_MarketPrice / TotalOverAllAccount) * 100;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Joins each holding's value, converted to double, with semicolons in list order; the
        /// example above gives "1000;3000". The trailing delimiter is trimmed, and an empty list
        /// gives "".
        /// </summary>
        private string CreateDataToSendGraphService()
        {
            string getData = "";
            char delimiter = ';';
            if (!response.IsError() && response.SecuritiesPort != null)
            {
                int i = 0;
                foreach (SecuritiesPortEntity c in response.SecuritiesPort)
                {
                    getData += (((double)c.AvaiVol_X_MarketPrice).ToString() + delimiter);
                    i++;
                }
                getData = getData.TrimEnd(delimiter);
            }

            return getData;
        }

        /// <summary>
        /// Joins the symbols in the same order as the value string, so the nth value and the nth
        /// symbol describe the same holding, e.g. "AAA;BBB".
        /// </summary>
        private string CreateSymbolToSendGraphService()
        {
            string getData = "";
            char delimiter = ';';
            if (!response.IsError() && response.SecuritiesPort != null)
            {
                int i = 0;
                foreach (SecuritiesPortEntity c in response.SecuritiesPort)
                {
                    getData += (c.Symbol + delimiter);
                    i++;
                }
                getData = getData.TrimEnd(delimiter);
            }

            return getData;
        }

        /// <summary>
        /// Raised when the graph control finishes loading; together with Navigating it keeps the
        /// graph flag in step with the control.
        /// </summary>
        private void PieGraph_Navigated(object sender, EventArgs e)
        {
            _isGraphCompleted = true;
            setWaitingSign();
        }

        private void PieGraph_Navigating(object sender, EventArgs e)
        {
            _isGraphCompleted = false;
            setWaitingSign();
        }

        /// <summary>
        /// True only when the portfolio fetch, the biller fetch and the graph have all finished.
        /// </summary>
        private Boolean IsAllLoaded()
        {
            return _isGraphCompleted && _isBillerCompleted && _isPorfolioCompleted;
        }
        /// <summary>
        /// Called after every flag change so the indicator reflects the current state of all three.
        /// </summary>
        private void setWaitingSign()
        {
            IsShowWaitingSign = !IsAllLoaded();
        }

    }
}
