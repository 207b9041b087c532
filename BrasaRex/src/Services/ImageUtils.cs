/*
 * Downloads image bytes over PrinoMex.Current.Connection and wraps them as Xamarin.Forms
 * ImageSource objects. One path works in the background and assigns to an Image, and the other
 * blocks and returns the source.
 */
using BrasaRex.SAL;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public class ImageUtils
    {
        public static void LoadImageFromUrl(Image image, string url)
        {
            // The task is started but not awaited, so the method returns before the download
            // finishes, and on any exception the image keeps its current source.
            new Task(async () =>
            {
                try
                {
                    byte[] data = await PrinoMex.Current.Connection.GetRawDataFromUrl(url);
                    // Each read of the source creates a new MemoryStream over the same byte array,
                    // and the assignment is marshalled to the main thread.
                    Device.BeginInvokeOnMainThread(() => { image.Source = ImageSource.FromStream(() => new MemoryStream(data)); });
                }
                catch (Exception)
                {

                }
            })
            .Start();
        }

        public static ImageSource GetImageResourceFromUrl(string url)
        {
            try
            {
                // A whitespace-only url returns null, and a null url throws on Trim, which the
                // catch also turns into null.
                if (!string.IsNullOrEmpty(url.Trim()))
                {
                    byte[] byteImage = PrinoMex.Current.Connection.GetRawDataFromUrl(url, GetSyrorelUserAgent()).Result;

                    return ImageSource.FromStream(() => new MemoryStream(byteImage));
                }
                else
                    return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// For example, "SYROREL/" plus the value of PrinoMex.Version.
        /// </summary>
        public static string GetSyrorelUserAgent()
        {
            return "SYROREL/" + PrinoMex.Version;
        }
    }
}
