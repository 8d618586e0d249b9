/*
 * Wraps an Android TextView so shared code can treat it as a cross-platform label, forwarding
 * text, color, size, visibility and click members straight to the wrapped view. The default
 * constructor leaves TextView null, so it must be assigned, either directly or through an implicit
 * conversion, before any other member is used. Alignment is translated both ways between the
 * shared enum and Android's values. SafeSetText marshals text updates onto the UI thread through
 * the view's Activity, or through the view itself when its context is not an Activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace bellalio
{
	public class CrossLabel : ICrossLabel, ICrossView, ICrossTextView
	{

		public CrossLabel()
		{
		}

		#region Public properties

		public TextView TextView { get; set; }

		public CrossLabelAlignment TextAlignment
		{
			get {
				// Several Android values collapse into one shared value. Justified and Natural
				// round-trip because the setter stores them as Inherit and Gravity, which this
				// getter maps back.
				switch (TextView.TextAlignment) {
				case Android.Views.TextAlignment.TextStart:
				case Android.Views.TextAlignment.ViewStart:
					return CrossLabelAlignment.Left;

				case Android.Views.TextAlignment.TextEnd:
				case Android.Views.TextAlignment.ViewEnd:
					return CrossLabelAlignment.Right;

				case Android.Views.TextAlignment.Center:
					return CrossLabelAlignment.Center;

				case Android.Views.TextAlignment.Inherit:
					return CrossLabelAlignment.Justified;

				case Android.Views.TextAlignment.Gravity:
					return CrossLabelAlignment.Natural;

				default:
					return CrossLabelAlignment.Natural;
				}
			}
			set {
				switch (value) {
				case CrossLabelAlignment.Center:
					TextView.TextAlignment = Android.Views.TextAlignment.Center;
					break;
				case CrossLabelAlignment.Left:
					TextView.TextAlignment = Android.Views.TextAlignment.ViewStart;
					break;
				case CrossLabelAlignment.Right:
					TextView.TextAlignment = Android.Views.TextAlignment.ViewEnd;
					break;
				case CrossLabelAlignment.Justified:
					TextView.TextAlignment = Android.Views.TextAlignment.Inherit;
					break;
				case CrossLabelAlignment.Natural:
					TextView.TextAlignment = Android.Views.TextAlignment.Gravity;
					break;
				default:
					break;
				}
			}
		}

		public CrossColor BackgroundColor
		{
			set {
				TextView.SetBackgroundColor(value);
			}
		}

		public CrossColor TextColor
		{
			get {
				return new CrossColor(TextView.CurrentTextColor);
			}
			set {
				TextView.SetTextColor(value);
			}
		}

		public string Text
		{
			get {
				return TextView.Text;
			}
			set {
				TextView.Text = value;
			}
		}

		public float FontSize
		{
			get {
				return TextView.TextSize;
			}
			set {
				TextView.TextSize = value;
			}
		}

		public int Lines
		{
			get {
				// Reports how many lines the current layout produced, which is zero before layout,
				// not the count last set.
				return TextView.LineCount;
			}
			set {
				// Single-line mode is turned off first so that SetLines can take effect, and
				// SetLines then fixes the height at that many lines.
				TextView.SetSingleLine(false);
				TextView.SetLines(value);
			}

		}

		public CrossAttributedString AttributedText
		{
			set {
				TextView.TextFormatted = value.attrStr;
			}
		}

		public void MoveFrame(float x, float y)
		{
			// Offsets are relative to the current position: a label at (10, 20) moved by (5, -3)
			// ends at (15, 17).
			TextView.SetX(TextView.GetX() + x);
			TextView.SetY(TextView.GetY() + y);
		}

		public bool Hidden
		{
			get {
				// Both Gone and Invisible read as hidden, but the setter only ever uses Invisible,
				// so the label keeps its layout space.
				return TextView.Visibility == ViewStates.Gone || TextView.Visibility == ViewStates.Invisible;
			}
			set {
				TextView.Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
			}
		}

		public event System.EventHandler OnClick
		{
			add {
				TextView.Click += value;
			}

			remove {
				TextView.Click -= value;
			}
		}

		public Java.Lang.ICharSequence TextFormatted
		{
			get {
				return TextView.TextFormatted;
			}
			set {
				TextView.TextFormatted = value;
			}
		}
		#endregion

		#region Public methods

		public View GetContainedView(int index =  0)
		{
			return this.TextView;
		}

		#endregion

		public void SetAttributedString(Android.Text.SpannableString text)
		{
			TextView.TextFormatted = text;
		}

		#region Implicit definitions

		public static implicit operator TextView(CrossLabel crossLabel)
		{
			return crossLabel.TextView;
		}

		public static implicit operator CrossLabel(TextView textView)
		{
			return new CrossLabel() { TextView = textView };
		}

		public static implicit operator CrossLabel(View view)
		{
			// A TextView goes through the TextView conversion and gets a new wrapper, and any
			// other view yields null.
			if (view is TextView)
				return view as TextView;

			return null;
		}

		#endregion

		public void SafeSetText(string text)
		{
			// With no context the text is dropped. Otherwise the assignment is posted to the UI
			// thread, so this can be called from a background task.
			if (TextView.Context != null)
			{
				var activity = TextView.Context as Activity;
				if (activity != null)
					activity.RunOnUiThread(() => TextView.Text = text);
				else
					TextView.Post(() => TextView.Text = text);
			}
		}
	}
}
