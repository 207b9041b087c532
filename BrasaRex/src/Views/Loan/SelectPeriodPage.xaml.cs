/*
 * Shows a list of dates as month-and-year periods in a modal page, lets the user pick one, and
 * broadcasts the picked position before closing. The constructor builds MenuList from the given
 * array before the XAML loads. A list selection stores the picked index, and the confirm button
 * sends it via MessagingCenter under "loan-selected-period", then pops the modal.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Loan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectPeriodPage : ContentPage
    {
        public DateTime[] listHistoryDate;
        /// <summary>
        /// -1 means nothing has been picked yet; confirming without a selection sends -1.
        /// </summary>
        private int indexHistorySelected = -1;
        public SelectPeriodPage(DateTime[] items)
        {
            BeforeInitialForm(items);
            InitializeComponent();
            AfterInitialForm();
        }
        public ObservableCollection<PeriodList> MenuList { get; set; }
        private Task<Page> LogOutAndClose()
        {
            // Pops the modal stack, so this page must have been shown with PushModalAsync.
            return this.Navigation.PopModalAsync();
        }
        public async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await LogOutAndClose();
        }
        private void AfterInitialForm()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                // The page binds to itself, so the XAML can reach MenuList directly.
                this.BindingContext = this;
            }
            catch (Exception)
            {
            }
        }
        private void BeforeInitialForm(DateTime[] items)
        {
            try
            {
                listHistoryDate = items;
                if (MenuList == null) MenuList = new ObservableCollection<PeriodList>();
                MenuList.Clear();
                if (listHistoryDate != null && listHistoryDate.Length > 0)
                {
                    for (int i = 0; i < listHistoryDate.Length; i++)
                    {
                        // Each entry shows the full month name and four-digit year in the current
                        // culture, and PeriodIndex keeps the entry's position in the source array
                        // so the sent index maps back to the caller's items.
                        MenuList.Add(new PeriodList() { PeriodName = string.Format("{0:MMMM yyyy}", listHistoryDate[i]), PeriodIndex = i });
                    }
                }
                OnPropertyChanged("MenuList");
            }
            catch (Exception)
            {
            }
        }
        protected void HistoryPeriodSelection_ItemSelected(Object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem != null)
                {
                    // The cast gives null if the item is not a PeriodList, and the empty catch
                    // then swallows the error.
                    indexHistorySelected = (e.SelectedItem as PeriodList).PeriodIndex;
                }
            }
            catch (Exception)
            {
            }
        }
        private async void SelectedPeriod_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The message is sent before the page closes, so subscribers receive the index
                // first.
                MessagingCenter.Send<SelectPeriodPage, int>(this, "loan-selected-period", indexHistorySelected);

                await LogOutAndClose();
            }
            catch (Exception)
            {
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
