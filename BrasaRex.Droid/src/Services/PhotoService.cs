/*
 * Acquires and processes images on Android: picking from the gallery, capturing with the camera,
 * cropping and downscaling. PickPhoto and TakePhoto start an external activity with
 * StartActivityForResult. Its result comes back through MainActivity's static ImagePicked or
 * MediaPicked event into a TaskCompletionSource held in attachmentImage. Both methods share that
 * field, so only one request can be pending at a time. CropPhoto and ResizePhoto work either on
 * the in-memory Attachment.Data bytes or, when Data is null, on the private file named by
 * DataFile, which is read and rewritten through FileService. Processed images are re-encoded as
 * JPEG at quality 90.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Android.Content;
using Android.Graphics;
using Android.Provider;
using BrasaRex.Droid.Services;
using BrasaRex.DTO;
using BrasaRex.Services;

using Plugin.CurrentActivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.PhotoService))]
namespace BrasaRex.Droid.Services
{
    public class PhotoService : IPhotoService
    {
        /// <summary>
        /// The activity is captured once at construction and used to launch intents and as the
        /// FileProvider context, while other members read CrossCurrentActivity afresh on each call.
        /// </summary>
        readonly Android.App.Activity context;

        /// <summary>
        /// Pending-request slot shared by PickPhoto and TakePhoto. It is null when idle, set
        /// atomically when a request starts and emptied by the result handler, so a second request
        /// made before the first completes throws.
        /// </summary>
        private TaskCompletionSource<Attachment> attachmentImage;

        /// <summary>
        /// Request codes passed to StartActivityForResult and compared with the code carried in the
        /// event args, to tell which request a result belongs to.
        /// </summary>
        const int PICK_IMAGE_REQUEST_CODE = 1001;
        const int TAKE_IMAGE_REQUEST_CODE = 1000;

        public PhotoService()
        {
            context = CrossCurrentActivity.Current.Activity;
        }

        public Task<bool> RequestPhotoLibraryAuthorized()
        {
            // Always reports the library as authorized, without prompting.
            return Task.FromResult(true);
        }

        public Task<Attachment> PickPhoto()
        {
            // The request code becomes the task's AsyncState.
            TaskCompletionSource<Attachment> taskCompletionSource = new TaskCompletionSource<Attachment>(PICK_IMAGE_REQUEST_CODE);
            // CompareExchange installs the new source only when the slot is null. Otherwise
            // another pick or capture is pending, and this call throws before launching anything.
            if (Interlocked.CompareExchange(ref attachmentImage, taskCompletionSource, null) != null)
            {
                throw new InvalidOperationException("Only one operation can be active at a time");
            }

            Intent intent = CreateMediaIntent(PICK_IMAGE_REQUEST_CODE, "image/*", Intent.ActionPick);

            context.StartActivityForResult(Intent.CreateChooser(intent, "Select Picture"), PICK_IMAGE_REQUEST_CODE);

            EventHandler<ImagePickedEventArgs> onImagePicked = null;
            // Runs when MainActivity raises ImagePicked. It takes the pending source and empties
            // the slot first, then unsubscribes itself so that it handles a single result.
            onImagePicked = (s, e) =>
            {
                TaskCompletionSource<Attachment> tcs = Interlocked.Exchange(ref attachmentImage, null);

                MainActivity.ImagePicked -= onImagePicked;
                if (e.RequestCode != PICK_IMAGE_REQUEST_CODE)
                {
                    return;
                }
                else if (e.Error != null)
                {
                    // An error takes precedence over a cancel, so awaiting callers see the
                    // exception, a cancellation or the picked Attachment, in that order of checks.
                    tcs.SetException(e.Error);
                }
                else if (e.IsCanceled)
                {
                    tcs.SetCanceled();
                }
                else
                {
                    tcs.SetResult(e.Image);
                    return;
                }
            };

            MainActivity.ImagePicked += onImagePicked;

            return attachmentImage.Task;
        }

        public Task<bool> RequestCameraAuthorized()
        {
            // No permission prompt is shown; the answer depends only on whether the device reports
            // camera support.
            if (SAL.DeviceInfo.Current.IsCameraSupport)
            {
                return Task.Run(() =>
                {
                    return true;
                });
            }
            else
            {
                return Task.Run(() =>
                {
                    return false;
                });
            }
        }

        public async Task<Attachment> TakePhoto()
        {
            //Check Permission
            if (!await RequestStoragePermission())
            {
                return null;
            }

            TaskCompletionSource<Attachment> taskCompletionSource = new TaskCompletionSource<Attachment>(TAKE_IMAGE_REQUEST_CODE);
            if (Interlocked.CompareExchange(ref attachmentImage, taskCompletionSource, null) != null)
            {
                throw new InvalidOperationException("Only one operation can be active at a time");
            }

            // For the capture action, CreateMediaIntent also sets EXTRA_OUTPUT to a newly named
            // file, so the camera app writes the full-size photo there.
            Intent intent = CreateMediaIntent(TAKE_IMAGE_REQUEST_CODE, "image/*", MediaStore.ActionImageCapture);
            context.StartActivityForResult(intent, TAKE_IMAGE_REQUEST_CODE);

            EventHandler<MediaPickedEventArgs> onMediaPicked = null;
            onMediaPicked = (s, e) =>
            {
                // Same pattern as the pick handler, but it listens to MediaPicked and matches on
                // RequestId.
                TaskCompletionSource<Attachment> tcs = Interlocked.Exchange(ref attachmentImage, null);

                MainActivity.MediaPicked -= onMediaPicked;
                if (e.RequestId != TAKE_IMAGE_REQUEST_CODE)
                {
                    return;
                }
                else if (e.Error != null)
                {
                    tcs.SetException(e.Error);
                }
                else if (e.IsCanceled)
                {
                    tcs.SetCanceled();
                }
                else
                {
                    tcs.SetResult(e.Media);
                    return;
                }
            };

            MainActivity.MediaPicked += onMediaPicked;

            // Awaits the local source, the same object that was stored in attachmentImage, so the
            // result is still observed after the handler clears the field.
            return await taskCompletionSource.Task;
        }

        public Task<Attachment> CropPhoto(Attachment image)
        {
            // There are two paths: the in-memory bytes in Data, or, when Data is null, the private
            // file named by DataFile, which is overwritten with the cropped JPEG.
            if (image.Data != null)
            {
                Bitmap image_crop_decoded = null;
                byte[] image_crop_buffer = null;
                try
                {
                    var decoder = Android.Graphics.BitmapRegionDecoder.NewInstance(
                            image.Data, 0, image.Data.Length, false);
                    var width = decoder.Width;
                    var height = decoder.Height;
                    // Crop edges are truncated to whole pixels. Rect takes left, top, right and
                    // bottom, so the crop width is Right minus Left.
                    var crop_rect = new Android.Graphics.Rect((int)image.CropImagePosition.Left, (int)image.CropImagePosition.Top,
                                                                   (int)image.CropImagePosition.Right, (int)image.CropImagePosition.Bottom);
                    try
                    {
                        image_crop_decoded = decoder.DecodeRegion(crop_rect, new Android.Graphics.BitmapFactory.Options());
                        if (image_crop_decoded != null)
                        {
                            // Scales to exactly the output size whenever either side is larger.
                            // For example, a 1000x300 crop with a 500x500 output gets scale
                            // factors 0.5 and about 1.667 and becomes 500x500. A crop already
                            // within both limits keeps its size.
                            if (crop_rect.Width() > image.CropOutputWidth || crop_rect.Height() > image.CropOutputHeight)
                            {
                                Matrix matrix = new Matrix();
                                matrix.PostScale(((float)image.CropOutputWidth) / crop_rect.Width(),
                                                 ((float)image.CropOutputHeight) / crop_rect.Height());
                                image_crop_decoded = Android.Graphics.Bitmap.CreateBitmap(image_crop_decoded, 0, 0, image_crop_decoded.Width, image_crop_decoded.Height, matrix, true);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure in region decoding or scaling is rethrown with the rectangle
                        // and the source dimensions in the message, and the original exception as
                        // the inner exception.
                        throw new Exception("Rectangle " + crop_rect + " is outside of the image (" + width + "," + height + ")", e);
                    }

                    // FlowImage 2 keeps the cropped size. FlowImage 1 and every other value
                    // stretch the image to exactly 665x665 without preserving aspect ratio, so a
                    // 500x300 crop becomes 665x665.
                    if (image.FlowImage == 1)
                    {
                        image_crop_decoded = this.ResizeImage(image_crop_decoded, 665, 665);
                    }
                    else if (image.FlowImage == 2)
                    {
                    }
                    else
                    {
                        image_crop_decoded = this.ResizeImage(image_crop_decoded, 665, 665);
                    }

                    using (var stream = new MemoryStream())
                    {
                        // Encoded as JPEG at quality 90. The bytes replace image.Data, and the
                        // same Attachment instance is returned.
                        image_crop_decoded.Compress(Bitmap.CompressFormat.Jpeg, 90, stream);
                        image_crop_buffer = stream.ToArray();

                        stream.Close();
                    }
                }
                catch (OutOfMemoryException exception)
                {
                    throw exception;
                }

                image.Data = image_crop_buffer;
                return Task.FromResult(image);
            }
            else
            {
                Bitmap image_crop_decoded;
                // The input stream is disposed at the end of this block, before the same file name
                // is reopened for writing below.
                using (var stream_io = new FileService().OpenFileInput(image.DataFile))
                {
                    Android.Graphics.BitmapRegionDecoder decoder = Android.Graphics.BitmapRegionDecoder.NewInstance(stream_io, false);
                    var width = decoder.Width;
                    var height = decoder.Height;
                    var crop_rect = new Android.Graphics.Rect((int)image.CropImagePosition.Left, (int)image.CropImagePosition.Top,
                                                                       (int)image.CropImagePosition.Right, (int)image.CropImagePosition.Bottom);

                    Android.Graphics.BitmapFactory.Options image_crop_options = new Android.Graphics.BitmapFactory.Options();
                    image_crop_decoded = decoder.DecodeRegion(crop_rect, image_crop_options);
                    if (image_crop_decoded != null)
                    {
                        if (crop_rect.Width() > image.CropOutputWidth || crop_rect.Height() > image.CropOutputHeight)
                        {
                            Matrix matrix = new Matrix();
                            matrix.PostScale(((float)image.CropOutputWidth) / crop_rect.Width(),
                                             ((float)image.CropOutputHeight) / crop_rect.Height());
                            image_crop_decoded = Android.Graphics.Bitmap.CreateBitmap(image_crop_decoded, 0, 0, image_crop_decoded.Width, image_crop_decoded.Height, matrix, true);
                        }
                    }
                }

                if (image.FlowImage == 1)
                {
                    image_crop_decoded = this.ResizeImage(image_crop_decoded, 665, 665);
                }
                else if (image.FlowImage == 2)
                {
                }
                else
                {
                    image_crop_decoded = this.ResizeImage(image_crop_decoded, 665, 665);
                }

                // OpenFileOutput in private mode truncates DataFile, so the cropped JPEG replaces
                // the original image in the same file.
                using (var stream_io = new FileService().OpenFileOutput(image.DataFile))
                {
                    image_crop_decoded.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 90, stream_io);
                }

                // For FlowImage 1 the cropped file is copied to a fixed name and DataFile is
                // repointed to it, so every crop in this flow overwrites that same copy.
                if (image.FlowImage == 1)
                {
                    var fileService = new FileService();
                    var fileData = fileService.ReadFile(image.DataFile);

                    fileService.WriteFile("CorpImage_ProfileUser.jpg", fileData);
                    image.DataFile = "CorpImage_ProfileUser.jpg";
                }
                return Task.FromResult(image);
            }
        }

        /// <summary>
        /// Decodes the bytes, stretches them to the given size, and re-encodes them in the given
        /// format at quality 100. The using blocks dispose the intermediate bitmaps.
        /// </summary>
        private byte[] ResizeImage(byte[] imageData, float width, float height, Bitmap.CompressFormat _format)
        {
            using (var bitmapImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length))
            {
                using (var resizeImage = ResizeImage(bitmapImage, width, height))
                {
                    using (var stream = new MemoryStream())
                    {
                        resizeImage.Compress(_format, 100, stream);

                        return stream.ToArray();
                    }
                }
            }
        }

        #region Private Common Methods

        private Bitmap ResizeImage(Bitmap originalImage, float width, float height)
        {
            // The casts truncate fractional sizes, and a filter value of false gives
            // nearest-neighbour scaling.
            return Bitmap.CreateScaledBitmap(originalImage, (int)width, (int)height, false);
        }

        private async Task<bool> RequestStoragePermission()
        {
            // Prompts only when storage access is not already granted.
            PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (status != PermissionStatus.Granted)
            {
                if (SAL.PrinoMex.Current.IsWriteLog)
                {
                    System.Console.WriteLine("Does not have storage permission granted, requesting.");
                }

                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                //Best practice to always check that the key exists
                if (results.ContainsKey(Permission.Storage))
                {
                    if (results[Permission.Storage] != PermissionStatus.Granted)
                    {
                        System.Console.WriteLine("Storage permission Denied.");
                        return false;
                    }
                }
            }
            return true;
        }

        private Intent CreateMediaIntent(int id, string type, string action, bool tasked = true)
        {
            Intent intent;
            // Only the capture action gets an output file; any other action takes the get-content
            // branch.
            if (action == MediaStore.ActionImageCapture)
            {
                intent = new Intent(action);

                // Uses the app-specific external Pictures folder and creates the Dalviro
                // subfolder on first use.
                var dir = new Java.IO.File(CrossCurrentActivity.Current.Activity.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures), "Dalviro");
                if (!dir.Exists())
                {
                    dir.Mkdirs();
                }
                // The tick count makes each capture file name distinct within the app-specific
                // Pictures/Dalviro folder.
                var file = new Java.IO.File(dir, string.Format("myPhoto_{0}.jpg", DateTime.Now.Ticks));
                // GetUriForFile needs a FileProvider registered under the authority of the package
                // name plus ".fileprovider", with paths covering this folder. The content URI lets
                // the camera app write into the app's own folder.
                intent.PutExtra(MediaStore.ExtraOutput, AndroidX.Core.Content.FileProvider.GetUriForFile(context, context.PackageName + ".fileprovider", file));
            }
            else
            {
                intent = new Intent(action);

                intent.SetType("image/*");
                // Replaces the requested action, ActionPick when called from PickPhoto, with
                // ActionGetContent.
                intent.SetAction(Intent.ActionGetContent);
            }
            return intent;
        }

        /// <summary>
        /// Downscales only when either side exceeds its limit. It keeps the aspect ratio by
        /// applying the smaller of the two ratios to both sides.
        /// </summary>
        public void ResizePhoto(Attachment image, int maxWidth, int maxHeight)
        {
            if (image.Data != null)
            {
                var originalBitmap = BitmapFactory.DecodeByteArray(image.Data, 0, image.Data.Length);
                if (originalBitmap.Width > maxWidth || originalBitmap.Height > maxHeight)
                {
                    // Example: a 4000x3000 image with limits of 1024x1024 gives min(0.256, 0.341)
                    // = 0.256, which yields 1024x768.
                    var ratio = Math.Min((float)maxWidth / originalBitmap.Width, (float)maxHeight / originalBitmap.Height);
                    var width = (int)(originalBitmap.Width * ratio);
                    var height = (int)(originalBitmap.Height * ratio);
                    var resizedBitmap = Bitmap.CreateScaledBitmap(originalBitmap, width, height, true);

                    using (var memoryStream = new MemoryStream())
                    {
                        resizedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, memoryStream);
                        image.Data = memoryStream.ToArray();
                    }
                }
            }
            else
            {
                Bitmap originalBitmap;

                // On the file path the whole file is decoded. When scaling is needed the same file
                // is overwritten with a JPEG; smaller images leave the file untouched.
                using (var input = new FileService().OpenFileInput(image.DataFile))
                {
                    originalBitmap = BitmapFactory.DecodeStream(input);
                }
                if (originalBitmap.Width > maxWidth || originalBitmap.Height > maxHeight)
                {
                    var ratio = Math.Min((float)maxWidth / originalBitmap.Width, (float)maxHeight / originalBitmap.Height);
                    var width = (int)(originalBitmap.Width * ratio);
                    var height = (int)(originalBitmap.Height * ratio);
                    var resizedBitmap = Bitmap.CreateScaledBitmap(originalBitmap, width, height, true);

                    using (var output = CrossCurrentActivity.Current.Activity.OpenFileOutput(image.DataFile, FileCreationMode.Private))
                    {
                        resizedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, output);
                    }
                    try
                    {
                        CrossCurrentActivity.Current.Activity.GetFileStreamPath(image.DataFile);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Applies the same rule as the Attachment overload but returns bytes. When neither side
        /// exceeds its limit, the input array itself is returned rather than a re-encoded copy.
        /// </summary>
        public byte[] ResizePhoto(Byte[] data, int maxWidth, int maxHeight)
        {
            var originalBitmap = BitmapFactory.DecodeByteArray(data, 0, data.Length);
            if (originalBitmap.Width > maxWidth || originalBitmap.Height > maxHeight)
            {
                var ratio = Math.Min((float)maxWidth / originalBitmap.Width, (float)maxHeight / originalBitmap.Height);
                var width = (int)(originalBitmap.Width * ratio);
                var height = (int)(originalBitmap.Height * ratio);
                var resizedBitmap = Bitmap.CreateScaledBitmap(originalBitmap, width, height, true);

                using (var memoryStream = new MemoryStream())
                {
                    resizedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, memoryStream);
                    return memoryStream.ToArray();
                }
            }
            return data;
        }

        #endregion

        /// <summary>
        /// Has no effect on Android.
        /// </summary>
        public void RestoreCameraSettings()
        {

        }
    }
}
