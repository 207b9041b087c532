/*
 * Shows a given HTML string in a web view and reports the outcome to the creator through a bool
 * callback. Leaving the page back counts as failure. EvaluateJavascript only stores a delegate
 * that other code assigns and invokes.
 */
using System;
using BrasaRex.Views.Common;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.Enums;
using BrasaRex.Models.MutualFunds;
using BrasaRex.ViewModels.Base;
namespace BrasaRex.ViewModels
{
    public class MutualFundCreditCardWebViewModel : ViewModelBase
    {
        private HtmlWebViewSource _htmlString;
        /// <summary>
        /// May be null; called once per ProcessComplete call.
        /// </summary>
        public Action<bool> CallBack;
        private Func<string, Task<string>> _evaluateJavascript;

        public HtmlWebViewSource HtmlString
        {
            get { return _htmlString; }
            set
            {
                _htmlString = value;
                RaisePropertyChanged(() => HtmlString);
            }
        }
        public Func<string, Task<string>> EvaluateJavascript
        {
            get
            {
                return _evaluateJavascript;
            }
            set
            {
                _evaluateJavascript = value;
            }
        }
        #region constructor
        public MutualFundCreditCardWebViewModel(string htmlString, Action<bool> callBack) : base(null)
        {
            HtmlString = new HtmlWebViewSource() { Html = htmlString };
            this.CallBack = callBack;
        }
        #endregion

        public override Task BackToPreviousExecute()
        {
            // Reports false before the base back navigation runs. ProcessComplete finishes
            // synchronously, so dropping its task loses nothing.
            ProcessComplete(false);
            return base.BackToPreviousExecute();
        }
        public Task ProcessComplete(bool isSuccess)
        {
            try
            {

                // Exceptions from the callback are swallowed, so back navigation still proceeds.
                if (this.CallBack != null)
                {
                    this.CallBack(isSuccess);
                }
            }
            catch (Exception)
            {

            }
            // Always returns an already completed task.
            return Task.FromResult(true);
        }
    }
}
