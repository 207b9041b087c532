// Stand-in for Xamarin.Forms.Platform.Android's platform services, device info and system resources:
// the main thread is the host's main Looper; the screen is the host's headless display.
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
	sealed class AndroidPlatformServices : IPlatformServices
	{
		readonly Context context;

		internal AndroidPlatformServices (Context context)
		{
			this.context = context;
		}

		static Handler MainHandler => new Handler (Looper.MainLooper ?? throw new InvalidOperationException ("The main Looper is not prepared."));

		public bool IsInvokeRequired => Looper.MyLooper () != Looper.MainLooper;

		public string RuntimePlatform => Device.Android;

		/// <summary>
		/// Always Light, where Xamarin.Forms reads the night-mode flag of the device's
		/// configuration.
		/// </summary>
		public OSAppTheme RequestedTheme => OSAppTheme.Light;

		public void BeginInvokeOnMainThread (Action action) => MainHandler.Post (action);

		public void StartTimer (TimeSpan interval, Func<bool> callback)
		{
			var handler = MainHandler;
			long ms = (long) interval.TotalMilliseconds;
			void Tick ()
			{
				if (callback ())
					handler.PostDelayed (Tick, ms);
			}
			handler.PostDelayed (Tick, ms);
		}

		public Ticker CreateTicker () => new LooperTicker ();

		public Assembly [] GetAssemblies () => AppDomain.CurrentDomain.GetAssemblies ();

		public string GetHash (string input) => GetMD5Hash (input);

		public string GetMD5Hash (string input)
		{
			using (var md5 = MD5.Create ()) {
				var hex = new StringBuilder ();
				foreach (byte b in md5.ComputeHash (Encoding.UTF8.GetBytes (input)))
					hex.Append (b.ToString ("x2"));
				return hex.ToString ();
			}
		}

		/// <summary>The sizes of Android's text appearances, in dp.</summary>
		public double GetNamedSize (NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size) {
			case NamedSize.Default: return typeof (InputView).IsAssignableFrom (targetElementType) ? 18 : 14;
			case NamedSize.Micro: return 10;
			case NamedSize.Small: return 14;
			case NamedSize.Medium: return 17;
			case NamedSize.Large: return 22;
			case NamedSize.Body: return 16;
			case NamedSize.Caption: return 12;
			case NamedSize.Header: return 96;
			case NamedSize.Title: return 24;
			case NamedSize.Subtitle: return 16;
			default: throw new ArgumentOutOfRangeException (nameof (size));
			}
		}

		/// <summary>
		/// Returns Color.Default for every name, where Xamarin.Forms maps its named platform colors
		/// to Android colors.
		/// </summary>
		public Color GetNamedColor (string name) => Color.Default;

		public async Task<Stream> GetStreamAsync (Uri uri, CancellationToken cancellationToken)
		{
			var client = new HttpClient ();
			var response = await client.GetAsync (uri, cancellationToken).ConfigureAwait (false);
			if (!response.IsSuccessStatusCode) {
				Log.Warning ("HTTP Request", $"Could not retrieve {uri}, status code {response.StatusCode}");
				return null;
			}
			return await response.Content.ReadAsStreamAsync ().ConfigureAwait (false);
		}

		public IIsolatedStorageFile GetUserStoreForApplication () => new FilesDirStorage (context.FilesDir.Path);

		public void OpenUriAction (Uri uri)
		{
			var intent = new Intent (Intent.ActionView, global::Android.Net.Uri.Parse (uri.ToString ()));
			intent.SetFlags (ActivityFlags.ClearTop);
			intent.SetFlags (ActivityFlags.NewTask);
			context.StartActivity (intent);
		}

		public void QuitApplication () => (context as global::Android.App.Activity)?.Finish ();

		/// <summary>
		/// A native view would measure itself; the headless screen has none, so text is measured plainly:
		/// about half an em a character, lines of 1.2 em, wrapped to the width offered.
		/// </summary>
		public SizeRequest GetNativeSize (VisualElement view, double widthConstraint, double heightConstraint)
		{
			string text;
			double fontSize;
			switch (view) {
			case Label l: text = l.Text ?? l.FormattedText?.ToString () ?? ""; fontSize = l.FontSize; break;
			case Button b: text = b.Text ?? ""; fontSize = b.FontSize; break;
			case Entry e: text = string.IsNullOrEmpty (e.Text) ? e.Placeholder ?? "" : e.Text; fontSize = e.FontSize; break;
			case Editor ed: text = ed.Text ?? ""; fontSize = ed.FontSize; break;
			default: return new SizeRequest (Size.Zero);
			}
			// Example: 20 characters at font size 14 give 7 per character and 140 wide; offered
			// 100, that is 2 lines, width 100, height ceil(33.6) = 34, minimum width 7.
			double charWidth = fontSize * 0.5, width = text.Length * charWidth;
			int lines = 1;
			if (!double.IsInfinity (widthConstraint) && widthConstraint > 0 && width > widthConstraint) {
				lines = (int) Math.Ceiling (width / widthConstraint);
				width = widthConstraint;
			}
			var size = new Size (Math.Ceiling (width), Math.Ceiling (lines * fontSize * 1.2));
			return new SizeRequest (size, new Size (Math.Min (size.Width, charWidth), size.Height));
		}

		/// <summary>The animation clock: a frame every 16 ms on the main Looper while any animation runs.</summary>
		sealed class LooperTicker : Ticker
		{
			bool enabled;

			/// <summary>
			/// Frames come from a fixed 16 ms delay, whereas Xamarin.Forms' Android ticker follows
			/// a ValueAnimator's frames.
			/// </summary>
			protected override void EnableTimer ()
			{
				if (enabled)
					return;
				enabled = true;
				var handler = MainHandler;
				void Frame ()
				{
					if (!enabled)
						return;
					SendSignals ();
					handler.PostDelayed (Frame, 16);
				}
				handler.PostDelayed (Frame, 16);
			}

			protected override void DisableTimer () => enabled = false;
		}

		/// <summary>The app's isolated store: its files folder.</summary>
		sealed class FilesDirStorage : IIsolatedStorageFile
		{
			readonly string root;

			internal FilesDirStorage (string root)
			{
				this.root = root;
			}

			string Full (string path) => Path.Combine (root, path);

			public Task CreateDirectoryAsync (string path) => Task.FromResult (Directory.CreateDirectory (Full (path)));

			public Task<bool> GetDirectoryExistsAsync (string path) => Task.FromResult (Directory.Exists (Full (path)));

			public Task<bool> GetFileExistsAsync (string path) => Task.FromResult (File.Exists (Full (path)));

			public Task<DateTimeOffset> GetLastWriteTimeAsync (string path) => Task.FromResult (new DateTimeOffset (File.GetLastWriteTime (Full (path))));

			public Task<Stream> OpenFileAsync (string path, FileMode mode, FileAccess access) => Task.FromResult<Stream> (File.Open (Full (path), mode, access));

			public Task<Stream> OpenFileAsync (string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream> (File.Open (Full (path), mode, access, share));
		}
	}

	/// <summary>The host's display, as Android's DisplayMetrics give it.</summary>
	sealed class HeadlessDeviceInfo : DeviceInfo
	{
		readonly global::Android.Util.DisplayMetrics metrics;

		internal HeadlessDeviceInfo (Context context)
		{
			metrics = context.Resources.DisplayMetrics;
			// Orientation is set once here from the display's shape and never updated, while
			// Xamarin.Forms changes it when the device rotates.
			CurrentOrientation = metrics.HeightPixels >= metrics.WidthPixels ? DeviceOrientation.Portrait : DeviceOrientation.Landscape;
		}

		public override Size PixelScreenSize => new Size (metrics.WidthPixels, metrics.HeightPixels);

		public override Size ScaledScreenSize => new Size (metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);

		public override double ScalingFactor => metrics.Density;
	}

	/// <summary>The Device.Styles of Android's text appearances (Large, Medium, Small, list item).</summary>
	sealed class ResourcesProvider : ISystemResourcesProvider
	{
		ResourceDictionary dictionary;

		static Style LabelStyle (double fontSize) => new Style (typeof (Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = fontSize } } };

		/// <summary>
		/// Fixed sizes, built once and reused; Xamarin.Forms reads these styles from the theme's
		/// text appearances.
		/// </summary>
		public IResourceDictionary GetSystemResources () => dictionary ?? (dictionary = new ResourceDictionary {
			[Device.Styles.TitleStyleKey] = LabelStyle (22),
			[Device.Styles.SubtitleStyleKey] = LabelStyle (18),
			[Device.Styles.BodyStyleKey] = LabelStyle (14),
			[Device.Styles.CaptionStyleKey] = LabelStyle (14),
			[Device.Styles.ListItemTextStyleKey] = LabelStyle (16),
			[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle (14),
		});
	}
}
