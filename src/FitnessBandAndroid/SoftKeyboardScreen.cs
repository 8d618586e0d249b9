/*
 * Activity with two text fields that share one editor-action handler. When either field raises an
 * editor action, the soft keyboard is hidden using that field's window token and the field's text
 * is replaced with "Done". The handler gets the field itself through the event's sender.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Util;
using Android.Media;
using Android.Speech;
using Android.Speech.Tts;
using Android.Locations;
using Android.Provider;
using WearableSyncingAndroid;
using Android.Views.InputMethods;
using Android.Bluetooth;
using Vernacular;
using bellalio;

namespace FitnessBandAndroid
{
	[Activity (Label = "SoftKeyboardScreen")]			
	public class SoftKeyboardScreen : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			this.SetContentView (Resource.Layout.SoftKeypadScreen);
			EditText textViewOne = FindViewById<EditText>(Resource.Id.SoftKeypadScreenTextViewOne);
			textViewOne.EditorAction += (object sender, TextView.EditorActionEventArgs e) => {
				// Any editor action reaches this call, not only the Done key, because the action
				// id in e is not checked.
				KeyboardDonePressed((EditText)sender);    
			};
			EditText textViewTwo = FindViewById<EditText>(Resource.Id.SoftKeypadScreenTextViewTwo);
			textViewTwo.EditorAction += (object sender, TextView.EditorActionEventArgs e) => {
				KeyboardDonePressed((EditText)sender);    
			};
		}

		private void KeyboardDonePressed(EditText sender)
		{
			
			InputMethodManager inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
			inputManager.HideSoftInputFromWindow(sender.WindowToken, HideSoftInputFlags.None);
			sender.Text = "Done";
		}
	}
}
