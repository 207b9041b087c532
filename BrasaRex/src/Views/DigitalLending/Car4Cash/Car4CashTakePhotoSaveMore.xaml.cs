/*
 * Shows a captured document photo with a watermark laid over it and lets the user either retake it
 * or save it to the current Car4Cash draft. The constructor stores the document, the image entry,
 * the attachment and the callback, sets the counter text and positions the photo and watermark
 * inside PhotoLayout. SaveButton_Clicked runs Save behind a waiting sign. Only a successful Save
 * leads to the attachment being disposed and OnSave being called, while RetakeButton_Clicked
 * disposes the attachment and calls OnRetake straight away. Save uploads a rendered image of
 * PhotoLayout, updates the shared Car4CashDraftModel.Current document list, writes the file
 * locally and persists the draft.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.States;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashTakePhotoSaveMore : ContentPage
    {
        /// <summary>
        /// True when this page replaces an image that already exists. It keeps the counter from
        /// adding one, and it makes Save delete the previous server file after the new upload
        /// succeeds.
        /// </summary>
        private bool _isRetake = false;
        private string _detailPreviewPhotoText;
        public string DetailPreviewPhotoText
        {
            get => _detailPreviewPhotoText;
            set
            {
                _detailPreviewPhotoText = value;
                // Raising the change lets the XAML binding, which uses this page as
                // BindingContext, pick up the new counter text.
                OnPropertyChanged("DetailPreviewPhotoText");
            }
        }

        private IDigitalLendingOfPreviewFormBackPageCallback Callback { get; set; }

        private Attachment AttachmentObj { get; set; }

        private RequestDocumentModel DocumentModel { get; set; }

        private RequestDocumentModelOfImages ImageModel { get; set; }

        private Image Photo { get; set; }

        public Car4CashTakePhotoSaveMore(RequestDocumentModel objDoc, RequestDocumentModelOfImages imageModel, Attachment attachment, IDigitalLendingOfPreviewFormBackPageCallback callback, bool isRetake = false)
        {
            // Any exception during setup is only logged, so the page can still appear with its
            // layout half built.
            try
            {

                DocumentModel = objDoc;
                ImageModel = imageModel;
                AttachmentObj = attachment;
                Callback = callback;
                _isRetake = isRetake;

                this.InitializeComponent();

                // Each recognised document code posts its own page view name; any other code, or a
                // null document, posts nothing.
                switch (DocumentModel?.RequireDocument?.DocCode)
                {
                    case "CID":
                        PrinoMex.Current.PostPageView("Car4CashFenlarexTakeCitizenConfirm", "Car4CashApply");
                        break;
                    case "PSL":
                        PrinoMex.Current.PostPageView("Car4CashFenlarexTakeSlipConfirm", "Car4CashApply");
                        break;
                    case "BBP":
                        PrinoMex.Current.PostPageView("Car4CashFenlarexTakeLicenseBookConfirm", "Car4CashApply");
                        break;
                }

                int imagesCount = 0;
                int maxImages = 0;

                if (DocumentModel != null)
                {
                    // Counts the images already stored for this document. maxImages stays 0 when
                    // RequireDocument or MaxNo is missing.
                    imagesCount = DocumentModel.Images.Count;
                    if (DocumentModel.RequireDocument != null)
                    {
                        if (DocumentModel.RequireDocument.MaxNo != null)
                        {
                            maxImages = (int)DocumentModel.RequireDocument.MaxNo.Value;
                        }
                    }
                }

                // A new photo adds one to the count, while a retake replaces an existing image and
                // leaves the count alone. For example, with 2 stored images and MaxNo 3, a new
                // photo gives the values 3 and 3, and a retake gives 2 and 3.
                if (!_isRetake)
                {
                    imagesCount++;
                }

                DetailPreviewPhotoText = string.Format(Car4CashResources.car4cashtakephotosave_document_counter_text, imagesCount, maxImages);

                this.BindingContext = this;

                NavigationPage.SetHasNavigationBar(this, false);

                Photo = new Image
                {
                    Source = ImageSource.FromStream(() =>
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
                    }),
                    Aspect = Aspect.AspectFit
                };

                Image watermark = new Image
                {
                    Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.Car4Cash.DocWatermark.png"),
                    Aspect = Aspect.AspectFit
                };

                // Gives width divided by height for the photo, measured against the current size
                // of PhotoLayout. The layout constraints use it to size the photo from the parent
                // height.
                Func<RelativeLayout, double> getPhotoAspectRaito = (RelativeLayout parent) =>
                {
                    return Photo.Measure(PhotoLayout.Width, PhotoLayout.Height).Minimum.Width / Photo.Measure(PhotoLayout.Width, PhotoLayout.Height).Minimum.Height;
                };

                Func<RelativeLayout, double> getWatermarkAspectRaito = (RelativeLayout parent) =>
                {
                    return watermark.Measure(PhotoLayout.Width, PhotoLayout.Height).Minimum.Width / watermark.Measure(PhotoLayout.Width, PhotoLayout.Height).Minimum.Height;
                };

                // The photo fills the parent height, takes a width of height times aspect ratio,
                // and is centred horizontally. Example: a 400×300 parent with a ratio of 0.75
                // gives width 225 and x = 200 − 112.5 = 87.5, with y always 0.
                PhotoLayout.Children.Add(Photo,
                    Constraint.RelativeToParent((RelativeLayout parent) => {
                        return (parent.Width / 2) - (parent.Height * getPhotoAspectRaito(parent) / 2);
                    }),
                    Constraint.RelativeToParent((RelativeLayout parent) =>
                    {
                        return 0;
                    }),
                    Constraint.RelativeToParent((RelativeLayout parent) => {
                        return (parent.Height * getPhotoAspectRaito(parent));
                    }),
                    Constraint.RelativeToParent((parent) => {
                        return parent.Height;
                    }));

                // The watermark is sized from the photo's laid-out frame. Its width is the photo
                // width times the factor, and x shifts it by half of the leftover width so the
                // margins match on both sides. Its height comes from that width and the
                // watermark's own aspect ratio, and y centres it vertically in the parent.
                PhotoLayout.Children.Add(watermark,
                    xConstraint: Constraint.RelativeToView(Photo, (parent, view) => {
                        return view.X + ((view.Width * (1 - (0.8999999761581421 / 1))) / 2);
                    }),
                    yConstraint: Constraint.RelativeToView(Photo, (parent, view) => {
                        return (parent.Height / 2) - (view.Width * 0.8999999761581421 / getWatermarkAspectRaito(parent) / 2);
                    }),
                    widthConstraint: Constraint.RelativeToView(Photo, (parent, view) => {
                        return view.Width * 0.8999999761581421;
                    }),
                    heightConstraint: Constraint.RelativeToView(Photo, (parent, view) => {
                        return (view.Width * 0.8999999761581421 / getWatermarkAspectRaito(parent));
                    }));

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        public async void RetakeButton_Clicked(object sender, EventArgs e)
        {

            // The analytics event is posted before the retake is handled, so it is sent even if
            // the retake then fails.
            if (DocumentModel != null)
            {
                if (DocumentModel?.RequireDocument?.DocCode != null)
                {
                    switch (DocumentModel?.RequireDocument?.DocCode)
                    {
                        case "CID":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenConfirmRetake", "Y");
                            break;
                        case "PSL":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipConfirmRetake", "Y");
                            break;
                        case "BBP":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookConfirmRetake", "Y");
                            break;
                    }
                }
            }

            try
            {
                // The attachment is disposed before the callback, so the callback must not read
                // its data.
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

            if (DocumentModel != null)
            {
                if (DocumentModel?.RequireDocument?.DocCode != null)
                {
                    switch (DocumentModel?.RequireDocument?.DocCode)
                    {
                        case "CID":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenConfirmSave", "Y");
                            break;
                        case "PSL":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipConfirmSave", "Y");
                            break;
                        case "BBP":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookConfirmSave", "Y");
                            break;
                    }
                }
            }

            // isSuccess stays false when DocumentModel is null or Save throws. In that case the
            // attachment is kept and OnSave is not called, which lets the user try again.
            bool isSuccess = false;
            try
            {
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
                // The finally block makes sure the waiting sign is removed whether Save succeeds,
                // fails or throws.
                FullWaitingSign.RemoveWaitingSign(this);

                if (isSuccess)
                {
                    AttachmentObj?.Dispose();
                    Callback?.OnSave(this);
                }
            }
        }

        private async Task<bool> Save()
        {
            var isSuccess = false;

            // Save relies on RequireDocument being non-null; the caller only checks DocumentModel
            // itself.
            string docCode = DocumentModel.RequireDocument.DocCode;
            int sequence = 1;

            // A new image, which has no Sequence, takes the last stored image's sequence plus one,
            // or 1 when none are stored; if the last entry has sequence 3, the new one gets 4. A
            // replaced image keeps its own sequence.
            if (ImageModel.Sequence == null)
            {
                if (DocumentModel.Images.Count > 0)
                {
                    sequence = (int)DocumentModel.Images[DocumentModel.Images.Count - 1].Sequence + 1;
                }
            }
            else
            {
                sequence = (int)ImageModel.Sequence;
            }

            // The bytes come from rendering PhotoLayout, so the uploaded image includes the
            // watermark overlay and not only the raw attachment.
            var fileBytes = DependencyService.Get<ICaptureService>().ToImageData(PhotoLayout);

            var extension = "jpg";
            var dateTimeFileNamePart = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
            var submitType = "car4cash";
            // The old name is kept so it can be restored if the upload fails and, on a retake,
            // deleted from the server and the device.
            var previousFileName = ImageModel.Filename;
            // The new name takes the form hash_car4cash_timestamp.jpg. The timestamp goes down to
            // seconds, so each save within a new second gets a distinct name.
            ImageModel.Filename = string.Format("{0}_{1}_{2}.{3}", PrinoMex.Current.CustomerProfile.CustomerID.ToMD5Hex(), submitType, dateTimeFileNamePart, extension.ToLower());

            var submitResult = await PrinoMex.Current.Connection.C4CSaveImageToFileServer(Car4CashDraftModel.Current.DraftId, sequence, fileBytes, docCode, ImageModel.Filename);
            if (submitResult.IsError())
            {
                // Restoring the name keeps the model pointing at the file that still exists, and
                // Save then returns false.
                ImageModel.Filename = previousFileName;
                await ErrorUtils.ShowErrorDialog(this, submitResult);
            }
            else
            {
                // When a retake is made, the old file is deleted on the server once the new upload
                // has succeeded. A failed delete shows an error, but the save still goes ahead.
                if (_isRetake)
                {
                    var deleteFileName = previousFileName;
                    var deleteResult = await PrinoMex.Current.Connection.C4CDeleteImageAtFileServer(Car4CashDraftModel.Current.DraftId, deleteFileName);
                    Helper.PrintDebugJSON("", deleteResult);
                    if (deleteResult.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, deleteResult);

                    }
                }

                // Finds the matching document in the shared draft by DocMapId and stops after the
                // first match. A new image gets its sequence and is appended to that document's
                // images. A replaced image has its old local file deleted and the stored entry
                // with the same sequence renamed.
                foreach (var item in Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList)
                {
                    if (DocumentModel.RequireDocument.DocMapId == item.RequireDocument.DocMapId)
                    {
                        if (ImageModel.Sequence == null)
                        {
                            ImageModel.Sequence = sequence;
                            item.Images.Add(ImageModel);
                        }
                        else
                        {

                            try
                            {
                                // A failed local delete is only logged and does not stop the entry
                                // from being updated.
                                DependencyService.Get<IFileService>().DeleteFile(previousFileName);
                            }
                            catch (Exception ex)
                            {
                                Helper.DebugError(this, ex);
                            }

                            foreach (var image in item.Images)
                            {
                                if (ImageModel.Sequence == image.Sequence)
                                {
                                    image.Filename = ImageModel.Filename;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }

                try
                {
                    // A failed local write is only logged, so Save still reports success once the
                    // upload has worked.
                    DependencyService.Get<IFileService>().WriteFile(ImageModel.Filename, fileBytes);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }

                // The draft is persisted after the list has changed, so the new or renamed image
                // survives a restart.
                Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);

                isSuccess = true;

            }

            return isSuccess;
        }


        /// <summary>
        /// Returning true consumes the hardware back button, which leaves Retake or Save as the
        /// only ways off this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
