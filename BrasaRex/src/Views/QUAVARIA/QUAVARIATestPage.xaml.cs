/*
 * Test page that adds one SecuritiesStatementRow with a credit line of 200000, loads the graph
 * with the token "False||", and binds the page to itself.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.QUAVARIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QUAVARIATestPage : ContentPage
    {
        decimal _test;
        public decimal Test 
        { 
            get
            {
                return _test;
            }
            set
            {
                _test = value;
                // With no argument the caller's name "Test" is raised, so bindings to Test
                // refresh.
                OnPropertyChanged();
            }
        }

        public QUAVARIATestPage()
        {
            int c = 200000;
            InitializeComponent();

            Test = 31256532M;

            mainStackLayout.Children.Add(new SecuritiesStatementRow { CreditLine = c });
            webview.BindingGraph(false, "", "");
            BindingContext = this;
        }
    }
}
