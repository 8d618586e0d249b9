// Stand-in for Android.Graphics and Android.Graphics.Drawables: values are held (a Paint its
// colour, a Bitmap its size), and a Canvas draws nothing.
using System;
using System.IO;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;
		public Color (int argb) { this.argb = argb; }
		public Color (int r, int g, int b) : this (255, r, g, b) { }
		public Color (int a, int r, int g, int b) : this ((int)(((uint)a << 24) | ((uint)(r & 255) << 16) | ((uint)(g & 255) << 8) | (uint)(b & 255))) { }
		public byte A { get { return (byte)((uint)argb >> 24); } }
		public byte R { get { return (byte)(argb >> 16); } }
		public byte G { get { return (byte)(argb >> 8); } }
		public byte B { get { return (byte)argb; } }
		public int ToArgb () { return argb; }
		public static implicit operator int (Color c) { return c.argb; }
		public static Color Argb (int a, int r, int g, int b) { return new Color (a, r, g, b); }
		public static Color Rgb (int r, int g, int b) { return new Color (r, g, b); }
		public static Color ParseColor (string colorString)
		{
			// Unlike Android's parseColor, which takes only "#RRGGBB", "#AARRGGBB" or a colour
			// name, this stub accepts hex without '#' and of any length, giving full alpha up to
			// six digits, and throws on colour names.
			var hex = colorString.TrimStart ('#');
			var value = Convert.ToUInt32 (hex, 16);
			return new Color ((int)(hex.Length <= 6 ? value | 0xFF000000 : value));
		}
		public static int GetRedComponent (int color) { return (color >> 16) & 255; }
		public static int GetGreenComponent (int color) { return (color >> 8) & 255; }
		public static int GetBlueComponent (int color) { return color & 255; }
		public static int GetAlphaComponent (int color) { return (color >> 24) & 255; }
		public static Color Transparent { get { return new Color (0); } }
		public static Color Black { get { return new Color (255, 0, 0, 0); } }
		public static Color White { get { return new Color (255, 255, 255, 255); } }
		public static Color LightGray { get { return new Color (255, 211, 211, 211); } }
		public static Color Gray { get { return new Color (255, 128, 128, 128); } }
		public static Color DarkGray { get { return new Color (255, 169, 169, 169); } }
		public static Color Red { get { return new Color (255, 255, 0, 0); } }
		public static Color Green { get { return new Color (255, 0, 128, 0); } }
		public static Color Blue { get { return new Color (255, 0, 0, 255); } }
		public static Color Yellow { get { return new Color (255, 255, 255, 0); } }
		public override string ToString () { return "#" + ((uint)argb).ToString ("X8"); }
	}

	public class Typeface : Java.Lang.Object
	{
		Typeface (string name, TypefaceStyle style) { Name = name; Style = style; }
		public string Name { get; }
		public TypefaceStyle Style { get; }
		public static Typeface Default { get; } = new Typeface ("default", TypefaceStyle.Normal);
		public static Typeface DefaultBold { get; } = new Typeface ("default", TypefaceStyle.Bold);
		public static Typeface CreateFromAsset (Android.Content.Res.AssetManager assets, string path) { return new Typeface (path, TypefaceStyle.Normal); }
		public static Typeface Create (Typeface family, TypefaceStyle style) { return new Typeface (family?.Name ?? "default", style); }
		public static Typeface Create (string familyName, TypefaceStyle style) { return new Typeface (familyName, style); }
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }
	public enum Format { Translucent = -3 }

	public class Bitmap : Java.Lang.Object
	{
		public Bitmap (int width, int height) { Width = width; Height = height; }
		public int Width { get; }
		public int Height { get; }
		public int ByteCount { get { return Width * Height * 4; } }
		public bool IsRecycled { get; private set; }
		public void Recycle () { IsRecycled = true; }
		public static Bitmap CreateBitmap (int width, int height, Config config) { return new Bitmap (width, height); }
		/// <summary>
		/// Only the size is kept here: the source's pixels, the offsets and the matrix are ignored,
		/// whereas Android copies and transforms those pixels.
		/// </summary>
		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height) { return new Bitmap (width, height); }
		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) { return new Bitmap (width, height); }
		public static Bitmap CreateScaledBitmap (Bitmap src, int dstWidth, int dstHeight, bool filter) { return new Bitmap (dstWidth, dstHeight); }
		/// <summary>
		/// Android encodes the whole image in the given format and quality, but this stub writes
		/// only the first four PNG signature bytes, whatever the format.
		/// </summary>
		public bool Compress (CompressFormat format, int quality, Stream stream) { var header = new byte[] { 0x89, 0x50, 0x4E, 0x47 }; stream.Write (header, 0, header.Length); return true; }

		public sealed class Config
		{
			Config () { }
			public static readonly Config Argb8888 = new Config ();
			public static readonly Config Rgb565 = new Config ();
			public static readonly Config Alpha8 = new Config ();
		}

		public sealed class CompressFormat
		{
			CompressFormat () { }
			public static readonly CompressFormat Png = new CompressFormat ();
			public static readonly CompressFormat Jpeg = new CompressFormat ();
		}
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; } = 1;
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
			public bool InPurgeable { get; set; }
			public bool InInputShareable { get; set; }
			public bool InScaled { get; set; }
			public bool InDither { get; set; }
			public Bitmap.Config InPreferredConfig { get; set; }
			public byte[] InTempStorage { get; set; }
			public string OutMimeType { get; set; }
		}

		/// <summary>Reads the size from a PNG or JPEG header; any other bytes decode to nothing.</summary>
		static Bitmap Decode (byte[] data, Options opts)
		{
			int w = 0, h = 0;
			// GIF, WebP and anything else gives null here, though Android decodes them.
			// OutMimeType is never set, though Android fills it in.
			if (data != null && data.Length >= 24 && data [0] == 0x89 && data [1] == 0x50) {
				w = (data [16] << 24) | (data [17] << 16) | (data [18] << 8) | data [19];
				h = (data [20] << 24) | (data [21] << 16) | (data [22] << 8) | data [23];
			} else if (data != null && data.Length > 4 && data [0] == 0xFF && data [1] == 0xD8) {
				for (int i = 2; i + 8 < data.Length;) {
					if (data [i] != 0xFF) break;
					int marker = data [i + 1], len = (data [i + 2] << 8) | data [i + 3];
					if (marker >= 0xC0 && marker <= 0xC3) { h = (data [i + 5] << 8) | data [i + 6]; w = (data [i + 7] << 8) | data [i + 8]; break; }
					i += 2 + len;
				}
			}
			if (w <= 0 || h <= 0)
				return null;
			// Android rounds InSampleSize down to a power of two, but this stub divides by it as
			// given. A 300-pixel-wide image with a sample of 3 gives 100 here and 150 on Android.
			int sample = Math.Max (1, opts?.InSampleSize ?? 1);
			if (opts != null) {
				// With InJustDecodeBounds, Android reports the unscaled size. This stub reports
				// the size already divided by the sample, so with a sample of 2 a 400×300 image
				// reports 200×150 instead of 400×300.
				opts.OutWidth = w / sample;
				opts.OutHeight = h / sample;
				if (opts.InJustDecodeBounds)
					return null;
			}
			return new Bitmap (w / sample, h / sample);
		}

		public static Bitmap DecodeByteArray (byte[] data, int offset, int length) { return DecodeByteArray (data, offset, length, null); }
		public static Bitmap DecodeByteArray (byte[] data, int offset, int length, Options opts)
		{
			var slice = new byte[length];
			Array.Copy (data, offset, slice, 0, length);
			return Decode (slice, opts);
		}
		public static System.Threading.Tasks.Task<Bitmap> DecodeByteArrayAsync (byte[] data, int offset, int length, Options opts) { return System.Threading.Tasks.Task.Run (() => DecodeByteArray (data, offset, length, opts)); }
		public static Bitmap DecodeFile (string pathName) { return DecodeFile (pathName, null); }
		public static Bitmap DecodeFile (string pathName, Options opts) { return File.Exists (pathName) ? Decode (File.ReadAllBytes (pathName), opts) : null; }
		public static Bitmap DecodeStream (Stream stream) { return DecodeStream (stream, null, null); }
		public static Bitmap DecodeStream (Stream stream, Rect outPadding, Options opts)
		{
			if (stream == null) return null;
			var ms = new MemoryStream ();
			stream.CopyTo (ms);
			return Decode (ms.ToArray (), opts);
		}
		public static Bitmap DecodeResource (Android.Content.Res.Resources res, int id) { return DecodeResource (res, id, null); }
		/// <summary>Drawables of the app are blank placeholders here: a 1×1 bitmap.</summary>
		public static Bitmap DecodeResource (Android.Content.Res.Resources res, int id, Options opts)
		{
			if (opts != null) { opts.OutWidth = 1; opts.OutHeight = 1; if (opts.InJustDecodeBounds) return null; }
			return new Bitmap (1, 1);
		}
	}

	public class Rect : Java.Lang.Object
	{
		public Rect () { }
		public Rect (int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width () { return Right - Left; }
		public int Height () { return Bottom - Top; }
		public int CenterX () { return (Left + Right) / 2; }
		public int CenterY () { return (Top + Bottom) / 2; }
		public void Set (int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public bool Contains (int x, int y) { return x >= Left && x < Right && y >= Top && y < Bottom; }
	}

	public class RectF : Java.Lang.Object
	{
		public RectF () { }
		public RectF (float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public RectF (Rect r) : this (r.Left, r.Top, r.Right, r.Bottom) { }
		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }
		public float Width () { return Right - Left; }
		public float Height () { return Bottom - Top; }
		public float CenterX () { return (Left + Right) / 2; }
		public float CenterY () { return (Top + Bottom) / 2; }
		public void Set (float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public bool Contains (float x, float y) { return x >= Left && x < Right && y >= Top && y < Bottom; }
	}

	public class PointF : Java.Lang.Object
	{
		public PointF () { }
		public PointF (float x, float y) { X = x; Y = y; }
		public float X { get; set; }
		public float Y { get; set; }
	}

	public class Point : Java.Lang.Object
	{
		public Point () { }
		public Point (int x, int y) { X = x; Y = y; }
		public int X { get; set; }
		public int Y { get; set; }
	}

	public class Matrix : Java.Lang.Object
	{
		/// <summary>
		/// Android changes the matrix here; these calls record nothing and just return true.
		/// </summary>
		public bool PostScale (float sx, float sy) { return true; }
		public bool PostRotate (float degrees) { return true; }
		public bool PostTranslate (float dx, float dy) { return true; }
	}

	public class Path : Java.Lang.Object
	{
		int points;
		public bool IsEmpty { get { return points == 0; } }
		public void MoveTo (float x, float y) { points++; }
		public void LineTo (float x, float y) { points++; }
		public void QuadTo (float x1, float y1, float x2, float y2) { points++; }
		public void CubicTo (float x1, float y1, float x2, float y2, float x3, float y3) { points++; }
		public void AddArc (RectF oval, float startAngle, float sweepAngle) { points++; }
		public void AddRect (RectF rect, Direction dir) { points++; }
		public void Close () { }
		public void Reset () { points = 0; }
		public enum Direction { Cw = 0, Ccw = 1 }
	}

	public class ColorFilter : Java.Lang.Object { }

	public class PorterDuffColorFilter : ColorFilter
	{
		public PorterDuffColorFilter (Color color, PorterDuff.Mode mode) { }
	}

	public class PorterDuff : Java.Lang.Object
	{
		public sealed class Mode
		{
			Mode () { }
			public static readonly Mode SrcAtop = new Mode ();
			public static readonly Mode SrcIn = new Mode ();
			public static readonly Mode Multiply = new Mode ();
			public static readonly Mode Clear = new Mode ();
			public static readonly Mode DstIn = new Mode ();
		}
	}

	public class Xfermode : Java.Lang.Object { }

	public class PorterDuffXfermode : Xfermode
	{
		public PorterDuffXfermode (PorterDuff.Mode mode) { }
	}

	public class Shader : Java.Lang.Object
	{
		public enum TileMode { Clamp = 0, Repeat = 1, Mirror = 2 }
	}

	public class Paint : Java.Lang.Object
	{
		public Paint () { }
		/// <summary>
		/// Only the AntiAlias flag is read. Android also applies FilterBitmap and Dither from the
		/// flags.
		/// </summary>
		public Paint (PaintFlags flags) { AntiAlias = (flags & PaintFlags.AntiAlias) != 0; }
		public Paint (Paint paint) { Set (paint); }
		public Color Color { get; set; }
		public bool AntiAlias { get; set; }
		public bool Dither { get; set; }
		public float StrokeWidth { get; set; }
		public float TextSize { get; set; } = 12f;
		public Typeface Typeface { get; set; }
		public Typeface SetTypeface (Typeface typeface) { Typeface = typeface; return typeface; }
		public Align TextAlign { get; set; }
		public ColorFilter ColorFilter { get; set; }
		public Shader Shader { get; set; }
		public Cap StrokeCap { get; set; }
		/// <summary>
		/// Alpha is kept apart from Color here, whereas on Android setting the alpha changes the
		/// colour's alpha byte.
		/// </summary>
		public int Alpha { get; set; } = 255;
		public Style PaintStyle { get; private set; } = Style.Fill;
		public void SetStyle (Style style) { PaintStyle = style; }
		public void SetARGB (int a, int r, int g, int b) { Color = new Color (a, r, g, b); }
		public ColorFilter SetColorFilter (ColorFilter filter) { ColorFilter = filter; return filter; }
		public Shader SetShader (Shader shader) { Shader = shader; return shader; }
		/// <summary>
		/// Android copies every setting of the source paint. This stub leaves out ColorFilter,
		/// Shader, StrokeCap and Alpha.
		/// </summary>
		public void Set (Paint src) { Color = src.Color; AntiAlias = src.AntiAlias; Dither = src.Dither; StrokeWidth = src.StrokeWidth; TextSize = src.TextSize; Typeface = src.Typeface; TextAlign = src.TextAlign; PaintStyle = src.PaintStyle; }
		/// <summary>A plain width: 0.55 of the text size a character.</summary>
		public float MeasureText (string text) { return (text ?? "").Length * TextSize * 0.55f; }
		public float MeasureText (string text, int start, int end) { return MeasureText (text.Substring (start, end - start)); }
		public Xfermode SetXfermode (Xfermode xfermode) { return xfermode; }
		/// <summary>
		/// Android measures the glyphs and places the bounds about the baseline, with a negative
		/// top. Here the top is always 0 and the bottom is the text size.
		/// </summary>
		public void GetTextBounds (string text, int start, int end, Rect bounds) { bounds.Set (0, 0, (int)MeasureText (text.Substring (start, end - start)), (int)TextSize); }

		public sealed class Style
		{
			Style () { }
			public static readonly Style Fill = new Style ();
			public static readonly Style Stroke = new Style ();
			public static readonly Style FillAndStroke = new Style ();
		}

		public sealed class Align
		{
			Align () { }
			public static readonly Align Left = new Align ();
			public static readonly Align Center = new Align ();
			public static readonly Align Right = new Align ();
		}

		public sealed class Cap
		{
			Cap () { }
			public static readonly Cap Butt = new Cap ();
			public static readonly Cap Round = new Cap ();
			public static readonly Cap Square = new Cap ();
		}
	}

	[Flags]
	public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2, Dither = 4 }

	public class Canvas : Java.Lang.Object
	{
		public Canvas () { }
		public Canvas (Bitmap bitmap) { Width = bitmap.Width; Height = bitmap.Height; }
		public int Width { get; }
		public int Height { get; }
		public Rect ClipBounds { get { return new Rect (0, 0, Width, Height); } }
		/// <summary>
		/// Android returns the save count from before the save and clips for real. This stub always
		/// returns 1 and keeps no stack.
		/// </summary>
		public int Save () { return 1; }
		public void Restore () { }
		public void Scale (float sx, float sy) { }
		public void Scale (float sx, float sy, float px, float py) { }
		public void Translate (float dx, float dy) { }
		public void Rotate (float degrees) { }
		public bool ClipRect (Rect rect) { return true; }
		public bool ClipRect (RectF rect) { return true; }
		public bool ClipRect (float left, float top, float right, float bottom) { return true; }
		public void DrawColor (Color color) { }
		public void DrawARGB (int a, int r, int g, int b) { }
		public void DrawColor (Color color, PorterDuff.Mode mode) { }
		public void DrawRect (RectF rect, Paint paint) { }
		public void DrawRect (Rect rect, Paint paint) { }
		public void DrawRect (float left, float top, float right, float bottom, Paint paint) { }
		public void DrawRoundRect (RectF rect, float rx, float ry, Paint paint) { }
		public void DrawCircle (float cx, float cy, float radius, Paint paint) { }
		public void DrawOval (RectF oval, Paint paint) { }
		public void DrawArc (RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) { }
		public void DrawLine (float startX, float startY, float stopX, float stopY, Paint paint) { }
		public void DrawPath (Path path, Paint paint) { }
		public void DrawText (string text, float x, float y, Paint paint) { }
		public void DrawBitmap (Bitmap bitmap, float left, float top, Paint paint) { }
		public void DrawBitmap (Bitmap bitmap, Rect src, Rect dst, Paint paint) { }
		public void DrawBitmap (Bitmap bitmap, Rect src, RectF dst, Paint paint) { }
		public void DrawBitmap (Bitmap bitmap, Matrix matrix, Paint paint) { }
	}
}

namespace Android.Graphics.Drawables
{
	using Android.Graphics;

	public abstract class Drawable : Java.Lang.Object
	{
		Rect bounds = new Rect ();
		/// <summary>
		/// Android copies the rectangle and calls OnBoundsChange only when the bounds differ. Here
		/// the given Rect itself is kept and the callback runs on every set.
		/// </summary>
		public Rect Bounds { get { return bounds; } set { bounds = value; OnBoundsChange (value); } }
		public virtual int IntrinsicWidth { get { return -1; } }
		public virtual int IntrinsicHeight { get { return -1; } }
		public virtual int Opacity { get { return -3; } }
		public virtual void Draw (Canvas canvas) { }
		public virtual void SetAlpha (int alpha) { }
		public virtual void SetColorFilter (ColorFilter cf) { }
		public void SetColorFilter (Color color, PorterDuff.Mode mode) { SetColorFilter (new PorterDuffColorFilter (color, mode)); }
		public void SetBounds (int left, int top, int right, int bottom) { Bounds = new Rect (left, top, right, bottom); }
		protected virtual void OnBoundsChange (Rect bounds) { }
		protected virtual bool OnLevelChange (int level) { return false; }
		public int Level { get; private set; }
		/// <summary>
		/// Android calls OnLevelChange only when the level changes and returns false otherwise.
		/// This stub calls it on every set.
		/// </summary>
		public bool SetLevel (int level) { Level = level; return OnLevelChange (level); }
		public virtual void InvalidateSelf () { }
	}

	/// <summary>A drawable resource of the app: a blank placeholder that keeps its id.</summary>
	public class ResourceDrawable : Drawable
	{
		public ResourceDrawable (int id) { Id = id; }
		public int Id { get; }
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable () { }
		public ColorDrawable (Color color) { Color = color; }
		public Color Color { get; set; }
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable (Bitmap bitmap) { Bitmap = bitmap; }
		public BitmapDrawable (Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
		public override int IntrinsicWidth { get { return Bitmap?.Width ?? -1; } }
		public override int IntrinsicHeight { get { return Bitmap?.Height ?? -1; } }
	}

	/// <summary>A drawable for each set of view states (kept in order, as Android picks the first that matches); nothing is drawn.</summary>
	public class StateListDrawable : Drawable
	{
		public System.Collections.Generic.List<(int[] StateSet, Drawable Drawable)> States { get; } = new System.Collections.Generic.List<(int[], Drawable)> ();
		public void AddState (int[] stateSet, Drawable drawable) { States.Add ((stateSet, drawable)); }
	}

	/// <summary>A gradient between colours (kept); nothing is drawn.</summary>
	public class GradientDrawable : Drawable
	{
		public GradientDrawable (Orientation orientation, int[] colors) { GradientOrientation = orientation; Colors = colors; }
		public Orientation GradientOrientation { get; }
		public int[] Colors { get; }

		public enum Orientation { TopBottom, TrBl, RightLeft, BrTl, BottomTop, BlTr, LeftRight, TlBr }
	}

	public enum ClipDrawableOrientation { Horizontal = 1, Vertical = 2 }

	public class ClipDrawable : Drawable
	{
		public ClipDrawable (Drawable drawable, Android.Views.GravityFlags gravity, ClipDrawableOrientation orientation) { Drawable = drawable; }
		public Drawable Drawable { get; }
	}

	public class ShapeDrawable : Drawable
	{
		public ShapeDrawable () { }
		public ShapeDrawable (Shapes.Shape shape) { Shape = shape; }
		public Shapes.Shape Shape { get; set; }
		public Paint Paint { get; } = new Paint ();
	}

	public class LayerDrawable : Drawable
	{
		readonly int[] ids;
		public LayerDrawable (Drawable[] layers) { Layers = layers; ids = new int[layers.Length]; }
		public Drawable[] Layers { get; }
		public void SetId (int index, int id) { ids [index] = id; }
		/// <summary>
		/// Android searches the layers from the top (last) down, so duplicate ids resolve to the
		/// last layer. This stub returns the first. Layers never given an id hold 0, so looking up
		/// 0 returns the first layer.
		/// </summary>
		public Drawable FindDrawableByLayerId (int id) { int i = Array.IndexOf (ids, id); return i < 0 ? null : Layers [i]; }
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	public abstract class Shape : Java.Lang.Object { }
	public class RectShape : Shape { }
	public class OvalShape : Shape { }
	public class RoundRectShape : Shape
	{
		public RoundRectShape (float[] outerRadii, RectF inset, float[] innerRadii) { }
	}
}
