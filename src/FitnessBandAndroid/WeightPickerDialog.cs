/*
 * Dialog with one spinner for picking a weight, reporting the result in kilograms through a
 * callback. The dialog registers itself as the provider's callbacks. Each selection sends the row
 * index to the provider, which answers through WeightPickedKg, and Set passes the stored value on.
 * The fragment instance is retained across configuration changes.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using Vernacular;
using Android.Content;
using System.Collections.Generic;

namespace FitnessBandAndroid
{

	public class WeightPickerDialog : DialogFragment, WeightPickerCallbacks
	{
		Action<double> Callback;
		WeightPickerProvider Provider;

		/// <summary>
		/// Stays 0.0 until the provider calls WeightPickedKg.
		/// </summary>
		double selectedWeightKg = 0.0;

		Spinner weightSpinner;

		public WeightPickerDialog()
		{
		}

		public WeightPickerDialog(Action<double> callback, WeightPickerProvider provider)
		{
			Callback = callback;
			Provider = provider;
			Provider.Callbacks = this;
			// Retaining keeps Callback and Provider, which are not saved in a bundle, when the
			// activity is recreated.
			RetainInstance = true;
		}

		public override void OnDestroyView()
		{
			// A retained dialog fragment's dialog would otherwise be dismissed as its view is
			// destroyed during a configuration change; clearing the dismiss message prevents that.
			if (Dialog != null && RetainInstance)
				Dialog.SetDismissMessage(null);
			base.OnDestroyView();
		}
			
		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			Dialog dialog = new Dialog(Activity);
			dialog.SetTitle(Catalog.GetString("Weight"));

			// Inflate Layout
			dialog.SetContentView(Resource.Layout.dialog_weight_picker);
			return dialog;
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.dialog_weight_picker, container);

			if (view != null)
			{
				weightSpinner = view.FindViewById<Spinner>(Resource.Id.weightPicker);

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
			// Setup runs only while the current spinner has no adapter, so a plain resume keeps
			// the selection.
			if (weightSpinner.Adapter == null)
				SetupSpinners();
		}

		void SetupSpinners()
		{
			var weights = new List<string>();

			for (int i = 0; i < Provider.GetRowCount(0); i++)
			{
				weights.Add(Provider.GetTitleForRow(0, i));
			}
			weightSpinner.Adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, weights);
			weightSpinner.ItemSelected += SpinnerItemSelected;
			weightSpinner.SetSelection(Provider.GetStartingIndexForComponent(0)); // onItemSelected
		}

		void SpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			var lbIndex = weightSpinner.SelectedItemPosition;
			Provider.SelectedWeightAtRow(lbIndex);
		}

		void btnCancelPressed()
		{
			Dismiss();
		}

		void btnSetPressed()
		{
			if (Callback != null)
				Callback(selectedWeightKg);
			Dismiss();
		}

		public void WeightPickedKg(double weightKg)
		{
			selectedWeightKg = weightKg;
		}

	}
}
