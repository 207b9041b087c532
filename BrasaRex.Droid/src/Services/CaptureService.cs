/*
 * Renders Xamarin.Forms views to bitmaps, then saves, encodes or shares them as images; it also
 * copies text to the clipboard. Both SaveToPhotoAlbum overloads first check the storage permission
 * and request it if needed, then split on API level. On 29 and above, the image is inserted
 * through the MediaStore content resolver under Pictures/<albumName> and the content URI string is
 * returned. Below 29, it is written as a file under the public Pictures directory, the media
 * scanner is told about it, and the absolute path is returned. ToBitmap is shared by the
 * view-based save, ToImageData and Share, and Share accepts either kind of string the saves
 * return. Most failures come back as a null result rather than an exception.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Provider;
using Java.IO;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BrasaRex.Services;
using BrasaRex.DTO;
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.CaptureService))]
namespace BrasaRex.Droid.Services
{
    public class CaptureService : ICaptureService
    {
        /// <summary>
        /// Looks up the native renderer of the Forms view, lays its Android view out to the
        /// bitmap's pixel size, and draws it onto a new ARGB_8888 bitmap. Returns null when the
        /// view has no positive size, such as a view that has not been laid out yet.
        /// </summary>
        private Bitmap ToBitmap(View view)
        {
            var renderer = Xamarin.Forms.Platform.Android.Platform.GetRenderer(view);
            Xamarin.Forms.Platform.Android.Platform.SetRenderer(view, renderer);

            var androidView = renderer.View;

            // Forms sizes are device-independent units, so they are scaled to pixels and
            // truncated, e.g. a 200 x 100 view at scale 2.75 gives 550 x 275 pixels.
            var width = (int)(view.Width * SAL.DeviceInfo.Current.ScreenScale);
            var height = (int)(view.Height * SAL.DeviceInfo.Current.ScreenScale);

            if (SAL.PrinoMex.Current.IsWriteLog)
            {

            }

            if (width <= 0 || height <= 0) return null;// Cant create bitmap from empty view

            var image = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            var canvas = new Canvas(image);

            // Forcing layout at the origin with the bitmap's size makes Draw render the whole view
            // inside the canvas, whatever its on-screen position.
            androidView.Layout(0, 0, image.Width, image.Height);
            // The background is filled first, so any transparent part of the view comes out yellow
            // in the image.
            canvas.DrawColor(Android.Graphics.Color.Yellow);
            androidView.Draw(canvas);
            return image;
        }

        /// <summary>
        /// Returns a content URI string on API 29 and above, or an absolute file path below it.
        /// Returns null when storage permission is not granted, the view has no size, or writing
        /// fails.
        /// </summary>
        public async Task<string> SaveToPhotoAlbum(View view, string albumName = "Dalviro")
        {
            var context = Android.App.Application.Context;

            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

            // Asks only when not already granted. If the result dictionary lacks the storage
            // entry, the earlier status stands and the check below returns null.
            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                if (results.ContainsKey(Permission.Storage))
                {
                    status = results[Permission.Storage];
                }
            }

            if (status != PermissionStatus.Granted)
            {
                return null;
            }

            // API 29 is Android 10, where the public Pictures folder is written through MediaStore
            // rather than by direct file path.
            if ((int)Build.VERSION.SdkInt >= 29)
            {

                var bitmap = ToBitmap(view);
                if (bitmap == null)
                {
                    if (SAL.PrinoMex.Current.IsWriteLog)
                    {

                    }

                    return null;
                }

                try
                {
                    // The name is "receipt_" plus the local time to the second in yyyyMMddHHmmss
                    // form, so two saves within one second get the same display name.
                    var fileName = "receipt_" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".png";

                    // Note: Ensure Register External Storages for Android10 in AndroidManifest.xml 
                    var values = new ContentValues();
                    // One timestamp is stored in both the date-added and date-taken columns.
                    var now = Java.Lang.JavaSystem.CurrentTimeMillis();
                    values.Put(Android.Provider.MediaStore.Images.Media.InterfaceConsts.DisplayName, fileName);
                    values.Put(Android.Provider.MediaStore.Images.Media.InterfaceConsts.MimeType, "image/png");
                    // RelativePath places the image in Pictures/<albumName>; MediaStore handles
                    // the folder, so unlike the branch below there is no directory check.
                    values.Put(Android.Provider.MediaStore.Images.Media.InterfaceConsts.RelativePath, Android.OS.Environment.DirectoryPictures + $"/{albumName}");
                    values.Put(Android.Provider.MediaStore.Images.Media.InterfaceConsts.DateAdded, now);
                    values.Put(Android.Provider.MediaStore.Images.Media.InterfaceConsts.DateTaken, now);


                    // Insert creates the media row and returns its URI; the image bytes are then
                    // written to that URI.
                    var savedUri = context.ContentResolver.Insert(MediaStore.Images.Media.ExternalContentUri, values);

                    using (var stream = context.ContentResolver.OpenOutputStream(savedUri))
                    {
                        // Compress returns false when encoding fails, which is reported as null.
                        // PNG is lossless, so the quality value 95 is ignored.
                        if (!bitmap.Compress(Bitmap.CompressFormat.Png, 95, stream)) return null;
                    }

                    // The result is a content URI containing "://", which Share parses directly.
                    return savedUri.ToString();
                }
                catch (Exception)
                {
                    if (SAL.PrinoMex.Current.IsWriteLog)
                    {


                    }
                    return null;
                }
            }
            else
            {
                // Below API 29, the target folder is <public Pictures directory>/<albumName> on
                // external storage.
                var storagePath = System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath,
               albumName);


                var file = new Java.IO.File(storagePath);
                if (!file.Exists())
                {
                    // Mkdirs also creates missing parent folders; false means the folder could not
                    // be made, so nothing is written.
                    if (!file.Mkdirs())
                    {
                        if (SAL.PrinoMex.Current.IsWriteLog)
                        {

                        }
                        return null;
                    }
                }

                var fileName = "receipt_" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".png";
                var filePath = System.IO.Path.Combine(storagePath, fileName);
                if (SAL.PrinoMex.Current.IsWriteLog)
                {

                }

                var bitmap = ToBitmap(view);
                if (bitmap == null)
                {
                    if (SAL.PrinoMex.Current.IsWriteLog)
                    {

                    }

                    return null;
                }

                // FileMode.Create overwrites an existing file, so a second save within the same
                // second replaces the first.
                var stream = new FileStream(filePath, FileMode.Create);
                try
                {
                    bitmap.Compress(Bitmap.CompressFormat.Png, 95, stream);
                }
                catch (Exception)
                {
                    if (SAL.PrinoMex.Current.IsWriteLog)
                    {

                    }
                    return null;
                }
                finally
                {
                    // The finally block closes the stream after both success and failure, before
                    // the media scan below reads the file.
                    stream.Close();
                }

                if (SAL.PrinoMex.Current.IsWriteLog)
                {

                }

                // Refresh the Gallery
                MediaScannerConnection.ScanFile(context,
                    new string[] { filePath }, // paths
                    null, // mimeTypes
                    null);
                // A plain path has no "://", so Share wraps it in a file URI.
                return filePath;
            }
        }


        /// <summary>
        /// Saves raw image bytes by decoding them to a bitmap and re-encoding them. Data starting
        /// with FF D8 FF is saved as JPEG at quality 90. Anything else is saved as PNG, including
        /// arrays of three bytes or fewer and other formats such as GIF. Results and null cases
        /// match the view overload, plus null when the bytes cannot be decoded.
        /// </summary>
        public async Task<string> SaveToPhotoAlbum(byte[] imageData, string albumName = "Dalviro")
        {
            var context = Android.App.Application.Context;
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                if (results.ContainsKey(Permission.Storage))
                {
                    status = results[Permission.Storage];
                }
            }

            if (status != PermissionStatus.Granted)
            {
                return null;
            }

            if ((int)Build.VERSION.SdkInt >= 29)
            {
                // The extension is "jpeg" here because it also forms the MIME type below, giving
                // image/jpeg or image/png.
                string ext = "";
                if (imageData.Length > 2 && imageData[0] == 0xFF && imageData[1] == 0xD8 && imageData[2] == 0xFF)
                {
                    ext = "jpeg";
                }
                else
                {
                    ext = "png";
                }

                // DecodeByteArray returns null for undecodable data; that returns null before any
                // MediaStore row is created.
                var bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
                if (bitmap == null)
                {
                    if (SAL.PrinoMex.Current.IsWriteLog)
                    {

                    }
                    return null;
                }

                try
                {
                    var fileName = "receipt_" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + "." + ext;

                    // Note: Ensure Register External Storages for Android10 in AndroidManifest.xml 
                    var values = new ContentValues();
                    var now = Java.Lang.JavaSystem.CurrentTimeMillis();
                    values.Put(Android.Provider.MediaStore.Images.Media.InterfaceConsts.DisplayName, fileName);
                    values.Put(Android.Provider.MediaStore.Images.Media.InterfaceConsts.MimeType, "image/" + ext);
                    values.Put(Android.Provider.MediaStore.Images.Media.InterfaceConsts.RelativePath, Android.OS.Environment.DirectoryPictures + $"/{albumName}");
                    values.Put(Android.Provider.MediaStore.Images.Media.InterfaceConsts.DateAdded, now);
                    values.Put(Android.Provider.MediaStore.Images.Media.InterfaceConsts.DateTaken, now);

                    var savedUri = context.ContentResolver.Insert(MediaStore.Images.Media.ExternalContentUri, values);

                    using (var stream = context.ContentResolver.OpenOutputStream(savedUri))
                    {
                        // This comparison must use the same "jpeg" spelling assigned above, or
                        // JPEG input would be re-encoded as PNG.
                        if (ext == "jpeg") bitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, stream);
                        else bitmap.Compress(Bitmap.CompressFormat.Png, 95, stream);
                    }

                    return savedUri.ToString();
                }
                catch (Exception)
                {
                    if (SAL.PrinoMex.Current.IsWriteLog)
                    {


                    }
                    return null;
                }
            }
            else
            {
                var storagePath = System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath,
                    albumName);


                // The folder is created before the bytes are decoded, so undecodable data can
                // still leave an empty album folder.
                var file = new Java.IO.File(storagePath);
                if (!file.Exists())
                {
                    if (!file.Mkdirs())
                    {
                        if (SAL.PrinoMex.Current.IsWriteLog)
                        {

                        }
                        return null;
                    }
                }

                string ext = "";
                if (imageData.Length > 2 && imageData[0] == 0xFF && imageData[1] == 0xD8 && imageData[2] == 0xFF)
                {
                    // This branch only names a file, so it uses "jpg"; the check before Compress
                    // below compares against the same spelling.
                    ext = "jpg";
                }
                else
                {
                    ext = "png";
                }

                var fileName = "receipt_" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + "." + ext;
                var filePath = System.IO.Path.Combine(storagePath, fileName);
                if (SAL.PrinoMex.Current.IsWriteLog)
                {

                }


                var bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
                if (bitmap == null)
                {
                    if (SAL.PrinoMex.Current.IsWriteLog)
                    {

                    }

                    return null;
                }

                // As in the view overload, FileMode.Create replaces a file of the same timestamped
                // name.
                var stream = new FileStream(filePath, FileMode.Create);
                try
                {
                    if (ext == "jpg") bitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, stream);
                    else bitmap.Compress(Bitmap.CompressFormat.Png, 95, stream);
                }
                catch (Exception)
                {
                    if (SAL.PrinoMex.Current.IsWriteLog)
                    {

                    }
                    return null;
                }
                finally
                {
                    stream.Close();
                }

                if (SAL.PrinoMex.Current.IsWriteLog)
                {

                }

                // Refresh the Gallery
                MediaScannerConnection.ScanFile(context,
                    new string[] { filePath }, // paths
                    null, // mimeTypes
                    null);

                // Returns the absolute file path after asking the media scanner to index it.
                return filePath;
            }

        }


        /// <summary>
        /// Encodes the rendered view as PNG bytes in memory, without permission checks or files.
        /// Returns null when the view has no size.
        /// </summary>
        public byte[] ToImageData(View view)
        {
            var bitmap = ToBitmap(view);
            if (bitmap == null) return null;

            var ms = new System.IO.MemoryStream();
            bitmap.Compress(Bitmap.CompressFormat.Png, 95, ms);
            return ms.ToArray();
        }

        /// <summary>
        /// Opens the system share chooser for an image. A filePath containing "://" is parsed as a
        /// URI, e.g. the content URI from the API 29 save. Any other non-null path is wrapped as a
        /// file URI. A null path renders the view into receipt.png in the activity's external cache
        /// folder, replacing the previous shared image each time.
        /// </summary>
        public void Share(View view, string filePath)
        {
            var context = CrossCurrentActivity.Current.Activity;

            Android.Net.Uri uri = null;

            if (filePath != null)
            {
                if (filePath.Contains("://"))
                {
                    uri = Android.Net.Uri.Parse(filePath);
                }
                else
                {
                    uri = Android.Net.Uri.FromFile(new Java.IO.File(filePath));
                }
            }
            else
            {
                // If ToBitmap returns null, the Compress call below throws inside the try, and
                // Share returns without showing the chooser.
                var image = this.ToBitmap(view);
                var imageFile = new Java.IO.File(context.ExternalCacheDir, "receipt.png");
                var imageStream = new FileStream(imageFile.AbsolutePath, FileMode.Create);
                try
                {
                    image.Compress(Bitmap.CompressFormat.Png, 95, imageStream);
                    imageStream.Flush();
                }
                catch (Exception)
                {
                    if (SAL.PrinoMex.Current.IsWriteLog)
                    {

                    }

                    return;
                }
                finally
                {
                    imageStream.Close();
                }

                // SetReadable(true, false) makes the cached file readable by every app, not only
                // its owner, so the receiving app can open the file URI.
                imageFile.SetReadable(true, false);
                uri = Android.Net.Uri.Parse(imageFile.ToURI().ToString());
            }

            var intent = new Intent(Intent.ActionSend, uri);
            // SetType clears the data URI given to the constructor, so receivers get the image
            // through ExtraStream.
            intent.SetType("image/*");
            intent.PutExtra(Intent.ExtraStream, uri);
            context.StartActivity(Intent.CreateChooser(intent, "Share image to ..."));
        }

        /// <summary>
        /// Replaces the current primary clip with a plain-text clip holding the given text.
        /// </summary>
        public void CopyTextToClipboard(string text)
        {
            var clipboardManager = (ClipboardManager)Android.App.Application.Context.GetSystemService(Context.ClipboardService);
            var clipboardClip = ClipData.NewPlainText("dataClipboard", text);
            clipboardManager.PrimaryClip = clipboardClip;
        }
    }
}
