// Stand-in for Xamarin.Essentials' MainThread: the host's main thread is the thread that runs the main
// Looper; work for it is posted to that Looper.
using System;
using System.Threading.Tasks;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static bool IsMainThread => Looper.MyLooper() == Looper.MainLooper;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                new Handler(Looper.MainLooper).Post(action);
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            if (IsMainThread)
                return funcTask();
            var tcs = new TaskCompletionSource<object>();
            BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await funcTask().ConfigureAwait(false);
                    tcs.TrySetResult(null);
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            });
            return tcs.Task;
        }
    }
}
