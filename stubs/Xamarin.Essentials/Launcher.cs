// Stand-in for Xamarin.Essentials' Launcher, Browser, Share and PhoneDialer: each hands the app's request to
// the Android host as an activity Intent (VIEW a URI, SEND a file, DIAL a number), as Essentials does on a
// device; the host decides what opens it.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            HostIntents.View(uri.OriginalString);
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External,
    }

    public static class Browser
    {
        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(new Uri(uri), launchMode);

        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            // The launch mode is ignored: a system-preferred request opens the same plain VIEW
            // intent as an external one, with no in-app browser tab.
            HostIntents.View(uri.AbsoluteUri);
            return Task.FromResult(true);
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            HostIntents.Dial(number);
        }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            if (request?.File == null)
                throw new ArgumentException("A file to share is required.", nameof(request));
            HostIntents.SendFile(request.Title, request.File.FullPath, request.File.ContentType);
            return Task.CompletedTask;
        }
    }

    public class ShareFileRequest
    {
        public ShareFileRequest()
        {
        }

        public ShareFileRequest(string title, ShareFile file)
        {
            Title = title;
            File = file;
        }

        public string Title { get; set; }

        public ShareFile File { get; set; }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath ?? throw new ArgumentNullException(nameof(fullPath));
            ContentType = ContentTypeOf(fullPath);
        }

        public ShareFile(string fullPath, string contentType)
        {
            FullPath = fullPath ?? throw new ArgumentNullException(nameof(fullPath));
            ContentType = contentType ?? ContentTypeOf(fullPath);
        }

        public string FullPath { get; }

        public string ContentType { get; }

        /// <summary>
        /// Only these four extensions are known here; Essentials looks the type up from the
        /// platform's MIME map, while here any other file is shared as application/octet-stream.
        /// </summary>
        static string ContentTypeOf(string path)
        {
            switch (System.IO.Path.GetExtension(path).ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".pdf": return "application/pdf";
                default: return "application/octet-stream";
            }
        }
    }
}
