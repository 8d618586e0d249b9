/*
 * Shows a dialog fragment where the user picks a heart rate interval from a spinner and confirms
 * it with a set button or closes it with a cancel button. A provider supplies the row titles, the
 * starting row and the interval value for each row. Picking a row only stores that interval in a
 * field. The set button passes the stored value to the callback given at construction. The dialog
 * closes itself on resume when it has no provider, which is the case when the parameterless
 * constructor was used.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using FitnessBandCore;
using Android.Graphics.Drawables;
using Vernacular;

namespace FitnessBandAndroid
{
	public class HeartRateIntervalPickerDialog : DialogFragment, HeartRateIntervalPickerCallbacks
	{
		/// <summary>
		/// Supplies row titles, the starting index and the interval value for each row, all read
		/// only after OnResume has checked it is not null.
		/// </summary>
		HeartRateIntervalPickerProvider Provider;
		Action<int> Callback;

		/// <summary>
		/// Starts at 0, so pressing set before any selection event has fired passes 0 to the
		/// callback.
		/// </summary>
		private int selectedInterval;
		private Spinner intervalSpinner;

		public HeartRateIntervalPickerDialog ()
		{
		}

		public HeartRateIntervalPickerDialog (Action<int> callback, HeartRateIntervalPickerProvider provider)
		{
			Callback = callback;
			Provider = provider;
		}

		/// <summary>
		/// Gives the dialog its title and sets the picker layout as its content.
		/// </summary>
		public override Dialog OnCreateDialog (Bundle savedInstanceState)
		{
			var dialog = new Dialog (Activity);
			dialog.SetTitle (Catalog.GetString ("Interval"));
			dialog.SetContentView (Resource.Layout.heart_rate_interval_picker);

			return dialog;
		}

		/// <summary>
		/// The listeners are attached only when inflation returns a view, so the buttons do nothing
		/// otherwise.
		/// </summary>
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var currentView = inflater.Inflate (Resource.Layout.heart_rate_interval_picker, container);

			if (currentView != null) {
				intervalSpinner = currentView.FindViewById<Spinner>(Resource.Id.picker_spinner);

				// Setup cancel button
				var cancelButton = currentView.FindViewById<Button> (Resource.Id.cancel_button);
				cancelButton.Click += (sender, e) => btnCancelPressed ();

				// Setup set button
				var setButton = currentView.FindViewById<Button> (Resource.Id.set_button);
				setButton.Click += (sender, e) => btnSetPressed ();
			}

			return currentView;
		}

		/// <summary>
		/// The provider can be null here when the parameterless constructor was used, so the dialog
		/// closes at once rather than building a spinner with no data source.
		/// </summary>
		public override void OnResume ()
		{
			base.OnResume ();

			if (Provider == null) {
				Dismiss ();
				return;
			}

			SetupSpinners ();
		}

		/// <summary>
		/// Uses component 0 of the provider for both the row count and the row titles, and asks it
		/// for the starting index of component 3.
		/// </summary>
		private void SetupSpinners ()
		{
			var intervalList = new System.Collections.Generic.List<string> ();

			for (int i = 0; i < Provider.GetRowCount(0); i++) {
				intervalList.Add (Provider.GetTitleForRow (0, i));
			}

			intervalSpinner.Adapter = new ArrayAdapter (Activity, Android.Resource.Layout.SimpleSpinnerItem, intervalList);
			intervalSpinner.ItemSelected += SpinnerItemSelected;

			// SetSelection moves the spinner to the starting row and raises ItemSelected, which
			// fills selectedInterval through SpinnerItemSelected.
			intervalSpinner.SetSelection (Provider.GetStartingIndexForComponent (3));
		}

		/// <summary>
		/// Maps the spinner position back to an interval through the provider, so a list of titles
		/// such as "5 min" yields the number the provider gives for that row.
		/// </summary>
		private void SpinnerItemSelected (object sender, AdapterView.ItemSelectedEventArgs e)
		{
			int interval = Provider.HeartRateIntervalAtRow (intervalSpinner.SelectedItemPosition);

			HeartRateIntervalPicked (interval);
		}

		void btnCancelPressed ()
		{
			Dismiss ();
		}

		/// <summary>
		/// The callback is optional, and the dialog closes whether or not one was given.
		/// </summary>
		void btnSetPressed ()
		{
			if (Callback != null) {
				Callback (selectedInterval);
			}

			Dismiss ();
		}

		/// <summary>
		/// Also called by SpinnerItemSelected, so both paths end in the single field that
		/// btnSetPressed reads.
		/// </summary>
		public void HeartRateIntervalPicked (int interval)
		{
			selectedInterval = interval;
		}
	}
}
