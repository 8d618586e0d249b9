/*
 * Calibration screen where the user enters steps and distance for a walk and for a run, then saves
 * them to the band. A ListForm shows rows from a StrideCalculationListProvider. Each edited field
 * is parsed, pushed into the provider and stored as calibration input straight away. Tapping the
 * save row sends the calibration asynchronously and reports success, failure or an out-of-range
 * stride. Row events are subscribed in OnResume and dropped in OnPause.
 */
using System;
using Android.Widget;
using Android.OS;
using Android.Views;
using FitnessBandCore;
using bellalio;

namespace FitnessBandAndroid
{
	/// <summary>
	/// Screen for calibrating stride calculation
	/// </summary>
	public class StrideCalculationSettingsScreen : FitnessBandFragment
	{
		StrideCalculationListProvider Provider;
		ListForm _listForm;
		bool autoChanging = false;

		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			return inflater.Inflate (Resource.Layout.StrideCalculationSettingsScreen, null);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			Provider = new StrideCalculationListProvider (BusinessLayer);

			_listForm = view.FindViewById<ListForm> (Resource.Id.lfStrideCalculation);
			_listForm.ShouldAutomaticallyUpdateHeaders = true;
			_listForm.ListProvider = Provider;
		}

		public override void OnResume ()
		{
			base.OnResume ();

			_listForm.OnValueChangedAtRow += HandleOnValueChangedAtRow;
			_listForm.OnNonFormInputRowClicked += HandleOnNonFormInputRowClicked;

			Activity.SetProximaTitle (Vernacular.Catalog.GetString ("CALIBRATE"));
		}

		public override void OnPause ()
		{
			base.OnPause ();

			_listForm.OnValueChangedAtRow -= HandleOnValueChangedAtRow;
			_listForm.OnNonFormInputRowClicked -= HandleOnNonFormInputRowClicked;
			// The stored header indexes are cleared when the screen pauses.
			_listForm.HeadersIndexes.Clear ();

		}

		async void HandleOnNonFormInputRowClicked (object sender, ListForm.RowEventArgs e)
		{
			// Only the first row of section 2 acts as the save action; every other non-input row
			// click is ignored.
			if (e.Section == 2 && e.Row == 0)
			{
				ShowProgress (null, null, false);
				try
				{
					bool success = await Provider.SaveCalibrationAsync (3000);
					if (success) 
					{
						Toast.MakeText (Android.App.Application.Context, Vernacular.Catalog.GetString ("Calibration saved"), ToastLength.Long).Show ();
						// After the await the fragment may no longer be attached, so the
						// back-stack pop is guarded.
						if (FragmentManager != null) 
						{
							FragmentManager.PopBackStack ();
						}
					}
					else
					{
						if (_listForm.ShouldAutomaticallyUpdateHeaders)
							_listForm.UpdateHeaders();

						Toast.MakeText (Activity,Vernacular.Catalog.GetString("There was a problem saving the values to the band. Please try again."),ToastLength.Long).Show ();
					}
				}
				catch (StrideOutOfRangeException exce)
				{
					// Headers are refreshed first, then the limits are reported.
					if (_listForm.ShouldAutomaticallyUpdateHeaders)
						_listForm.UpdateHeaders();
					
					// The limits arrive in centimetres. For non-metric users they are converted to
					// inches, and the maximum is truncated to a whole number.
					string message = string.Empty;
					if (BusinessLayer.IsUserMetric ())
						message = Vernacular.Catalog.Format(Vernacular.Catalog.GetString("Your values are out of range. Your stride length must be between {0} cm and {1} cm."), exce.MinStride, exce.MaxStride);
					else
						message = Vernacular.Catalog.Format(Vernacular.Catalog.GetString("Your values are out of range. Your stride length must be between {0} in and {1} in."), Converter.CmToIn(exce.MinStride), (int)Converter.CmToIn(exce.MaxStride));
					
					Toast.MakeText (Activity,message,ToastLength.Long).Show ();
				}

				// The form is reloaded and the progress hidden after the success, failure and
				// out-of-range paths alike.
				_listForm.ReloadData ();
				HideProgress ();
			}
		}

		void HandleOnValueChangedAtRow (object sender, ListForm.FormRowValueChangedEventArgs e)
		{
			if (autoChanging)
				return;


			EditText field = e.Field as EditText;
			if (field != null) 
			{
				Double value;
				// Only the text before the first space is parsed, so "12.5 cm" yields 12.5. A
				// space at index 0 is not > 0, so the whole text is used. If TryParse fails, value
				// stays 0.
				int substr = field.Text.IndexOf (" ");
				var valueString = field.Text.Substring (0, substr > 0 ? substr : field.Text.Length);

				Double.TryParse (valueString, out value);

				// Section 0 holds walk values and section 1 run values; in each, row 0 is steps
				// and row 1 is distance. Steps are truncated to int, so 12.9 becomes 12.
				switch (e.Section) 
				{
				case 0:
					switch (e.Row) 
					{
					case 0:
						Provider.SetWalkSteps ((int)value);
						break;
					case 1:
						Provider.SetWalkDistValue (value);
						break;
					}
					break;
				case 1:
					switch (e.Row) 
					{
					case 0:
						Provider.SetRunSteps ((int)value);
						break;
					case 1:
						Provider.SetRunDistValue (value);
						break;
					}
					break;
				}

				// The calibration input is saved after every edited field, including rows that
				// matched no case above.
				BusinessLayer.FitnessBandDataManager.SaveCalibrationInput (Provider.CalibrationInput);
			}
			
		}

		private void ProgressDialogCancelled(object sender, EventArgs e)
		{
			FragmentManager.PopBackStack ();
		}
	}
}
