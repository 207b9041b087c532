/*
 * Shows a horizontally scrolling row of currency tabs built from a bound collection and reports
 * which currency the user taps. Binding a non-empty collection selects its first entry, resets
 * _oldIndex to 0 and rebuilds one tab per entry, each bound to its entity's flag path, currency
 * and selection flag. A tap runs ItemClickedCommand with the tab's position, and ItemClicked uses
 * it to move the selection flag and pass the new currency to Callback.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.TravelCard;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrencyTabbedBar : ContentView
    {
        /// <summary>
        /// ItemsSource below is a plain auto-property, so this change handler is what copies the
        /// bound collection into it for the tab code.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(ObservableCollection<CurrencyTabbedBarEntity>),
            typeof(CurrencyTabbedBar), null, BindingMode.TwoWay, propertyChanged: ItemsSourcePropertyChanged);

        public ObservableCollection<CurrencyTabbedBarEntity> ItemsSource { get; set; }

        static void ItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as CurrencyTabbedBar;
            if (control == null)
            {
                return;
            }
            var oldItemsSource = oldValue as ObservableCollection<CurrencyTabbedBarEntity>;
            var newItemsSource = newValue as ObservableCollection<CurrencyTabbedBarEntity>;

            // Set the new ItemsSource:
            if (newItemsSource != null)
            {
                // An empty collection leaves the existing tabs, ItemsSource and _oldIndex as they were.
                if (newItemsSource.Count > 0)
                {
                    control.ItemsSource = newItemsSource;
                    // Entry 0 becomes selected and _oldIndex must match it, so that the first tap
                    // on another tab clears entry 0's flag.
                    control.ItemsSource[0].IsSelected = true;
                    control._oldIndex = 0;
                    control.CreateTabbedBar();
                }
            }
            else
            {
                // A null new value keeps the previous collection instead of clearing it, and the
                // tabs are not rebuilt.
                control.ItemsSource = oldItemsSource;
            }
        }

        public ICommand ItemClickedCommand { get; set; }

        public LoadTransaction Callback { get; set; }

        public static readonly BindableProperty CallbackProperty =
                    BindableProperty.Create("Callback", typeof(LoadTransaction),
            typeof(CurrencyTabbedBar), null, BindingMode.TwoWay, propertyChanged: CallbackPropertyChanged);

        static void CallbackPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as CurrencyTabbedBar;
            if (control == null)
            {
                return;
            }
            var oldItemsSource = oldValue as LoadTransaction;
            var newItemsSource = newValue as LoadTransaction;

            if (newItemsSource != null)
            {
                control.Callback = newItemsSource;
            }
            else
            {
                // As with ItemsSource, clearing the binding keeps the previous callback.
                control.Callback = oldItemsSource;
            }
        }


        public CurrencyTabbedBar()
        {
            // This is created before InitializeComponent and before any tab exists, because each
            // tab's tap gesture binds to it and passes its column index as the int parameter.
            ItemClickedCommand = new Command<int>((x) => {
                ItemClicked(x);
            });
            InitializeComponent();
        }

        /// <summary>
        /// Position in ItemsSource of the entity currently marked selected, which ItemClicked uses
        /// to clear the old flag.
        /// </summary>
        private int _oldIndex;

        private void CreateTabbedBar() 
        {
            // Clearing first stops repeated rebuilds from stacking old tabs.
            TabbedBar.Children.Clear();
            int i = 0;
            foreach (var item in ItemsSource)
            {

                var barItem = new CurrencyTabbedBarItem()
                {
                    HeightRequest = 55,
                    WidthRequest = 110,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                };
                barItem.SetBinding(CurrencyTabbedBarItem.CcyFlagPathProperty, new Binding { Source = item, Path = "CcyFlagPath" });
                barItem.SetBinding(CurrencyTabbedBarItem.CcyProperty, new Binding { Source = item, Path = "Ccy" });
                barItem.SetBinding(CurrencyTabbedBarItem.IsSelectedProperty, new Binding { Source = item, Path = "IsSelected" });

                barItem.TapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = this, Path = "ItemClickedCommand" });
                barItem.TapGesture.CommandParameter = i;

                // Each tab goes in column i, row 0, and its tap parameter is the same i, so the
                // index ItemClicked receives lines up with ItemsSource.
                TabbedBar.Children.Add(barItem, i, 0);
                i++;
            }
            // The row is 110 wide per tab, matching WidthRequest, so four currencies give 440.
            TabbedBar.WidthRequest = i * 110;
        }

        public void TabbedBarScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (TabbedBarScrollView.ScrollX <= 0)
            {
                TabbedBarScrollView.ScrollToAsync (0, 0, false);
                return;
            }
            // This is the largest valid offset: content 440 wide in a 300-wide view gives 140, so
            // a scroll at or past 140 is pulled back to 140 without animation.
            var width = TabbedBarScrollView.ContentSize.Width - TabbedBarScrollView.Width;
            if(width <= e.ScrollX)
            {
                TabbedBarScrollView.ScrollToAsync(width, 0, false);
            }

        }

        public void ItemClicked(int index)
        {
            // Tapping the tab that is already selected does nothing, so Callback is not fired
            // again for the same currency.
            if (index == _oldIndex)
            {
                return;
            }
            // The new flag is set before the old one is cleared, and Callback then receives the
            // tapped entity's Ccy.
            ItemsSource[index].IsSelected = true;
            ItemsSource[_oldIndex].IsSelected = false;
            _oldIndex = index;
            Callback?.Invoke(ItemsSource[index].Ccy);
        }
    }
}
