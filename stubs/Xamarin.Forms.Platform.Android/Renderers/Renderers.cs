// Stand-in for Xamarin.Forms.Platform.Android's element renderers, each making the Android view that
// shows its element (see VisualElementRenderer.cs), and the WebView clients of WebViewRenderer.
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;
using AWebView = Android.Webkit.WebView;

namespace Xamarin.Forms.Platform.Android
{
	public class FormsEditText : EditText
	{
		public FormsEditText (Context context) : base (context) { }
	}

	public class FormsImageView : ImageView
	{
		public FormsImageView (Context context) : base (context) { }
	}

	public class LabelRenderer : ViewRenderer<Label, TextView>
	{
		public LabelRenderer (Context context) : base (context) { }
		protected override TextView CreateNativeControl () => new TextView (Context);
	}

	public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
	{
		public EntryRenderer (Context context) : base (context) { }
		protected override FormsEditText CreateNativeControl () => new FormsEditText (Context);
	}

	public class EditorRenderer : ViewRenderer<Editor, FormsEditText>
	{
		public EditorRenderer (Context context) : base (context) { }
		protected override FormsEditText CreateNativeControl () => new FormsEditText (Context);
	}

	public class PickerRenderer : ViewRenderer<Picker, EditText>
	{
		public PickerRenderer (Context context) : base (context) { }
		protected override EditText CreateNativeControl () => new EditText (Context);
	}

	public class DatePickerRenderer : ViewRenderer<DatePicker, EditText>
	{
		public DatePickerRenderer (Context context) : base (context) { }
		protected override EditText CreateNativeControl () => new EditText (Context);
	}

	public class ImageRenderer : ViewRenderer<Image, FormsImageView>
	{
		public ImageRenderer (Context context) : base (context) { }
		protected override FormsImageView CreateNativeControl () => new FormsImageView (Context);
	}

	public class TableViewRenderer : ViewRenderer<TableView, global::Android.Widget.ListView>
	{
		public TableViewRenderer (Context context) : base (context) { }
		protected override global::Android.Widget.ListView CreateNativeControl () => new global::Android.Widget.ListView (Context);
	}

	public class FrameRenderer : VisualElementRenderer<Frame>
	{
		public FrameRenderer (Context context) : base (context) { }
	}

	public class PageRenderer : VisualElementRenderer<Page>
	{
		public PageRenderer (Context context) : base (context) { }

		[Obsolete ("This constructor is obsolete as of version 2.5. Please use PageRenderer(Context) instead.")]
		public PageRenderer () { }
	}

	public class ScrollViewRenderer : AndroidX.Core.Widget.NestedScrollView, IVisualElementRenderer
	{
		public ScrollViewRenderer (Context context) : base (context) { }

		public VisualElement Element { get; private set; }

		public global::Android.Views.View View => this;

		/// <summary>
		/// Only records the element and registers this renderer; unlike Xamarin.Forms'
		/// ScrollViewRenderer, it adds no renderer for the content and reports no scrolling.
		/// </summary>
		public void SetElement (VisualElement element)
		{
			var old = Element;
			Element = element;
			if (element != null)
				Platform.SetRenderer (element, this);
			OnElementChanged (new VisualElementChangedEventArgs (old, element));
		}

		protected virtual void OnElementChanged (VisualElementChangedEventArgs e) { }
	}

	public class WebViewRenderer : ViewRenderer<WebView, AWebView>
	{
		public WebViewRenderer (Context context) : base (context) { }

		public IWebViewController ElementController => Element;

		protected override AWebView CreateNativeControl () => new AWebView (Context);
	}

	public class FormsWebViewClient : global::Android.Webkit.WebViewClient
	{
		readonly WebViewRenderer renderer;

		public FormsWebViewClient (WebViewRenderer renderer)
		{
			this.renderer = renderer ?? throw new ArgumentNullException (nameof (renderer));
		}

		public override void OnPageFinished (AWebView view, string url)
		{
			base.OnPageFinished (view, url);
			// Always reports NewPage and Success; Xamarin.Forms' client reports the navigation
			// event in progress and any load error.
			renderer.ElementController?.SendNavigated (new WebNavigatedEventArgs (WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, WebNavigationResult.Success));
		}
	}

	/// <summary>
	/// Overrides nothing, so WebChromeClient's defaults apply, whereas the Xamarin.Forms client
	/// also handles file choosers.
	/// </summary>
	public class FormsWebChromeClient : global::Android.Webkit.WebChromeClient
	{
	}

	/// <summary>Loads an image source's bytes and decodes them as an Android bitmap.</summary>
	public sealed class ImageLoaderSourceHandler
	{
		public async Task<global::Android.Graphics.Bitmap> LoadImageAsync (ImageSource imagesource, Context context, CancellationToken cancelationToken = default)
		{
			Stream stream;
			switch (imagesource) {
			case StreamImageSource s: stream = await ((IStreamImageSource) s).GetStreamAsync (cancelationToken).ConfigureAwait (false); break;
			// Fetches straight from the network every time, bypassing the UriImageSource cache
			// that Xamarin.Forms' handler goes through.
			case UriImageSource u: stream = await Device.PlatformServices.GetStreamAsync (u.Uri, cancelationToken).ConfigureAwait (false); break;
			default: return null;
			}
			using (stream)
				return stream == null ? null : global::Android.Graphics.BitmapFactory.DecodeStream (stream);
		}
	}
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
	public class ButtonRenderer : ViewRenderer<Button, AndroidX.AppCompat.Widget.AppCompatButton>
	{
		public ButtonRenderer (Context context) : base (context) { }
		protected override AndroidX.AppCompat.Widget.AppCompatButton CreateNativeControl () => new AndroidX.AppCompat.Widget.AppCompatButton (Context);
	}
}
