/*
 * Shows a dialog with one spinner of country names from a CountryPickerProvider and returns the
 * chosen FenrevioCountry through a callback. OnResume fills the spinner and selects the provider's
 * starting row. Each selection event stores the country at that row, and Set passes the stored
 * value to the callback before dismissing.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using bellalio;
using Vernacular;
using Android.App;
using Dialog = Android.App.Dialog;

namespace FitnessBandAndroid
{

	public class CountryPickerDialog : Android.Support.V4.App.DialogFragment
	{
		/// <summary>
		/// Receives the chosen country when Set is pressed; when null, Set only dismisses.
		/// </summary>
		Action<FenrevioCountry> Callback;
		public CountryPickerProvider Provider;

		FenrevioCountry country;

		Spinner spinner;

		/// <summary>
		/// This constructor leaves Provider null, so OnResume dismisses the dialog at once.
		/// </summary>
		public CountryPickerDialog()
		{
		}

		public CountryPickerDialog(CountryPickerProvider provider, Action<FenrevioCountry> callback)
		{
			Provider = provider;
			Callback = callback;
		}
			
		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			Dialog dialog = new Dialog(Activity);
			dialog.SetTitle(Catalog.GetString("Select your country"));

			// Inflate Layout
			dialog.SetContentView(Resource.Layout.dialog_weight_picker);
			return dialog;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.dialog_country_picker, container);

			if (view != null)
			{
				spinner = view.FindViewById<Spinner>(Resource.Id.countryPicker);

				var cancelButton = view.FindViewById<Button>(Resource.Id.btnCancel);
				cancelButton.Click += (sender, e) =>
				{
					btnCancelPressed();
				};

				var setButton = view.FindViewById<Button>(Resource.Id.btnSet);
				setButton.Click += (sender, e) =>
				{
					btnSetPressed();
				};
			}

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();
			if (Provider == null)
			{
				Dismiss();
				return;
			}
			SetupSpinners();
		}

		void SetupSpinners()
		{
			// Titles come from component 0 of the provider, one per row, in row order.
			var rowTitles = new List<string>();

			for (int i = 0; i < Provider.GetRowCount(0); i++)
			{
				rowTitles.Add(Provider.GetTitleForRow(0, i));
			}
			spinner.Adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, rowTitles);
			spinner.ItemSelected += SpinnerItemSelected;
			spinner.SetSelection(Provider.GetStartingIndexForComponent(0)); // onItemSelected
		}

		void SpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			var lbIndex = spinner.SelectedItemPosition;
			country = Provider.CountryAtRow(lbIndex);
		}

		void btnCancelPressed()
		{
			Dismiss();
		}

		/// <summary>
		/// country is still null if no selection event has arrived; the callback receives whatever
		/// is stored.
		/// </summary>
		void btnSetPressed()
		{
			if (Callback != null)
				Callback(country);
			Dismiss();
		}

	}
}
