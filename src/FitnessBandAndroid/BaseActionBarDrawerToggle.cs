// The drawer toggle of the activities with drawers: the home item opens the left drawer, and an
// opened drawer refreshes the profile shown at its top.
using Android.Support.V4.Widget;
using Android.Views;

namespace FitnessBandAndroid
{
	public class BaseActionBarDrawerToggle : Android.Support.V4.App.ActionBarDrawerToggle
	{
		readonly BaseFitnessBandActivityWithDrawers activity;

		public BaseActionBarDrawerToggle(BaseFitnessBandActivityWithDrawers activity, DrawerLayout drawerLayout, int drawerImageRes, int openDrawerContentDescRes, int closeDrawerContentDescRes)
			: base(activity, drawerLayout, drawerImageRes, openDrawerContentDescRes, closeDrawerContentDescRes)
		{
			this.activity = activity;
		}

		public override void OnDrawerOpened(View drawerView)
		{
			base.OnDrawerOpened(drawerView);
			activity.OnDrawerOpened();
		}
	}
}
