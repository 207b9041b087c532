/*
 * Adds four notification events to a web view, each raised by a public method so outside code can
 * report load start, load error, load finish and address changes. SendOnUrlChanged queues its
 * event on the main thread, while the other three raise theirs at once on the caller's thread.
 */
using System;
using Xamarin.Forms;
 
namespace BrasaRex.Views.Prime.Custom
{
    public class PrimeCustomWebView : WebView
    {
        public event EventHandler<string> OnStartLoad;
        public event EventHandler OnLoadError;
        public event EventHandler<string> OnLoadFinished;
        public event EventHandler<string> OnUrlChanged;
 
        public PrimeCustomWebView()
        {
 
        }
 
        public void OnWebViewStartLoad(string url)
        {
            if (OnStartLoad != null)
            {
                OnStartLoad(this, url);
            }
        }
 
        public void OnWebViewLoadError()
        {
            if (OnLoadError != null)
            {
                OnLoadError(this, new EventArgs());
            }
        }
 
        public void OnWebViewLoadFinished(string url)
        {
            if (OnLoadFinished != null)
            {
                OnLoadFinished(this, url);
            }
        }
 
        /// <summary>
        /// The handler runs later on the UI thread even when this is called from it, and the
        /// handler check happens only when the queued action runs.
        /// </summary>
        public void SendOnUrlChanged(string url)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (OnUrlChanged != null)
                {
                    OnUrlChanged(this, url);
                }
            });
 
        }
    }
}
