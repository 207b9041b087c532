// Stand-in for the Android host (Mono.Android): android.graphics. Colors, rectangles, matrices, paths
// and paints are plain data. A bitmap made here is its ARGB pixels: a canvas on it fills colors, and
// Compress writes it as a PNG (zlib and CRC as the PNG format gives them, on the BCL's deflate) or, with
// SkiaSharp (Skia is behind android.graphics on a phone), a JPEG; BitmapFactory decodes images with Skia; a
// bitmap scales. There is no renderer of paths and text here: transforming a bitmap throws
// JavaNotPresentException.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Runtime;
using SkiaSharp;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;

		public Color (int argb)
		{
			this.argb = argb;
		}

		public Color (int r, int g, int b)
			: this (255, r, g, b)
		{
		}

		Color (int a, int r, int g, int b)
		{
			argb = (a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff);
		}

		public byte A => (byte) (argb >> 24);
		public byte R => (byte) (argb >> 16);
		public byte G => (byte) (argb >> 8);
		public byte B => (byte) argb;

		public int ToArgb () => argb;

		public static Color Argb (int alpha, int red, int green, int blue) => new Color (alpha, red, green, blue);

		public static implicit operator int (Color color) => color.argb;

		public static Color Transparent => new Color (0);
		public static Color White => new Color (unchecked ((int) 0xffffffff));
		public static Color Gray => new Color (unchecked ((int) 0xff888888));
		public static Color Yellow => new Color (unchecked ((int) 0xffffff00));

		/// <summary>#RRGGBB or #AARRGGBB, as android.graphics.Color.parseColor reads it.</summary>
		public static Color ParseColor (string colorString)
		{
			// Only the # forms are read; names that Android's parseColor also takes, such as red
			// or blue, throw here.
			if (colorString == null || colorString.Length != 7 && colorString.Length != 9 || colorString [0] != '#')
				throw new Java.Lang.IllegalArgumentException ("Unknown color");
			long value = Convert.ToInt64 (colorString.Substring (1), 16);
			if (colorString.Length == 7)
				value |= 0xff000000;
			return new Color (unchecked ((int) value));
		}
	}

	public partial class Rect : Java.Lang.Object
	{
		public Rect ()
		{
		}

		public Rect (int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }

		public int Width () => Right - Left;

		public int Height () => Bottom - Top;

		public override string ToString () => "Rect(" + Left + ", " + Top + " - " + Right + ", " + Bottom + ")";
	}

	/// <summary>A 3x3 affine matrix, built as android.graphics.Matrix builds it.</summary>
	public class Matrix : Java.Lang.Object
	{
		float [] m = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

		static float [] Multiply (float [] a, float [] b)
		{
			var r = new float [9];
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					r [i * 3 + j] = a [i * 3] * b [j] + a [i * 3 + 1] * b [3 + j] + a [i * 3 + 2] * b [6 + j];
			return r;
		}

		static float [] Rotation (float degrees)
		{
			double rad = degrees * Math.PI / 180;
			float c = (float) Math.Cos (rad), s = (float) Math.Sin (rad);
			return new [] { c, -s, 0, s, c, 0, 0, 0, 1 };
		}

		public void SetScale (float sx, float sy) => m = new [] { sx, 0, 0, 0, sy, 0, 0, 0, 1f };

		public void SetRotate (float degrees) => m = Rotation (degrees);

		public bool PostScale (float sx, float sy)
		{
			m = Multiply (new [] { sx, 0, 0, 0, sy, 0, 0, 0, 1f }, m);
			return true;
		}
	}

	public class Path : Java.Lang.Object
	{
		public enum Direction
		{
			Cw = 0,
			Ccw = 1,
		}

		/// <summary>
		/// Records nothing: the path stays empty, whereas Android adds the circle to it.
		/// </summary>
		public void AddCircle (float x, float y, float radius, Direction dir) { }
	}

	public partial class Paint
	{
		public Paint ()
		{
		}

		public bool Dither { get; set; }

		public Shader Shader { get; private set; }

		public Shader SetShader (Shader shader) => Shader = shader;

		public class FontMetrics : Java.Lang.Object
		{
			public float Ascent { get; set; }
			public float Descent { get; set; }
			public float Leading { get; set; }
		}

		public FontMetrics GetFontMetrics () => throw new JavaNotPresentException ("android.graphics.Paint.getFontMetrics (no font engine on this host)");
	}

	public class Shader : Java.Lang.Object
	{
		public enum TileMode
		{
			Clamp = 0,
			Repeat = 1,
			Mirror = 2,
		}
	}

	public class LinearGradient : Shader
	{
		/// <summary>
		/// All arguments are ignored, so the shader holds no gradient, unlike Android's.
		/// </summary>
		public LinearGradient (float x0, float y0, float x1, float y1, Color color0, Color color1, TileMode tile)
		{
		}
	}

	public class Typeface : Java.Lang.Object
	{
		public static Typeface CreateFromAsset (Android.Content.Res.AssetManager mgr, string path) => throw new JavaNotPresentException ("android.graphics.Typeface.createFromAsset (no font engine on this host)");
	}

	public class Canvas : Java.Lang.Object
	{
		readonly Bitmap bitmap;

		public Canvas (Bitmap bitmap)
		{
			this.bitmap = bitmap;
		}

		public void DrawColor (Color color) => FillRect (0, 0, bitmap.Width, bitmap.Height, color);

		/// <summary>Paints the color over the rectangle (within the bitmap), blended over what is there as SRC_OVER does.</summary>
		internal void FillRect (int left, int top, int right, int bottom, Color color)
		{
			int a = color.A;
			for (int y = Math.Max (0, top); y < Math.Min (bottom, bitmap.Height); y++)
				for (int x = Math.Max (0, left); x < Math.Min (right, bitmap.Width); x++) {
					var under = new Color (bitmap.Pixels [y * bitmap.Width + x]);
					int Mix (int src, int dst) => (src * a + dst * (255 - a)) / 255;
					bitmap.Pixels [y * bitmap.Width + x] = Color.Argb (a + under.A * (255 - a) / 255, Mix (color.R, under.R), Mix (color.G, under.G), Mix (color.B, under.B));
				}
		}

		/// <summary>
		/// These do nothing: Save always gives 0 and ClipPath false, where Android returns the save
		/// count and whether the clip is non-empty.
		/// </summary>
		public void DrawPaint (Paint paint) { }
		public int Save () => 0;
		public bool ClipPath (Path path) => false;
		public void Restore () { }
	}

	public sealed partial class Bitmap
	{
		static Exception Absent (string what) => new JavaNotPresentException ("android.graphics.Bitmap." + what + " (no graphics stack on this host)");

		public sealed class Config : Java.Lang.Object
		{
			Config () { }
			public static Config Argb8888 { get; } = new Config ();
			public static Config Rgb565 { get; } = new Config ();
		}

		public sealed class CompressFormat : Java.Lang.Object
		{
			CompressFormat () { }
			public static CompressFormat Jpeg { get; } = new CompressFormat ();
			public static CompressFormat Png { get; } = new CompressFormat ();
		}

		Bitmap (int width, int height)
		{
			Width = width;
			Height = height;
			Pixels = new int [width * height];
		}

		/// <summary>The pixels, row by row, as ARGB colors.</summary>
		internal int [] Pixels { get; }

		public int Width { get; }
		public int Height { get; }
		public int ByteCount => Pixels.Length * 4;

		/// <summary>Writes the bitmap as a PNG (8-bit RGBA; the quality does not apply to PNG).</summary>
		public bool Compress (CompressFormat format, int quality, Stream stream)
		{
			if (format == CompressFormat.Jpeg)
				return WriteJpeg (stream, quality);
			var zlib = new MemoryStream ();
			zlib.Write (new byte [] { 0x78, 0x01 }, 0, 2);
			uint a = 1, b = 0;   // Adler-32 of the rows
			using (var deflate = new DeflateStream (zlib, CompressionLevel.Fastest, true)) {
				var row = new byte [1 + Width * 4];
				for (int y = 0; y < Height; y++) {
					for (int x = 0; x < Width; x++) {
						var c = new Color (Pixels [y * Width + x]);
						row [1 + x * 4] = c.R;
						row [2 + x * 4] = c.G;
						row [3 + x * 4] = c.B;
						row [4 + x * 4] = c.A;
					}
					foreach (byte v in row) {
						a = (a + v) % 65521;
						b = (b + a) % 65521;
					}
					deflate.Write (row, 0, row.Length);
				}
			}
			zlib.Write (BigEndian (b << 16 | a), 0, 4);
			stream.Write (new byte [] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			Chunk (stream, "IHDR", BigEndian ((uint) Width).Concat (BigEndian ((uint) Height)).Concat (new byte [] { 8, 6, 0, 0, 0 }).ToArray ());
			Chunk (stream, "IDAT", zlib.ToArray ());
			Chunk (stream, "IEND", new byte [0]);
			return true;
		}

		static byte [] BigEndian (uint v) => new [] { (byte) (v >> 24), (byte) (v >> 16), (byte) (v >> 8), (byte) v };

		static void Chunk (Stream stream, string type, byte [] data)
		{
			var typed = Encoding.ASCII.GetBytes (type).Concat (data).ToArray ();
			uint crc = 0xFFFFFFFF;
			foreach (byte v in typed) {
				crc ^= v;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			stream.Write (BigEndian ((uint) data.Length), 0, 4);
			stream.Write (typed, 0, typed.Length);
			stream.Write (BigEndian (~crc), 0, 4);
		}

		/// <summary>Decodes an image as Skia (behind android.graphics) does: its size into the options, and its
		/// pixels unless only the bounds are asked for; null for data that is no image.</summary>
		internal static Bitmap Decode (Stream stream, BitmapFactory.Options opts)
		{
			var bytes = new MemoryStream ();
			stream.CopyTo (bytes);
			using (var data = SKData.CreateCopy (bytes.ToArray ()))
			using (var codec = SKCodec.Create (data)) {
				// Data that is no image leaves OutWidth and OutHeight as they were; Android sets
				// them to -1.
				if (codec == null)
					return null;
				if (opts != null) {
					opts.OutWidth = codec.Info.Width;
					opts.OutHeight = codec.Info.Height;
				}
				if (opts?.InJustDecodeBounds == true)
					return null;
				// InSampleSize and InPreferredConfig are ignored: the image is always decoded at
				// full size as ARGB, where Android shrinks it by the sample size.
				using (var decoded = SKBitmap.Decode (codec, new SKImageInfo (codec.Info.Width, codec.Info.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul))) {
					var bitmap = new Bitmap (decoded.Width, decoded.Height);
					var pixels = decoded.Pixels;
					for (int i = 0; i < pixels.Length; i++)
						bitmap.Pixels [i] = (int) (uint) pixels [i];
					return bitmap;
				}
			}
		}

		public void GetPixels (int [] pixels, int offset, int stride, int x, int y, int width, int height) => throw Absent ("getPixels");
		public void CopyPixelsToBuffer (Java.Nio.Buffer dst) => throw Absent ("copyPixelsToBuffer");
		public AndroidBitmapInfo GetBitmapInfo () => throw Absent ("getBitmapInfo");
		/// <summary>
		/// Throws where Android frees the pixels, so code that recycles its bitmaps fails on this
		/// host.
		/// </summary>
		public void Recycle () => throw Absent ("recycle");

		/// <summary>
		/// The config is ignored: an Rgb565 bitmap still keeps four bytes per pixel, so ByteCount
		/// is twice Android's.
		/// </summary>
		public static Bitmap CreateBitmap (int width, int height, Config config) => width > 0 && height > 0 ? new Bitmap (width, height)
			: throw new Java.Lang.IllegalArgumentException ("width and height must be > 0");
		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) => throw Absent ("createBitmap");
		/// <summary>A copy of the bitmap at another size, each pixel the source's pixel under its centre.</summary>
		public static Bitmap CreateScaledBitmap (Bitmap src, int dstWidth, int dstHeight, bool filter)
		{
			// The filter argument is ignored: each pixel is its nearest source pixel even where
			// Android would blend neighbours bilinearly.
			var scaled = CreateBitmap (dstWidth, dstHeight, Config.Argb8888);
			for (int y = 0; y < dstHeight; y++)
				for (int x = 0; x < dstWidth; x++)
					scaled.Pixels [y * dstWidth + x] = src.Pixels [(int) ((y + 0.5) * src.Height / dstHeight) * src.Width + (int) ((x + 0.5) * src.Width / dstWidth)];
			return scaled;
		}

		/// <summary>Writes the bitmap as a JPEG of this quality (Skia's encoder, as behind android.graphics).</summary>
		bool WriteJpeg (Stream stream, int quality)
		{
			using (var sk = new SKBitmap (new SKImageInfo (Width, Height, SKColorType.Bgra8888, SKAlphaType.Unpremul))) {
				sk.Pixels = Pixels.Select (p => (SKColor) (uint) p).ToArray ();
				using (var image = SKImage.FromBitmap (sk))
				using (var data = image.Encode (SKEncodedImageFormat.Jpeg, quality))
					data.SaveTo (stream);
			}
			return true;
		}
	}

	public struct AndroidBitmapInfo
	{
		public uint Width { get; set; }
		public uint Height { get; set; }
	}

	public static class BitmapFactory
	{
		static Exception Absent (string what) => new JavaNotPresentException ("android.graphics.BitmapFactory." + what + " (no graphics stack on this host)");

		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public bool InPurgeable { get; set; }
			public int InSampleSize { get; set; }
			public Bitmap.Config InPreferredConfig { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
		}

		public static Bitmap DecodeStream (Stream stream) => DecodeStream (stream, null, null);
		public static Bitmap DecodeStream (Stream stream, Rect outPadding, Options opts) => Bitmap.Decode (stream, opts);
		public static Bitmap DecodeByteArray (byte [] data, int offset, int length) => DecodeStream (new MemoryStream (data, offset, length));
		/// <summary>
		/// Both throw, where Android decodes the bytes or file; DecodeByteArray above works.
		/// </summary>
		public static Task<Bitmap> DecodeByteArrayAsync (byte [] data, int offset, int length, Options opts) => throw Absent ("decodeByteArray");
		public static Bitmap DecodeFile (string pathName, Options opts) => throw Absent ("decodeFile");
	}

	public sealed class BitmapRegionDecoder : Java.Lang.Object
	{
		static Exception Absent => new JavaNotPresentException ("android.graphics.BitmapRegionDecoder (no graphics stack on this host)");

		BitmapRegionDecoder () { }

		public int Width => throw Absent;
		public int Height => throw Absent;

		public static BitmapRegionDecoder NewInstance (byte [] data, int offset, int length, bool isShareable) => throw Absent;
		public static BitmapRegionDecoder NewInstance (Stream stream, bool isShareable) => throw Absent;
		public Bitmap DecodeRegion (Rect rect, BitmapFactory.Options options) => throw Absent;
	}
}
