// An activity with the navigation drawer that screens ask to show the next screen in its main content.
namespace FitnessBandAndroid
{
	public interface NavigationDrawerActivity
	{
		void SetMainFragment(Android.Support.V4.App.Fragment fragment, bool addToBackStack = true, bool clearBackStack = false);
	}
}
