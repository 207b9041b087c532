/*
 * Helpers that run delegates on the Xamarin main thread and give back a task for the result.
 * SafeInvoke calls the delegate directly when already on the main thread and queues it otherwise.
 * The queued path uses a TaskCompletionSource that the main-thread delegate completes or faults.
 * SafeMutipleClickAction lets only one click handler run at a time, plus a 200 ms tail. Timer is a
 * small cancellable repeating callback built on CancellationTokenSource.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public class TaskUtils
    {
        /// <summary>
        /// 0 means idle, and 1 means a click action is running or in its debounce tail. Only
        /// Interlocked calls change it.
        /// </summary>
        private static int clickingButton;

        private TaskUtils()
        {
        }

        /// <summary>
        /// On the main thread, an exception thrown while creating the task reaches the caller
        /// directly. Off the main thread, it arrives through the returned task.
        /// </summary>
        public static Task SafeInvoke(Func<Task> task)
        {
            if (!(MainThread.IsMainThread))
            {
                return AwaitableBeginInvokeOnMainThread(task);
            }
            else
            {
                return task();
            }
        }

        public static Task<T> SafeInvoke<T>(Func<T> func)
        {
            if (!(MainThread.IsMainThread))
            {
                return AwaitableBeginInvokeOnMainThread(func);
            }
            else
            {
                // On the main thread, func runs synchronously and its result is wrapped in an
                // already completed task.
                return Task.FromResult(func());
            }
        }

        public static Task<T> SafeInvoke<T>(Func<Task<T>> funcTask)
        {
            if (!(MainThread.IsMainThread))
            {
                return AwaitableBeginInvokeOnMainThread(funcTask);
            }
            else
            {
                return funcTask();
            }
        }

        public static Task<T> AwaitableBeginInvokeOnMainThread<T>(Func<Task<T>> task)
        {
            var tcs = new TaskCompletionSource<T>();
            // If task throws, the exception is passed on to awaiters.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    tcs.SetResult(await task());
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            return tcs.Task;
        }

        public static Task<T> AwaitableBeginInvokeOnMainThread<T>(Func<T> func)
        {
            var tcs = new TaskCompletionSource<T>();
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    tcs.SetResult(func());
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            return tcs.Task;
        }

        public static Task AwaitableBeginInvokeOnMainThread(Func<Task> task)
        {
            // The named argument taskOrAction picks the private object overload. A positional call
            // would bind back to this method and recurse.
            return AwaitableBeginInvokeOnMainThread(taskOrAction: task);
        }

        public static Task AwaitableBeginInvokeOnMainThread(Action action)
        {
            return AwaitableBeginInvokeOnMainThread(taskOrAction: action);
        }

        public static void SafeMutipleClickAction(Func<Task> task)
        {
            // The named argument routes to the private gate instead of back to this overload.
            SafeMutipleClickAction(taskOrAction: task);
        }

        public static void SafeMutipleClickAction(Action action)
        {
            SafeMutipleClickAction(taskOrAction: action);
        }

        /// <summary>
        /// Exchange returns the old value, so only the caller that sees 0 runs its delegate. Clicks
        /// arriving while the flag is 1 are dropped, not queued. Example: if an action takes 300
        /// ms, a tap at 100 ms is ignored and a tap at 600 ms runs.
        /// </summary>
        private static void SafeMutipleClickAction(object taskOrAction)
        {
            try
            {
                if (Interlocked.Exchange(ref clickingButton, 1) == 0)
                {
                    if (taskOrAction is Func<Task> task)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                await task();
                                await ClickDebounceDelay();
                            }
                            finally
                            {
                                // Resetting in finally reopens the gate even when the task throws.
                                Interlocked.Exchange(ref clickingButton, 0);
                            }
                        });
                    }
                    else if (taskOrAction is Action action)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                action();
                                await ClickDebounceDelay();
                            }
                            finally
                            {
                                Interlocked.Exchange(ref clickingButton, 0);
                            }
                        });
                    }
                }
            }
            catch (Exception)
            {
                // Reopens the gate if queuing to the main thread itself throws.
                Interlocked.Exchange(ref clickingButton, 0);
            }
        }

        private static Task AwaitableBeginInvokeOnMainThread(object taskOrAction)
        {
            // The object result is always null; callers only see a plain Task.
            var tcs = new TaskCompletionSource<object>();
            if (taskOrAction is Func<Task> task)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await task();
                        tcs.SetResult(null);
                    }
                    catch (Exception ex)
                    {
                        tcs.SetException(ex);
                    }
                });
            }
            else if (taskOrAction is Action action)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        action();
                        tcs.SetResult(null);
                    }
                    catch (Exception ex)
                    {
                        tcs.SetException(ex);
                    }
                });
            }
            return tcs.Task;
        }

        internal static Task ClickDebounceDelay()
        {
            // Length of the tail that keeps the gate closed after each click action.
            return Task.Delay(200);
        }
    }

    /// <summary>
    /// After dueTime ms, calls the callback on a thread-pool task every period ms until cancelled.
    /// Each call is started without awaiting it, so a slow callback can overlap the next one.
    /// </summary>
    public sealed class Timer : CancellationTokenSource, IDisposable
    {
        public delegate void TimerCallback(object state);

        public EventHandler<TimerCallback> TimerCallFunction;

        public Timer(TimerCallback callback, object state, int dueTime, int period)
        {
            // If the timer is cancelled before dueTime, the delay is cancelled and
            // OnlyOnRanToCompletion skips the loop, so the callback never runs.
            Task.Delay(dueTime, Token).ContinueWith(async (t, s) =>
            {
                var tuple = (Tuple<TimerCallback, object>)s;
                while (!IsCancellationRequested)
                {
                    Task.Run(() => tuple.Item1(tuple.Item2));
                    // This delay does not take the token, so a cancel is noticed at the next loop
                    // check, up to one period later.
                    await Task.Delay(period);
                }
            },
            Tuple.Create(callback, state),
            CancellationToken.None,
            TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
            TaskScheduler.Default);
        }

        public void Dispose()
        {
            // Dispose only cancels, which ends the callback loop.
            Cancel();
        }
    }
}
