/*
 * Shows the period strings passed in by the caller as selectable rows and remembers the position
 * of the last row tapped. When the user confirms, it broadcasts that position through
 * MessagingCenter under "selected-period" and then closes the modal. The constructor builds
 * MenuList before InitializeComponent, then binds the page to itself.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services.CreditCardServices;
using System.Collections.ObjectModel;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.CreditCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectPeriodPage : ContentPage
    {
        public string[] listHistoryDate;
        public ObservableCollection<PeriodList> MenuList { get; set; }
        /// <summary>
        /// Starts at -1, so confirming without tapping a row sends -1; otherwise it holds the
        /// PeriodIndex of the last selected row.
        /// </summary>
        int indexHistorySelected = -1;

        public SelectPeriodPage(string[] items)
        {
            // Runs before InitializeComponent, so MenuList already holds its rows when the XAML
            // bindings first read it.
            BeforeInitialForm(items);
            InitializeComponent();
            AfterInitialForm();
        }
         
        private Task<Page> LogOutAndClose()
        {
            // Pops the topmost modal page, which closes this page when it was pushed modally.
            return Navigation.PopModalAsync();
        }

        private void AfterInitialForm()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                // Binding the page to itself exposes MenuList to the XAML.
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
            }

        }

        private void BeforeInitialForm(string[] items)
        {
            try
            { 
                listHistoryDate = items; 

                if(MenuList == null)
                {
                    MenuList = new ObservableCollection<PeriodList>(); 
                } 

                MenuList.Clear();

                if (listHistoryDate != null && listHistoryDate.Length > 0)
                {
                    for (int i = 0; i < listHistoryDate.Length; i++)
                    {
                        // PeriodIndex is the row's position in items; for example, items
                        // {"Jan","Feb"} gives indexes 0 and 1.
                        MenuList.Add(new PeriodList() {PeriodName = listHistoryDate[i], PeriodIndex = i });
                    }
                }
                  
                OnPropertyChanged(nameof(MenuList));
            }
            catch (Exception ex)
            {
            }
        }

        protected void HistoryPeriodSelection_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // SelectedItem is null when the selection is cleared, and the previous index is
                // kept.
                if (e.SelectedItem != null)
                {
                    indexHistorySelected = (e.SelectedItem as PeriodList).PeriodIndex;
                }
            }
            catch (Exception ex)
            {
            }
        }

        public async void CloseButton_Clicked(object sender, EventArgs e)
        {  
            await LogOutAndClose();
        }

        private async void SelectedPeriod_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Subscribers receive the index rather than the period text, so they must map it
                // back into their own array.
                MessagingCenter.Send(this, "selected-period", indexHistorySelected);
                await LogOutAndClose();
            }
            catch (Exception ex)
            {
            } 
        } 

        protected override void OnAppearing()
        {
            base.OnAppearing();
        } 
    }
}
