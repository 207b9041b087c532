/*
 * Extends WebView with extra settings and public hooks that raise its load and URL events.
 * EvaluateJavascript binds one-way-to-source, so the function it holds flows out to bindings. When
 * FitContent is true, each Navigated event runs a script through that function and sets
 * HeightRequest to the page's scroll height.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.SAL;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class NativeWebView : WebView
    {
        /// <summary>
        /// Each of these events is raised through the matching On/Send method below, and raising
        /// one with no subscribers does nothing.
        /// </summary>
        public event EventHandler<string> OnStartLoad;
        public event EventHandler OnLoadError;
        public event EventHandler<string> OnLoadFinished;
        public event EventHandler<string> OnUrlChanged;

        //1.Disable scaling on android
        public bool ScalesPageToFit { get; set; }
        //3.ส่งไป CustomWebViewRenderer
        public static BindableProperty EvaluateJavascriptProperty = BindableProperty.Create(propertyName: "EvaluateJavascript", returnType: typeof(Func<string, Task<string>>), declaringType: typeof(NativeWebView), defaultValue: null, defaultBindingMode: BindingMode.OneWayToSource);

        public Func<string, Task<string>> EvaluateJavascript
        {
            get => (Func<string, Task<string>>)GetValue(EvaluateJavascriptProperty);
            set => SetValue(EvaluateJavascriptProperty, value);
        }


        /// <summary>
        /// FitContent defaults to false, so pages keep their own height unless a caller enables it.
        /// </summary>
        public static BindableProperty FitContentProperty = BindableProperty.Create(propertyName: "FitContent", returnType: typeof(bool), declaringType: typeof(NativeWebView), defaultValue: false, defaultBindingMode: BindingMode.OneWay);
        public bool FitContent
        {
            get => (bool)GetValue(FitContentProperty);
            set => SetValue(FitContentProperty, value);
        }

        //6. ขยายเนื้อหา iOS
        public string CustomJavaScript { get; set; }

        //7.เคลียร์cache ใน webView
        public bool IsClearCache { get; set; }

        //10. รองรับ WebViewClient
        public static BindableProperty IsEnableWebClientProperty = BindableProperty.Create(propertyName: "IsEnableWebClient", returnType: typeof(bool), declaringType: typeof(NativeWebView), defaultValue: false);

        public bool IsEnableWebClient
        {
            get => (bool)GetValue(IsEnableWebClientProperty);
            set => SetValue(IsEnableWebClientProperty, value);
        }
        /// <summary>
        /// ScrollHeight defaults to 1000 and is exposed as read-only below; nothing in this class
        /// writes it.
        /// </summary>
        public static BindableProperty ScrollHeightProperty = BindableProperty.Create(propertyName: "ScrollHeight", returnType: typeof(double), declaringType: typeof(NativeWebView), defaultValue: 1000d, defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Bounce is enabled by default.
        /// </summary>
        public static BindableProperty IsEnableBounceProperty = BindableProperty.Create(propertyName: "IsEnableBounce", returnType: typeof(bool), declaringType: typeof(NativeWebView), defaultValue: true, defaultBindingMode: BindingMode.OneWay);

        public bool IsEnableBounce
        {
            get => (bool)GetValue(IsEnableBounceProperty);
            set
            {
                SetValue(IsEnableBounceProperty, value);
            }
        }
        public double ScrollHeight => (double)GetValue(ScrollHeightProperty);

        public NativeWebView()
        {
            // The handler calls EvaluateJavascript directly, so that function must be set before
            // any navigation while FitContent is true. The script result must parse as a double,
            // so "1532" sets HeightRequest to 1532, and a result that does not parse throws a
            // FormatException inside this async handler.
            Navigated += async (sender, e) =>
            {
                if (FitContent)
                {
                    var height = await EvaluateJavascript("document.documentElement.scrollHeight");
                    HeightRequest = double.Parse(height);
                }
            };
        }


        public void OnWebViewStartLoad(string url)
        {
            // Raised synchronously on the caller's thread, unlike SendOnUrlChanged.
            OnStartLoad?.Invoke(this, url);
        }

        public void OnWebViewLoadError()
        {
            OnLoadError?.Invoke(this, EventArgs.Empty);
        }

        public void OnWebViewLoadFinished(string url)
        {
            OnLoadFinished?.Invoke(this, url);
        }

        public void SendOnUrlChanged(string url)
        {
            // Subscribers run later on the main thread, after this method has already returned, so
            // they may update the UI.
            Device.BeginInvokeOnMainThread(() =>
            {
                OnUrlChanged?.Invoke(this, url);
            });

        }
    }
}
