/*
 * Shows one captured or picked photo for a required document, lets the user pan and pinch-zoom it,
 * and then either hands control back for a retake or uploads and records it. The constructor takes
 * the document entry, the image entry being filled, the attachment (bytes in memory or a file
 * path) and a callback, builds the "n of max" counter text and streams the picture into FormImage.
 * Saving picks a sequence number, saves the draft, builds a new file name and uploads through
 * TryUploadDocToDestination, with polling while the server reports X09. After a good upload it
 * updates the shared draft's image list and writes a local copy. The attachment is disposed before
 * the callback's OnSave or OnRetake is called.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Models;
using BrasaRex.Views.BasePage;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using System.Threading.Tasks;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinTakePhotoSave : ContentPage
    {
        /// <summary>
        /// Receives OnRetake or OnSave with this page; calls are null-guarded, and the page never
        /// pops itself.
        /// </summary>
        private IDigitalLendingOfPreviewFormBackPageCallback Callback { get; }
        /// <summary>
        /// Holds either in-memory Data or a DataFile path; Data is checked first wherever the
        /// picture is read.
        /// </summary>
        private DTO.Attachment AttachmentObj { get; }

        private RequestDocumentModel DocumentModel { get; }
        /// <summary>
        /// Sequence null means a new image; a value means a retake of the image with that sequence.
        /// </summary>
        private RequestDocumentModelOfImages ImageModel { get; }

        private const int LastSavePoint = 8;

        private string _detailPreviewPhotoText;
        private readonly string _docCode;
        private readonly bool _isRetake;

        public IFinTakePhotoSave(RequestDocumentModel objDoc, RequestDocumentModelOfImages imageModel, DTO.Attachment attachment, IDigitalLendingOfPreviewFormBackPageCallback callback, bool isRetake = false)
        {
            try
            {
                DocumentModel = objDoc;
                ImageModel = imageModel;
                // Uppercased code used for analytics tags and as the docCode sent by the upload;
                // Save builds the file name and matches draft entries with the raw DocCode
                // instead.
                _docCode = Helper.Trim(DocumentModel?.RequireDocument?.DocCode).ToUpper();
                AttachmentObj = attachment;
                Callback = callback;

                _isRetake = isRetake;

                InitializeComponent();
                int totalCount = 0;
                int maxNo = 0;

                if (DocumentModel != null)
                {
                    // Counts the images already stored for this document; Images is read without a
                    // null check.
                    totalCount = DocumentModel.Images.Count;
                    if (DocumentModel.RequireDocument != null)
                    {
                        if (DocumentModel.RequireDocument.MaxNo != null)
                        {
                            maxNo = (int)DocumentModel.RequireDocument.MaxNo;
                        }
                    }
                }
                // A new photo shows the slot it will fill: with 2 stored images and MaxNo 5 the
                // format receives 3 and 5, while a retake keeps 2.
                if (!_isRetake)
                {
                    totalCount++;
                }

                DetailPreviewPhotoText = string.Format(IFinResources.ifintakephotosave_document_counter_text, totalCount, maxNo);
                BindingContext = this;
                NavigationPage.SetHasNavigationBar(this, false);

                // Eg. Binary data (byte[]), File data (Upload)
                FormImage.Source = ImageSource.FromStream(() =>
                {
                    if (AttachmentObj.Data != null)
                    {
                        return new MemoryStream(AttachmentObj.Data);
                    }
                    else if (AttachmentObj.DataFile != null)
                    {
                        return DependencyService.Get<IFileService>().OpenFileInput(AttachmentObj.DataFile);
                    }
                    return null;
                });

            }
            catch (Exception ex)
            {
                // Any constructor failure is only logged, so the page may still appear with
                // partial state.
                Helper.DebugError(this, ex);
            }
        }

        public string DetailPreviewPhotoText
        {
            get { return _detailPreviewPhotoText; }
            set
            {
                _detailPreviewPhotoText = value;
                // BindingContext is this page, so the bound counter label refreshes through this
                // notification.
                OnPropertyChanged("DetailPreviewPhotoText");
            }
        }

        private double _imageScale = 1;
        private double _startScale;

        private double _startX = 0;
        private double _startY = 0;

        /// <summary>
        /// Offsets are the translation at gesture start plus the cumulative TotalX/TotalY, not a
        /// sum of per-event deltas; errors are swallowed.
        /// </summary>
        private void FormImage_OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                // Use switch for other GestureStatus enums
                switch (e.StatusType)
                {
                    case GestureStatus.Started:
                        _startX = FormImage.TranslationX;
                        _startY = FormImage.TranslationY;
                        break;
                    case GestureStatus.Running:
                        FormImage.TranslationX = (_startX + e.TotalX);
                        FormImage.TranslationY = (_startY + e.TotalY);
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        private void FormImage_OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            try
            {
                switch (e.Status)
                {
                    case GestureStatus.Started:
                        _startScale = FormImage.Scale;
                        _imageScale = FormImage.Scale;

                        break;
                    case GestureStatus.Running:
                        // Calculate the scale factor to be applied.
                        _imageScale += (e.Scale - 1) * _startScale;
                        _imageScale = Math.Max(1, _imageScale);

                        // Apply scale factor
                        FormImage.Scale = _imageScale;

                        break;

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Retake only tags analytics, disposes the attachment and asks the callback to go back to
        /// the camera; nothing is uploaded or deleted here.
        /// </summary>
        public async void RetakeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                IFinTakePhotoDocList.PostAnalyticsTag(_docCode, false, false, false, true);
                AttachmentObj?.Dispose();
                Callback?.OnRetake(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        public async void SaveButton_Clicked(object sender, EventArgs e)
        {
            // Drives the finally block: the waiting sign is removed in every case, but OnSave runs
            // only when Save returned true. A null DocumentModel saves nothing and triggers no
            // callback.
            var isSuccess = false;
            try
            {
                IFinTakePhotoDocList.PostAnalyticsTag(_docCode, false, false, false, false, false, false, true);

                FullWaitingSign.ShowWaitingSign(this);

                if (DocumentModel != null)
                {
                    isSuccess = await Save();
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
                if (isSuccess)
                {
                    AttachmentObj?.Dispose();
                    Callback?.OnSave(this);
                }
            }
        }

        /// <summary>
        /// Save file to innner Dir
        /// </summary>
        private async Task<bool> Save()
        {
            // RequireDocument and ImageModel are dereferenced here without null checks.
            var docCode = DocumentModel.RequireDocument.DocCode;
            var sequence = 1;

            // A new image takes the last stored image's sequence plus one (last 3 gives 4); with
            // no images or a null last sequence it stays 1.
            if (!ImageModel.Sequence.HasValue)
            {
                if (DocumentModel.Images.Count > 0)
                {
                    var lastSequence = DocumentModel.Images[DocumentModel.Images.Count - 1].Sequence;
                    if (lastSequence != null)
                    {
                        sequence = (int)lastSequence + 1;
                    }
                }
            }
            else
            {
                // retake
                sequence = ImageModel.Sequence.Value;
            }

            byte[] fileBytes;
            if (AttachmentObj.Data != null)
            {
                fileBytes = AttachmentObj.Data;
            }
            else
            {
                // Without in-memory data, reads DataFile when it has a value, otherwise falls back
                // to FileName.
                fileBytes = !Helper.IsNoValue(AttachmentObj.DataFile) ? DependencyService.Get<IFileService>().ReadFile(AttachmentObj.DataFile) : DependencyService.Get<IFileService>().ReadFile(AttachmentObj.FileName);
            }


            // On retake the old file name is kept, so the old server and local copies are removed
            // only once the new upload succeeds.
            var oldFileName = ImageModel.Filename;


            // The draft is saved at this save point before the upload is attempted.
            SaveDraft(LastSavePoint);

            var extension = "jpg";
            var timeStamp = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
            var Channal = "IFin";

            // Name is draft id, channel, second-precision local timestamp and document code,
            // joined by underscores, with a .jpg extension.
            var newFileName = IFinModel.Instance.DraftId + "_" + Channal + "_" + timeStamp + "_" + docCode + "." + extension.ToLower();

            var result = new ResultEntity();
            // NewApp uploads under the draft id and SubmitApp under the application's SMFRefID
            // (empty when missing); for any other route no upload is made and result stays the
            // fresh ResultEntity.
            if( IFinSaveDraftModel.Instance.appRoute == IFinRoute.NewApp )
            {
                result = await TryUploadDocToDestination(IFinModel.Instance.DraftId, sequence, fileBytes, docCode, IFinSaveDraftModel.Instance.saveAllPageDataModel.CIF_NO,newFileName);
            }
            else if( IFinSaveDraftModel.Instance.appRoute ==  IFinRoute.SubmitApp)
            {
                var applicationNumber = RegisterStatusDetailModel.Current.ApplicationCurrent.SMFRefID.GetValueOrDefault("");
                result = await TryUploadDocToDestination(applicationNumber, sequence , fileBytes, docCode, IFinSaveDraftModel.Instance.saveAllPageDataModel.CIF_NO, newFileName);
            }

            if (result.IsError())
            {
                // A failed upload leaves ImageModel, the draft list and local files untouched, so
                // the user can try again.
                await ErrorUtils.ShowErrorDialog(this, result);
                return false;
            }
            else
            {
                // On retake the old file is deleted from the server after the upload. A failure
                // only shows a dialog, and the save still goes on.
                if (_isRetake)
                {
                    // The old server file is deleted by draft id and old name, after the new one
                    // is already stored.
                    var resultEntity = await PrinoMex.Current.Connection.IFinDeleteImageAtFileServer(IFinModel.Instance.DraftId, oldFileName);
                    Helper.PrintDebugJSON("", resultEntity);

                    if (resultEntity.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, resultEntity);
                    }
                }

                ImageModel.Filename = newFileName;
                // Finds the draft entry with the same document code; the break after handling
                // stops at the first match.
                foreach (var data in IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList)
                {
                    if (DocumentModel.RequireDocument.DocCode == data.RequireDocument.DocCode)
                    {
                        // Still no sequence, so this is a new image: the same ImageModel object
                        // gets its sequence and is appended.
                        if (!ImageModel.Sequence.HasValue)
                        {
                            // New
                            ImageModel.Sequence = sequence;
                            data.Images.Add(ImageModel);
                        }
                        else
                        {
                            // Retake
                            try
                            {
                                // Removes the old local copy; failure is only logged so the save
                                // continues.
                                DependencyService.Get<IFileService>().DeleteFile(oldFileName);
                            }
                            catch (Exception ex)
                            {
                                Helper.DebugError(this, ex);
                            }
                            // Points the stored image with the matching sequence at the new file
                            // name; images without a sequence are skipped.
                            foreach (var image in data.Images)
                            {
                                if (image.Sequence != null)
                                {
                                    if (ImageModel.Sequence == image.Sequence)
                                    {
                                        image.Filename = ImageModel.Filename;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    }
                }

                // Save into file
                try
                {
                    // Stores the bytes locally under the new name; a write failure is logged and
                    // Save still reports success.
                    DependencyService.Get<IFileService>().WriteFile(ImageModel.Filename, fileBytes);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }

                return true;
            }
        }

        private void SaveDraft(int lastSavePointX)
        {
            IFinHelper.SaveDraftData(lastSavePointX);
        }

        protected override bool OnBackButtonPressed()
        {
            // Consumes the hardware back button, so the user has to leave through Retake or Save.
            return true;
        }

        /// <summary>
        /// Sends one upload. Error 99999 is returned at once, X09 starts the polling loop below,
        /// and any other result is returned as is.
        /// </summary>
        private async Task<ResultEntity> TryUploadDocToDestination(string draftIdX , int sequenceX  , byte[] fileBytesX , string docCodeX , string cifNoX , string fileNameX)
        {
            var timeOutSysConfig = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN");
            // The deadline comes from the DELAY_TIMEOUT_MIN system setting, with 5 passed to the
            // conversion as the fallback minutes.
            var expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(timeOutSysConfig , 5));

            var draftId = draftIdX;
            var sequence = sequenceX;
            var fileBytes = fileBytesX;
            var docCode = _docCode;
            var cifNo = cifNoX;
            var fileName = fileNameX;

            var result = await PrinoMex.Current.Connection.IFinSaveImageToFileServer(draftId, sequence, fileBytes, docCode, cifNo, fileName);
            if (result.IsError() && result.ErrorCode == "99999")
            {
                return result;
            }
            else if( result.IsError() && result.ErrorCode == "X09")
            {
                // Every 5 seconds the upload status is polled: "-1" re-sends the image, 1 to 9
                // keeps waiting, and 10 or any other value ends the loop with that result.
                // Exceptions in one round are swallowed and the loop keeps going until the
                // deadline.
                while (true)
                {
                    try
                    {
                        if (DateTime.Now > expireTime)
                        {
                            // Past the deadline, the last poll result is replaced by an X09
                            // network error so the caller shows a failure.
                            result = new ResultEntity()
                            {
                                ErrorCode = "X09",
                                ErrorMessage = StringResources.error_message_network + " (X09)"
                            };
                            break;
                        }
                        await Task.Delay(5000);
                        result = await PrinoMex.Current.Connection.IFinUploadDocumentToDestinationInterval();
                        if (result.ResultValue == "-1")
                        {
                            result = await PrinoMex.Current.Connection.IFinSaveImageToFileServer(draftId, sequence, fileBytes, docCode, cifNo, fileName);
                            continue;
                        }
                        else if (Helper.ObjToInt(result.ResultValue) >= 1 && Helper.ObjToInt(result.ResultValue) <= 9)
                        {
                            continue;
                        }
                        else if (result.ResultValue == "10")
                        {
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                    catch (Exception) { }
                }
            }

            // Returns the last upload or poll result; the caller decides success with IsError.
            return result;
        }
    }
}
