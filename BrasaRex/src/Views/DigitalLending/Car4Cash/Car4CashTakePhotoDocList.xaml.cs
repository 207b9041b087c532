/*
 * Shows the list of documents a Car4Cash applicant must photograph and tracks which of them
 * already have images. SetModel takes the document set from the draft's cached ReqDocList, or from
 * the server based on whether the applicant has a salary slip. It then reconciles that set by
 * DocCode with the shared draft's RequestDocumentList and builds one row per document.
 * UpdateListViewOfRequireDocument marks each row with a tick or a camera icon and enables Next
 * only when every row has images. Tapping a row opens a photo page for the matching draft model,
 * and Next either saves the draft or starts the resubmit flow, depending on
 * Car4CashDraftModel.Route.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.Profile;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashTakePhotoDocList : ContentPage
    {

        /// <summary>
        /// Embedded resource shown on rows whose document has no images; ImageDone replaces it once
        /// the document has at least one image.
        /// </summary>
        private const string ImageInitial = "BrasaRex.Images.DigitalLending.Car4Cash.CameraIcon.png";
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

        /// <summary>
        /// Bound through BindingContext = this, and set only inside the main-thread block of
        /// UpdateListViewOfRequireDocument.
        /// </summary>
        private bool _isNextButtonEnabled;
        public bool IsNextButtonEnabled
        {
            get { return _isNextButtonEnabled; }
            set
            {
                _isNextButtonEnabled = value;
                OnPropertyChanged(nameof(IsNextButtonEnabled));
            }
        }

        /// <summary>
        /// The document set in force for this page, replaced in SetModel by the draft's cached list
        /// or by the server response.
        /// </summary>
        private DGLRequireDocumentList ResponseDataRequireDocumentList { get; set; } = new DGLRequireDocumentList();
        /// <summary>
        /// One row per draft RequestDocumentModel that has a non-null RequireDocument, rebuilt on
        /// each SetModel call; UpdateListViewOfRequireDocument changes each row's icon in place.
        /// </summary>
        public ObservableCollection<DataList> ReqDocList { get; set; } = new ObservableCollection<DataList>();
        private CustomStatusBar StatusBar;

        /// <summary>
        /// When isShowProgressBar is true, a CustomStatusBar built from the draft's StatusBarText
        /// is added to STStatusBar; otherwise that container is hidden.
        /// </summary>
        public Car4CashTakePhotoDocList(bool isShowProgressBar = true)
        {
            try
            {
                InitializeComponent();

                if (isShowProgressBar)
                {
                    StatusBar = new CustomStatusBar(4, Car4CashDraftModel.Current.StatusBarText, 2);
                    STStatusBar.Children.Add(StatusBar);
                }
                else
                {
                    STStatusBar.IsVisible = false;
                }
                

                NavigationPage.SetHasNavigationBar(this, false);
                // SetModel is async void and is not awaited, so the constructor continues and sets
                // BindingContext before the document list has loaded.
                SetModel();

                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Posts a page-view event that depends on the route; routes other than NewApp and
        /// SubmitApp post none.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                if (Car4CashDraftModel.Route == Car4CashDraftModel.C4CRoute.NewApp)
                {
                    PrinoMex.Current.PostPageView("Car4CashFenlarexTakePhoto", "Car4CashApply");
                }
                else if (Car4CashDraftModel.Route == Car4CashDraftModel.C4CRoute.SubmitApp)
                {
                    PrinoMex.Current.PostPageView("Car4CashAddMoreDocument", "Car4CashAddMore");
                }

                // Runs Loading off the UI thread each time the page appears, so the ticks and the
                // Next state refresh after the user returns from a photo page.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the user cannot leave this page
        /// that way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Shows the waiting sign and queues a refresh of the rows and the binding on the main
        /// thread, because it is started from Task.Run.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                Device.BeginInvokeOnMainThread(() =>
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

        private async void SetModel()
        {

            try
            {
                // A draft that already carries a ReqDocList reuses it; otherwise the list is
                // requested from the server for the employment type.
                if (Car4CashDraftModel.Current.ReqDocList == null)
                {
                    // Only an applicant with a salary slip (HaveSlip true) is sent as an employee.
                    var slip = Car4CashDraftModel.Current.Page3IncomeInfo.HaveSlip;
                    var empType = slip == true ? "Employee" : "Self Employed";

                    var datas = await PrinoMex.Current.Connection.C4CRequestDocumentList(empType);
                    ResponseDataRequireDocumentList = datas;
                }
                else
                {
                    ResponseDataRequireDocumentList = Car4CashDraftModel.Current.ReqDocList;
                }

                // An empty draft list gets one model per document. For example, if the server
                // returns CID, PSL and BBP, the draft gets three models with no images.
                if (Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count == 0)
                {
                    foreach (var obj in ResponseDataRequireDocumentList.Documents)
                    {
                        Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Add(new RequestDocumentModel
                        {
                            RequireDocument = obj
                        });
                    }
                }
                else
                {
                    // With more documents than draft entries, only documents whose DocCode is not
                    // yet in the draft are added, so existing models keep their images. For
                    // example, a draft holding CID with a response of CID and PSL gains only PSL.
                    if (ResponseDataRequireDocumentList.Documents.Count > Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count)
                    {
                        foreach (DGLRequireDocumentEntity obj in ResponseDataRequireDocumentList.Documents)
                        {
                            if (!Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Exists(o => o.RequireDocument.DocCode.Equals(obj.DocCode)))
                            {
                                Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Add(new RequestDocumentModel
                                {
                                    RequireDocument = obj
                                });
                            }
                        }
                    }else if (ResponseDataRequireDocumentList.Documents.Count < Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count)
                    {
                        // With fewer documents than draft entries, draft models whose DocCode is
                        // no longer in the document set are removed. When the counts are equal,
                        // the draft list is left as it is.
                        Car4CashDraftModel
                            .Current
                            .TakePhotoDocList
                            .RequestDocumentList
                            .RemoveAll(o => !ResponseDataRequireDocumentList.Documents.Exists(obj => obj.DocCode == o.RequireDocument.DocCode));
                        
                    }
                }

                // Rows are cleared and rebuilt from the draft list in its current order, with
                // NameTh as the title.
                ReqDocList?.Clear();
                foreach (var x in Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList)
                {
                    if (x.RequireDocument != null)
                    {
                        var req = new DataList
                        {
                            Title = x.RequireDocument.NameTh,
                            Doc = x.RequireDocument,
                        };

                        ReqDocList?.Add(req);
                    }
                }

                // Sizes the list to one row more than its items. For example, 3 rows with a
                // RowHeight of 60 request a height of 240.
                ReqDocListView.HeightRequest = ((ReqDocList.Count + 1) * ReqDocListView.RowHeight);

                UpdateListViewOfRequireDocument();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            
        }

        /// <summary>
        /// Maps the tapped row back to the shared draft model by DocCode, so the pushed page works
        /// on the model that UpdateListViewOfRequireDocument later inspects.
        /// </summary>
        private async void ReqDocList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem is DataList dl && dl.Doc?.DocCode != null)
                {
                    var obj = GetRequestDocumentModelByDocCode(dl.Doc.DocCode);

                    if (obj != null)
                    {
                        FullWaitingSign.ShowWaitingSign(this);

                        if (obj != null && obj.RequireDocument != null && obj.RequireDocument.DocCode != null)
                        {


                            // Posts an analytics event for the tapped document code under the
                            // current route; codes other than CID, PSL and BBP post nothing.
                            if (Car4CashDraftModel.Route == Car4CashDraftModel.C4CRoute.NewApp)
                            {
                                switch (obj.RequireDocument.DocCode)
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
                            }
                            else if (Car4CashDraftModel.Route == Car4CashDraftModel.C4CRoute.SubmitApp)
                            {
                                switch (obj.RequireDocument.DocCode)
                                {
                                    case "CID":
                                        PrinoMex.Current.PostEvent("Car4CashAddMore", "Car4CashAddMoreDocumentSubmitCitizen", "Y");

                                        break;
                                    case "PSL":
                                        PrinoMex.Current.PostEvent("Car4CashAddMore", "Car4CashAddMoreDocumentSubmitSalarySlip", "Y");

                                        break;
                                    case "BBP":
                                        PrinoMex.Current.PostEvent("Car4CashAddMore", "Car4CashAddMoreDocumentSubmitLicenseBook", "Y");

                                        break;
                                }

                            }
                        }


                        // A document that already has images opens its image list page; otherwise
                        // the intro page opens with a new, empty RequestDocumentModelOfImages.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (obj?.Images != null && obj.Images.Count > 0)
                            {
                                var imageList = new Car4CashTakePhotoImageList(obj);
                                await NavigationUtils.PushPageWithoutTabBar(this, imageList);
                                
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                var intro = new Car4CashTakePhotoIntro(obj, new RequestDocumentModelOfImages());
                                await NavigationUtils.PushPageWithoutTabBar(this, intro);
                                
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                        });

                        // Clears the selection so the same row can be tapped again, since
                        // ItemSelected fires only when the selection changes; this runs before the
                        // queued navigation.
                        ReqDocListView.SelectedItem = null;

                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Posts the "Car4CashApply" next event on every route, then branches on the route.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakePhotoNext", "Y");

                FullWaitingSign.ShowWaitingSign(this);

                if (Car4CashDraftModel.Route == Car4CashDraftModel.C4CRoute.NewApp)
                {
                    // Records save point 8 and the current time on the draft, then sends the draft
                    // id and save point to the server.
                    Car4CashDraftModel.Current.LatestSavePoint = 8;
                    Car4CashDraftModel.Current.SaveDateTime = DateTime.Now;
                    var result = await PrinoMex.Current.Connection.C4CSaveDraftData(Car4CashDraftModel.Current.DraftId, Car4CashDraftModel.Current.LatestSavePoint);

                    try
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The local draft list is saved whatever the server result is; the
                            // result then decides between the confirmation page and the Unsuccess
                            // page.
                            Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                            
                            if (result.IsError() == false)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashConfirmInformation());
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, string.Empty, string.Empty, true, true));
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                        });

                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch (Exception)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
                else if (Car4CashDraftModel.Route == Car4CashDraftModel.C4CRoute.SubmitApp)
                {
                    // On the resubmit route there is no server save here. A waiting page is pushed
                    // with the resubmit success message page as its next page.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var successResubmitMessage = new Car4CashSuccessPage(Car4CashResources.car4cashsuccesspage_resubmit_message, Car4CashResources.car4cashsuccesspage_resubmit_title);

                        await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Waiting, null, null, true, false, nextPage: successResubmitMessage));
                    });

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
        /// Recomputes each row's icon and the Next state on the main thread, using the shared draft
        /// models as the source of truth.
        /// </summary>
        private async void UpdateListViewOfRequireDocument()
        {

            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsNextButtonEnabled = false;
                    int ImageDoneCount = 0;
                    foreach (var x in ReqDocList)
                    {
                        var obj = GetRequestDocumentModelByDocCode(x.Doc.DocCode);

                        if (obj != null && obj.Images != null)
                        {
                            // Iterates over a copy made with ToArray so that images can be removed
                            // during the loop. An image is dropped when it has no ImageUrl and its
                            // local file no longer exists.
                            foreach (var img in obj.Images.ToArray())
                            {
                                if (string.IsNullOrEmpty(img.ImageUrl) && !DependencyService.Get<Services.IFileService>().HasFile(img.Filename))
                                {
                                    obj.Images.Remove(img);
                                }
                            }
                        }

                        // A missing model, null Images or zero images keeps the camera icon; any
                        // remaining image shows the tick and counts the document as done.
                        if (obj == null || obj.Images == null || obj.Images.Count <= 0)
                        {
                            x.ImageShowInitial = ImageSource.FromResource(ImageInitial);
                        }
                        else
                        {
                            x.ImageShowInitial = ImageSource.FromResource(ImageDone);
                            ImageDoneCount++;
                        }
                    }

                    // When Helper.IsFixTestMyDeviceGUID is set, Next is enabled without checking
                    // the images.
                    if (Helper.IsFixTestMyDeviceGUID)
                    {
                        IsNextButtonEnabled = true;
                    }
                    else
                    {
                        // Next needs every row done and at least one row. For example, 2 of 3 rows
                        // done gives false, and an empty list also gives false.
                        IsNextButtonEnabled = (ImageDoneCount >= ReqDocList.Count) && ReqDocList.Count > 0;

                    }

                    // Resetting ItemsSource to null and back forces the ListView to redraw,
                    // because DataList raises no change notification when ImageShowInitial
                    // changes.
                    ReqDocListView.ItemsSource = null;
                    ReqDocListView.ItemsSource = ReqDocList;
                    ReqDocListView.SelectedItem = null;
                }); ;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Returns the first draft model with a non-null RequireDocument whose DocCode matches, or
        /// null when none does.
        /// </summary>
        RequestDocumentModel GetRequestDocumentModelByDocCode(string docCode)
        {
            return Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.FirstOrDefault(o => o.RequireDocument != null && o.RequireDocument.DocCode == docCode);
        }




        /// <summary>
        /// Row model for the list; its properties are plain and do not notify, so changes only show
        /// after ItemsSource is reassigned.
        /// </summary>
        public class DataList
        {
            public DGLRequireDocumentEntity Doc { get; set; }
            public string Title { get; set; }
            public string TitleDetail { get; set; }

            /// <summary>
            /// A non-blank TitleDetail shows the detail line. The title then loses its 18 bottom
            /// margin, and the icon gains an 18 top margin to stay aligned.
            /// </summary>
            public bool ShowTitleDetial => !string.IsNullOrWhiteSpace(TitleDetail);

            public Thickness TitleMargin => !ShowTitleDetial ? new Thickness(20, 18, 0, 18) : new Thickness(20, 18, 0, 0);

            public Thickness IconMargin => !ShowTitleDetial ? new Thickness(0, 0, 20, 0) : new Thickness(0, 18, 20, 0);

            /// <summary>
            /// Starts every row on the camera icon until UpdateListViewOfRequireDocument sets the
            /// real state.
            /// </summary>
            public ImageSource ImageShowInitial { get; set; } = ImageSource.FromResource(ImageInitial);
        }
    }
}
