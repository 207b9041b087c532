/*
 * Shows the list of documents a Car4Cash applicant must photograph and keeps Next disabled until
 * each document has at least one image. The constructor calls SetModel, which takes the required
 * documents from the shared draft or from the server, matches the draft's per-document entries to
 * them by document code, rebuilds the bound ReqDocList rows and sizes the list.
 * UpdateListViewOfRequireDocument runs from SetModel and again on each appearance through Loading;
 * it drops images whose local files are gone, sets each row's icon and sets the Next state.
 * Tapping a row opens the image list or the photo intro for that document's draft entry. Next
 * saves the draft at save point 8 and then moves to the confirmation or failure page, with all
 * document state held in Car4CashDraftModel.Current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Basic;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashTakePhotoDocListMore : ContentPage
    {
        /// <summary>
        /// Required documents for this application, taken from the draft's cached list or fetched
        /// in SetModel; its document codes decide which draft entries are added or removed.
        /// </summary>
        private BrasaRex.DTO.DigitalLending.DGLRequireDocumentList ResponseDataRequireDocumentList { get; set; } = new DTO.DigitalLending.DGLRequireDocumentList();
        /// <summary>
        /// Rows bound to the list view, one per draft entry that has a RequireDocument; rebuilt in
        /// SetModel and read by UpdateListViewOfRequireDocument to set icons and the Next state.
        /// </summary>
        public ObservableCollection<DataList> ReqDocList { get; set; } = new ObservableCollection<DataList>();

        /// <summary>
        /// Embedded resource shown on a row whose document has no image; the same name is the
        /// default of DataList.ImageShowInitial.
        /// </summary>
        private const string ImageInitial = "BrasaRex.Images.DigitalLending.Car4Cash.CameraIcon.png";

        /// <summary>
        /// Embedded resource shown on a row whose document has at least one image.
        /// </summary>
        private const string ImageDone = "BrasaRex.Images.DigitalLending.utilityTick.png";

        private string _txtImageIntro;

        public string TxtImageIntro
        {
            get { return _txtImageIntro; }
            set
            {
                _txtImageIntro = value;
                OnPropertyChanged(nameof(TxtImageIntro));
            }
        }

        private bool _isNextButtonEnabled;

        private CustomStatusBar StatusBar;

        /// <summary>
        /// Set by UpdateListViewOfRequireDocument; the change notification lets bindings see the
        /// new value, since the page is its own BindingContext.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get
            {
                return _isNextButtonEnabled;
            }
            set
            {
                _isNextButtonEnabled = value;
                OnPropertyChanged(nameof(IsNextButtonEnabled));
            }
        }

        public Car4CashTakePhotoDocListMore()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);//this will hide navigation bar
                InitializeComponent();
                // The status bar handler is attached only when StatusBar is non-null at this
                // point.
                if (StatusBar != null)
                {
                    StatusBar.GoToFirstPageOfStatus += StatusBar_GoToFirstPageOfStatus;
                }
                // SetModel is async void and not awaited, so BindingContext is set while the
                // document request may still be running; rows appear when SetModel later fills
                // ReqDocList.
                SetModel();
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void StatusBar_GoToFirstPageOfStatus(object sender, BrasaRex.Views.Custom.StatusBarEventArgs e)
        {
            // Only status step 1 is handled: it pushes the address page and then calls RemovePage
            // for Car4CashTakePhotoDocList with this page.
            if (e.StatusNumber == 1)
            {
                await this.PushPageWithoutTabBar(new Car4CashPersonalInfoPage2_Address());
                DigitalLendingPage.RemovePage<Car4CashTakePhotoDocList>(this);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                PrinoMex.Current.PostPageView("Car4CashFenlarexTakePhoto", "Car4CashApply");

                // Loading runs on a thread-pool thread and is not awaited, so OnAppearing returns
                // at once and the refresh happens when the main thread runs the queued work.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The refresh is only queued to the main thread, so the finally block removes the waiting
        /// sign once the work is queued, not after the rows are updated; the catch covers only
        /// showing the sign and queueing.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(
                    () =>
                    {
                        UpdateListViewOfRequireDocument();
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
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        async void SetModel()
        {
            try
            {
                // A list cached in the draft is used as is; the server is asked only when the
                // draft has none.
                if (Car4CashDraftModel.Current.ReqDocList != null)
                {
                    ResponseDataRequireDocumentList = Car4CashDraftModel.Current.ReqDocList;
                }
                else
                {
                    bool? haveSlip = Car4CashDraftModel.Current.Page3IncomeInfo.HaveSlip;
                    // "Employee" is picked only when HaveSlip is true; false or null picks "Self
                    // Employed".
                    string personType = haveSlip == true ? "Employee" : "Self Employed";
                    ResponseDataRequireDocumentList = await PrinoMex.Current.Connection.C4CRequestDocumentList(personType);
                }

                // Draft entries are matched to the required documents by DocCode, with the branch
                // chosen by count alone. An empty draft gets one entry per document; more required
                // documents adds only missing codes, so existing entries keep their images; fewer
                // removes entries whose code is not required. Equal counts leave the draft
                // unchanged. Example: draft CID, PSL with required CID, PSL, BBP adds BBP; draft
                // CID, PSL, BBP with required CID, BBP removes PSL.
                if (Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count == 0)
                {
                    foreach (var obj in ResponseDataRequireDocumentList.Documents)
                    {
                        Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Add(
                            new RequestDocumentModel
                            {
                                RequireDocument = obj,
                            });
                    }
                }
                else if (ResponseDataRequireDocumentList.Documents.Count >
                    Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count)
                {
                    foreach (var obj in ResponseDataRequireDocumentList.Documents)
                    {
                        if (!Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Exists(
                                o => o.RequireDocument.DocCode.Equals(obj.DocCode)))
                        {
                            Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Add(
                                new RequestDocumentModel
                                {
                                    RequireDocument = obj,
                                });
                        }
                    }
                }
                else if (ResponseDataRequireDocumentList.Documents.Count <
                    Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count)
                {
                    Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList
                        .RemoveAll(o => !ResponseDataRequireDocumentList.Documents.Exists(obj =>
                            obj.DocCode == o.RequireDocument.DocCode));
                }

                // Rows come from the draft entries, not the server list, and entries without a
                // RequireDocument are skipped, so each row's Doc is non-null for the lookups by
                // DocMapId.
                ReqDocList?.Clear();
                foreach (RequestDocumentModel req in Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList)
                {
                    if (req.RequireDocument != null)
                    {
                        DataList data = new DataList
                        {
                            Title = req.RequireDocument.NameTh,
                            Doc = req.RequireDocument,
                        };

                        ReqDocList?.Add(data);
                    }
                }

                // One row more than the row count is requested; with 3 rows and a RowHeight of 60
                // this gives 240.
                ReqDocListView.HeightRequest = (ReqDocList.Count + 1) * ReqDocListView.RowHeight;

                UpdateListViewOfRequireDocument();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async void ReqDocList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Ignores anything but a DataList row with a DocMapId, including the null
                // selection raised when SelectedItem is reset below.
                if (!(e.SelectedItem is DataList obj) || obj.Doc == null || !obj.Doc.DocMapId.HasValue)
                {
                    return;
                }

                // The lookup returns the RequestDocumentModel held in the shared draft, so the
                // pushed page works on that same entry.
                var model = GetRequestDocumentModelByDocMapId(obj.Doc.DocMapId);
                if (model != null)
                {
                    FullWaitingSign.ShowWaitingSign(this);

                    // Only CID, PSL and BBP post an analytics event; other codes open their page
                    // with no event.
                    switch (model?.RequireDocument?.DocCode)
                    {
                        case "CID":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakePhotoCitizen", "Y");
                            break;
                        case "PSL":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakePhotoSalarySlip", "Y");
                            break;
                        case "BBP":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakePhotoLicenseBook", "Y");
                            break;
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A document that already has images opens its image list; one with none
                        // opens the intro page with a new, empty image model.
                        if (model.Images != null && model.Images.Count > 0)
                        {
                            var page = new Car4CashTakePhotoImageListMore(model);
                            await this.PushPageWithoutTabBar(page);
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            var page = new Car4CashTakePhotoIntroMore(model, new RequestDocumentModelOfImages());
                            await this.PushPageWithoutTabBar(page);
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    }
                    );
                }
                // Clearing the selection lets the same row be tapped again; it runs before the
                // queued navigation.
                ReqDocListView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakePhotoNext", "Y");

                FullWaitingSign.ShowWaitingSign(this);

                // The draft is marked at save point 8 with the current time before the server save
                // is sent.
                Car4CashDraftModel.Current.LatestSavePoint = 8;
                Car4CashDraftModel.Current.SaveDateTime = DateTime.Now;
                ResultEntity result = await PrinoMex.Current.Connection.C4CSaveDraftData(Car4CashDraftModel.Current.DraftId, Car4CashDraftModel.Current.LatestSavePoint);

                try
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The draft list is saved locally before the result is checked, so it
                        // keeps save point 8 even when the server reports an error.
                        Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                        if (!result.IsError())
                        {
                            await this.PushPageWithoutTabBar(new Car4CashConfirmInformation());
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            await this.PushPageWithoutTabBar(new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, "", ""));
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    });
                    // This and the finally block run as soon as the navigation is queued, so the
                    // waiting sign can go before the next page is pushed; the queued work removes
                    // it again afterwards.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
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
        /// All work runs inside one queued main-thread action, so this catch sees only failures to
        /// queue it, not exceptions thrown inside the action.
        /// </summary>
        private async void UpdateListViewOfRequireDocument()
        {
            try
            {
                Device.BeginInvokeOnMainThread(
                    () =>
                    {
                        IsNextButtonEnabled = false;
                        int countCheck = 0;
                        foreach (var dataInList in ReqDocList)
                        {
                            var model = GetRequestDocumentModelByDocMapId(dataInList.Doc.DocMapId);
                            if (model != null && model.Images != null)
                            {
                                // Iterates a snapshot so images can be removed from model.Images
                                // during the loop. An image with no ImageUrl exists only as a
                                // local file and is dropped when IFileService no longer has that
                                // file.
                                foreach (var image in model.Images.ToArray())
                                {
                                    if (string.IsNullOrEmpty(image.ImageUrl))
                                    {
                                        if (!DependencyService.Get<IFileService>().HasFile(image.Filename))
                                        {
                                            model.Images.Remove(image);
                                        }
                                    }
                                }
                            }

                            // Rows with no remaining image show the camera icon; every other row
                            // shows the tick and counts toward completion.
                            if (model == null || model.Images == null || model.Images.Count <= 0)
                            {
                                dataInList.ImageShowInitial = ImageSource.FromResource(ImageInitial, (Assembly)null);
                            }
                            else
                            {
                                dataInList.ImageShowInitial = ImageSource.FromResource(ImageDone, (Assembly)null);

                                countCheck++;
                            }
                        }
                        // On the fixed test device Next is enabled regardless; otherwise every row
                        // must have an image and the list must not be empty. Example: 3 rows with
                        // 2 done gives countCheck 2, so Next stays disabled.
                        if (Helper.IsFixTestMyDeviceGUID)
                        {
                            IsNextButtonEnabled = true;
                        }
                        else
                        {
                            IsNextButtonEnabled =
                                countCheck >= ReqDocList.Count && ReqDocList.Count > 0;
                        }
                        // DataList raises no change notifications, so the ItemsSource is detached
                        // and reattached to make the list view read the new icons.
                        ReqDocListView.ItemsSource = null;
                        ReqDocListView.ItemsSource = ReqDocList;
                        ReqDocListView.SelectedItem = null;
                    }
                    );
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Returns the first draft entry with a RequireDocument whose DocMapId equals the argument,
        /// or null; a null argument matches an entry whose DocMapId is also null.
        /// </summary>
        private RequestDocumentModel GetRequestDocumentModelByDocMapId(int? docMapId)
        {
            return Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList
                .FirstOrDefault(o => o.RequireDocument != null && o.RequireDocument.DocMapId == docMapId);
        }

        /// <summary>
        /// Row model for the list view; it has no change notification, so its values are read when
        /// the row is bound.
        /// </summary>
        public class DataList
        {
            public BrasaRex.DTO.DigitalLending.DGLRequireDocumentEntity Doc { get; set; }

            public string Title { get; set; }
            public string TitleDetail { get; set; }

            /// <summary>
            /// True when TitleDetail has non-whitespace text; TitleMargin and IconMargin switch
            /// layout on it.
            /// </summary>
            public bool ShowTitleDetial
            {
                get
                {
                    return !string.IsNullOrWhiteSpace(TitleDetail);
                }
            }

            public Thickness TitleMargin
            {
                get
                {
                    // Without detail text the title gets 18 above and below; with it the bottom
                    // margin is 0 so the detail line follows directly under the title.
                    if (!ShowTitleDetial)
                    {
                        return new Thickness(20, 18, 0, 18);
                    }
                    else
                    {
                        return new Thickness(20, 18, 0, 0);
                    }
                }
            }

            public Thickness IconMargin
            {
                get
                {
                    // With detail text the icon gets a top margin of 18, matching the title's top;
                    // without it the icon has no top margin.
                    if (!ShowTitleDetial)
                    {
                        return new Thickness(0, 0, 20, 0);
                    }
                    else
                    {
                        return new Thickness(0, 18, 20, 0);
                    }
                }
            }
            /// <summary>
            /// Starts as the same camera resource as ImageInitial until
            /// UpdateListViewOfRequireDocument sets the row's icon.
            /// </summary>
            public ImageSource ImageShowInitial { get; set; } = ImageSource.FromResource("BrasaRex.Images.DigitalLending.Car4Cash.CameraIcon.png", (Assembly)null);
        }
    }
}
