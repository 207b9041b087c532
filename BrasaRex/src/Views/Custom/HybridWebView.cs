/*
 * Holds the state and events of a web-content view but does no loading or rendering of its own.
 * Its bindable properties carry inputs such as Uri, HtmlSource with HtmlBaseUri, Source and
 * EvaluateJavascript, along with flags and measurements such as IsCanGoBack and ContentHeight.
 * Code outside the view reports activity by calling the public On* methods, which forward to the
 * matching events when they have subscribers. EvaluateCallbackEventArgs carries one untyped script
 * result to EvaluateCallback handlers.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class HybridWebView : View
    {
        #region Constructors

        public HybridWebView() { }

        #endregion

        #region Public Events

        /// <summary>
        /// Nothing in this class raises these events itself; they fire only when a caller invokes
        /// the matching On* method.
        /// </summary>
        public event EventHandler<EventArgs> ScrolledToBottom;
        public event EventHandler<EventArgs> LoadingBegin;
        public event EventHandler<EventArgs> LoadingFinish;
        public event EventHandler<EventArgs> LoadingError;

        // Callback for evaluating javascript
        public event EventHandler<EvaluateCallbackEventArgs> EvaluateCallback;

        #endregion

        #region Public Methods

        /// <summary>
        /// Passes the caller's sender through unchanged, so handlers receive whatever object the
        /// caller supplied rather than necessarily this view. The same holds for the other On*
        /// methods.
        /// </summary>
        public void OnScrolledToBottom(object sender, EventArgs e)
        {
            ScrolledToBottom?.Invoke(sender, e);
        }

        public void OnLoadingBegin(object sender, EventArgs e)
        {
            LoadingBegin?.Invoke(sender, e);
        }

        public void OnLoadingFinish(object sender, EventArgs e)
        {
            LoadingFinish?.Invoke(sender, e);
        }

        public void OnLoadingError(object sender, EventArgs e)
        {
            LoadingError?.Invoke(sender, e);
        }

        /// <summary>
        /// The result is dropped when EvaluateJavascript is null or empty at the moment of the
        /// call. For example, if the property is cleared to "" before a result comes back,
        /// EvaluateCallback handlers never see that result.
        /// </summary>
        public void OnEvaluateCallback(object sender, EvaluateCallbackEventArgs e)
        {
            if (!string.IsNullOrEmpty(EvaluateJavascript))
                EvaluateCallback?.Invoke(sender, e);
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// IsCanGoBack and GoBack are plain bools with no change callbacks here, so writing true
        /// only stores the value for whoever reads or binds it. The forward pair works the same
        /// way.
        /// </summary>
        public static readonly BindableProperty IsCanGoBackProperty = BindableProperty.Create(propertyName: nameof(IsCanGoBack), returnType: typeof(bool), declaringType: typeof(HybridWebView), defaultValue: false);
        public bool IsCanGoBack { get => (bool)GetValue(IsCanGoBackProperty); set => SetValue(IsCanGoBackProperty, value); }

        public static readonly BindableProperty GoBackProperty = BindableProperty.Create(propertyName: nameof(GoBack), returnType: typeof(bool), declaringType: typeof(HybridWebView), defaultValue: false);
        public bool GoBack { get => (bool)GetValue(GoBackProperty); set => SetValue(GoBackProperty, value); }

        public static readonly BindableProperty IsCanGoForwardProperty = BindableProperty.Create(propertyName: nameof(IsCanGoForward), returnType: typeof(bool), declaringType: typeof(HybridWebView), defaultValue: false);
        public bool IsCanGoForward { get => (bool)GetValue(IsCanGoForwardProperty); set => SetValue(IsCanGoForwardProperty, value); }

        public static readonly BindableProperty GoForwardProperty = BindableProperty.Create(propertyName: nameof(GoForward), returnType: typeof(bool), declaringType: typeof(HybridWebView), defaultValue: false);
        public bool GoForward { get => (bool)GetValue(GoForwardProperty); set => SetValue(GoForwardProperty, value); }

        public static readonly BindableProperty IsTransparentProperty = BindableProperty.Create(propertyName: nameof(IsTransparent), returnType: typeof(bool), declaringType: typeof(HybridWebView), defaultValue: false);
        public bool IsTransparent { get => (bool)GetValue(IsTransparentProperty); set => SetValue(IsTransparentProperty, value); }

        /// <summary>
        /// Held as a string, not a System.Uri, so nothing here checks that the text is a valid
        /// address.
        /// </summary>
        public static readonly BindableProperty UriProperty = BindableProperty.Create(propertyName: nameof(Uri), returnType: typeof(string), declaringType: typeof(HybridWebView), defaultValue: default(string));
        public string Uri { get => (string)GetValue(UriProperty); set => SetValue(UriProperty, value); }

        /// <summary>
        /// Registered under the literal "Source", which matches the property name as nameof would
        /// give it.
        /// </summary>
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(propertyName: "Source", returnType: typeof(HtmlWebViewSource), declaringType: typeof(HybridWebView), defaultValue: default(HtmlWebViewSource));
        public HtmlWebViewSource Source { get => (HtmlWebViewSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        public static readonly BindableProperty IsPDFProperty = BindableProperty.Create(propertyName: nameof(IsPDF), returnType: typeof(bool), declaringType: typeof(HybridWebView), defaultValue: false);
        public bool IsPDF { get => (bool)GetValue(IsPDFProperty); set => SetValue(IsPDFProperty, value); }

        /// <summary>
        /// The only flag whose default is true; every other bool here starts false.
        /// </summary>
        public static readonly BindableProperty ScrollEnabledProperty = BindableProperty.Create(propertyName: nameof(ScrollEnabled), returnType: typeof(bool), declaringType: typeof(HybridWebView), defaultValue: true);
        public bool ScrollEnabled { get => (bool)GetValue(ScrollEnabledProperty); set => SetValue(ScrollEnabledProperty, value); }

        public static readonly BindableProperty DynamicHeightProperty = BindableProperty.Create(propertyName: nameof(DynamicHeight), returnType: typeof(bool), declaringType: typeof(HybridWebView), defaultValue: false);
        public bool DynamicHeight { get => (bool)GetValue(DynamicHeightProperty); set => SetValue(DynamicHeightProperty, value); }

        /// <summary>
        /// Besides holding the script text, this value gates OnEvaluateCallback: an empty or null
        /// value blocks result delivery.
        /// </summary>
        public static readonly BindableProperty EvaluateJavascriptProperty = BindableProperty.Create(propertyName: nameof(EvaluateJavascript), returnType: typeof(string), declaringType: typeof(HybridWebView), defaultValue: default(string));
        public string EvaluateJavascript { get => (string)GetValue(EvaluateJavascriptProperty); set => SetValue(EvaluateJavascriptProperty, value); }

        public static readonly BindableProperty HtmlSourceProperty = BindableProperty.Create(propertyName: nameof(HtmlSource), returnType: typeof(string), declaringType: typeof(HybridWebView), defaultValue: default(string));
        public string HtmlSource { get => (string)GetValue(HtmlSourceProperty); set => SetValue(HtmlSourceProperty, value); }

        public static readonly BindableProperty HtmlBaseUriProperty = BindableProperty.Create(propertyName: nameof(HtmlBaseUri), returnType: typeof(string), declaringType: typeof(HybridWebView), defaultValue: default(string));
        public string HtmlBaseUri { get => (string)GetValue(HtmlBaseUriProperty); set => SetValue(HtmlBaseUriProperty, value); }

        public static readonly BindableProperty IsIgnoreSSLErrorProperty = BindableProperty.Create(propertyName: nameof(IsIgnoreSSLError), returnType: typeof(bool), declaringType: typeof(HybridWebView), defaultValue: false);
        public bool IsIgnoreSSLError { get => (bool)GetValue(IsIgnoreSSLErrorProperty); set => SetValue(IsIgnoreSSLErrorProperty, value); }

        /// <summary>
        /// ScrollHeight and ContentHeight start at 0 and change only when some caller writes them.
        /// </summary>
        public static readonly BindableProperty ScrollHeightProperty = BindableProperty.Create(propertyName: nameof(ScrollHeight), returnType: typeof(double), declaringType: typeof(HybridWebView), defaultValue: default(double));
        public double ScrollHeight { get => (double)GetValue(ScrollHeightProperty); set => SetValue(ScrollHeightProperty, value); }

        public static readonly BindableProperty ContentHeightProperty = BindableProperty.Create(propertyName: nameof(ContentHeight), returnType: typeof(double), declaringType: typeof(HybridWebView), defaultValue: default(double));
        public double ContentHeight { get => (double)GetValue(ContentHeightProperty); set => SetValue(ContentHeightProperty, value); }

        #endregion
    }

    /// <summary>
    /// Every EvaluateCallback subscriber receives the same instance. Because ResultValue is
    /// settable, a change made by one handler is seen by the handlers after it.
    /// </summary>
    public class EvaluateCallbackEventArgs : EventArgs
    {
        public EvaluateCallbackEventArgs(object results)
        {
            ResultValue = results;
        }

        public object ResultValue { get; set; }
    }
}
