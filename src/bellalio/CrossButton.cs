/*
 * Adapts an Android Button to the cross-platform button and text-view interfaces by forwarding
 * each member to the wrapped Button. The implicit conversions let callers pass either form where
 * the other is expected. Converting from a Button builds a new wrapper every time, and
 * BackgroundColor is stored only on the wrapper.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Widget;

namespace bellalio
{
	public class CrossButton : ICrossButton, ICrossTextView
	{
		public CrossButton (Button button)
		{
			Button = button;
		}

		public CrossButton (Context context) 
		{
			Button = new Button (context);
		}

		public CrossButton (Context context, IAttributeSet attrs): 
		this (new Button(context, attrs))
		{
		}

		public CrossButton (Context context, IAttributeSet attrs, int style):
		this (new Button(context, attrs, style))
		{
		}

		public Button Button { get; set; }
		public CrossColor BackgroundColor { get; set; }

		#region ICrossButton implementation

		public event EventHandler OnClick {
			// Handlers attach directly to Button.Click, so they stay bound to that Button even if
			// the Button property is later replaced.
			add {
				Button.Click += value;
			}
			remove {
				Button.Click -= value;
			}
		}

		public bool Enabled {
			get { return Button.Enabled; }
			set { Button.Enabled = value; }
		}

		#endregion

		#region CrossTextView implementation

		public string Text {
			get { return Button.Text; }
			set { Button.Text = value; }
		}

		public float Alpha {
			get { return Button.Alpha; }
			set { Button.Alpha = value; }
		}

		public CrossColor TextColor {
			// Reads the default colour of the text colour state list, so pressed or disabled
			// colours are not reflected.
			get { return new CrossColor (Button.TextColors.DefaultColor); }
			set { Button.SetTextColor (value.Color); }
		}

		#endregion

		#region ICrossView implementation

		public bool Hidden {
			// Gone also reads as hidden, but setting true always uses Invisible, so the button
			// keeps its space in the layout.
			get { return (Button.Visibility == Android.Views.ViewStates.Invisible || Button.Visibility == Android.Views.ViewStates.Gone) ? true : false; }
			set { Button.Visibility = value ? Android.Views.ViewStates.Invisible : Android.Views.ViewStates.Visible; }
		}

		#endregion

		public void SetAttributedString (SpannableString text)
		{
			Button.TextFormatted = (Java.Lang.ICharSequence)text;
		}

		public static implicit operator Button (CrossButton crossButton)
		{
			return crossButton.Button;
		}
		public static implicit operator CrossButton (Button button)
		{
			// Two conversions of one Button give two distinct wrappers around the same view.
			return new CrossButton (button);
		}

		public void SetImage(CrossImage img, CrossButtonState state)
		{
			var image = new BitmapDrawable (Button.Resources, img.Image);
			if (state == CrossButtonState.Normal) {
				Button.SetBackgroundDrawable (image);
				return;
			}
			// the highlighted image shows while the button is pressed, over the background it has
			var states = new StateListDrawable ();
			states.AddState (new int[] { Android.Resource.Attribute.StatePressed }, image);
			states.AddState (new int[0], Button.Background);
			Button.SetBackgroundDrawable (states);
		}
	}
}
