/*
 * Holds the HTML for the credit card step of a TA payment and reports its outcome through a
 * callback supplied by the caller. The view ends the web flow by calling ProcessComplete, and
 * going back counts as a failed outcome.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;
using Xamarin.Forms;

namespace BrasaRex.ViewModels
{
    public class TACreditCardWebViewModel : ViewModelBase
    {
        HtmlWebViewSource _htmlString;
        public Action<bool> CallBack;
        private Func<string, Task<string>> _evaluateJavascript;

        public HtmlWebViewSource HtmlString
        {
            set
            {
                _htmlString = value;
                RaisePropertyChanged(() => HtmlString);
            }
            get => _htmlString;
        }

        /// <summary>
        /// Stored here for the view or the caller to set and read; nothing in this class calls it.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript
        {
            set => _evaluateJavascript = value;
            get => _evaluateJavascript;
        }

        public TACreditCardWebViewModel(string htmlString, Action<bool> callBack) : base(null)
        {
            HtmlString = new HtmlWebViewSource { Html = htmlString };
            CallBack = callBack;
        }

        public override Task BackToPreviousExecute()
        {
            // Reports failure before leaving, so the caller's callback runs on every back
            // navigation.
            ProcessComplete(false);
            return base.BackToPreviousExecute();
        }

        /// <summary>
        /// On success, queues the PDPA consent submission on the main thread without awaiting it,
        /// then passes the outcome to CallBack if one was given; always returns a completed task.
        /// </summary>
        public Task ProcessComplete(bool isSuccess)
        {
            try
            {
                if (isSuccess)
                {
                    Device.BeginInvokeOnMainThread(async () => {
						//post submit pdpa
						await PrinoMex.Current.Connection.SubmitPDPAConsentTA();
					});
                }
                CallBack?.Invoke(isSuccess);
            }
            catch (Exception)
            {
            }
            return Task.FromResult(true);
        }
    }
}
