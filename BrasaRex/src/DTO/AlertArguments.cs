/*
 * Holds the title, message and button labels for a two-button alert, plus a TaskCompletionSource
 * whose Task the raiser can await until the displaying code calls SetResult with the user's
 * choice.
 */
using System.Threading.Tasks;

namespace BrasaRex.DTO
{
    internal class AlertArguments
    {
        public AlertArguments(string title, string message, string accept, string cancel)
        {
            Title = title;
            Message = message;
            Accept = accept;
            Cancel = cancel;
            Result = new TaskCompletionSource<bool>();
        }
        public string Accept { get; private set; }
        public string Cancel { get; private set; }
        public string Message { get; private set; }
        public TaskCompletionSource<bool> Result { get; }
        public string Title { get; private set; }
        public void SetResult(bool result)
        {
            // TrySetResult keeps only the first answer, so a second call does nothing instead of
            // throwing.
            Result.TrySetResult(result);
        }
    }
}
