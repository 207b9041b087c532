/*
 * Provides file access for the shared code through the Xamarin.Forms dependency service, mapping
 * each call onto the current activity's private internal storage, where files are addressed by
 * bare name. Reading copies a whole file into a byte array, writing replaces a file's contents,
 * and FileList filters the stored names by prefix and extension. OpenFileInput and OpenFileOutput
 * hand the raw stream to the caller, who must dispose it. WriteLog instead appends to a text file
 * per day in the app's external Downloads folder.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Android.Content;
using Android.Media;

using Plugin.CurrentActivity;

using BrasaRex.Droid.Services;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(FileService))]
namespace BrasaRex.Droid.Services
{
    public class FileService : IFileService
    {
        public bool HasFile(string filename)
        {
            // GetFileStreamPath only builds the path inside the private files directory; Exists
            // then reports whether anything is there.
            return CrossCurrentActivity.Current.Activity.GetFileStreamPath(filename).Exists();
        }

        public byte[] ReadFile(string filename)
        {
            Stream stream = CrossCurrentActivity.Current.Activity.OpenFileInput(filename);
            if (stream != null)
            {
                using (var memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    return memoryStream.ToArray();
                }
            }
            else
            {
                return null;
            }
        }

        public Stream OpenFileInput(string filename)
        {
            return CrossCurrentActivity.Current.Activity.OpenFileInput(filename);
        }

        public Stream OpenFileOutput(string filename)
        {
            // Private mode truncates an existing file rather than appending, and keeps the file
            // inaccessible to other apps.
            return CrossCurrentActivity.Current.Activity.OpenFileOutput(filename, FileCreationMode.Private);
        }

        public void WriteFile(string filename, byte[] data)
        {
            // Disposing the stream flushes and closes it; any previous content of the file is
            // replaced.
            using (var stream = CrossCurrentActivity.Current.Activity.OpenFileOutput(filename, FileCreationMode.Private))
            {
                stream.Write(data, 0, data.Length);
            }
        }

        public void WriteFile(string filename, Stream inputStream)
        {
            using (var stream = CrossCurrentActivity.Current.Activity.OpenFileOutput(filename, FileCreationMode.Private))
            {
                inputStream.CopyTo(stream);
            }
        }

        public void DeleteFile(string filename)
        {
            CrossCurrentActivity.Current.Activity.DeleteFile(filename);
        }

        public List<string> FileList(string prefix, string extension)
        {
            var results = new List<string>();
            // FileList returns bare names from the private files directory. A null or empty prefix
            // or extension turns that filter off, so FileList(null, null) returns every name.
            var files = CrossCurrentActivity.Current.Activity.FileList();

            if (files != null && files.Length > 0)
            {
                foreach (var file in files)
                {
                    bool add = true;
                    if (!string.IsNullOrEmpty(prefix))
                    {
                        add &= Path.GetFileName(file).StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
                    }
                    if (!string.IsNullOrEmpty(extension))
                    {
                        // Case-insensitive substring test against the extension including its dot:
                        // an extension of "jpg" or ".JPG" both match photo.jpg, whose extension
                        // lowercases to ".jpg".
                        add &= Path.GetExtension(file).ToLower().Contains(extension.ToLower());
                    }
                    if (add)
                    {
                        results.Add(file);
                    }
                }
            }
            return results;
        }

        public string GetAssetFileURL(string filename)
        {
            return "file:///android_asset/" + filename;
        }

        public void WriteLog(string message)
        {
            // One file per local calendar day, for example syrorel_log_2024-01-31.txt, in the
            // app-specific external Downloads folder.
            string file_path = Path.Combine(CrossCurrentActivity.Current.Activity.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).Path, "syrorel_log_" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt");

            bool isNewFile = false;
            // Checked before AppendText, which creates a missing file, so the flag records whether
            // this call created today's log.
            if (!System.IO.File.Exists(file_path))
            {
                isNewFile = true;
            }

            using (StreamWriter sw = System.IO.File.AppendText(file_path))
            {
                sw.WriteLine(message);
            }

            if (isNewFile)
            {
                // The file is registered with the media scanner only when it is created, so it
                // becomes visible through MediaStore; later appends are not rescanned.
                MediaScannerConnection.ScanFile(Android.App.Application.Context, new[] { file_path }, null, null);
            }
        }
    }
}
