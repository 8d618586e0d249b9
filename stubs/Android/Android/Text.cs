// Stand-in for Android.Text (spans, paints, text events) and Android.Util: spans are kept
// beside the text, and attribute sets read the layout's attributes.
using System;
using System.Collections.Generic;

namespace Java.Lang
{
	public interface ICharSequence
	{
		int Length ();
		string ToString ();
	}

	public partial class String : ICharSequence
	{
		public int Length () { return ToString ().Length; }
	}
}

namespace Android.Text
{
	using Java.Lang;

	[Flags]
	public enum InputTypes { Null = 0, ClassText = 1, ClassNumber = 2, NumberFlagDecimal = 8192, TextVariationPassword = 128, TextVariationEmailAddress = 32, TextFlagCapSentences = 16384, TextFlagNoSuggestions = 524288, TextFlagAutoCorrect = 32768 }

	public enum SpanTypes { ExclusiveExclusive = 33, InclusiveExclusive = 17, InclusiveInclusive = 18, ExclusiveInclusive = 34 }

	public class TextPaint : Android.Graphics.Paint
	{
		public TextPaint () { }
		public TextPaint (Android.Graphics.PaintFlags flags) : base (flags) { }
		public TextPaint (Android.Graphics.Paint p) : base (p) { }
	}

	public class SpannableString : Java.Lang.Object, ICharSequence
	{
		readonly string text;
		internal readonly List<(object span, int start, int end)> spans = new List<(object, int, int)> ();
		public SpannableString (string text) { this.text = text ?? ""; }
		public SpannableString (ICharSequence text) : this (text?.ToString ()) { if (text is SpannableString s) spans.AddRange (s.spans); }
		/// <summary>
		/// The flags are ignored and the range is not checked, and a span already set is added
		/// again, whereas Android moves it to the new range and throws on a range outside the text.
		/// </summary>
		public void SetSpan (Java.Lang.Object what, int start, int end, SpanTypes flags) { spans.Add ((what, start, end)); }
		public int Length () { return text.Length; }
		public override string ToString () { return text; }
	}

	public class SpannableStringBuilder : Java.Lang.Object, ICharSequence
	{
		readonly System.Text.StringBuilder text = new System.Text.StringBuilder ();
		internal readonly List<(object span, int start, int end)> spans = new List<(object, int, int)> ();
		public SpannableStringBuilder () { }
		public SpannableStringBuilder (string text) { this.text.Append (text); }
		public SpannableStringBuilder (ICharSequence text) { Append (text); }
		public SpannableStringBuilder Append (string value) { text.Append (value); return this; }
		public SpannableStringBuilder Append (ICharSequence value)
		{
			int offset = text.Length;
			if (value is SpannableString s)
				foreach (var sp in s.spans) spans.Add ((sp.span, sp.start + offset, sp.end + offset));
			if (value is SpannableStringBuilder b)
				foreach (var sp in b.spans) spans.Add ((sp.span, sp.start + offset, sp.end + offset));
			text.Append (value?.ToString ());
			return this;
		}
		public void SetSpan (Java.Lang.Object what, int start, int end, SpanTypes flags) { spans.Add ((what, start, end)); }
		/// <summary>
		/// Span flags play no part: a span starting at or after the point moves, and its end moves
		/// only if past it, so text inserted at a span's end stays outside, whereas Android extends
		/// or not by each span's flags.
		/// </summary>
		public SpannableStringBuilder Insert (int where, string value)
		{
			text.Insert (where, value);
			for (int i = 0; i < spans.Count; i++) {
				var (span, start, end) = spans [i];
				spans [i] = (span, start >= where ? start + value.Length : start, end > where ? end + value.Length : end);
			}
			return this;
		}
		public int Length () { return text.Length; }
		public override string ToString () { return text.ToString (); }
	}

	/// <summary>Lays text out in lines no wider than the width, breaking at spaces.</summary>
	public abstract class Layout : Java.Lang.Object
	{
		protected readonly List<float> lineWidths = new List<float> ();
		public int LineCount { get { return lineWidths.Count; } }
		public float GetLineWidth (int line) { return lineWidths [line]; }
		public enum Alignment { AlignNormal = 0, AlignOpposite = 1, AlignCenter = 2 }
	}

	public class StaticLayout : Layout
	{
		/// <summary>
		/// Breaks only at spaces and newlines, so a word wider than the width stays on one line,
		/// where Android would break it; alignment, spacing and padding are ignored.
		/// </summary>
		public StaticLayout (string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
		{
			foreach (var paragraph in (source ?? "").Split ('\n')) {
				float line = 0;
				foreach (var word in paragraph.Split (' ')) {
					float w = paint.MeasureText (line == 0 ? word : " " + word);
					if (line > 0 && line + w > width) {
						lineWidths.Add (line);
						line = paint.MeasureText (word);
					} else
						line += w;
				}
				lineWidths.Add (line);
			}
		}
		public StaticLayout (ICharSequence source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
			: this (source?.ToString (), paint, width, align, spacingmult, spacingadd, includepad) { }
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs (ICharSequence text, int start, int before, int after) { Text = text?.ToString () ?? ""; Start = start; BeforeCount = before; AfterCount = after; }
		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs (object editable) { }
	}

	public static class TextUtils
	{
		public static bool IsEmpty (string str) { return string.IsNullOrEmpty (str); }
		public enum TruncateAt { Start, Middle, End, Marquee }
	}
}

namespace Android.Text.Style
{
	public abstract class CharacterStyle : Java.Lang.Object { }
	public abstract class MetricAffectingSpan : CharacterStyle
	{
		public abstract void UpdateDrawState (Android.Text.TextPaint ds);
		public abstract void UpdateMeasureState (Android.Text.TextPaint paint);
	}

