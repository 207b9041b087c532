/*
 * Runs a face liveness check through the LorvezoFaceClient SDK and reports the outcome to a
 * shared-code delegate. StartLiveness picks three distinct random actions, builds the client with
 * a LivenessCallback, and links the client back into that callback before starting. The callback
 * can then stop detection and delete images through it. When the SDK reports, the callback turns
 * one face image into bytes on success, or passes false and null otherwise. It then asks the
 * client to delete every image path it received.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using CN.Lorvezo.Libproject;
using CN.Lorvezo.Libproject.Callback;
using Java.Lang;
using BrasaRex.Services;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.FaceLivenessService))]
namespace BrasaRex.Droid.Services
{
    public class FaceLivenessService : IFaceLivenessService
    {
        public void StartLiveness(string language, FaceLivenessServiceDelegate serviceDelegate)
        {
            Context context = global::Xamarin.Forms.Forms.Context;
            // The SDK receives the language upper-cased; for example, en becomes EN.
            string language_low = language.ToUpperInvariant();
            
            List<Integer> actionsAll = new List<Integer>();
            actionsAll.Add(Integer.ValueOf(LorvezoFaceClient.LivessEye)); //活体-眨眼
            actionsAll.Add(Integer.ValueOf(LorvezoFaceClient.LivessMouth)); //活体-张嘴
            actionsAll.Add(Integer.ValueOf(LorvezoFaceClient.LivessHeadLeft)); //活体-向左摇
            actionsAll.Add(Integer.ValueOf(LorvezoFaceClient.LivessHeadRight)); //活体-向右摇

            // 活体动作,此处设置为的action数最多为3个
            List<Integer> actions = new List<Integer>();
            Random random = new Random();
            //随机获得3个，然后在随机传入动作
            for (int i = 0; i < 3; i++)
            {
                // Each pick removes the chosen action from the pool, which shrinks 4, 3, 2. This
                // makes the three actions distinct and randomly ordered, and leaves one of the
                // four unused.
                int index = random.Next(0, actionsAll.Count);
                actions.Add(actionsAll[index]);
                actionsAll.RemoveAt(index);
            }

            bool needBestImage = true;
            int min_face = 10;
            bool isUpload = false;
            string extraValue = "";
            LivenessCallback livenessCallback = new LivenessCallback();
            livenessCallback.ServiceDelegate = serviceDelegate;

            var client = new LorvezoFaceClient((Activity) context, language_low, actions, needBestImage, min_face, isUpload, extraValue, livenessCallback);
            // Client must be set before Start so the callback can call StopDetection and DeleteImg
            // when Result arrives.
            livenessCallback.Client = client;
            client.Start();
        }
    }

    /// <summary>
    /// Deriving from Java.Lang.Object lets the Java SDK hold and call this handler.
    /// </summary>
    public class LivenessCallback: Java.Lang.Object, IResultCallBack
    {
        public LorvezoFaceClient Client { get; set; }
        public FaceLivenessServiceDelegate ServiceDelegate { get; set; }
        
        public void Result(int resultType, string serverCode, string serverMsg, string bestFaceImgPath, IList<string> liveImgPaths)
    {
        
        if (liveImgPaths != null) {
            for (int indexFile = 0; indexFile < liveImgPaths.Count; indexFile++) {
                string liveImgPath = liveImgPaths[indexFile];
            }
        }

            // 618 is the only result code this handler treats as success.
            if (resultType == 618) {
                // Get face image (head crop)
                string headPath = bestFaceImgPath;
                // The first live image path, when present, takes precedence over the best face
                // path. ReadFileData returns null for a missing file, so the delegate can receive
                // true with null bytes.
                if (liveImgPaths != null && liveImgPaths.Count > 0) {
                    headPath = liveImgPaths[0]; 
                }
                byte[] fileByte = ReadFileData(headPath);
                if (ServiceDelegate != null)
                {
                    ServiceDelegate.Invoke(true, fileByte);
                }
            } else {
                // Any other code stops detection first. An exception from StopDetection is caught,
                // so the delegate is still notified.
                try
                {
                    Client.StopDetection();
                }
                catch (System.Exception e)
                {
                }
                // The failure notice is posted to the UI thread, while the success path invokes
                // the delegate directly on whichever thread called Result.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (ServiceDelegate != null)
                    {
                        ServiceDelegate.Invoke(false, null);
                    }
                });
                
            }
            
            // Delete image file
            if (Client != null) {
                // Cleanup runs for both outcomes after the success bytes are already read. Null or
                // empty paths are skipped, and DeleteImg is only called when at least one path
                // remains.
                List<string> deleteFiles = new List<string>();
                if (!string.IsNullOrEmpty(bestFaceImgPath)) {
                    deleteFiles.Add(bestFaceImgPath);
                }
                if (liveImgPaths != null) {
                    foreach (string liveImgPath in liveImgPaths) {
                        if (!string.IsNullOrEmpty(liveImgPath)) {
                            deleteFiles.Add(liveImgPath);
                        }
                    }
                }
                if (deleteFiles.Count > 0) {
                    Client.DeleteImg(deleteFiles); 
                }
            }
        }
    
    /// <summary>
    /// Returns null when the file doesn't exist; otherwise it copies the whole file into memory and
    /// returns it as an array.
    /// </summary>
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

        
    private void DumpActivities() {
        
        var task = ((ActivityManager)global::Xamarin.Forms.Forms.Context.GetSystemService(Activity.ActivityService)).GetRunningTasks(1);
        if (task.Count > 0)
        {
            var topActivity = task[0].TopActivity; 
        }
        
    }
    }
}
