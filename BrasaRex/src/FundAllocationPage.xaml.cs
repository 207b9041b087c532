/*
 * Shows a fund's allocation. On first appearance it builds one colored legend entry per holding in
 * the port list, alternating between left and right columns, then asks the pie graph to draw from
 * the data and symbol strings passed in. The constructor stores those inputs and binds the page to
 * itself.
 */
using BrasaRex.DTO;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FundAllocationPage : ContentPage
	{
        private string _title;
        /// <summary>
        /// Hides the base Title; the setter raises change notification so bindings to this page
        /// update.
        /// </summary>
        public new string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private SecuritiesPortList _portList;
        /// <summary>
        /// Keeps OnAppearing from adding the legend again, which would duplicate entries when the
        /// page reappears.
        /// </summary>
        private bool _isLoaded = false;
        private string _data, _symbol;

        private string[] _color = { "#00b7ad", "#007c6e", "#0f61a1", "#00e8b0", "#5491f6",
            "#5276c4", "#d4e24e", "#fec500", "#ff9d25", "#df433f", "#c03944",
            "#de4b77", "#d52121", "#9d1212", "#1c3b7c", "#adbc20", "#ac5900",
            "#00645f", "#ff939c", "#ffd955"
        };

        public FundAllocationPage (SecuritiesPortList portList, string data, string symbol, string title)
		{
			InitializeComponent ();

            NavigationPage.SetHasNavigationBar(this, false);
            this._portList = portList;
            this._data = data;
            this._symbol = symbol;
            this.Title = title;
            this.BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_isLoaded)
            {
                int count = 0;
                foreach (SecuritiesPortEntity item in _portList.SecuritiesPort)
                {
                    // Wraps the index into the 20-color palette, so the 21st holding (count 20)
                    // gets the first color again.
                    count = count % 20;
                    var port = new Views.QUAVARIA.PortSymbol
                    {
                        ImageColor = Color.FromHex(_color[count]),
                        Symbol = item.Symbol,
                        Percentage = item.GraphPercentage.GetValueOrDefault(0).ToString("0.00") + "%",
                    };
                    // Even positions go left and odd go right; wrapping at 20 keeps this
                    // alternation because 20 is even.
                    if (count % 2 == 0)
                    {
                        port.Margin = new Thickness(15,10,15,10);
                        LeftStackLayout.Children.Add(port);
                    }
                    else
                    {
                        port.Margin = new Thickness(15, 10, 15, 10);
                        RightStackLayout.Children.Add(port);
                    }
                    count++;
                }
                // Runs once per page, after the legend is filled.
                PieGraph.BindingGraph(true, _data, _symbol);
                _isLoaded = true;
            }


        }
    }
}
