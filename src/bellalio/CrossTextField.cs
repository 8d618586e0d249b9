/*
 * Wraps an Android EditText so shared code can read and write its text, hint, color and enabled
 * state, and can ask for focus with the soft keyboard shown. The implicit conversions either
 * create a new wrapper around an EditText each time or return the wrapped one.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Graphics.Drawables;

namespace bellalio
{
	public class CrossTextField : ICrossView, ICrossTextField, ICrossTextView
	{
		public CrossTextField(EditText textField)
		{
			TextField = textField;
		}

		public EditText TextField { get; private set; }

		public string Text
		{
			get {
				return TextField.Text;
			}
			set {
				TextField.Text = value;
			}
		}

		public string Hint
		{
			get {
				return TextField.Hint;
			}
			set {
				TextField.Hint = value;
			}
		}

		public CrossColor TextColor
		{
			get {
				return (CrossColor)TextField.CurrentTextColor;
			}
			set {
				TextField.SetTextColor(value);
			}
		}

		public bool Enabled
		{
			get {
				return TextField.Enabled;
			}
			set {
				TextField.Enabled = value;
			}
		}

		public void GetFocus (CrossScreen view)
		{
			TextField.RequestFocus();
			// The input method service is looked up through the screen's view context, so the
			// given screen must already have a view.
			InputMethodManager imm = (InputMethodManager)view.View.Context.GetSystemService(Context.InputMethodService);
			// Forced asks for the keyboard to show even though focus came from code rather than
			// from a tap.
			imm.ShowSoftInput(TextField, ShowFlags.Forced);
		}

		public static implicit operator CrossTextField(EditText textField)
		{
			return new CrossTextField(textField);
		}

		public static implicit operator EditText(CrossTextField textField)
		{
			return textField.TextField;
		}

		public View GetContainedView(int index = -1)
		{
			return this.TextField;
		}

		public void SetAttributedString(Android.Text.SpannableString text)
		{
			TextField.TextFormatted = text;
		}
	}
}
