using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class CustomWebView : WebView
    {
        /// <summary>
        /// OneWayToSource: the renderer supplies the script runner, and the control reads it back
        /// through this property.
        /// </summary>
        public static BindableProperty EvaluateJavascriptProperty = BindableProperty.Create(
           "EvaluateJavascript",
           typeof(Func<string, Task<string>>),
           typeof(CustomWebView), null, BindingMode.OneWayToSource);

        public static BindableProperty FitContentProperty = BindableProperty.Create(
          propertyName: "FitContent",
          returnType: typeof(bool),
          declaringType: typeof(CustomWebView),
          defaultValue: false);

        public static BindableProperty IsEnableWebClientProperty = BindableProperty.Create(
            propertyName: "IsEnableWebClient", 
            returnType: typeof(bool), 
            declaringType: typeof(CustomWebView), 
            defaultValue: false);

        /// <summary>
        /// Read-only from the control's side, since there is no setter; the default is 1000.
        /// </summary>
        public static BindableProperty ScrollHeightProperty = BindableProperty.Create(
            propertyName: "ScrollHeight",
            returnType: typeof(double),
            declaringType: typeof(CustomWebView),
            defaultValue: 1000.0);

        public static BindableProperty IsEnableBounceProperty = BindableProperty.Create(
            propertyName: "IsEnableBounce",
            returnType: typeof(bool),
            declaringType: typeof(CustomWebView),
            defaultValue: true);

        public bool ScalesPageToFit { get; set; }

        public Func<string, Task<string>> EvaluateJavascript
        {
            get { return (Func<string, Task<string>>)GetValue(EvaluateJavascriptProperty); }
            set { SetValue(EvaluateJavascriptProperty, value); }
        }

        public string CustomJavaScript { get; set; }

        public bool IsClearCache { get; set; }

        public bool IsEnableWebClient
        {
            get { return (bool)GetValue(IsEnableWebClientProperty); }
            set { SetValue(IsEnableWebClientProperty, value); }
        }

        public bool IsEnableBounce
        {
            get { return (bool)GetValue(IsEnableBounceProperty); }
            set { SetValue(IsEnableBounceProperty, value); }
        }

        public bool FitContent
        {
            get { return (bool)GetValue(FitContentProperty); }
            set { SetValue(FitContentProperty, value); }
        }

        public double ScrollHeight
        {
            get { return (double)GetValue(ScrollHeightProperty); }
        }

        public CustomWebView()
        {
            // After each navigation with FitContent on, the view takes the page's scroll height as
            // its own height request. This needs EvaluateJavascript to have been set, and the
            // result to parse as a number.
            this.Navigated += async (sender, e) =>
            {
                if (FitContent)
                {
                    string javascript = "document.documentElement.scrollHeight";
                    string newHeight = await EvaluateJavascript(javascript);
                    this.HeightRequest = double.Parse(newHeight);
                }
            };
        }

        /// <summary>
        /// Event handler that is triggered when the view starts loading a page.
        /// </summary>
        /// <remarks>
        /// This is to be invoked by the renderer only.
        /// </remarks>
        /// <param name="url">The url that the view is starting to load.</param>
        public void OnWebViewStartLoad(string url)
        {
            OnStartLoad?.Invoke(this, url);
        }

        /// <summary>
        /// Event handler that is triggered when an error occurs while creating a connection to the resource referred to by the view.
        /// </summary>
        public void OnWebViewLoadError()
        {
            OnLoadError?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Event handler that is triggered when the view finishes loading a page.
        /// </summary>
        /// <remarks>
        /// This is to be invoked by the renderer only.
        /// </remarks>
        /// <param name="url">The url that the view has loaded.</param>
        public void OnWebViewLoadFinished(string url)
        {
            OnLoadFinished?.Invoke(this, url);
        }

        /// <summary>
        /// Event handler that is triggered when an url is changed.
        /// </summary>
        /// <param name="url">The url that the view has loaded.</param>
        public void SendOnUrlChanged(string url)
        {
            // Marshals to the main thread, so OnUrlChanged subscribers can touch the UI even when
            // the renderer reports from another thread.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { OnUrlChanged?.Invoke(this, url); });
        }

        /// <summary>
        /// Event fired when this webView starts loading a page.
        /// </summary>
        /// <remarks>This is only meant to be consumed by the renderer not by page hosting this control.</remarks>
        public event EventHandler<string> OnStartLoad;

        /// <summary>
        /// Event fired when page cannot be loaded.
        /// </summary>
        public event EventHandler OnLoadError;

        /// <summary>
        /// Event fired when this webView finishes loading a page.
        /// </summary>
        /// <remarks>This is only meant to be consumed by the renderer not by page hosting this control.</remarks>
        public event EventHandler<string> OnLoadFinished;

        public event EventHandler<string> OnUrlChanged;
    }
}
