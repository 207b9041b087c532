/*
 * Shows the photos attached to one required document and lets the user add, retake, view and
 * delete them. The constructor picks one of two modes: a registration mode driven by DocumentModel
 * and the shared RegisterDetailModel, or a status mode driven by DocumentModelStaus and
 * RegisterStatusDetailModel. Most handlers branch on whichever of the two is non-null. TakePhoto
 * checks permissions, captures a photo through a platform message or IPhotoService, and hands the
 * result to OnPhotoTaken, which pushes a preview page with this page as its callback.
 * LoadPhotoData rebuilds PhotoList from the current document entry each time the page appears and
 * after a delete.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.DigitalLending.Popup;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfListPhotoPage : ContentPage, IDigitalLendingOfPreviewFormBackPageCallback
    {
        /// <summary>
        /// Embedded resource path for the fallback thumbnail that both GetImage overloads return
        /// when no usable source is found.
        /// </summary>
        private const string PathImgDefault = "BrasaRex.Images.DigitalLending.take_picture_default.png";

        /// <summary>
        /// The bindable string and bool properties below raise OnPropertyChanged so XAML bindings
        /// refresh; they resolve against this page because the constructor sets BindingContext to
        /// itself.
        /// </summary>
        private string _backButtonText;
        public string BackButtonText
        {
            set
            {
                _backButtonText = value;
                base.OnPropertyChanged("BackButtonText");

            }
            get { return _backButtonText; }
        }
        private string _editBtn;
        public string EditBtn
        {
            set
            {
                _editBtn = value;
                base.OnPropertyChanged("EditBtn");

            }
            get { return _editBtn; }
        }
        private string _deleteBtn;
        public string DeleteBtn
        {
            set
            {
                _deleteBtn = value;
                base.OnPropertyChanged("DeleteBtn");

            }
            get { return _deleteBtn; }
        }
        private string _txtTitle;
        public string TxtTitle
        {
            set
            {
                _txtTitle = value;
                base.OnPropertyChanged("TxtTitle");

            }
            get { return _txtTitle; }
        }

        private string _txtRemarks;
        public string TxtRemarks
        {
            set
            {
                _txtRemarks = value;
                base.OnPropertyChanged("TxtRemarks");

            }
            get { return _txtRemarks; }
        }

        private bool _isVisibleRemarks;
        public bool IsVisibleRemarks
        {
            set
            {
                _isVisibleRemarks = value;
                base.OnPropertyChanged("IsVisibleRemarks");

            }
            get { return _isVisibleRemarks; }
        }
        /// <summary>
        /// Registration-mode document entry; when non-null it takes precedence over
        /// DocumentModelStaus in every branch that tests both with else-if.
        /// </summary>
        public RequestDocumentModel DocumentModel { set; get; }
        /// <summary>
        /// Status-mode document entry; used only when DocumentModel is null, except in
        /// Edit_Clicked, which tests each model separately.
        /// </summary>
        public DocumentEntity DocumentModelStaus { set; get; }
        /// <summary>
        /// Image record handed to the preview page: a fresh instance when adding, or the row's
        /// existing Document when retaking, so the preview can tell a new photo from a replacement.
        /// </summary>
        public RequestDocumentModelOfImages ImageModel { set; get; }
        /// <summary>
        /// One list row: the image record, two caption lines and the thumbnail source built by
        /// GetImage.
        /// </summary>
        public class DataModel
        {
            public RequestDocumentModelOfImages Document { set; get; }
            public string PhotoDetailLine_1 { set; get; }
            public string PhotoDetailLine_2 { set; get; }
            public ImageSource ImageShow { set; get; }
        }
        /// <summary>
        /// Captured once in the constructor; later changes to
        /// RegisterDetailModel.Current.IsThaiOnly are not seen by code that reads this field.
        /// </summary>
        bool thaiOnly = false;
        public DigitalLendingOfListPhotoPage(RequestDocumentModel objDoc)
            : this(objDoc, null)
        {
        }
        /// <summary>
        /// Reused for the page's whole life; LoadPhotoData clears and refills it rather than
        /// replacing it.
        /// </summary>
        public ObservableCollection<DataModel> PhotoList { get; set; } = new ObservableCollection<DataModel>();
        public DigitalLendingOfListPhotoPage(RequestDocumentModel objDoc, DocumentEntity objDocStatus)
        {
            // Any failure in the setup below is only logged, so the page can still be shown with
            // some texts or buttons unset.
            try
            {
                // Null-safe read: with no current register model the page uses the non-Thai texts.
                thaiOnly = RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly;
                DocumentModel = objDoc;
                DocumentModelStaus = objDocStatus;


                // Title and back text come from whichever model was passed; with both null they
                // stay null.
                if (DocumentModel != null)
                {
                    TxtTitle = DocumentModel.RequireDocument.NameDisplay;

                    if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                    {
                        BackButtonText = thaiOnly ? DigitalLendingCreditCardResources.request_document_page_main_title_thaionly : DigitalLendingCreditCardResources.request_document_page_main_title;
                    }
                    else
                    {
                        BackButtonText = DigitalLendingResources.photo_document_title;
                    }

                    // This comparison is exact-case, unlike the handlers below, which upper-case
                    // the code first.
                    if (DocumentModel.RequireDocument.DocCode == "PLOAN02")
                    {
                        TxtRemarks = DigitalLendingResources.introduce_photo_slip_remarks;
                        IsVisibleRemarks = true;
                    }
                }
                else if (DocumentModelStaus != null)
                {
                    TxtTitle = DocumentModelStaus.DisplayNameDisplay;
                    BackButtonText = DigitalLendingResources.digital_lending_register_request_document;
                }

                // NextButton and listView exist only after InitializeComponent, so the button
                // texts that use NextButton must be set after this call.
                InitializeComponent();

                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

                // Defaults first, then the credit-card override, then the Thai-only override; a
                // Thai-only credit-card application ends with the Thai-only texts because that
                // block runs last.
                EditBtn = DigitalLendingResources.photo_document_menu_item_edit;
                DeleteBtn = DigitalLendingResources.photo_document_menu_item_delete;

                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                {
                    EditBtn = DigitalLendingCreditCardResources.photo_document_menu_item_edit;
                    DeleteBtn = DigitalLendingCreditCardResources.photo_document_menu_item_delete;
                    NextButton.Text = DigitalLendingCreditCardResources.list_photo_done_button;
                }
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    EditBtn = DigitalLendingResources.photo_document_menu_item_edit_thaionly;
                    DeleteBtn = DigitalLendingResources.photo_document_menu_item_delete_thaionly;
                    NextButton.Text = DigitalLendingResources.list_photo_done_button_thaionly;
                }
                // Makes the page its own binding source so the properties above feed the XAML.
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Runs from Task.Run in OnAppearing, so it starts off the main thread.
        /// </summary>
        async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // LoadPhotoData touches listView, so it is queued onto the main thread. The
                // finally block runs once the work is queued, which can be before the queued load
                // has finished.
                Device.BeginInvokeOnMainThread(() =>
                {
                    LoadPhotoData();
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
        /// <summary>
        /// Each time the page becomes visible, including on return from the preview or photo view
        /// pages, the photo list is rebuilt from the current model.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
               
                // Not awaited: OnAppearing returns at once, and exceptions inside Loading are
                // handled there, not in this catch.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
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
        /// Adds one photo unless the document already holds its maximum; the limit is read from the
        /// shared model entry, not from DocumentModel itself.
        /// </summary>
        private async void AddButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if(DocumentModel != null)
                {
                    // Upper-cased and null-safe, so a missing code skips every analytics branch
                    // and "cid" matches like "CID".
                    string docCode = DocumentModel.RequireDocument?.DocCode?.ToUpperInvariant();
                    if (docCode == "CID" || docCode == "PLOAN01")
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "UploadCitizenIdAddMore", "Y");
                    }
                    else if (docCode == "PLOAN03" || docCode == "BBP" || docCode == "BS3" || docCode == "BS6")
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "UploadPassBookAddMore", "Y");
                    }
                    else if (docCode == "PLOAN02" || docCode == "PSL")
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "UploadSalarySlipAddMore", "Y");
                    }
                    // Looks up the live entry by DocMapId in the loan or credit-card list,
                    // depending on ApplyType. First throws if none matches, which ends in the
                    // catch and shows the error dialog.
                    RequestDocumentModel objReqDoc = RegisterDetailModel.Current.ApplyType == DigitalLendingType.Loan ? RegisterDetailModel.Current.Page0.RequestDocumentList.First(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId) :
                                                                        RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList.First(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId);

                    // For example, MaxNo 3 with three images already stored shows the limit alert;
                    // with two it goes on to capture.
                    if (objReqDoc.Images.Count >= objReqDoc.RequireDocument.MaxNo)
                    {
                        if (thaiOnly)
                        {
                            await CustomActionAlert.DisplayAlert(DigitalLendingResources.photo_document_menu_item_popup_maxno_title_thaionly, DigitalLendingResources.photo_document_menu_item_popup_maxno_message_thaionly, DigitalLendingResources.photo_document_menu_item_popup_maxno_btn_ok_thaionly);

                        }
                        else
                        {
                            await CustomActionAlert.DisplayAlert(DigitalLendingResources.photo_document_menu_item_popup_maxno_title, DigitalLendingResources.photo_document_menu_item_popup_maxno_message, DigitalLendingResources.photo_document_menu_item_popup_maxno_btn_ok);
                        }
                    }
                    else
                    {
                        // A fresh record marks the capture as an addition rather than a retake.
                        ImageModel = new RequestDocumentModelOfImages();
                        await TakePhoto();
                    }
                }
                else if (DocumentModelStaus != null)
                {
                    // Status mode matches the document by DocCode, ignoring case, within the
                    // current application; it shows only the non-Thai limit texts.
                    DocumentEntity objReqDoc = RegisterStatusDetailModel.Current.ApplicationCurrent.DocumentList.Document.First(o => o.DocCode.Equals(DocumentModelStaus.DocCode, StringComparison.OrdinalIgnoreCase));

                    if (objReqDoc.Images.Count >= objReqDoc.maxNo)
                    {
                        await CustomActionAlert.DisplayAlert(DigitalLendingResources.photo_document_menu_item_popup_maxno_title, DigitalLendingResources.photo_document_menu_item_popup_maxno_message, DigitalLendingResources.photo_document_menu_item_popup_maxno_btn_ok);
                    }
                    else
                    {
                        ImageModel = new RequestDocumentModelOfImages();
                        await TakePhoto();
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
        /// Closes the photo flow. In registration mode it first saves a draft to the server and
        /// locally; in status mode it only removes the pages.
        /// </summary>
        private async void DoneButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (DocumentModel != null)
                {
                    string docCode = DocumentModel.RequireDocument?.DocCode?.ToUpperInvariant();
                    if (docCode == "CID" || docCode == "PLOAN01")
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "UploadCitizenIdDone", "Y");
                    }
                    else if (docCode == "PLOAN03" || docCode == "BBP" || docCode == "BS3" || docCode == "BS6")
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "UploadPassBookDone", "Y");
                    }
                    else if(docCode == "PLOAN02" || docCode == "PSL")
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "UploadSalarySlipDone", "Y");
                    }
                    // Uses the current apply type, product and draft id; the result is read only
                    // when it is not an error.
                    var draftResult = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, 2, RegisterDetailModel.Current.DraftId, null, 1, null);

                    if (!draftResult.IsError())
                    {
                        // ResultValue is trimmed and split on '|'. For "D1|7", the first part "D1"
                        // becomes newDraftId.
                        var resultValue = Helper.Trim(draftResult.ResultValue).Split('|');
                        var newDraftId = resultValue != null && resultValue.Length > 0 ? Helper.Trim(resultValue[0]) : "";

                        if (resultValue != null && resultValue.Length > 1)
                        {
                            // ตรงนี้ไม่เห็นได้ทำอะไร
                            var draftSubId = Helper.Trim(resultValue[1]);
                        }

                        // The returned id is stored only when no draft id exists yet, so an
                        // existing draft id is never replaced.
                        if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                        {
                            RegisterDetailModel.Current.DraftId = newDraftId;
                        }
                    }

                    // The local draft is saved even when the server call reported an error.
                    RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                }
                RemovePage();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Tapping a row logs an analytics event in registration mode and opens a full view of that
        /// photo.
        /// </summary>
        private async void OnSelection(Object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Let the listview display nothing selected.

                if (e.SelectedItem is DataModel selectDetail)
                {
                    if(DocumentModel != null)
                    {
                        string docCode = DocumentModel.RequireDocument?.DocCode?.ToUpperInvariant();
                        if (docCode == "CID" || docCode == "PLOAN01")
                        {
                            PrinoMex.Current.PostEvent("ApplyIFin", "UploadCitizenIdClickImage", "Y");
                        }
                        else if (docCode == "PLOAN03" || docCode == "BBP" || docCode == "BS3" || docCode == "BS6")
                        {
                            PrinoMex.Current.PostEvent("ApplyIFin", "UploadPassBookClickImage", "Y");
                        }
                        else if (docCode == "PLOAN02" || docCode == "PSL")
                        {
                            PrinoMex.Current.PostEvent("ApplyIFin", "UploadSalarySlipClickImage", "Y");
                        }
                    }
                    var preview = new DigitalLendingOfPhotoViewPage(selectDetail.PhotoDetailLine_1, selectDetail.PhotoDetailLine_2, selectDetail.ImageShow);
                    await Navigation.PushAsync(preview);
                }


                // Clearing the selection raises this handler again with a null item, which fails
                // the DataModel type test, so no second page is pushed.
                listView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Only a destructive menu item whose CommandParameter is a row model starts a delete, and
        /// only after the user confirms.
        /// </summary>
        private async void Delete_Clicked(object sender, EventArgs e)
        {
            try
            {
                var mi = sender as MenuItem;
                if (mi != null && mi.IsDestructive)
                {
                    if (mi.CommandParameter is DataModel model)
                    {
                        bool del;

                        // The true and DestructionPosition.Left arguments are passed the same way
                        // in both language variants; only the texts differ.
                        if (thaiOnly)
                        {
                            del = await CustomActionAlert.DisplayAlert(DigitalLendingResources.photo_document_menu_item_delete_confirm_title_thaionly,
                                                                    DigitalLendingResources.photo_document_menu_item_delete_confirm_message_thaionly,
                                                                    DigitalLendingResources.photo_document_menu_item_delete_confirm_btn_yes_thaionly,
                                                                    DigitalLendingResources.photo_document_menu_item_delete_confirm_btn_cancel_thaionly,
                                                                    true,
                                                                    DestructionPosition.Left);
                        }
                        else
                        {
                           del = await CustomActionAlert.DisplayAlert(DigitalLendingResources.photo_document_menu_item_delete_confirm_title,
                                                                      DigitalLendingResources.photo_document_menu_item_delete_confirm_message,
                                                                      DigitalLendingResources.photo_document_menu_item_delete_confirm_btn_yes,
                                                                      DigitalLendingResources.photo_document_menu_item_delete_confirm_btn_cancel,
                                                                      true,
                                                                      DestructionPosition.Left);
                        }



                        if (del)
                        {
                            // The waiting sign stays up across the server call and the list reload
                            // inside Delete or DeleteStatus.
                            FullWaitingSign.ShowWaitingSign(this);
                            if (DocumentModel != null)
                            {
                                string docCode = DocumentModel.RequireDocument?.DocCode?.ToUpperInvariant();
                                if (docCode == "CID" || docCode == "PLOAN01")
                                {
                                    PrinoMex.Current.PostEvent("ApplyIFin", "UploadCitizenIdDelete", "Y");
                                }
                                else if (docCode == "PLOAN03" || docCode == "BBP" || docCode == "BS3" || docCode == "BS6")
                                {
                                    PrinoMex.Current.PostEvent("ApplyIFin", "UploadPassBookDelete", "Y");
                                }
                                else if (docCode == "PLOAN02" || docCode == "PSL")
                                {
                                    PrinoMex.Current.PostEvent("ApplyIFin", "UploadSalarySlipDelete", "Y");
                                }
                                await Delete(model);
                            }
                            else if (DocumentModelStaus != null)
                            {
                                await DeleteStatus(model);
                            }

                            // If Delete or DeleteStatus throws, the catch below removes the
                            // waiting sign.
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Retakes an existing photo: ImageModel is set to the row's record, the file being
        /// replaced is recorded in the shared model, and capture starts.
        /// </summary>
        private async void Edit_Clicked(object sender, EventArgs e)
        {
            try
            {
                if ((sender as MenuItem)?.CommandParameter is DataModel model)
                {

                    // Passing the existing record lets the preview page treat the new capture as a
                    // replacement for this entry.
                    ImageModel = model.Document;
                    if (DocumentModel != null)
                    {
                        string docCode = DocumentModel.RequireDocument?.DocCode?.ToUpperInvariant();
                        if (docCode == "CID" || docCode == "PLOAN01")
                        {
                            PrinoMex.Current.PostEvent("ApplyIFin", "UploadCitizenIdRetakeFromList", "Y");
                        }
                        else if (docCode == "PLOAN03" || docCode == "BBP" || docCode == "BS3" || docCode == "BS6")
                        {
                            PrinoMex.Current.PostEvent("ApplyIFin", "UploadPassBookRetakeFromList", "Y");
                        }
                        else if (docCode == "PLOAN02" || docCode == "PSL")
                        {
                            PrinoMex.Current.PostEvent("ApplyIFin", "UploadSalarySlipRetakeFromList", "Y");
                        }
                        // Records the draft id and the old file name for the retake in the
                        // registration model.
                        RegisterDetailModel.Current.ImageFileCurrent = new RegisterImageFileModel()
                        {
                            DraftId = RegisterDetailModel.Current.DraftId,
                            FileName = model.Document.Filename,
                        };
                    }

                    // A separate if rather than else-if, so both blocks run when both models are
                    // set.
                    if (DocumentModelStaus != null)
                    {
                        var app = RegisterStatusDetailModel.Current.ApplicationCurrent;
                        // Int32.Parse throws FormatException for a non-numeric DGLAppId; the catch
                        // below then shows the error dialog and no capture starts.
                        int refAppId = Int32.Parse(app.DGLAppId);
                        string fileName = model.Document.Filename;
                        string idKey = "";

                        // ApplyType 1 uses SMFRefID as the key; any other value uses
                        // ZENVARORefID.
                        if (app.ApplyType == 1)
                        {
                            idKey = app.SMFRefID;
                        }
                        else
                        {
                            idKey = app.ZENVARORefID;
                        }

                        RegisterStatusDetailModel.Current.ImageFileCurrent = new RegisterStatusImageFileModel()
                        {
                            FileName = fileName,
                            RefAppId = idKey,
                            DGLAppId = refAppId,
                        };
                    }


                    await TakePhoto();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }

        }

        /// <summary>
        /// Deletes one registration photo on the server, then from the shared model and the device,
        /// and reloads the list. After a server error the dialog is shown and the local removal
        /// still goes ahead.
        /// </summary>
        private async Task Delete(DataModel model)
        {
            string draftId = RegisterDetailModel.Current.DraftId;
            // Registration deletes pass 0 here, where DeleteStatus passes the numeric application
            // id.
            int count = 0;
            string clearFile = model.Document.Filename;
            ResultEntity objResult = await PrinoMex.Current.Connection.DGLDeleteDocImage(draftId, count, clearFile);
            Helper.PrintDebugJSON("", objResult);
            if (objResult.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, objResult);
            }
            if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.Loan)
            {
                // Removes only the first image whose file name matches, ignoring case; the break
                // stops at the first entry where a match is found.
                foreach (RequestDocumentModel objRequestDocument in RegisterDetailModel.Current.Page0.RequestDocumentList.Where(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId))
                {
                    RequestDocumentModelOfImages objImage = objRequestDocument.Images.FirstOrDefault(o => model.Document.Filename.Equals(o.Filename, StringComparison.OrdinalIgnoreCase));
                    if (objImage != null)
                    {
                        objRequestDocument.Images.Remove(objImage);
                        break;
                    }
                }
                // Counts images across every document, not just this one. For example, if this was
                // the only image left in the whole list, countAll is 0 and the draft id is
                // cleared.
                int countAll = 0;
                foreach (RequestDocumentModel objRequestDocument in RegisterDetailModel.Current.Page0.RequestDocumentList)
                {
                    countAll += objRequestDocument.Images.Count();
                }
                if (countAll == 0)
                {
                    RegisterDetailModel.Current.DraftId = "";
                }
            }
            else
            {
                foreach (RequestDocumentModel objRequestDocument in RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList.Where(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId))
                {
                    RequestDocumentModelOfImages objImage = objRequestDocument.Images.FirstOrDefault(o => model.Document.Filename.Equals(o.Filename, StringComparison.OrdinalIgnoreCase));
                    if (objImage != null)
                    {
                        objRequestDocument.Images.Remove(objImage);
                        break;
                    }
                }
                int countAll = 0;
                foreach (RequestDocumentModel objRequestDocument in RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList)
                {
                    countAll += objRequestDocument.Images.Count();
                }
                if (countAll == 0)
                {
                    RegisterDetailModel.Current.DraftId = "";
                }
            }
            // A local file error is only logged, so the list still reloads.
            try
            {
                DependencyService.Get<IFileService>().DeleteFile(model.Document.Filename);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            // Re-reads the entry from the shared model so DocumentModel points at the list just
            // edited before LoadPhotoData runs.
            DocumentModel = RegisterDetailModel.Current.ApplyType == DigitalLendingType.Loan ? RegisterDetailModel.Current.Page0.RequestDocumentList.First(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId) :
                                                                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList.First(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId);
            LoadPhotoData();
            BindingContext = this;
        }
        /// <summary>
        /// Status-mode delete: the server key is SMFRefID for ApplyType 1 and ZENVARORefID
        /// otherwise, plus the numeric DGLAppId. After a server error the dialog is shown and the
        /// local removal still goes ahead.
        /// </summary>
        private async Task DeleteStatus(DataModel model, bool isRetake = false)
        {
            DGLApplicationEntity objApp = RegisterStatusDetailModel.Current.ApplicationCurrent;

            string draftId;
            int refAppId = Int32.Parse(objApp.DGLAppId);
            string clearFile = model.Document.Filename;
            if (objApp.ApplyType == 1)
            {
                draftId = objApp.SMFRefID;
            }
            else
            {
                draftId = objApp.ZENVARORefID;
            }
            ResultEntity objResult = await PrinoMex.Current.Connection.DGLDeleteDocImage(draftId, refAppId, clearFile);
            if (objResult.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, objResult);
            }
            // Finds the application matching the current DGLAppId, then within it the documents
            // with this DocCode, and removes the first image whose file name matches. It makes
            // that application current and stops searching.
            bool isEdit = false;
            foreach (DGLApplicationEntity entity in RegisterStatusDetailModel.Current.ApplicationList)
            {
                if (entity.DocumentList != null)
                {
                    if (entity.DGLAppId.Equals(RegisterStatusDetailModel.Current.ApplicationCurrent.DGLAppId, StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (DocumentEntity objDoc in entity.DocumentList.Document)
                        {
                            if (objDoc.DocCode.Equals(DocumentModelStaus.DocCode, StringComparison.OrdinalIgnoreCase))
                            {
                                RequestDocumentModelOfImages objImage = objDoc.Images.FirstOrDefault(o => model.Document.Filename.Equals(o.Filename, StringComparison.OrdinalIgnoreCase));
                                if (objImage != null)
                                {
                                    objDoc.Images.Remove(objImage);
                                    isEdit = true;
                                    RegisterStatusDetailModel.Current.ApplicationCurrent = entity;
                                    break;
                                }
                            }
                        }
                        if(isEdit)
                        {
                            break;
                        }
                    }
                }
            }
            try
            {
                // Checks that the file exists before deleting, so photos known only by URL are
                // skipped.
                if(DependencyService.Get<IFileService>().HasFile(model.Document.Filename))
                {
                    DependencyService.Get<IFileService>().DeleteFile(model.Document.Filename);
                }
              
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            // Re-reads the document from the current application so DocumentModelStaus points at
            // the edited list; First throws if the DocCode is gone.
            DocumentModelStaus = RegisterStatusDetailModel.Current.ApplicationCurrent.DocumentList.Document.First(o => o.DocCode.Equals(DocumentModelStaus.DocCode, StringComparison.OrdinalIgnoreCase));
            LoadPhotoData();
            BindingContext = this;
        }
        /// <summary>
        /// Rebuilds PhotoList from the active model. Images with no URL and no local file are
        /// pruned from the model itself first, so they also vanish from later counts such as the
        /// MaxNo check.
        /// </summary>
        private void LoadPhotoData()
        {
            PhotoList?.Clear();

            if (DocumentModel != null)
            {
                // Iterates over a ToArray copy because the loop removes items from the list it
                // would otherwise be enumerating.
                foreach (RequestDocumentModelOfImages obj in DocumentModel.Images.ToArray())
                {
                    if (string.IsNullOrEmpty(obj.ImageUrl) &&
                        !DependencyService.Get<IFileService>().HasFile(obj.Filename))
                    {
                        DocumentModel.Images.Remove(obj);
                    }
                }

                // Only the caption prefix differs between the Thai-only and default rows.
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    foreach (RequestDocumentModelOfImages obj in DocumentModel.Images)
                    {
                        PhotoList?.Add(new DataModel()
                        {
                            Document = obj,
                            PhotoDetailLine_1 = TxtTitle,
                            PhotoDetailLine_2 = BrasaRex.Resources.DigitalLendingResources.list_photo_sequence_thaionly + " " + obj.Sequence.Value.ToString("N0"),
                            ImageShow = GetImage(obj.Filename)
                        });
                    }
                }
                else
                {
                    foreach (RequestDocumentModelOfImages obj in DocumentModel.Images)
                    {
                        PhotoList?.Add(new DataModel()
                        {
                            Document = obj,
                            PhotoDetailLine_1 = TxtTitle,
                            PhotoDetailLine_2 = BrasaRex.Resources.DigitalLendingResources.list_photo_sequence + " " + obj.Sequence.Value.ToString("N0"),
                            ImageShow = GetImage(obj.Filename)
                        });
                    }
                }


            }
            else if (DocumentModelStaus != null)
            {
                foreach (RequestDocumentModelOfImages obj in DocumentModelStaus.Images.ToArray())
                {
                    if (string.IsNullOrEmpty(obj.ImageUrl) &&
                        !DependencyService.Get<IFileService>().HasFile(obj.Filename))
                    {
                        DocumentModelStaus.Images.Remove(obj);
                    }
                }
                foreach (RequestDocumentModelOfImages obj in DocumentModelStaus.Images)
                {
                    PhotoList?.Add(new DataModel()
                    {
                        Document = obj,
                        PhotoDetailLine_1 = TxtTitle,
                        PhotoDetailLine_2 = BrasaRex.Resources.DigitalLendingResources.list_photo_sequence + " " + obj.Sequence.Value.ToString("N0"),
                        ImageShow = GetImage(obj.Filename, obj.ImageUrl, obj.IsFromCamera),
                    });
                }
            }

            // Clearing ItemsSource before reassigning the same collection makes the list view
            // rebind all rows.
            listView.ItemsSource = null;
            listView.ItemsSource = PhotoList;

        }

        /// <summary>
        /// FromStream takes a factory, so the file is opened when the image is loaded, not here. An
        /// error from opening the file therefore surfaces later, not in this try.
        /// </summary>
        private ImageSource GetImage(string dataFile)
        {
            try
            {
                Stream S() => DependencyService.Get<IFileService>().OpenFileInput(dataFile);
                var imgSrc = ImageSource.FromStream(S);
                return imgSrc;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            return ImageSource.FromResource(PathImgDefault);
        }
        /// <summary>
        /// Prefers a local file, then the URL when the photo did not come from the camera, and
        /// otherwise the default resource. For example, with no local file, a non-empty URL and
        /// IsFromCamera true, the default image is returned.
        /// </summary>
        private ImageSource GetImage(string dataFile,string url, bool isFromCamera)
        {
            try
            {
                if (DependencyService.Get<IFileService>().HasFile(dataFile))
                {
                    Stream S() => DependencyService.Get<IFileService>().OpenFileInput(dataFile);
                    var imgSrc = ImageSource.FromStream(S);

                    return imgSrc;
                }
                if(!string.IsNullOrEmpty(url) && !isFromCamera)
                {
                   return ImageSource.FromUri(new Uri(url));
                }
            }
            catch (Exception ex)
            {
                // When the local file check fails and a non-camera URL exists, the URL image is
                // returned and the error is not logged.
                if (!string.IsNullOrEmpty(url) && !isFromCamera)
                {
                    return ImageSource.FromUri(new Uri(url));
                }
                Helper.DebugError(this, ex);
            }
            return ImageSource.FromResource(PathImgDefault);
        }
        #region RemovePage
        /// <summary>
        /// Passes each page type of the photo flow, ending with this page's own type, to
        /// DigitalLendingPage.RemovePage, so Done leaves the whole flow.
        /// </summary>
        private void RemovePage()
        {
            DigitalLendingPage.RemovePage<DigitalLendingOfIntroducePhotoPage>(this);
            DigitalLendingPage.RemovePage<DigitalLendingOfTakePhotoDocPage>(this);
            DigitalLendingPage.RemovePage<DigitalLendingOfPreviewFormPage>(this);
            DigitalLendingPage.RemovePage<DigitalLendingOfPreviewFormBackPage>(this);
            DigitalLendingPage.RemovePage<DigitalLendingOfPhotoViewPage>(this);
            DigitalLendingPage.RemovePage<DigitalLendingOfListPhotoPage>(this);
        }
        #endregion
        #region TakePhoto

        /// <summary>
        /// Both camera and storage permissions must be granted, requesting each if needed, before a
        /// capture starts.
        /// </summary>
        private async Task TakePhoto()
        {
            PermissionStatus cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                cameraStatus = results[Permission.Camera];
            }

            PermissionStatus storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (storageStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                storageStatus = results[Permission.Storage];
            }

            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                return;
            }

            // The flag keeps the capture message subscribed only once. The handler unsubscribes
            // and resets the flag after the first photo arrives, so each subscription serves one
            // capture.
            if(!takePhotoSubscribed)
            {
                takePhotoSubscribed = true;

                MessagingCenter.Subscribe<Object, Attachment>(this, MessagingCenterNameConstants.ProfilePhotoCaptured, (s, attachment) =>
                {
                    // The unsubscribe is queued to the main thread, while OnPhotoTaken runs
                    // straight away on the sending thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MessagingCenter.Unsubscribe<Object, Attachment>(this, MessagingCenterNameConstants.ProfilePhotoCaptured);
                        takePhotoSubscribed = false;
                    });

                    OnPhotoTaken(attachment);
                });
            }

            // On Android the capture is requested by message and the result arrives through the
            // subscription above. Elsewhere IPhotoService returns it directly and the subscription
            // stays unused, with the flag still set.
            if (Device.RuntimePlatform == Device.Android)
            {
                MessagingCenter.Send<Object, int>(this, MessagingCenterNameConstants.ProfilePhotoCatureImage, 0);
            }
            else
            {
                // IsCameraAuthorizationStatus is tri-state: false is refused outright, true
                // captures directly, and null on iOS with a major version above 7 asks for access
                // first.
                if (DeviceInfo.Current.IsCameraAuthorizationStatus == false)
                {
                    // not allow
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                }
                else
                {
                    bool checkAndRetry = false;
                    bool expectResult = false;
                    if (DeviceInfo.Current.IsCameraAuthorizationStatus == null && DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
                    {
                        expectResult = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
                        checkAndRetry = true;
                    }

                    // Only an explicit request that was refused stops here; a null status on other
                    // platforms or versions goes straight to capture.
                    if (checkAndRetry && !expectResult)
                    {
                        await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    }
                    else
                    {
                        var service = DependencyService.Get<IPhotoService>();
                        var file = await service.TakePhoto();

                        OnPhotoTaken(file);
                    }
                }
            }
        }
        /// <summary>
        /// Ignores a cancelled capture and alerts when permission was denied. Otherwise it resizes
        /// the photo and pushes the preview page, passing this page as the callback and ImageModel
        /// to say whether it is a new photo or a replacement.
        /// </summary>
        private async void OnPhotoTaken(Attachment attachment)
        {
            if (!attachment.IsCancel)
            {
                if (attachment.IsPermission)
                {
                    try
                    {
                        // Passes 1600 by 1600 to PhotoService.ResizePhoto before the attachment
                        // goes to the preview page.
                        PhotoService.ResizePhoto(attachment, 1600, 1600);
                        if (DocumentModel != null)
                        {
                            if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                            {
                                await Navigation.PushAsync(new DigitalLendingOfPreviewFormBackPage(DocumentModel, ImageModel, attachment, this, DigitalLendingResources.back_thaionly));
                            }
                            else
                            {
                                await Navigation.PushAsync(new DigitalLendingOfPreviewFormBackPage(DocumentModel, ImageModel, attachment, this, StringResources.button_back));
                            }

                        }
                        else if (DocumentModelStaus != null)
                        {
                            // Status mode uses the preview constructor that takes a null
                            // registration model followed by the status entry.
                            await Navigation.PushAsync(new DigitalLendingOfPreviewFormBackPage(null, DocumentModelStaus, ImageModel, attachment, this, thaiOnly ? DigitalLendingResources.back_thaionly : StringResources.button_back));
                        }

                    }
                    catch (Exception ex)
                    {
                        await ErrorUtils.ShowErrorDialog(this, ex);
                    }
                }
                else
                {
                    // not allow
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                }
            }
        }
        private bool takePhotoSubscribed = false;
        /// <summary>
        /// Called back from the preview page to capture again. The preview page is removed first:
        /// on Android after a one-second delay on the main thread, otherwise by an immediate
        /// unanimated pop.
        /// </summary>
        public async void OnRetake(ContentPage page)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // Not awaited, so on Android TakePhoto starts while the delayed removal is still
                // pending; a failed removal is silently ignored.
                Task.Run(async () =>
                {
                    // Android return funcion callback not complete.
                    await Task.Delay(1000);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            DigitalLendingPage.RemovePage<DigitalLendingOfPreviewFormBackPage>(this);
                        }
                        catch
                        {

                        }
                    });

                });
            }
            else
            {
                await page.Navigation.PopAsync(false);
            }


            await TakePhoto();
        }

        /// <summary>
        /// Called back after the preview page saves. It removes the preview page and re-reads the
        /// document entry from the shared model, so the LoadPhotoData run by OnAppearing sees the
        /// current images.
        /// </summary>
        public async void OnSave(ContentPage page)
        {
            try
            {
                DigitalLendingPage.RemovePage<DigitalLendingOfPreviewFormBackPage>(this);
                if (DocumentModel != null)
                {
                    DocumentModel = RegisterDetailModel.Current.ApplyType == DigitalLendingType.Loan ? 
                                      RegisterDetailModel.Current.Page0.RequestDocumentList.First(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId) :
                                       RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList.First(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId);
                }
                else if (DocumentModelStaus != null)
                {
                    DocumentModelStaus = RegisterStatusDetailModel.Current.ApplicationCurrent.DocumentList.Document.First(o => o.DocCode.Equals(DocumentModelStaus.DocCode, StringComparison.OrdinalIgnoreCase));
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Takes no action; the list is rebuilt by OnAppearing when this page is shown again.
        /// </summary>
        public void OnBack(ContentPage page)
        {

        }

        #endregion

    }

}
