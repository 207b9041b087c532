/*
 * Lists the user's submitted Car4Cash applications and opens the status page for the one tapped.
 * On first appearance, Loading runs in the background and builds display rows from the shared
 * draft model's application list, keeping only submitted cases. OnSelection maps a tapped row back
 * to its entity by the reference number. It then stores that entity in the shared draft and
 * feedback models before pushing the status page. The hardware back button is consumed.
 */
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashApplicationListPage : ContentPage
    {
        /// <summary>
        /// Backing field for IsIndicatorRunning, whose setter raises a change notification so
        /// bindings on this page refresh.
        /// </summary>
        bool _isIndicatorRunning = false;
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        /// <summary>
        /// Gates the load in OnAppearing; it is only assigned here, so Loading runs on every
        /// appearance.
        /// </summary>
        bool _isFirstLoad = true;
        public Car4CashApplicationListPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // The page is its own binding context so the XAML can bind to IsIndicatorRunning.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                PrinoMex.Current.PostPageView("Car4CashTrackStatus", "Car4CashApply");
                if (_isFirstLoad)
                {
                    // Loading catches its own exceptions, so the returned task is not awaited.
                    Task.Run(Loading);
                }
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
                // Bound properties and the list view are touched only through the main thread,
                // since Loading runs on a pool thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(() =>
                {
                    // ItemsSource is cleared before the rebuilt list is assigned, so the view
                    // starts from an empty source.
                    listView.ItemsSource = null;
                    // Same filter as OnSelection, so every row shown can be matched back to an
                    // entity there.
                    var listapplication = Car4CashDraftModel.ListApplication.ListApplication.FindAll(x => x.flagCase == "SubmitApp" || x.flagCase == "SubmitAppOnProcess");
                    var list_application = new System.Collections.Generic.List<LoanApplicationData>();
                    foreach (var value in listapplication)
                    {
                        // The reference text is the application-number resource prefix followed by
                        // fenlarexRefNo, and OnSelection relies on that exact shape.
                        list_application.Add(new LoanApplicationData
                        {
                            EditedFenlarexRefNo = $"{Car4CashResources.car4cashapplicationlistpage_application_no}{value.fenlarexRefNo}",
                            EditedUpdatedDate = $"{Car4CashResources.car4cashapplicationlistpage_submit_date}{value.updatedDate.ToDateStringFormatDisplayOnlyThaiBE()} {value.updatedDate.ToTimeStringFormat(true, false)}",
                        }
                        );
                    }
                    listView.ItemsSource = list_application;
                    BindingContext = this;
                    IsIndicatorRunning = false;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        private async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var datalistapplication = e.SelectedItem as LoanApplicationData;
                if (datalistapplication == null)
                {
                    return;
                }
                BrasaRex.DTO.Car4Cash.C4CApplicationEntity datacurentlistapplication = new BrasaRex.DTO.Car4Cash.C4CApplicationEntity();
                var listapplication = Car4CashDraftModel.ListApplication.ListApplication.FindAll(x => x.flagCase == "SubmitApp" || x.flagCase == "SubmitAppOnProcess");
                foreach (var item in listapplication)
                {
                    // Stripping the prefix recovers the raw number, e.g. prefix "No. " and row
                    // "No. 123" give "123". If several entities match, the last one wins.
                    if (datalistapplication.EditedFenlarexRefNo.Replace(Car4CashResources.car4cashapplicationlistpage_application_no, "") == item.fenlarexRefNo)
                    {
                        datacurentlistapplication = item;
                        Car4CashDraftModel.Current.DraftId = datacurentlistapplication.fenlarexRefNo;
                    }
                }
                if (datacurentlistapplication == null)
                {
                    return;
                }
                FullWaitingSign.ShowWaitingSign(this);
                // The chosen entity is handed to the status page through this shared static model
                // rather than a constructor argument.
                Car4CashFeedBackModel.FeedBackModel = datacurentlistapplication;
                await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashApplicationStatusPage());
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back press, so this page cannot be left that
            // way.
            return true;
        }
    }
}
