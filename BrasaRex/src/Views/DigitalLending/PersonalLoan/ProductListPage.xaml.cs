/*
 * Lists the loan applications held in RegisterStatusDetailModel.Current and opens a status page
 * for the one tapped. The constructor binds the page to itself for TextTitle. OnAppearing clears
 * the tap guard and starts Loading, which sets the list source on the main thread. OnSelection
 * stores the tapped application as ApplicationCurrent before pushing ProductStatusPage, and a flag
 * ignores further taps until that push finishes.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using BrasaRex.Services;

namespace BrasaRex.Views.DigitalLending.PersonalLoan
{
    public partial class ProductListPage : ContentPage
    {
        private string _textTitle;
        /// <summary>
        /// Set while a tap is being handled; cleared on appearing and after the pushed page is
        /// awaited.
        /// </summary>
        private bool _isSelected;

        public string TextTitle
        {
            get => _textTitle;
            set
            {
                _textTitle = value;
                OnPropertyChanged(nameof(TextTitle));
            }
        }

        public ProductListPage()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                SetTitle();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }

            // Placed outside the try so the page still binds to itself when initialization throws.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            _isSelected = false;
            try
            {
                base.OnAppearing();

                // Not awaited; Loading catches and reports its own exceptions.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Nulling first makes the list rebind even when the same collection instance
                    // is assigned again.
                    listView.ItemsSource = null;
                    listView.ItemsSource = RegisterStatusDetailModel.Current.ApplicationList;
                    // A null list compares as false here, so the label shows only for an empty
                    // list.
                    NoDataLabel.IsVisible = RegisterStatusDetailModel.Current.ApplicationList?.Count == 0;
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);

                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // Runs once the main-thread update is queued, not after it has run.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void SetTitle()
        {
            TextTitle = BrasaRex.Resources.DigitalLendingResources.digital_lending_for_loan_product_registered_status;
        }

        private async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            if (_isSelected)
            {
                return;
            }

            _isSelected = true;

            try
            {
                var item = e.SelectedItem as DTO.DigitalLending.DGLApplicationEntity;
                // Clearing SelectedItem below raises this handler again with a null item, which
                // stops here.
                if (item == null)
                {
                    return;
                }

                FullWaitingSign.ShowWaitingSign(this);

                RegisterStatusDetailModel.Current.ApplicationCurrent = item;

                _isSelected = true;

                await NavigationUtils.PushPageWithoutTabBar(this, new ProductStatusPage(item));

                _isSelected = false;

                FullWaitingSign.RemoveWaitingSign(this);

                // Clearing the highlight lets the same row be tapped again later.
                listView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);

                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
