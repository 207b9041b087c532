/*
 * Repeats an asynchronous callback on a background task. Start cancels any earlier loop, waits
 * dueTime milliseconds, then calls the callback every period milliseconds until Cancel sets the
 * stop flag and cancels the token. After Cancel, Reset must clear the flag before a new Start will
 * run the callback.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.TravelCard.AccountDetail
{
    public class TVCTimer
    {
        private readonly Func<CancellationTokenSource, Task<bool>> _callback;
        private CancellationTokenSource _source;
        private bool _isCancelled;

        public TVCTimer(Func<CancellationTokenSource, Task<bool>> callback)
        {
            _callback = callback;
        }

        public void Reset()
        {
            _isCancelled = false;
        }

        public void Start(int dueTime, int period)
        {
            _source?.Cancel();
            var source = new CancellationTokenSource();
            _source = source;
            Task.Run(async () =>
            {
                await Task.Delay(dueTime, source.Token);
                while (!_isCancelled)
                {
                    // The returned task is not awaited, so a slow callback can overlap the next
                    // one.
                    _callback?.Invoke(source);
                    await Task.Delay(period, source.Token);
                }
            });
        }

        public void Cancel()
        {
            _isCancelled = true;
            if (_source != null)
            {
                _source.Cancel();
                _source = null;
            }
        }
    }
}
