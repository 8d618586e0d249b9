/*
 * Extension method that focuses an EditText and then asks the platform input method manager to
 * show the soft keyboard for it, with the implicit flag.
 */
using Android.Widget;
using Android.Views.InputMethods;
using Android.Views;

namespace FitnessBandAndroid
{
	public static class EditTextExtensions
	{
		public static void RequestFocusWithKeyboard(this EditText editText) {
			editText.RequestFocus();
			var imm = (InputMethodManager)editText.Context.GetSystemService(global::Android.Content.Context.InputMethodService);
			imm.ShowSoftInput(editText, ShowFlags.Implicit);		
		}
	}



}
