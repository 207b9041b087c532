/*
 * Shows the documents requested for a digital lending application, lets the user open each one to
 * view or add photos, and submits the document status once every document is ready. The
 * constructor copies the list, application id, branch number and document request id from the
 * passed application and builds the header texts. OnAppearing reloads the application from the
 * server, publishes it as RegisterStatusDetailModel.Current.ApplicationCurrent and refreshes the
 * list and button state. Selected looks up the tapped document in that shared application, fetches
 * its images and pushes a photo page, so it depends on ApplicationCurrent being set.
 * OnButtonClicked validates the stored ids, calls UpdateDocumentStatus and pops the page on
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.SAL;
using BrasaRex.Views;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.PersonalLoan;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterRequestDocumentPage : ContentPage
    {
        /// <summary>
        /// Each bindable text property raises OnPropertyChanged in its setter, so XAML bound
        /// through BindingContext = this updates when SetTitle assigns it.
        /// </summary>
        private string _textTitle;
        public string TextTitle
        {
            get => _textTitle; set
            {
                _textTitle = value;
                OnPropertyChanged(nameof(TextTitle));
            }
        }
        private string _header;
        public string Header
        {
            get => _header; set
            {
                _header = value;
                OnPropertyChanged(nameof(Header));
            }
        }
        private string _subTitle;
        public string SubTitle
        {
            get => _subTitle; set
            {
                _subTitle = value;
                OnPropertyChanged(nameof(SubTitle));
            }
        }

        private string _buttonText;
        public string ButtonText
        {
            get => _buttonText; set
            {
                _buttonText = value;
                OnPropertyChanged(nameof(ButtonText));
            }
        }

        /// <summary>
        /// Recomputed by CheckButtonEnable every time the page appears.
        /// </summary>
        private bool _isButtonEnable;
        public bool IsButonEnable
        {
            get => _isButtonEnable; set
            {
                _isButtonEnable = value;
                OnPropertyChanged(nameof(IsButonEnable));
            }
        }


        /// <summary>
        /// The collection is replaced rather than edited, and this auto-property does not notify,
        /// so every assignment is followed by an explicit OnPropertyChanged("DocumentList").
        /// </summary>
        public ObservableCollection<DocumentEntity> DocumentList { get; set; }

        /// <summary>
        /// Feeds both CheckButtonEnable and the checks in OnButtonClicked; it starts as the passed
        /// application's list and is replaced by the reloaded server copy in OnAppearing.
        /// </summary>
        private DocumentList _docList;
        private DGLPLoanReasonList _reasonList;
        /// <summary>
        /// Blocks a second tap while one is being handled, and also swallows the selection event
        /// raised when SelectedItem is cleared.
        /// </summary>
        private bool _isClicking = false;
        /// <summary>
        /// Stays null when DGLAppId is null or empty; OnButtonClicked refuses to submit in that
        /// case.
        /// </summary>
        private int? _appid;
        private string _branchNo;
        private string _docReqId;
        private DGLApplicationEntity _application;

        /// <summary>
        /// Server copy loaded in OnAppearing; while it is null, Selected falls back to ApplyType 1.
        /// </summary>
        private DGLApplicationEntity ApplicationObj { get; set; }
        public DigitalLendingOfRegisterRequestDocumentPage(DGLApplicationEntity application, DocumentList docList = null, DGLPLoanReasonList reasonList = null, int? appId = null)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // SetTitle reads _application, so the field must be assigned first.
            _application = application;
            SetTitle();
            if (_application.DocumentList != null)
            {
                _docList = _application.DocumentList;
            }
            if (_application.DGLPLoanReasonList != null)
            {
                _reasonList = _application.DGLPLoanReasonList;
            }
            if (!string.IsNullOrEmpty(_application.DGLAppId))
            {
                // int.Parse throws if DGLAppId is not a plain integer.
                _appid = int.Parse(_application.DGLAppId);
            }

            _branchNo = _application.BranchNo;
            _docReqId = _application.SMFDocReqId;
            if (_docList != null && _docList.Document != null)
            {
                DocumentList = new ObservableCollection<DocumentEntity>(_docList.Document);
            }
            OnPropertyChanged("DocumentList");
            BindingContext = this;

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Clearing the selection lets the same row be tapped again after returning from a
            // pushed page; the resulting null selection is ignored by Selected.
            listView.SelectedItem = null;
            // Takes the first application in the result; First throws if the successful result
            // holds none.
            var listAppResult = await PrinoMex.Current.Connection.ListUserApplication(_appid);
            if (!listAppResult.IsError())
            {
                ApplicationObj = listAppResult.Application.First();

                // Published so Selected, and the pages it opens, work on this same instance.
                RegisterStatusDetailModel.Current.ApplicationCurrent = ApplicationObj;
                if (ApplicationObj.DocumentList != null && ApplicationObj.DocumentList.Document != null)
                {
                    DocumentList = new ObservableCollection<DocumentEntity>(ApplicationObj.DocumentList.Document);
                }

                if (ApplicationObj.DocumentList != null)
                {
                    _docList = ApplicationObj.DocumentList;
                }

            }
            OnPropertyChanged("DocumentList");
            // Runs after the list is refreshed so the button reflects the reloaded IsReady flags,
            // or the constructor's list if the reload failed.
            IsButonEnable = CheckButtonEnable();
        }


        private async void Selected(object sender, SelectedItemChangedEventArgs e)
        {
            // The item is null when the selection was just cleared; the guard below returns before
            // it is used.
            var doc = (DocumentEntity)e.SelectedItem;
            // A repeat event while busy, or a cleared selection, only resets the flag and is
            // ignored.
            if (_isClicking || listView.SelectedItem == null)
            {
                _isClicking = false;
                return;
            }
            _isClicking = true;
            var model = new RequestDocumentModel();

            model.RequireDocument = new DGLRequireDocumentEntity()
            {
                ApplyType = ApplicationObj != null ? ApplicationObj.ApplyType : 1,
                DocCode = doc.DocCode,
                NameTh = doc.DisplayNameEN,
                NameEn = doc.DisplayNameEN,
                MaxNo = doc.maxNo
            };

            string refId;
            // ApplyType 1 reads the SMF reference; any other type reads the ZENVARO reference.
            if (_application.ApplyType == 1)
            {
                refId = _application.SMFRefID;
            }
            else
            {
                refId = _application.ZENVARORefID;
            }
            // docModel is the matching entry in the shared current application, not the tapped
            // row, so images loaded below stay on the shared model handed to the next page. Codes
            // match ignoring case; First throws if no entry matches.
            var docModel = RegisterStatusDetailModel.Current.ApplicationCurrent.DocumentList.Document.First(o => o.DocCode.Equals(doc.DocCode,StringComparison.OrdinalIgnoreCase));
            FullWaitingSign.ShowWaitingSign(this);
            var getImageResult = await PrinoMex.Current.Connection.DGLListDocImage(refId,_application.SMFDocReqId,doc.DocCode);
            // The waiting sign is removed before the error check so it never stays on screen over
            // the error dialog.
            FullWaitingSign.RemoveWaitingSign(this);
            if (getImageResult.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, getImageResult);
            }
            else
            {
                // Existing images are replaced only when the server returns at least one; a null
                // or empty attachment list leaves docModel.Images as it was.
                if (getImageResult.Attachment != null && getImageResult.Attachment.Count > 0)
                {
                    docModel.Images.Clear();
                    // Sorted by Sequence, then by CreatedDate; two attachments both with Sequence
                    // 1 appear in order of creation.
                    foreach (var image in getImageResult.Attachment.OrderBy(o => o.Sequence).ThenBy(o => o.CreatedDate).ToList())
                    {
                        docModel.Images.Add(new RequestDocumentModelOfImages() { Sequence = image.Sequence, Filename = image.AttachFileName, ImageUrl = image.ImageUrl, IsFromCamera = false });
                    }
                }
                
            }
           
            // A ready document opens the photo list; any other document opens the introduction
            // page with a new empty image entry.
            if (doc.IsReady)
            {
                // Copies the tapped row's Images onto each document with the same code in every
                // listed application whose id equals the current one, ignoring case.
                foreach (var o in RegisterStatusDetailModel.Current.ApplicationList)
                {
                    if ((o.DocumentList != null) && (o.DGLAppId.Equals(RegisterStatusDetailModel.Current.ApplicationCurrent.DGLAppId,StringComparison.OrdinalIgnoreCase)))
                        foreach (var modelDoc in o.DocumentList.Document)
                        {
                            if (modelDoc.DocCode.Equals(doc.DocCode, StringComparison.OrdinalIgnoreCase))
                                modelDoc.Images = doc.Images;
                        }
                }
                var retModel = new DigitalLendingOfListPhotoPage(null, docModel);

                var _docList = RegisterStatusDetailModel.Current.ApplicationCurrent.DocumentList.Document.First(o => o.DocCode.Equals(docModel.DocCode, StringComparison.OrdinalIgnoreCase));

                await NavigationUtils.PushPageWithoutTabBar(this, retModel);
            }
            else
            {
                var retModel = new DigitalLendingOfIntroducePhotoPage(null, docModel, new RequestDocumentModelOfImages());

                await NavigationUtils.PushPageWithoutTabBar(this, retModel);
                // Clearing the selection raises Selected again with no item, which the guard
                // ignores.
                listView.SelectedItem = null;
            }

            // Released only after navigation finishes, so taps made during the image fetch are
            // dropped.
            _isClicking = false;

        }

        private void SetTitle()
        {
            Header = DigitalLendingResources.digital_lending_register_request_document_list;
            TextTitle = DigitalLendingResources.digital_lending_register_request_document;
            ButtonText = DigitalLendingResources.list_photo_done_button;


            int day = 0;
            // The display period in days comes from the REQUEST_DOC_DISPLAY_PERIOD config entry,
            // matched ignoring case.
            BrasaRex.DTO.SystemConfigEntity config = RegisterDetailModel.Current.MySystemConfigList.Configs.FirstOrDefault(o => "REQUEST_DOC_DISPLAY_PERIOD".Equals(o.ConfigName, StringComparison.OrdinalIgnoreCase));
            if (config != null)
            {
                day = config.ConfigValue.ObjToInt();
            }
            // A missing entry or a value that converts to 0 falls back to 5 days.
            if (day == 0) 
            {
                day = 5;
            }
            // Replaces ${DAY} with the day count, for example "7" for a configured 7, then appends
            // the decision date; DecisionDate.Value throws if the date is null.
            SubTitle = DigitalLendingResources.digital_lending_register_request_document_note.Replace("${DAY}", Convert.ToString(day)) + " " + _application.DecisionDate.Value.ToDateStringFormat();

        }

        /// <summary>
        /// Returns true only when every document is ready; a null list or null Document collection
        /// gives false. The first item is read twice, which does not change the AND result, but an
        /// empty Document list makes Document[0] throw.
        /// </summary>
        private bool CheckButtonEnable()
        {
            bool enableButton;
            if (_docList == null || _docList.Document == null)
            {
                return false;
            }
            else
            {
                enableButton = _docList.Document[0].IsReady;
                foreach (var item in _docList.Document)
                {
                    enableButton &= item.IsReady;
                }
                return enableButton;
            }
        }

        private async void OnButtonClicked(object sender, EventArgs e)
        {
            // The checks run in order and each shows an alert naming the missing value; only the
            // first failure is reported before returning.
            if (_docList == null)
            {
                await DisplayAlert("", DigitalLendingResources.status_errer_message_can_not_update_status + " document list " + DigitalLendingResources.status_errer_message_wrong, StringResources.error_button_ok);
                return;
            }
            if (_docList.Document == null)
            {
                await DisplayAlert("", DigitalLendingResources.status_errer_message_can_not_update_status + " document list " + DigitalLendingResources.status_errer_message_wrong, StringResources.error_button_ok);
                return;
            }
            if (_appid == null)
            {
                await DisplayAlert("", DigitalLendingResources.status_errer_message_can_not_update_status + " app id " + DigitalLendingResources.status_errer_message_wrong, StringResources.error_button_ok);
                return;
            }
            if (_branchNo == null)
            {
                await DisplayAlert("", DigitalLendingResources.status_errer_message_can_not_update_status + " branch no " + DigitalLendingResources.status_errer_message_wrong, StringResources.error_button_ok);
                return;
            }
            if (_docReqId == null)
            {
                await DisplayAlert("", DigitalLendingResources.status_errer_message_can_not_update_status + " doc request id " + DigitalLendingResources.status_errer_message_wrong, StringResources.error_button_ok);
                return;
            }
            if (_application.SMFRefID == null)
            {
                await DisplayAlert("", DigitalLendingResources.status_errer_message_can_not_update_status + " smf ref id " + DigitalLendingResources.status_errer_message_wrong, StringResources.error_button_ok);
                return;
            }

            FullWaitingSign.ShowWaitingSign(this);
            // The request runs on a background task, and the result is handled through
            // Device.BeginInvokeOnMainThread because dialogs and navigation have to run on the UI
            // thread.
            await Task.Run(async () =>
            {
                var response = await PrinoMex.Current.Connection.UpdateDocumentStatus(_appid, _branchNo, _docReqId,_application.SMFRefID.GetValueOrDefault(""));
                FullWaitingSign.RemoveWaitingSign(this);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, response);
                    }
                    else
                    {

                        // On success the page pops back to the previous page.
                        await NavigationUtils.PopPage(this);
                    }
                });

            });
        }
    }
}
