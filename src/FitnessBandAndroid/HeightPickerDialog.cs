/*
 * Dialog with two spinners for picking a height, reporting the result in meters through a
 * callback. The dialog registers itself as the provider's callbacks. A change in either spinner
 * sends both selected indices to the provider, which answers through HeightPickedMeters, and Set
 * passes that stored value on.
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

	public class HeightPickerDialog : DialogFragment, HeightPickerCallbacks
	{
		Action<double> Callback;
		HeightPickerProvider Provider;

		/// <summary>
		/// Stays 0.0 until the provider calls HeightPickedMeters; Set passes whatever is stored.
		/// </summary>
		double selectedHeightMeters = 0.0;

		Spinner mSpinner;
		Spinner cmSpinner;

		/// <summary>
		/// Used when the system recreates the fragment; Provider is then null and OnResume
		/// dismisses.
		/// </summary>
		public HeightPickerDialog()
		{
		}

		/// <summary>
		/// provider must not be null, since it is dereferenced here to receive picked values.
		/// </summary>
		public HeightPickerDialog(Action<double> callback, HeightPickerProvider provider)
		{
			Callback = callback;
			Provider = provider;
			Provider.Callbacks = this;
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			Dialog dialog = new Dialog(Activity);
			dialog.SetTitle(Catalog.GetString("Height"));

			// Inflate Layout
			dialog.SetContentView(Resource.Layout.dialog_height_picker);
			return dialog;
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.dialog_height_picker, container);

			if (view != null)
			{
				mSpinner = view.FindViewById<Spinner>(Resource.Id.heightPicker);
				cmSpinner = view.FindViewById<Spinner>(Resource.Id.cmHeightPicker);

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
			// Spinners are filled only while their adapter is unset, so a plain resume keeps the
			// current selection.
			if (mSpinner.Adapter == null)
				SetupSpinners();
		}

		void SetupSpinners()
		{
			var heightsFt = new List<string>();
			var heightsCm = new List<string>();

			for (int i = 0; i < Provider.GetRowCount(0); i++)
			{
				heightsFt.Add(Provider.GetTitleForRow(0, i));
			}
			mSpinner.Adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, heightsFt);
			mSpinner.ItemSelected += SpinnerItemSelected;
			mSpinner.SetSelection(Provider.GetStartingIndexForComponent(0)); // onItemSelected

			// The second spinner lists component 1 of the provider; both spinners share
			// SpinnerItemSelected.
			for (int i = 0; i < Provider.GetRowCount(1); i++)
			{
				heightsCm.Add(Provider.GetTitleForRow(1, i));
			}
			cmSpinner.Adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, heightsCm);
			cmSpinner.ItemSelected += SpinnerItemSelected;
			cmSpinner.SetSelection(Provider.GetStartingIndexForComponent(1)); // onItemSelected
		}

		/// <summary>
		/// Reads both spinners on every event, so the provider always gets a full pair of indices.
		/// </summary>
		void SpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			var ftIndex = mSpinner.SelectedItemPosition;
			var cmIndex = cmSpinner.SelectedItemPosition;
			Provider.SelectedHeight(ftIndex,cmIndex);
		}

		void btnCancelPressed()
		{
			Dismiss();
		}

		void btnSetPressed()
		{
			if (Callback != null)
				Callback(selectedHeightMeters);
			Dismiss();
		}
			
		public void HeightPickedMeters(double meters)
		{
			selectedHeightMeters = meters;
		}

	}
}