	public class TypefaceSpan : MetricAffectingSpan
	{
		public TypefaceSpan (string family) { Family = family; }
		public string Family { get; }
		/// <summary>
		/// Empty, unlike Android, where the span sets the paint's typeface.
		/// </summary>
		public override void UpdateDrawState (Android.Text.TextPaint ds) { }
		public override void UpdateMeasureState (Android.Text.TextPaint paint) { }
	}

	public class ScaleXSpan : MetricAffectingSpan
	{
		public ScaleXSpan (float proportion) { ScaleX = proportion; }
		public float ScaleX { get; }
		/// <summary>
		/// Empty, unlike Android, where the span scales the paint's text horizontally.
		/// </summary>
		public override void UpdateDrawState (Android.Text.TextPaint ds) { }
		public override void UpdateMeasureState (Android.Text.TextPaint paint) { }
	}

	public class ForegroundColorSpan : CharacterStyle
	{
		public ForegroundColorSpan (Android.Graphics.Color color) { ForegroundColor = color; }
		public int ForegroundColor { get; }
	}

	public class AbsoluteSizeSpan : CharacterStyle
	{
		public AbsoluteSizeSpan (int size) { Size = size; }
		/// <summary>
		/// The dip flag is ignored.
		/// </summary>
		public AbsoluteSizeSpan (int size, bool dip) { Size = size; }
		public int Size { get; }
	}
}

namespace Android.Text.Method
{
	public interface ITransformationMethod
	{
		Java.Lang.ICharSequence GetTransformation (Java.Lang.ICharSequence source, Android.Views.View view);
	}
	public static class ITransformationMethodExtensions
	{
		public static string GetTransformation (this ITransformationMethod self, string source, Android.Views.View view)
		{
			return self.GetTransformation (new Java.Lang.String (source), view)?.ToString ();
		}
	}

	/// <summary>What a text field lets be typed into it.</summary>
	public interface IKeyListener
	{
		Android.Text.InputTypes InputType { get; }
	}

	/// <summary>Lets digits only be typed.</summary>
	public class DigitsKeyListener : Java.Lang.Object, IKeyListener
	{
		public DigitsKeyListener () { }
		public Android.Text.InputTypes InputType { get { return Android.Text.InputTypes.ClassNumber; } }
	}

	public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
	{
		public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod ();
		public Java.Lang.ICharSequence GetTransformation (Java.Lang.ICharSequence source, Android.Views.View view) { return new Java.Lang.String (new string ('•', source?.Length () ?? 0)); }
	}
}

namespace Android.Util
{
	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

	public interface IAttributeSet
	{
		int AttributeCount { get; }
		string GetAttributeName (int index);
		string GetAttributeValue (int index);
		string GetAttributeValue (string namespaceUri, string name);
		int GetAttributeIntValue (string namespaceUri, string name, int defaultValue);
		bool GetAttributeBooleanValue (string namespaceUri, string name, bool defaultValue);
		int GetAttributeResourceValue (string namespaceUri, string name, int defaultValue);
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		internal static readonly DisplayMetrics Default = new DisplayMetrics ();
		public float Density { get; set; } = 2f;
		public float ScaledDensity { get; set; } = 2f;
		public int WidthPixels { get; set; } = 720;
		public int HeightPixels { get; set; } = 1280;
		public int DensityDpi { get; set; } = 320;
		public float Xdpi { get; set; } = 320f;
		public float Ydpi { get; set; } = 320f;
	}

	public static class TypedValue
	{
		public static float ApplyDimension (ComplexUnitType unit, float value, DisplayMetrics metrics)
		{
			switch (unit) {
			case ComplexUnitType.Dip: return value * metrics.Density;
			case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
			case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
			case ComplexUnitType.In: return value * metrics.Xdpi;
			case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
			default: return value;
			}
		}
	}

	public static class Log
	{
		public static int Debug (string tag, string msg) { return Write ("D", tag, msg); }
		public static int Info (string tag, string msg) { return Write ("I", tag, msg); }
		public static int Warn (string tag, string msg) { return Write ("W", tag, msg); }
		public static int Error (string tag, string msg) { return Write ("E", tag, msg); }
		public static int Verbose (string tag, string msg) { return Write ("V", tag, msg); }
		public static int WriteLine (LogPriority priority, string tag, string msg) { return Write (priority.ToString () [0].ToString (), tag, msg); }
		/// <summary>Log lines go to standard error when the LOGCAT variable is set.</summary>
		static int Write (string level, string tag, string msg)
		{
			if (Environment.GetEnvironmentVariable ("LOGCAT") != null)
				Console.Error.WriteLine (level + "/" + tag + ": " + msg);
			// Returns 0, whereas Android returns the number of bytes written.
			return 0;
		}
	}

	public enum LogPriority { Verbose = 2, Debug = 3, Info = 4, Warn = 5, Error = 6, Assert = 7 }
}
