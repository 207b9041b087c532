/*
 * Runs ID card OCR through the OCRClient SDK and hands the parsed fields plus the card and head
 * images to a shared-code delegate. StartIDCardOCR creates the callback and builds the client with
 * the upper-cased language, the app files directory, result display on and a timeout of 60. It
 * links the client into the callback and then starts it. The callback parses the key:value result
 * string, reads the image files, and blacks out a fixed rectangle on the cropped card. It then
 * invokes the delegate and asks the client to delete the returned images.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Widget;
using Com.Talretia.Passportreader.Sdk;
using Com.Talretia.Passportreader.Sdk.Callback;
using Java.Lang;
using Java.Util;
using BrasaRex.Services;
using SkiaSharp;
using Application = Android.App.Application;
using File = System.IO.File;
using Object = Java.Lang.Object;
using static System.String;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.IDCardOCRService))]
namespace BrasaRex.Droid.Services
{
    public class IDCardOCRService : IIDCardOCRService
    {
        public void StartIDCardOCR(string language, IDCardOCRServiceDelegate result)
        {
            var callback = new IDCardOCRServiceCallback();
            callback.ServiceDelegate = result;
            
            Context context = global::Xamarin.Forms.Forms.Context;
            string cacheDir = context.FilesDir.ToString();
            string language_low = language.ToUpperInvariant();
            bool isShowrResults = true;
            int timeOut = 60;
            
            // Client has to be assigned to the callback before Start so it can delete the images
            // once Result fires.
            var client = new OCRClient((Activity) context, language_low, 2011, cacheDir,  isShowrResults, timeOut, callback);
            callback.Client = client;
            client.Start();
        }
    }

    /// <summary>
    /// Deriving from Java.Lang.Object lets this handler be passed to and called from the Java SDK.
    /// </summary>
    public class IDCardOCRServiceCallback : Object, Com.Talretia.Passportreader.Sdk.Callback.IResultCallBask
    {
        public OCRClient Client { get; set; }
        public IDCardOCRServiceDelegate ServiceDelegate { get; set; }
        
        public void Result(string recogResult, string cutPagePath, string fullPagePath, string headImagePath, bool isChecked)
        {
            byte[] cutPageFile = null;
            byte[] headImageFile = null;
            
            // Each field stays null when the result string is null or its key is absent.
            string idNumber = null;
            string firstName = null;
            string lastName = null;
            string birthDay = null;
            string tBirthDay = null;

            if (recogResult != null) {
                
                // Example: "FirstName:X, IDNumber:123" yields items "FirstName:X" and
                // "IDNumber:123" after Trim. Splitting happens at the first colon, so a value may
                // contain colons but not commas. Items without a colon, or starting with one, are
                // skipped. Unknown keys are ignored, and a repeated key keeps its last value.
                string[] strs = recogResult.Split(',');
                foreach (string str in strs) {
                    string item = str.Trim();
                    int separatorIndex = item.IndexOf(':');
                    if (separatorIndex > 0) {
                        string key = item.Substring(0, separatorIndex);
                        string value = item.Substring(separatorIndex + 1);
                        if (key == "FirstName") {
                            firstName = value;
                        } else if (key == "LastName") {
                            lastName = value;
                        } else if (key == "Birthday") {
                            birthDay = value;
                        } else if (key == "TBirthDay") {
                            tBirthDay = value;
                        } else if (key == "IDNumber") {
                            idNumber = value;
                        }
                    }
                }
            }
                        
            ReadFileData(fullPagePath);  // full card image, with backgound.
            // Only the cropped card image is masked; the head image is returned as read.
            cutPageFile = ReadFileDataAndHideSensativeData(cutPagePath); // card image without background, support document
            headImageFile = ReadFileData(headImagePath);
            
            // The delegate runs on the thread that called Result. Either image argument is null
            // when its file is missing.
            if (ServiceDelegate != null)
            {
                ServiceDelegate.Invoke(cutPageFile, headImageFile, idNumber, firstName, lastName, birthDay, tBirthDay);
            }

            // Delete image file
            if (Client != null) {
                // Cleanup follows the delegate call so every image is read before deletion; null
                // or empty paths are left out.
                List<string> deleteFiles = new List<string>();
                if (!IsNullOrEmpty(cutPagePath)) {
                    deleteFiles.Add(cutPagePath);
                }
                if (!IsNullOrEmpty(fullPagePath)) {
                    deleteFiles.Add(fullPagePath);
                }
                if (!IsNullOrEmpty(headImagePath)) {
                    deleteFiles.Add(headImagePath);
                }
                if (deleteFiles.Count > 0) {
                    Client.DeleteImg(deleteFiles);
                }
            }
        }
        
        private byte[] ReadFileData(string filePath)
        {
            if (!File.Exists(filePath)) {
                return null;
            }
            using (MemoryStream memory = new MemoryStream()) {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    fs.CopyTo(memory);
                    return memory.ToArray();
                }
            }
        } 
        
        /// <summary>
        /// Returns null for a missing file. Otherwise it decodes the card, paints an opaque black
        /// rectangle over it and re-encodes it as PNG.
        /// </summary>
        private byte[] ReadFileDataAndHideSensativeData(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            var cardBitmap = SKBitmap.Decode(filePath);
            
            SKCanvas canvas = new SKCanvas(cardBitmap);
            
            var paint = new SKPaint
            {
                Style = SKPaintStyle.StrokeAndFill,
                Color = SKColors.Black
            };
            
            // The rectangle is fixed in pixel coordinates, x 310 to 510 and y 330 to 370, so it
            // only lands on the intended area when the SDK's crop has the expected size and
            // layout.
            canvas.DrawRect(SKRect.Create(310, 330, 200, 40), paint);

            var imageStream = SKImage.FromBitmap(cardBitmap);
            var data = imageStream.Encode(SKEncodedImageFormat.Png, 75);

            return data.ToArray();
        }
    }
}
