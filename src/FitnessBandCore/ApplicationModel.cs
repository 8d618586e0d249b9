/*
 * Supplies the app's screens for the shared sync model: the dashboard when logged in and the
 * startup slides when logged out. It also resets the dashboard's chart-data flag before running
 * the base user setup.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Vernacular;
using FitnessBandAndroid;

namespace FitnessBandCore
{
	public class ApplicationModel : SyncApplicationModel
	{
		public ApplicationModel ()
		{
		}

		protected override Type LoggedInScreen {
			get {
                return typeof (DashboardScreen);
			}
		}

		protected override Type LoggedOutScreen {
			get {
				return typeof (StartupSlidesScreen);
			}
		}

		/// <summary>
		/// Makes a new model for each call. The BusinessLayer argument is not used here.
		/// </summary>
		public static void SetupUser (BusinessLayer bl, Action<Type> showScreenDelegate) {
			ApplicationModel model = new ApplicationModel ();
			model.setupUser(showScreenDelegate);
		}

		public void setupUser (Action<Type> showScreenDelegate) {
            // The flag is cleared before base.SetupUser runs, which may show a screen through the
            // delegate.
            DashboardScreen.hasGottenChartData = false;

			base.SetupUser (showScreenDelegate);
		}
	}
}
