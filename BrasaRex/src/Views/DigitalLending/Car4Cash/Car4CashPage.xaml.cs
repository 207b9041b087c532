/*
 * Builds and handles the Car4Cash menu page, a list of zero to two choices chosen by the integer
 * flag passed to the constructor. Each choice is tagged with a DataModelType, and the selection
 * handler switches on that tag. On each appearance, Loading copies the stored draft into
 * Car4CashDraftModel.Current on a background task, then on the main thread CreateChoice fills
 * DataList and binds it to listView. The counts shown next to choices come from
 * Car4CashDraftModel.ListApplication. Selecting a choice starts a new application, resumes or
 * deletes the draft depending on an alert answer, or opens the application list.
 */
namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using BrasaRex.DTO;
    using BrasaRex.Resources;
    using BrasaRex.SAL;
    using BrasaRex.Services;
    using BrasaRex.Views.Custom;

    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Xaml.Internals;

    public partial class Car4CashPage
    {
        /// <summary>
        /// Backing field for IsIndicatorRunning; Loading sets it to true at the start and back to
        /// false once the list is built.
        /// </summary>
        private bool _isIndicatorRunning;

        /// <summary>
        /// Flag stored by the constructor and read by CreateChoice; any value other than 2 to 5
        /// leaves the list empty.
        /// </summary>
        private int _appType;

        /// <summary>
        /// The setter raises change notification on every set, even when the value is unchanged,
        /// and the page is its own BindingContext, so bindings resolve against this property.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        /// <summary>
        /// The one list instance shown in listView; CreateChoice clears and refills it rather than
        /// replacing it.
        /// </summary>
        private List<DataModel> DataList { get; set; } = new List<DataModel>();

        /// <summary>
        /// Exceptions are logged and swallowed, so a failure in InitializeComponent leaves a partly
        /// built page instead of throwing to the caller.
        /// </summary>
        public Car4CashPage(int appTypeFlag)
        {
            try
            {
                _appType = appTypeFlag;
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                this.BindingContext = this;
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Runs every time the page appears, so returning from a pushed page rebuilds the choices
        /// and refreshes their counts. Loading is started without being awaited and handles its own
        /// errors.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                PrinoMex.Current.PostPageView("Car4CashMenuOption", "Car4CashApply");
                Task.Run(this.Loading);
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the user cannot leave this page with
        /// the back button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so every change to page state or controls is queued to the
        /// main thread.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                    {
                        IsIndicatorRunning = true;
                    });

                FullWaitingSign.ShowWaitingSign(this);

                // A failure while reading the draft is only logged; the list is still built, using
                // whatever Current held before.
                try
                {
                    Car4CashDraftModel.Current = Car4CashDraftModel.DraftData;
                }
                catch (Exception e)
                {
                    Helper.DebugError(this, e);
                }

                // This work is queued, not awaited, so the finally block can remove the waiting
                // sign before the list is actually rebuilt.
                Device.BeginInvokeOnMainThread(() =>
                    {
                        this.CreateChoice();
                        this.BindingContext = this;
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

        /// <summary>
        /// Maps the flag to entries: 2 gives continue; 3 gives new and status; 4 gives continue and
        /// status; 5 gives status only.
        /// </summary>
        private void CreateChoice()
        {
            this.DataList?.Clear();

            switch (_appType)
            {
                case 2:
                    this.CreateContinueApp();
                    break;

                case 3:
                    this.CreateNewApp();
                    this.CreateStatusApp();
                    break;

                case 4:
                    this.CreateContinueApp();
                    this.CreateStatusApp();
                    break;

                case 5:
                    this.CreateStatusApp();
                    break;
            }

            // ItemsSource is reset to null first because the same list instance is assigned again,
            // and reassigning it directly might not reload the rows.
            this.listView.ItemsSource = null;
            this.listView.ItemsSource = this.DataList;
        }

        private void CreateNewApp()
        {
            this.DataList?.Add(
                new DataModel
                    {
                        Title = Car4CashResources.car4cashpage_register_text,
                        Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.small_digital_lending_for_loan_product_registered.png"),
                        TypeX = DataModelType.Register
                    });
        }

        private void CreateContinueApp()
        {
            // Counts applications whose flagCase is "Draft". The continue entry is added even when
            // the count is zero, in which case its title has no count suffix.
            var total = Car4CashDraftModel.ListApplication.ListApplication.Count(x => x.flagCase == "Draft");
            this.DataList?.Add(
                new DataModel
                    {
                        Title = this.SetChoiceText(Car4CashResources.car4cashpage_registerdraft_text, total),
                        Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.menu_register_draft.png"),
                        TypeX = DataModelType.RegisterDraft
                    });
        }

        private void CreateStatusApp()
        {
            // Both submitted states count as applications to track, so one in "SubmitApp" and two
            // in "SubmitAppOnProcess" give a total of 3.
            var total = Car4CashDraftModel.ListApplication.ListApplication.Count(x => x.flagCase == "SubmitApp" || x.flagCase == "SubmitAppOnProcess");
            this.DataList?.Add(
                new DataModel
                    {
                        Title = this.SetChoiceText(Car4CashResources.car4cashpage_registerstatus_text, total),
                        Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.menu_register_status.png"),
                        TypeX = DataModelType.RegisterStatus
                    });
        }

        /// <summary>
        /// Appends the count only when it is positive. For example, 3 gives "text (3)", and 1234
        /// gives "text (1,234)" with the current culture's group separator; 0 returns the text
        /// unchanged.
        /// </summary>
        private string SetChoiceText(string txt, int total)
        {
            if (total <= 0)
            {
                return txt;
            }

            return txt + " (" + total.ToString("N0") + ")";
        }

        /// <summary>
        /// The handler does its work on a background task so it can block on network calls, and
        /// every navigation is queued back to the main thread.
        /// </summary>
        private void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            Task.Run(
                async () =>
                    {
                        try
                        {
                            if (this.listView.SelectedItem != null)
                            {
                                if (!(e.SelectedItem is DataModel item))
                                {
                                    return;
                                }

                                if (item.TypeX == DataModelType.Register)
                                {
                                    // The new-application path continues only when this check for
                                    // "43" returns true; otherwise nothing is posted, cleared or
                                    // pushed.
                                    var digitalLendingResult = PrinoMex.Current.isCircuitBreaker("43", this, true, "MENU");
                                    if (digitalLendingResult)
                                    {
                                        PrinoMex.Current.PostEvent("ApplyCar4Cash", "ClickApplyForCar4Cash", "Y");
                                        // Clearing the current draft makes the detail page start a
                                        // fresh application.
                                        Car4CashDraftModel.Current.Clear();

                                        Device.BeginInvokeOnMainThread(
                                            async () =>
                                                {
                                                    var page = new Car4CashPageDetail();
                                                    await NavigationUtils.PushPageWithoutTabBar(this, page);
                                                });
                                    }
                                }
                                else if (item.TypeX == DataModelType.RegisterDraft)
                                {
                                    // The alert is shown on the main thread and its answer is
                                    // awaited here: true resumes the draft, and false deletes it.
                                    var alertResult = await Device.InvokeOnMainThreadAsync(async () => await CustomActionAlert.DisplayAlert(Car4CashResources.car4cash_alerttitle, Car4CashResources.car4cash_alertmessage, Car4CashResources.car4cash_alertaccept, Car4CashResources.car4cash_alertcancel, false, DestructionPosition.Right, false, true));

                                    if (alertResult)
                                    {
                                        FullWaitingSign.ShowWaitingSign(this);

                                        // Lets pages be constructed on the main thread while their
                                        // result is handed back to this background task.
                                        var sourceNewPage = new TaskCompletionSource<Page>();
                                        PrinoMex.Current.PostEvent("ApplyCar4Cash", "ClickContinueOnDraftCar4Cash", "Y");
                                        // The page is chosen from the saved progress point: 8 or
                                        // more goes to confirmation, 6 to 7 to the document photo
                                        // list, 2 to 5 to the address page, 1 to profile
                                        // confirmation, and anything lower to the detail page. For
                                        // example, 7 fetches the required document list and then
                                        // opens the photo list.
                                        if (Car4CashDraftModel.DraftData.LatestSavePoint >= 8)
                                        {
                                            Device.BeginInvokeOnMainThread(() => sourceNewPage.SetResult(new Car4CashConfirmInformation()));
                                        }
                                        else if (Car4CashDraftModel.DraftData.LatestSavePoint >= 6)
                                        {
                                            // Only HaveSlip equal to true selects "Employee";
                                            // false and null both select "Self Employed".
                                            var emp = Car4CashDraftModel.Current.Page3IncomeInfo.HaveSlip is true ? "Employee" : "Self Employed";
                                            var taskzxc1 = Task.Run(async () => Car4CashDraftModel.Current.ReqDocList = await PrinoMex.Current.Connection.C4CRequestDocumentList(emp));
                                            // Waiting here makes sure ReqDocList is stored before
                                            // the photo page is constructed.
                                            await Task.WhenAll(taskzxc1);

                                            Device.BeginInvokeOnMainThread(() => sourceNewPage.SetResult(new Car4CashTakePhotoDocList(true)));
                                        }
                                        else if (Car4CashDraftModel.DraftData.LatestSavePoint >= 2)
                                        {
                                            var taskzxc1 = Task.Run(async () => Car4CashDraftModel.Current.CustomerInfo = await PrinoMex.Current.Connection.C4CCheckAccount());
                                            var taskzxc2 = Task.Run(async () => Car4CashDraftModel.Current.ResponseDataAddressList = await PrinoMex.Current.Connection.C4CListDGLAddressValue());
                                            // The two fetches run concurrently, and the page is
                                            // created only after both results are stored on
                                            // Current.
                                            await Task.WhenAll(taskzxc1, taskzxc2);

                                            Device.BeginInvokeOnMainThread(() => sourceNewPage.SetResult(new Car4CashPersonalInfoPage2_Address()));
                                        }
                                        else if (Car4CashDraftModel.DraftData.LatestSavePoint == 1)
                                        {
                                            var taskzxc1 = Task.Run(async () => Car4CashDraftModel.Current.CustomerInfo = await PrinoMex.Current.Connection.C4CCheckAccount());
                                            var taskzxc2 = Task.Run(async () => Car4CashDraftModel.Current.ResponseDataAddressList = await PrinoMex.Current.Connection.C4CListDGLAddressValue());
                                            await Task.WhenAll(taskzxc1, taskzxc2);

                                            Device.BeginInvokeOnMainThread(() => sourceNewPage.SetResult(new Car4CashPersonalInfoPage1_ConfirmProfile()));
                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(() => sourceNewPage.SetResult(new Car4CashPageDetail()));
                                        }

                                        // Reading Result blocks this background thread until the
                                        // queued main-thread action has created the page.
                                        var newPage = sourceNewPage.Task.Result;
                                        Device.BeginInvokeOnMainThread(
                                            async () =>
                                                {
                                                    await NavigationUtils.PushPageWithoutTabBar(this, newPage);
                                                    // The waiting sign is removed only after the push
                                                    // has finished.
                                                    FullWaitingSign.RemoveWaitingSign(this);
                                                });
                                    }
                                    else if (!alertResult)
                                    {
                                        FullWaitingSign.ShowWaitingSign(this);
                                        var result = new ResultEntity();

                                        // Deletion uses the DraftId and LatestSavePoint on
                                        // Current, which Loading copied from DraftData. WaitAll
                                        // blocks until result has been assigned.
                                        var taskzxc1 = Task.Run(async () => result = await PrinoMex.Current.Connection.C4CDeleteDraftData(Car4CashDraftModel.Current.DraftId, Car4CashDraftModel.Current.LatestSavePoint));

                                        Task.WaitAll(taskzxc1);

                                        // On success, the draft is cleared and the empty state is
                                        // saved. A fresh detail page is then pushed, and
                                        // DigitalLendingPage.RemovePage is called for this page.
                                        if (!result.IsError())
                                        {
                                            Car4CashDraftModel.Current.Clear();
                                            Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);

                                            Device.BeginInvokeOnMainThread(
                                                async () =>
                                                    {
                                                        await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashPageDetail());
                                                        DigitalLendingPage.RemovePage<Car4CashPage>(this);
                                                        FullWaitingSign.RemoveWaitingSign(this);
                                                    });
                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(
                                                async () =>
                                                    {
                                                        // Only IsUnsuccessPage equal to true shows the
                                                        // unsuccess page; false or null shows the generic
                                                        // error dialog.
                                                        if (result.IsUnsuccessPage == true)
                                                        {
                                                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, string.Empty, string.Empty, true, true, null, false, null));
                                                        }
                                                        else
                                                        {
                                                            await ErrorUtils.ShowErrorDialog(this, result);
                                                        }

                                                        FullWaitingSign.RemoveWaitingSign(this);
                                                    });
                                        }
                                    }
                                }
                                else if (item.TypeX == DataModelType.RegisterStatus)
                                {
                                    PrinoMex.Current.PostEvent("ApplyCar4Cash", "ClickTrackCar4CashApplication", "Y");
                                    // Unlike the other branches, this one uses the page's own
                                    // Navigation.PushAsync instead of NavigationUtils.
                                    Device.BeginInvokeOnMainThread(async () => await this.Navigation.PushAsync(new Car4CashApplicationListPage()));
                                }
                            }

                            // This also runs when no item is selected, and on the resume path it
                            // can run before the queued push has finished.
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        catch (Exception ex)
                        {
                            // Logging, hiding the waiting sign and showing the error are all done
                            // on the main thread.
                            Device.BeginInvokeOnMainThread(
                                async () =>
                                    {
                                        Helper.DebugError(this, ex);
                                        FullWaitingSign.RemoveWaitingSign(this);
                                        await ErrorUtils.ShowErrorDialog(this, ex);
                                    });
                        }
                    });
        }

        /// <summary>
        /// Tags each list entry so that OnSelection can branch on it.
        /// </summary>
        public enum DataModelType
        {
            Register = 1,

            RegisterDraft = 2,

            RegisterStatus = 3
        }

        /// <summary>
        /// Row model for listView. Title may carry a count suffix added by SetChoiceText.
        /// </summary>
        public class DataModel
        {
            public string Title { get; set; }

            public ImageSource Image { get; set; }

            public DataModelType TypeX { get; set; }
        }
    }
}
