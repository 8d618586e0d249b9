/*
 * Runs an automated connection test from a dialog with Start and Stop buttons, only one of which
 * is visible at a time. Start hides itself, reveals Stop and calls the test's StartTest; Stop does
 * the reverse and calls EndTest. The test object is created once in the constructor and reused for
 * every run.
 */
using Android.OS;
using Android.Views;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Widget;
using Vernacular;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	public class AutomatedConnectionTestDialog : DialogFragment
	{
		Button btnStart;
		Button btnStop;
		/// <summary>
		/// Shared by both button handlers, so Stop always ends the same test object that Start
		/// began.
		/// </summary>
		AutomatedConnectionTest test;

		public AutomatedConnectionTestDialog()
		{
			test = new AutomatedConnectionTest();
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.fragment_automated_test, null);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			btnStart = view.FindViewById<Button>(Resource.Id.button_start);
			btnStop = view.FindViewById<Button>(Resource.Id.button_stop);

			Dialog.SetTitle(Catalog.GetString("Automated Connection Test"));

			btnStart.Click += (sender, e) =>
			{
				btnStop.Visibility = ViewStates.Visible;
				btnStart.Visibility = ViewStates.Invisible;
				StartTest();
			};

			btnStop.Click += (sender, e) =>
			{
				btnStop.Visibility = ViewStates.Invisible;
				btnStart.Visibility = ViewStates.Visible;
				EndTest();
			};

			// Initial state: only Start is shown, so a fresh view never offers Stop before a run
			// has begun.
			btnStop.Visibility = ViewStates.Invisible;
			btnStart.Visibility = ViewStates.Visible;

		}

		public void EndTest()
		{
			test.EndTest();
		}

		public void StartTest()
		{
			test.StartTest();
		}
	}
}
