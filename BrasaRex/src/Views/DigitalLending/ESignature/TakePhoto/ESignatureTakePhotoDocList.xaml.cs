/*
 * Shows the documents a loan application must photograph, marks which of them already have images,
 * and submits in one of two flows chosen by isNewApp. The constructor builds the rows: SetModel
 * asks the server for the documents that fit the applicant's type, bank and office title and
 * merges them into IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList, while
 * SetModelOfRequestDocument loads the whole catalogue and shows only the documents the existing
 * application requests. That draft list is the state shared with the photo pages. A row is ticked
 * once its draft entry holds images, and UpdateListViewOfRequireDocument, rerun from OnAppearing,
 * enables Next only when every row is ticked. Next either polls the server and creates the
 * application or updates the document status of the existing one, then opens a result page, and
 * the static PostAnalyticsTag turns a document code and a set of flags into analytics tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Views.DigitalLending.ESignature.SAThankYou;
using BrasaRex.Views.DigitalLending.IFin;
using System.Collections.ObjectModel;
using System.Globalization;
using BrasaRex.Views.Login;
using System.Threading;

namespace BrasaRex.Views.DigitalLending.ESignature.TakePhoto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureTakePhotoDocList : ContentPage
    {
        /// <summary>
        /// Embedded resource names for the row icon. A row shows the camera icon until its draft
        /// entry holds at least one image, and the tick icon after that.
        /// </summary>
        const string ImageInitial = "BrasaRex.Images.DigitalLending.cameraIcon.png";
        const string ImageDone = "BrasaRex.Images.DigitalLending.utilityTick.png";
        string _txtImageIntro;
        /// <summary>
        /// Backs IsNextButtonEnabled. UpdateListViewOfRequireDocument recomputes it from scratch on
        /// every refresh, so a stale true cannot survive a row losing its images.
        /// </summary>
        bool _isNextButtonEnabled;
        /// <summary>
        /// Re-entry guard for NextButton_Clicked. It is set before any await and cleared in that
        /// handler's finally block.
        /// </summary>
        bool submitApp = false;
        string _textTitle;
        string _header;
        string _subTitle;
        string _buttonText;
        bool _isButtonEnable;

        /// <summary>
        /// Task.Delay takes milliseconds, so this is a 5-second pause between status polls in
        /// NextButton_Clicked.
        /// </summary>
        const int delayIntervalTime = 5000;

        /// <summary>
        /// Stays null when the application has no DGLAppId. This field and the two strings below
        /// are filled only by SetModelOfRequestDocument, so they keep their defaults in the new-app
        /// flow.
        /// </summary>
        int? _appid;
        string _branchNo;
        string _docReqId;
        /// <summary>
        /// The documents an existing application asks for. While this is null, the list in the
        /// request flow stays empty and Next only shows an alert.
        /// </summary>
        DocumentList _docList;
        DGLPLoanReasonList _reasonList;
        bool _isNewApp;
        /// <summary>
        /// A const, so PostAnalyticsTag can use it as a switch label and IsDocCodeIdCard can
        /// compare against it.
        /// </summary>
        const string DocCodeIdCard = "PLNECDG001D0002";
        /// <summary>
        /// Each setter below raises OnPropertyChanged with its own name. With BindingContext set to
        /// the page, any binding to these properties refreshes as soon as a value is assigned.
        /// </summary>
        public string TxtImageIntro
        {
            get => _txtImageIntro;
            set
            {
                _txtImageIntro = value;
                OnPropertyChanged(nameof(TxtImageIntro));
            }
        }
        /// <summary>
        /// Set only by UpdateListViewOfRequireDocument, on the main thread, from the tick count of
        /// the rows.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get => _isNextButtonEnabled;
            set
            {
                _isNextButtonEnabled = value;
                OnPropertyChanged(nameof(IsNextButtonEnabled));
            }
        }

        /// <summary>
        /// Assigned once in SetTitle, which picks the text by flow.
        /// </summary>
        public string TextTitle
        {
            get => _textTitle;
            set
            {
                _textTitle = value;
                OnPropertyChanged(nameof(TextTitle));
            }
        }
        /// <summary>
        /// Set only in the request-document flow; in the new-app flow it keeps its default.
        /// </summary>
        public string Header
        {
            get => _header;
            set
            {
                _header = value;
                OnPropertyChanged(nameof(Header));
            }
        }

        /// <summary>
        /// Holds the deadline text built in SetTitle. It stays unset when the application has no
        /// DecisionDate or the date formatting fails.
        /// </summary>
        public string SubTitle
        {
            get => _subTitle;
            set
            {
                _subTitle = value;
                OnPropertyChanged(nameof(SubTitle));
            }
        }

        public string ButtonText
        {
            get => _buttonText;
            set
            {
                _buttonText = value;
                OnPropertyChanged(nameof(ButtonText));
            }
        }
        public bool IsButonEnable
        {
            get => _isButtonEnable;
            set
            {
                _isButtonEnable = value;
                OnPropertyChanged(nameof(IsButonEnable));
            }
        }
        /// <summary>
        /// Starts as an empty DGLRequireDocumentList and is replaced by the server response in
        /// SetModel or SetModelOfRequestDocument. Later steps read only its Documents list.
        /// </summary>
        private DGLRequireDocumentList ResponseDataRequireDocumentList { get; set; } = new DGLRequireDocumentList();
        /// <summary>
        /// The rows on screen. Each row refers to a document entity, and its tick state is looked
        /// up again by DocCode in the draft list on every refresh.
        /// </summary>
        public ObservableCollection<DataList> ReqDocList { get; set; } = new ObservableCollection<DataList>();
        /// <summary>
        /// Display period in days for the request deadline. SetTitle replaces it with the
        /// configured value or with 5 when that value cannot be read.
        /// </summary>
        int _expireDays = 5;
        /// <summary>
        /// True while this page has not yet sent IFinESigCreateApplication during the current poll
        /// loop. It is cleared just before that call and set back to true after a failure that ends
        /// the loop.
        /// </summary>
        bool createApp = true;

        /// <summary>
        /// isNewApp chooses between building the list for a new application and showing only the
        /// documents requested for an existing one.
        /// </summary>
        public ESignatureTakePhotoDocList(bool isShowProgressBar, bool isNewApp)
        {
            // Building the rows calls the server and waits, so the constructor returns only after
            // the document list has arrived. Any exception is logged and the page is still
            // created, possibly with an empty list.
            try
            {
                _isNewApp = isNewApp;
                // Must run before anything else touches StackStatusBar, LbSubTitle or
                // ReqDocListView, because those elements are created here.
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                StackStatusBar.IsVisible = isShowProgressBar;
                if (isShowProgressBar)
                {
                    // Total = 6 -> Display only total = 5 because ก่อนหน้า <-
                    Add_StepBarControl(6, 5, Custom.StepBarControl.StyleType.ActiveChecked);
                }
                // แยก Flow สร้าง-ไม่ใช่การสร้าง
                if (_isNewApp)
                {
                    // Both branches fill ReqDocList and set the list height. SetTitle runs after
                    // them and needs nothing they produce.
                    SetModel();
                }
                else
                {
                    SetModelOfRequestDocument();
                }
                SetTitle();
                // Makes the page itself the binding source, so bindings resolve against the
                // properties declared above.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Builds one model per step from 1 to totalStep. Steps up to iActive are active and step
        /// iActive is the current one. For example, (6, 5) marks steps 1 to 5 active with step 5
        /// current and leaves step 6 inactive. Every step gets the same upload-document title.
        /// </summary>
        void Add_StepBarControl(int totalStep, int iActive, Custom.StepBarControl.StyleType styleX)
        {
            List<Custom.StepBarControl.DataModel> sourceX = new List<Custom.StepBarControl.DataModel>();
            string titleText = BrasaRex.Resources.IFinResources.esig_upload_document_titlebar;
            for (int iStep = 1; iStep <= totalStep; iStep++)
            {
                Custom.StepBarControl.DataModel dataModelX = new Custom.StepBarControl.DataModel();
                dataModelX.IsActive = iStep <= iActive;
                dataModelX.IsCurrentStep = iStep == iActive;
                // "{0:#}" prints the step number with no padding. iStep starts at 1, so it never
                // yields an empty string for 0.
                dataModelX.DisplayNumber = string.Format("{0:#}", iStep);
                dataModelX.DisplayTitle = titleText;
                sourceX.Add(dataModelX);
            }
            // The bar and a 10-high spacer BoxView are appended after whatever StackStatusBar
            // already holds.
            StackStatusBar.Children.Add(
            new Custom.StepBarControl(sourceX, styleX));
            StackStatusBar.Children.Add(new BoxView() { HeightRequest = 10 });
        }
        /// <summary>
        /// Runs on every appearance, including a return from the photo pages. Loading then retests
        /// the draft entries, so images added on those pages tick their rows here.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                Title = "DocUpload";
                // The page view is tagged first. The element tag then names the flow: IFinApply
                // for a new application and IFinAddMore otherwise.
                IFinHelper.TagPostPageView(this);
                if (_isNewApp)
                {
                    IFinHelper.TagPostElement("iFinUploadDocument", "IFinApply");
                }
                else
                {
                    IFinHelper.TagPostElement("iFinUploadDocument", "IFinAddMore");

                }
                // Loading runs off the UI thread. Any view work inside it is posted back to the
                // main thread.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Returning true consumes the hardware back button, so this page cannot be left that way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        /// <summary>
        /// BeginInvokeOnMainThread only queues the refresh, so the finally block can remove the
        /// waiting sign before the queued refresh has run.
        /// </summary>
        async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Recomputes ticks and the Next state from the draft list, which the photo
                    // pages may have changed.
                    UpdateListViewOfRequireDocument();
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // The error dialog follows the log entry; the finally block still removes the
                // waiting sign.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Maps the customer type description to its OCCUPATION_TYPE id, or to an empty string when
        /// there is no match.
        /// </summary>
        private string GetJobCategoryDescriptionFlowNew()
        {
            // Customer_Type_Des from the save-draft model is looked up in the OCCUPATION_TYPE list
            // of values. SetModel turns the id into an application type, and NextButton_Clicked
            // sends it as Customer_Type.
            ListOfValueEntity lov = IFinHelper.GetLov(Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type_Des), "OCCUPATION_TYPE");
            if (lov != null)
            {
                return IFinHelper.ObjToStr(lov.ListOfValueID);
            }
            return string.Empty;
        }
        void SetTitle()
        {
            // The button text is the same in both flows; only the titles depend on the flow.
            ButtonText = BrasaRex.Resources.IFinResources.esig_upload_document_next_btn;
            if (_isNewApp)
            {
                TextTitle = BrasaRex.Resources.IFinResources.ifintakephotodoclist_headtitle;
            }
            else
            {
                TextTitle = BrasaRex.Resources.IFinResources.ifin_request_document_title;
                Header = BrasaRex.Resources.IFinResources.ifin_request_document_msg;
                // Without a DecisionDate there is no deadline. The config is not read, and
                // LbSubTitle is not made visible by this method.
                if (RegisterStatusDetailModel.Current.ApplicationCurrent.DecisionDate.HasValue)
                {
                    // Wait() blocks the constructor until the config arrives. The display period
                    // falls back to 5 days when REQUEST_DOC_DISPLAY_PERIOD cannot be read as an
                    // int.
                    Task.Run(async () =>
                    {
                        string val = await IFinHelper.GetSysConfigValue("REQUEST_DOC_DISPLAY_PERIOD", false);
                        return _expireDays = Helper.ObjToInt(val, 5);
                    }).Wait();

                    // This is the only place in this page that shows LbSubTitle.
                    LbSubTitle.IsVisible = true;
                    try
                    {
                        // The deadline is DecisionDate plus the display period. For example, a
                        // decision at 10:30 with a 5-day period gives a deadline 5 days later at
                        // 10:30.
                        DateTime eTime = RegisterStatusDetailModel.Current.ApplicationCurrent.DecisionDate.Value.AddDays(_expireDays);
                        // th-TH formats years in the Buddhist era, so eYear is 543 more than the
                        // Gregorian year. The month name comes from GetThaiMMM instead of the
                        // culture.
                        CultureInfo culture = new CultureInfo("th-TH");
                        // Parsing "dd" drops the leading zero, so a day written as "05" is shown
                        // as 5.
                        int eDay = int.Parse(eTime.ToString("dd", culture));
                        // The month number, 1 to 12, is parsed from "MM" and handed to GetThaiMMM,
                        // which supplies the month name.
                        string eMonth = ExtentionStaticClass.GetThaiMMM(int.Parse(eTime.ToString("MM", culture)));
                        int eYear = int.Parse(eTime.ToString("yyyy", culture));
                        // HH gives a 24-hour clock, so a deadline at 2:05 in the afternoon prints
                        // as 14:05.
                        string eTimeData = eTime.ToString("HH:mm", culture);
                        // Renders as the note, a newline, then "day month year - HH:mm น.".
                        SubTitle = string.Format("{0}\n{1} {2} {3} - {4} น.", BrasaRex.Resources.IFinResources.esig_request_document_note, eDay, eMonth, eYear, eTimeData);
                    }
                    catch (Exception ex)
                    {
                        // A formatting failure is only logged. SubTitle then stays unset while
                        // LbSubTitle has already been made visible.
                        Helper.DebugError(this, ex);
                    }
                }
            }
        }
        private void SetModel()
        {
            try
            {
                // An empty string here, meaning no list-of-values match, falls through to the
                // default case of the switch below.
                string jobCategoryDescriptionFlowNew = GetJobCategoryDescriptionFlowNew();
                string applicationType = string.Empty;
                // Occupation types 1, 2, 3 and 6 map to "Individual" and 4 maps to "Juristic". Any
                // other value, including an empty lookup, sends an empty application type.
                switch (jobCategoryDescriptionFlowNew)
                {
                    case "1":
                        applicationType = "Individual";
                        break;
                    case "2":
                        applicationType = "Individual";
                        break;
                    case "3":
                        applicationType = "Individual";
                        break;
                    case "4":
                        applicationType = "Juristic";
                        break;
                    case "6":
                        applicationType = "Individual";
                        break;
                    default: break;
                }
                // The bank and office title are read into locals before Task.Run, so the
                // background call gets the values as they are at this moment.
                int getBank = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Get_Bank;
                string officeTitle = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title;
                // Wait() blocks the constructor until the document list arrives.
                // ResponseDataRequireDocumentList is replaced by whatever the call returns.
                Task.Run(async () =>
                {
                    var param1 = applicationType;
                    var param2 = getBank;
                    var param3 = officeTitle;
                    // The server picks the required documents from the application type, bank and
                    // office title.
                    var response = await PrinoMex.Current.Connection.IFinRequestDocumentList(param1, param2, param3);
                    return ResponseDataRequireDocumentList = response;
                }).Wait();
                // Clear first
                if (ResponseDataRequireDocumentList.Documents.Count != 0)
                {
                    // When the server returns documents, the draft list is rebuilt in the server's
                    // order. Images from an earlier draft entry with the same DocCode (exact,
                    // case-sensitive match) are carried over. When the server returns none, the
                    // draft list is left as it was.
                    List<RequestDocumentModel> enumerables = new List<RequestDocumentModel>();
                    enumerables.Clear();
                    foreach (var doObj in ResponseDataRequireDocumentList.Documents)
                    {
                        enumerables.Add(new RequestDocumentModel { RequireDocument = doObj });

                        // คืน สัญญาให้ส่ง ภาพไปด้วย
                        for (int j = 0; j < IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count; j++)
                        {
                            if (doObj.DocCode == IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList[j].RequireDocument.DocCode)
                            {
                                // The entry just added for doObj is the last one in the list. If
                                // several draft entries share the code, each match overwrites the
                                // previous one, so the images of the last match are kept.
                                int lastElement = enumerables.Count - 1;
                                enumerables[lastElement].Images = IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList[j].Images;
                            }
                        }
                    }
                    // Replacing the list drops any draft document the server no longer returns.
                    IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList = enumerables;
                }

                // New App, First time no list
                if (IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count == 0)
                {
                    // Only an empty draft list is filled from the response here. With equal counts
                    // neither branch below runs.
                    foreach (var docObj in ResponseDataRequireDocumentList.Documents)
                    {
                        IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Add(new RequestDocumentModel { RequireDocument = docObj });
                    }
                }
                else if (ResponseDataRequireDocumentList.Documents.Count > IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count)
                {
                    foreach (var obj in ResponseDataRequireDocumentList.Documents)
                    {
                        if (!IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Exists(o => o.RequireDocument.DocCode.Equals(obj.DocCode)))
                        {
                            IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Add(new RequestDocumentModel { RequireDocument = obj });
                        }
                    }
                }
                // Remove because no response
                else if (ResponseDataRequireDocumentList.Documents.Count < IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count)
                {
                    // Keeps only the draft entries whose code the response still contains. For
                    // example, 4 drafted codes against 3 returned ones remove the code that is
                    // absent from the response.
                    IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.RemoveAll(o => !ResponseDataRequireDocumentList.Documents.Exists(obj => obj.DocCode == o.RequireDocument.DocCode));
                }
                // The loop walks by index so the updated entry can be written back into the same
                // slot.
                for (int i = 0; i < IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count; i++)
                {
                    RequestDocumentModel doc = IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList[i];
                    // In the new-app flow, the ID card photo taken earlier is attached as image 1.
                    // This only happens while that document has no images, so a retake is never
                    // overwritten.
                    if (_isNewApp && IsDocCodeIdCard(doc.RequireDocument.DocCode))
                    {
                        // Nothing is attached unless an ID card image was captured earlier in the
                        // flow.
                        if (IFinSaveDraftModel.Instance?.IDcardImageData != null)
                        {
                            // แนบรูปบัตรประชาชน
                            doc.Images = doc.Images == null ? new List<RequestDocumentModelOfImages>() : doc.Images;
                            if (doc.Images.Count <= 0)
                            {
                                try
                                {
                                    byte[] byteArray = IFinSaveDraftModel.Instance.IDcardImageData;
                                    // The timestamp is precise to the second, so two attachments
                                    // made within the same second get the same label.
                                    string labelImageId = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                                    // File name is "<MD5 hex of
                                    // CustomerID>_1_<yyyyMMddHHmmss>.jpg". Without a customer
                                    // profile, the timestamp replaces the hash. The culture is
                                    // fixed so the digits do not follow the device calendar.
                                    string fileName = PrinoMex.Current?.CustomerProfile != null ? $"{PrinoMex.Current.CustomerProfile.CustomerID.ToMD5Hex()}_1_{labelImageId}.jpg" : $"{labelImageId}_1_{labelImageId}.jpg";
                                    // The new image is sequence 1. ImageUrl is set to the file
                                    // name, and the bytes travel in memory as ImageData.
                                    doc.Images.Add(new RequestDocumentModelOfImages
                                    {
                                        Sequence = 1,
                                        Filename = fileName,
                                        ImageUrl = fileName,
                                        IsFromCamera = true,
                                        ImageData = byteArray,
                                    });
                                }
                                catch (Exception ex)
                                {
                                    // A failure here leaves the entry with an empty image list, so
                                    // its row stays unticked.
                                    Helper.DebugError(this, ex);
                                }
                            }
                            IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList[i] = doc;
                        }
                    }
                }
                // Rows are rebuilt from the draft list. Entries without a RequireDocument are
                // skipped, so there can be fewer rows than draft entries.
                ReqDocList?.Clear();
                foreach (RequestDocumentModel item in IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList)
                {
                    if (item.RequireDocument != null)
                    {
                        DataList x = new DataList
                        {
                            Title = item.RequireDocument.NameTh,
                            Doc = item.RequireDocument,
                        };
                        ReqDocList?.Add(x);
                    }
                }
                // The list sits inside a ScrollView, so its height is set by hand as one row more
                // than the item count. For example, 4 documents give 5 × RowHeight.
                ReqDocListView.HeightRequest = (ReqDocList.Count + 1) * ReqDocListView.RowHeight;
                // The refresh is queued to the main thread. It runs again from OnAppearing through
                // Loading.
                UpdateListViewOfRequireDocument();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        private void SetModelOfRequestDocument()
        {
            try
            {
                // Every value in this setup comes from
                // RegisterStatusDetailModel.Current.ApplicationCurrent, the application whose
                // requested documents are shown.
                if (RegisterStatusDetailModel.Current.ApplicationCurrent.DocumentList != null)
                {
                    _docList = RegisterStatusDetailModel.Current.ApplicationCurrent.DocumentList;
                }
                if (RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList != null)
                {
                    _reasonList = RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList;
                }
                // A DGLAppId that is not numeric makes int.Parse throw. The outer catch then skips
                // the rest of this setup.
                if (!string.IsNullOrEmpty(RegisterStatusDetailModel.Current.ApplicationCurrent.DGLAppId))
                {
                    _appid = int.Parse(RegisterStatusDetailModel.Current.ApplicationCurrent.DGLAppId);
                }
                // The branch number and SMF document request id are copied even when DGLAppId is
                // missing.
                _branchNo = RegisterStatusDetailModel.Current.ApplicationCurrent.BranchNo;
                _docReqId = RegisterStatusDetailModel.Current.ApplicationCurrent.SMFDocReqId;
                // Rows are cleared before the null checks. If DocumentList or its Document is
                // null, the list stays empty and only the height is set.
                ReqDocList?.Clear();
                if (_docList != null)
                {
                    if (_docList?.Document != null)
                    {
                        // Fetches the full document catalogue with no filters, so requested codes
                        // can be shown with their catalogue names.
                        Task.Run(async () =>
                        {
                            var response = await PrinoMex.Current.Connection.IFinRequestDocumentList(null, 0, null);
                            return ResponseDataRequireDocumentList = response;
                        }).Wait();

                        // The draft list is rebuilt from the whole catalogue. The rows shown,
                        // however, are only the documents named in the application's DocumentList.
                        IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList?.Clear();
                        // Iterates every catalogue document, not only the requested ones, so the
                        // draft list can also hold entries that have no row on screen.
                        foreach (DGLRequireDocumentEntity doc in ResponseDataRequireDocumentList?.Documents)
                        {
                            RequestDocumentModel requestDocumentModel = new RequestDocumentModel { RequireDocument = doc };
                            // Id Card
                            if (_isNewApp && IsDocCodeIdCard(doc.DocCode))
                            {
                                if (IFinSaveDraftModel.Instance?.IDcardImageData != null)
                                {
                                    // แนบรูปบัตรประชาชน
                                    requestDocumentModel.Images = requestDocumentModel.Images == null ? new List<RequestDocumentModelOfImages>() : requestDocumentModel.Images;
                                    if (requestDocumentModel.Images.Count <= 0)
                                    {
                                        try
                                        {
                                            byte[] byteArray = IFinSaveDraftModel.Instance.IDcardImageData;
                                            string labelImageId = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                                            string fileName = PrinoMex.Current?.CustomerProfile != null ? $"{PrinoMex.Current.CustomerProfile.CustomerID.ToMD5Hex()}_1_{labelImageId}.jpg" : $"{labelImageId}_1_{labelImageId}.jpg";
                                            requestDocumentModel.Images.Add(new RequestDocumentModelOfImages
                                            {
                                                Sequence = 1,
                                                Filename = fileName,
                                                ImageUrl = fileName,
                                                IsFromCamera = true,
                                                ImageData = byteArray,
                                            });
                                        }
                                        catch (Exception ex)
                                        {
                                            Helper.DebugError(this, ex);
                                        }
                                    }
                                }
                            }
                            // Each catalogue document becomes a fresh draft entry. Images held by
                            // earlier draft entries are not carried into this flow.
                            IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Add(requestDocumentModel);
                        }
                        // A requested code that is not in the catalogue, compared without case,
                        // gets a row built from the application's own document data, including its
                        // description line.
                        foreach (DocumentEntity docObj in _docList.Document)
                        {
                            // A row built from a catalogue match uses the catalogue entity, so
                            // GetRequestDocumentModelByDocCode later finds the matching draft
                            // entry for it.
                            DGLRequireDocumentEntity r = ResponseDataRequireDocumentList?.Documents?.FirstOrDefault(o => o.DocCode.Equals(docObj.DocCode, StringComparison.OrdinalIgnoreCase));
                            if (r != null)
                            {
                                DataList x = new DataList
                                {
                                    Title = r.NameTh,
                                    Doc = r,
                                };
                                ReqDocList?.Add(x);
                            }
                            else
                            {
                                // The row carries an entity built from the application's document,
                                // with MaxNo taken from maxNo. No draft entry is added for this
                                // code here.
                                DataList x = new DataList
                                {
                                    Title = docObj.DisplayNameDisplay,
                                    TitleDetail = docObj.DescriptionDisplay,
                                    Doc = new DGLRequireDocumentEntity
                                    {
                                        ReqDocType = docObj.DocTypeID,
                                        DocCode = docObj.DocCode,
                                        NameTh = docObj.DisplayNameTH,
                                        NameEn = docObj.DisplayNameEN,
                                        MaxNo = docObj.maxNo,
                                    }
                                };
                                ReqDocList?.Add(x);
                            }
                        }
                    }
                }
                // Same height rule as in SetModel: one row more than the number of items.
                ReqDocListView.HeightRequest = (ReqDocList.Count + 1) * ReqDocListView.RowHeight;
                UpdateListViewOfRequireDocument();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// The whole refresh runs on the main thread, because it changes bound properties and the
        /// list view. The try block covers only the queuing of the work.
        /// </summary>
        private void UpdateListViewOfRequireDocument()
        {
            try
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(
                    () =>
                    {
                        // Next starts disabled and i counts ticked rows, so the decision depends
                        // only on this pass.
                        IsNextButtonEnabled = false;
                        int i = 0;
                        foreach (DataList item in ReqDocList)
                        {
                            // A row whose DocCode has no draft entry gets null here and stays
                            // unticked.
                            RequestDocumentModel doc = GetRequestDocumentModelByDocCode(item.Doc.DocCode);

                            // Get only local resource only
                            if (!_isNewApp && doc != null && doc.Images != null)
                            {
                                // The loop walks a copy of the images, because it removes from
                                // doc.Images while iterating.
                                foreach (RequestDocumentModelOfImages img in doc.Images.ToArray())
                                {
                                    // An image without an ImageUrl is treated as a local file.
                                    // When the file service cannot find its Filename, the image is
                                    // dropped. For example, two local images with one file gone
                                    // leave one image, and the row stays ticked.
                                    if (string.IsNullOrEmpty(img.ImageUrl))
                                    {
                                        if (!DependencyService.Get<IFileService>().HasFile(img.Filename))
                                        {
                                            doc.Images.Remove(img);
                                        }
                                    }
                                }
                            }
                            // With a null doc or a null Images list, the lifted comparison null >
                            // 0 is false, so the row is unticked.
                            item.IsTicked = doc?.Images?.Count > 0;
                            // ImageShowInitial is replaced on each refresh, so a row that loses
                            // its images goes back to the camera icon.
                            item.ImageShowInitial = item.IsTicked ? ImageSource.FromResource(ImageDone) : ImageSource.FromResource(ImageInitial);
                            if (item.IsTicked)
                            {
                                i++;
                            }
                        }
                        if (Helper.IsFixTestMyDeviceGUID)
                        {
                            IsNextButtonEnabled = true;
                        }
                        else
                        {
                            // Next is enabled only when every row has at least one image and the
                            // list is not empty. The test-device check above bypasses this rule.
                            IsNextButtonEnabled = i >= ReqDocList.Count && ReqDocList.Count > 0;
                        }
                        // DataList does not raise change events, so resetting ItemsSource is what
                        // redraws the ticks and icons.
                        ReqDocListView.ItemsSource = null;
                        ReqDocListView.ItemsSource = ReqDocList;
                        // Clearing the selection removes the highlight and lets a tapped row be
                        // selected again.
                        ReqDocListView.SelectedItem = null;
                    });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Opens the page for the tapped row's draft entry. A row whose code has no draft entry
        /// opens nothing and shows no waiting sign.
        /// </summary>
        async void ReqDocList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem is DataList data)
                {
                    if (data != null && data.Doc?.DocCode != null)
                    {
                        var currentSelectedDoc = GetRequestDocumentModelByDocCode(data.Doc.DocCode);
                        if (currentSelectedDoc != null)
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            if (currentSelectedDoc != null)
                            {
                                // Navigation is queued to the main thread, so the handler goes on
                                // and clears the selection before the page push completes.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // มีรูป
                                    if (currentSelectedDoc.Images != null && currentSelectedDoc.Images.Count > 0)
                                    {
                                        ESignatureTakePhotoImageList nextPageSelected = new ESignatureTakePhotoImageList(currentSelectedDoc, _isNewApp);
                                        await NavigationUtils.PushPageWithoutTabBar(this, nextPageSelected);
                                        // The waiting sign is removed only after the push has
                                        // completed. When the customer returns, OnAppearing reruns
                                        // the tick check.
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    }
                                    // ถ่ายใหม่
                                    else
                                    {
                                        ESignatureTakePhotoIntro nextPageSelected = new ESignatureTakePhotoIntro(currentSelectedDoc, new RequestDocumentModelOfImages(), _isNewApp);
                                        await NavigationUtils.PushPageWithoutTabBar(this, nextPageSelected);
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    }

                                });
                            }
                            // Clearing the selection lets the same row be tapped again. It also
                            // fires this handler once more with a null item, which the type check
                            // ignores.
                            ReqDocListView.SelectedItem = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and then shown in a dialog.
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // This guard drops a second tap while a submit is in progress. It is cleared in
                // finally so the customer can retry after a failure.
                if (submitApp)
                {
                    // One time
                    return;
                }
                submitApp = true;
                // The waiting sign covers the whole submit. Both the catch and finally blocks
                // remove it.
                FullWaitingSign.ShowWaitingSign(this);
                // The click is tagged before any flow check, so it is posted even when an alert
                // later stops the submit.
                IFinHelper.TagPostEvent("ClickiFinUploadDocumentDone", "Y");
                if (_isNewApp)
                {
                    // The deadline comes from DELAY_TIMEOUT_MIN, falling back to 5 minutes when
                    // the value cannot be read as an int. For example, a setting of 3 gives a
                    // deadline 3 minutes after the tap.
                    string timeOutStr = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN", false);
                    DateTime expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(timeOutStr, 5));
                    // Copies the accepted terms into the payload sent by
                    // IFinESigCreateApplication.
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Content_Terms_Condition = IFinSaveDraftModel.Instance.ESigSaveTerm.ApplyPloanTerm;
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Content_Interest = IFinSaveDraftModel.Instance.ESigSaveTerm.InterestAndFeeTerm;
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Content_Consent = IFinSaveDraftModel.Instance.ESigSaveTerm.CrossSellingTerm;
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Content_Credit_Risk = IFinSaveDraftModel.Instance.ESigSaveTerm.CreditScoringTerm;
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Status = IFinSaveDraftModel.Instance.ESigSaveTerm.NCBTerm;
                    // This is the same lookup SetModel used to choose the application type; here
                    // its id is stored as Customer_Type.
                    string jobCategoryDescriptionFlowNew = GetJobCategoryDescriptionFlowNew();
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type = jobCategoryDescriptionFlowNew;
                    // The account opened earlier in the flow fills both account fields, but only
                    // when the draft has no account number yet.
                    if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number) && !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ResultOpenAccount.AccNo))
                    {
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number = IFinSaveDraftModel.Instance.ResultOpenAccount.AccNo;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Debit_Acc_No = IFinSaveDraftModel.Instance.ResultOpenAccount.AccNo;
                    }
                    // When no payment type was chosen, it defaults to "2".
                    if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type))
                    {
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type = "2";
                    }

                    // Starts as a success result with error code "0000". Each exit from the loop
                    // below either replaces it or marks it as timed out.
                    ResultEntity createAppResult = new ResultEntity { ErrorCode = "0000", IsUnsuccessPage = false, ErrorMessage = "" };
                    // Polls the server every delayIntervalTime (5 s) until the deadline. With the
                    // default of 5 minutes that is about 60 polls before the client gives up with
                    // X09.
                    while (true)
                    {
                        if (DateTime.Now > expireTime)
                        {
                            // Timeout
                            createAppResult.ErrorCode = "X09";
                            createAppResult.ErrorMessage = BrasaRex.Resources.StringResources.error_message_network + " (X09)";
                            createAppResult.IsUnsuccessPage = false;
                            break;
                        }

                        // Each poll's ResultValue picks the branch: an M0507 error or "10" ends
                        // the loop with that result, "-1" lets this page send the create call
                        // once, and 1 to 9 mean the server is still working. Any other value
                        // simply waits for the next poll.
                        var r = await PrinoMex.Current.Connection.IFinCreateApplicationtInterval();

                        // Error abort loop
                        if (r.IsError() && r.ErrorCode == "M0507")
                        {
                            createAppResult = r;
                            break;
                        }

                        // is the owner of the current process to call Create App
                        else if (r.ResultValue == "-1" && createApp)
                        {
                            // Mark diff between button double click, and prevent process timeout
                            createApp = false;
                            // Sends the whole ESignSaveAllDataModel, including the terms, customer
                            // type, account and payment fields filled in above.
                            var res = await PrinoMex.Current.Connection.IFinESigCreateApplication(IFinSaveDraftModel.Instance.ESignSaveAllDataModel);
                            createAppResult = res;
                            bool isSuccess = true;
                            // isSuccess is always true here, so the outcome depends only on the
                            // create result.
                            if (isSuccess && !createAppResult.IsError())
                            {
                                isSuccess = false;
                                // Success
                                break;
                            }
                            else if (isSuccess && (createAppResult.ErrorCode != "X09" && createAppResult.ErrorCode != "X05"))
                            {
                                // Failed
                                isSuccess = false;
                                // After any other error, createApp is reset so a later submit may
                                // send create again, and the loop ends with that error.
                                createApp = true;
                                break;
                            }
                        }
                        // Other processing WS, keep looping listening to the result
                        else if (Helper.ObjToInt(r.ResultValue) >= 1 && Helper.ObjToInt(r.ResultValue) <= 9)
                        {
                            // 1-9 = Processing
                        }
                        else if (r.ResultValue == "10")
                        {
                            // Error abort loop
                            createAppResult = r;
                            break;
                        }

                        // Next silent polling
                        await Task.Delay(delayIntervalTime);
                    }

                    // Error by Server or by Client
                    if (createAppResult.IsUnsuccessPage == null)
                    {
                        // IsUnsuccessPage is nullable. Turning null into false means the .Value
                        // read below always has a value.
                        createAppResult.IsUnsuccessPage = false;
                    }
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Any result still marked as an error is handled here. The client timeout
                        // sets IsUnsuccessPage to false, so it ends in the alert rather than the
                        // unsuccess page.
                        if (createAppResult.IsError())
                        {
                            // ให้ส่งแบบธรรมดา 'ทุกกรณี', Client Timeout
                            if (createAppResult.IsUnsuccessPage.Value)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(createAppResult), 1);
                            }
                            else
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, createAppResult);
                            }
                        }
                        else
                        {
                            // Update DeviceLink Status
                            if (PrinoMex.Current.IsDeferredDeepLink)
                            {
                                await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaign(PrinoMex.Current.DeepLinkTranID, DeferredDeeplink.DeeplinkStatus.ApplyIFinSuccess);
                            }
                            // Display Success Page
                            string currentFlowTag = IFinHelper.GetCurrentFlowTag(); // iFin ESig (new app)-> กรอก TC
                            // The flow tag is read first, then the success event is posted and
                            // every draft is deleted before the thank-you page opens.
                            IFinHelper.TagPostEvent("ApplyIFINAppSuccess", "SUCCESS");
                            IFinHelper.DeleteAllDraft();

                            // The trimmed ResultID of the create result is the reference handed to
                            // the thank-you page.
                            string refID = Helper.Trim(createAppResult.ResultID);
                            await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureOfSAThankYou(refID, _isNewApp, currentFlowTag));
                        }
                    });
                }
                else
                {
                    // The resubmit needs the requested document list and the SMF reference. Each
                    // missing piece gets its own alert, and nothing is sent.
                    if (_docList == null)
                    {
                        await DisplayAlert("", $"{BrasaRex.Resources.DigitalLendingResources.status_errer_message_can_not_update_status} document list {BrasaRex.Resources.DigitalLendingResources.status_errer_message_wrong}", BrasaRex.Resources.StringResources.error_button_ok);
                        return;
                    }
                    else if (_docList?.Document == null)
                    {
                        await DisplayAlert("", $"{BrasaRex.Resources.DigitalLendingResources.status_errer_message_can_not_update_status} document list {BrasaRex.Resources.DigitalLendingResources.status_errer_message_wrong}", BrasaRex.Resources.StringResources.error_button_ok);
                        return;
                    }
                    else if (RegisterStatusDetailModel.Current.ApplicationCurrent.SMFRefID == null)
                    {
                        await DisplayAlert("", $"{BrasaRex.Resources.DigitalLendingResources.status_errer_message_can_not_update_status} smf ref id {BrasaRex.Resources.DigitalLendingResources.status_errer_message_wrong}", BrasaRex.Resources.StringResources.error_button_ok);
                        return;
                    }
                    else
                    {
                        // The checks above guarantee a document list and an SMF reference before
                        // this request is sent.
                        var response = await PrinoMex.Current.Connection.IFinUpdateDocumentStatus(RegisterStatusDetailModel.Current.ApplicationCurrent.SMFRefID.GetValueOrDefault(""));
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // An unsuccess-page error and a plain error lead to the same not-pass
                            // page. Both post the trimmed error message as an analytics event.
                            if (response.IsError() && response.IsUnsuccessPage != null && response.IsUnsuccessPage.Value)
                            {
                                IFinHelper.TagPostEvent("iFinSuccessError", Helper.Trim(response.ErrorMessage));
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureOfSAESigNotPass(RegisterStatusDetailModel.Current.ApplicationCurrent.DGLAppId, _isNewApp));
                            }
                            else if (response.IsError())
                            {
                                IFinHelper.TagPostEvent("iFinSuccessError", Helper.Trim(response.ErrorMessage));
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureOfSAESigNotPass(RegisterStatusDetailModel.Current.ApplicationCurrent.DGLAppId, _isNewApp));
                            }
                            else
                            {
                                // Success opens IFinSuccessPage in resubmit mode with its own
                                // title and message and with useMode set to false.
                                var title = BrasaRex.Resources.IFinResources.ifinsuccesspage_resubmit_title;
                                var message = BrasaRex.Resources.IFinResources.ifinsuccesspage_resubmit_message;
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new IFinSuccessPage(IFinSuccessPage.Mode.ESigReSubmitSuccess, message, title, useMode: false));
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; no dialog is shown.
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
            }
            finally
            {
                // The result pages are posted to the main thread, so they can appear after this
                // flag has already been cleared.
                submitApp = false;
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// The hardware back button is blocked, so this on-screen button is the way to leave the
        /// page. Any error from PopPage is logged and shown in a dialog.
        /// </summary>
        async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Both the refresh and the tap handler go through this lookup, so a row's state always
        /// comes from the draft list and never from the row itself.
        /// </summary>
        RequestDocumentModel GetRequestDocumentModelByDocCode(string docCode)
        {
            // Matching ignores case. When codes repeat, the first draft entry wins.
            return IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.FirstOrDefault(o => o.RequireDocument.DocCode.Equals(docCode, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Row model for the list. Title comes from NameTh for catalogue matches and from
        /// DisplayNameDisplay for application-only documents. IsTicked and ImageShowInitial are set
        /// by UpdateListViewOfRequireDocument.
        /// </summary>
        public class DataList
        {
            public DGLRequireDocumentEntity Doc { get; set; }
            public string Title { get; set; }
            public string TitleDetail { get; set; }
            public bool IsTicked { get; set; }
            /// <summary>
            /// In the rows built here, only application-only documents get a TitleDetail, so only
            /// they show the detail line.
            /// </summary>
            public bool ShowTitleDetial => !string.IsNullOrWhiteSpace(TitleDetail);
            /// <summary>
            /// Without a detail line, the title gets equal top and bottom margins. With one, the
            /// bottom margin is 0 so the detail label sits right under the title.
            /// </summary>
            public Thickness TitleMargin
            {
                get
                {
                    if (!ShowTitleDetial)
                    {
                        // Values are left, top, right, bottom, so the title sits 20 in from the
                        // left with 18 above and below.
                        return new Thickness(20, 18, 0, 18);
                    }
                    else
                    {
                        return new Thickness(20, 18, 0, 0);
                    }
                }
            }
            /// <summary>
            /// With a detail line, the icon is pushed down 18 so it lines up with the title instead
            /// of the middle of the cell.
            /// </summary>
            public Thickness IconMargin
            {
                get
                {
                    if (!ShowTitleDetial)
                    {
                        // Only the right margin is set, keeping the icon 20 from the cell edge.
                        return new Thickness(0, 0, 20, 0);
                    }
                    else
                    {
                        return new Thickness(0, 18, 20, 0);
                    }
                }
            }
            /// <summary>
            /// Rows start with the camera icon until the first refresh decides their state.
            /// </summary>
            public ImageSource ImageShowInitial { get; set; } = ImageSource.FromResource(ImageInitial);
        }
        /// <summary>
        /// Comparison ignores case, unlike the switch in PostAnalyticsTag.
        /// </summary>
        public static bool IsDocCodeIdCard(string docCode)
        {
            // For example, "plnecdg001d0002" also counts as the ID card code here.
            return DocCodeIdCard.Equals(docCode, System.StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// The element tag is always posted with the raw code first. The switch then maps known
        /// codes to readable names and matches case-sensitively.
        /// </summary>
        public static void PostAnalyticsTag(string docCode, bool isPage, bool isClickUpload, bool isClickImage, bool isRetake, bool isRetakeFromList, bool isAddMore, bool isSave, bool isDelete, bool isDone)
        {
            try
            {
                // doccodestr starts as the raw code. Each case swaps in a readable name used
                // inside the event names. For example, PLNECDG001D0008 with isSave posts
                // "UploadPassBookSave".
                string doccodestr = docCode;
                IFinHelper.TagPostElement("iFinUploadDocument", doccodestr);
                switch (docCode)
                {
                    case DocCodeIdCard:
                        {
                            doccodestr = "CitizenId";
                            // The flags are independent. Several flags set together post several
                            // events, in this order: page, ClickUpload, ClickImage, Retake,
                            // RetakeFromList, AddMore, Save, Delete, Done.
                            if (isPage)
                            {
                                IFinHelper.TagPostPageView($"{doccodestr}");
                            }
                            if (isClickUpload)
                            {
                                IFinHelper.TagPostEvent($"ClickUpload{doccodestr}", "Y");
                            }
                            if (isClickImage)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}ClickImage", "Y");
                            }
                            if (isRetake)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Retake", "Y");
                            }
                            if (isRetakeFromList)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}RetakeFromList", "Y");
                            }
                            if (isAddMore)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}AddMore", "Y");
                            }
                            if (isSave)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Save", "Y");
                            }
                            if (isDelete)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Delete", "Y");
                            }
                            if (isDone)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Done", "Y");
                            }
                            break;
                        }
                    // The "_1" variants share the tags of their base code.
                    case "PLNECDG001D0006":
                    case "PLNECDG001D0006_1":
                        {
                            doccodestr = "SalarySlip";
                            if (isPage)
                            {
                                // The page view name differs from the event name: the page is
                                // "Payslip" while events use "SalarySlip", as in
                                // "ClickUploadSalarySlip".
                                IFinHelper.TagPostPageView($"Payslip");
                            }
                            if (isClickUpload)
                            {
                                IFinHelper.TagPostEvent($"ClickUpload{doccodestr}", "Y");
                            }
                            if (isClickImage)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}ClickImage", "Y");
                            }
                            if (isRetake)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Retake", "Y");
                            }
                            if (isRetakeFromList)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}RetakeFromList", "Y");
                            }
                            if (isAddMore)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}AddMore", "Y");
                            }
                            if (isSave)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Save", "Y");
                            }
                            if (isDelete)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Delete", "Y");
                            }
                            if (isDone)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Done", "Y");
                            }
                            break;
                        }

                    case "PLNECDG001D0008":
                        {
                            doccodestr = "PassBook";
                            if (isPage)
                            {
                                // The page view is tagged "BookBank" while events use "PassBook".
                                IFinHelper.TagPostPageView($"BookBank");
                            }
                            if (isClickUpload)
                            {
                                IFinHelper.TagPostEvent($"ClickUpload{doccodestr}", "Y");
                            }
                            if (isClickImage)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}ClickImage", "Y");
                            }
                            if (isRetake)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Retake", "Y");
                            }
                            if (isRetakeFromList)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}RetakeFromList", "Y");
                            }
                            if (isAddMore)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}AddMore", "Y");
                            }
                            if (isSave)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Save", "Y");
                            }
                            if (isDelete)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Delete", "Y");
                            }
                            if (isDone)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Done", "Y");
                            }
                            break;
                        }
                    case "PLNECDG001D0009":
                    case "PLNECDG001D0009_1":
                        {
                            doccodestr = "PreviousBankStatements";
                            if (isPage)
                            {
                                // The page view is tagged "BankStatement" while events use
                                // "PreviousBankStatements".
                                IFinHelper.TagPostPageView($"BankStatement");
                            }
                            if (isClickUpload)
                            {
                                IFinHelper.TagPostEvent($"ClickUpload{doccodestr}", "Y");
                            }
                            if (isClickImage)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}ClickImage", "Y");
                            }
                            if (isRetake)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Retake", "Y");
                            }
                            if (isRetakeFromList)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}RetakeFromList", "Y");
                            }
                            if (isAddMore)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}AddMore", "Y");
                            }
                            if (isSave)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Save", "Y");
                            }
                            if (isDelete)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Delete", "Y");
                            }
                            if (isDone)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Done", "Y");
                            }
                            break;
                        }
                    // คำขอจดทะเบียนนิติบุคคล
                    case "PLNECDG001D0012":
                        {
                            // This code posts only a page view; every other flag is ignored for
                            // it.
                            doccodestr = "CertificateOfCommercialRegistration";
                            if (isPage)
                            {
                                IFinHelper.TagPostPageView($"{doccodestr}");
                            }
                            break;
                        }
                    // หนังสือรับรองนิติบุคคล
                    case "PLNECDG001D0013":
                        {
                            doccodestr = "CommercialRegistration";
                            if (isPage)
                            {
                                // The page view is tagged "CertificateOfCompanyRegistration" while
                                // events use "CommercialRegistration".
                                IFinHelper.TagPostPageView($"CertificateOfCompanyRegistration");
                            }
                            if (isClickUpload)
                            {
                                IFinHelper.TagPostEvent($"ClickUpload{doccodestr}", "Y");
                            }
                            if (isClickImage)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}ClickImage", "Y");
                            }
                            if (isRetake)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Retake", "Y");
                            }
                            if (isRetakeFromList)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}RetakeFromList", "Y");
                            }
                            if (isAddMore)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}AddMore", "Y");
                            }
                            if (isSave)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Save", "Y");
                            }
                            if (isDelete)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Delete", "Y");
                            }
                            if (isDone)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Done", "Y");
                            }
                            break;
                        }
                    case "PLNECDG001D0014":
                        {
                            doccodestr = "Boj5";
                            if (isPage)
                            {
                                // The page view is tagged "ListOfShareholders" while events use
                                // "Boj5".
                                IFinHelper.TagPostPageView($"ListOfShareholders");
                            }
                            if (isClickUpload)
                            {
                                IFinHelper.TagPostEvent($"ClickUpload{doccodestr}", "Y");
                            }
                            if (isClickImage)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}ClickImage", "Y");
                            }
                            if (isRetake)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Retake", "Y");
                            }
                            if (isRetakeFromList)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}RetakeFromList", "Y");
                            }
                            if (isAddMore)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}AddMore", "Y");
                            }
                            if (isSave)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Save", "Y");
                            }
                            if (isDelete)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Delete", "Y");
                            }
                            if (isDone)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Done", "Y");
                            }
                            break;
                        }
                    case "PLNECDG001D0015":
                    case "PLNECDG001D0015_1":
                        {
                            doccodestr = "Pp30";
                            if (isPage)
                            {
                                // The page view is tagged "PorPor30" while events use "Pp30".
                                IFinHelper.TagPostPageView($"PorPor30");
                            }
                            if (isClickUpload)
                            {
                                IFinHelper.TagPostEvent($"ClickUpload{doccodestr}", "Y");
                            }
                            if (isClickImage)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}ClickImage", "Y");
                            }
                            if (isRetake)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Retake", "Y");
                            }
                            if (isRetakeFromList)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}RetakeFromList", "Y");
                            }
                            if (isAddMore)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}AddMore", "Y");
                            }
                            if (isSave)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Save", "Y");
                            }
                            if (isDelete)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Delete", "Y");
                            }
                            if (isDone)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Done", "Y");
                            }
                            break;
                        }
                    // กรณีอื่นๆ ไม่ยกเว้น WS 
                    default:
                        {
                            // Unlisted codes, and listed codes written in another case, use the
                            // raw code as is. For example, code "ABC" with isDone posts
                            // "UploadABCDone".
                            doccodestr = docCode;
                            if (isPage)
                            {
                                IFinHelper.TagPostPageView($"{doccodestr}");
                            }
                            if (isClickUpload)
                            {
                                IFinHelper.TagPostEvent($"ClickUpload{doccodestr}", "Y");
                            }
                            if (isClickImage)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}ClickImage", "Y");
                            }
                            if (isRetake)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Retake", "Y");
                            }
                            if (isRetakeFromList)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}RetakeFromList", "Y");
                            }
                            if (isAddMore)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}AddMore", "Y");
                            }
                            if (isSave)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Save", "Y");
                            }
                            if (isDelete)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Delete", "Y");
                            }
                            if (isDone)
                            {
                                IFinHelper.TagPostEvent($"Upload{doccodestr}Done", "Y");
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Analytics failures are logged and never reach the caller.
                Helper.DebugError(null, ex);
            }
        }
    }
}
