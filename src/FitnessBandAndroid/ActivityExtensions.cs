/*
 * Hides the on-screen keyboard for an activity by asking the system InputMethodManager to close
 * the soft input tied to the window of whichever view has focus. The FragmentActivity overload has
 * the same body. If no view has focus, or the service lookup does not give an InputMethodManager,
 * nothing happens.
 */
using Android.Views.InputMethods;
using Android.Support.V4.App;
using Android.Content;
using Android.App;

namespace FitnessBandAndroid
{
    public static class ActivityExtensions
    {
        public static void DismissKeyboardFromAllViews(this Activity activity)
        {
            var inputMethodManager = activity.GetSystemService(Android.Content.Context.InputMethodService) as InputMethodManager;
            if (inputMethodManager != null && activity.CurrentFocus != null)
                inputMethodManager.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.None);
        }

        public static void DismissKeyboardFromAllViews(this FragmentActivity activity)
        {
            var inputMethodManager = activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
            if (inputMethodManager != null && activity.CurrentFocus != null)
                inputMethodManager.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.None);
        }
    }
}
