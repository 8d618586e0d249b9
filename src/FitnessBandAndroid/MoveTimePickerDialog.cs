/*
 * Dialog that lets the user pick hours and minutes from two spinners whose rows come from a
 * MoveTimePickerProvider. When Set is tapped, it hands the chosen row indexes to a callback. The
 * provider and callback are supplied only through the two-argument constructor. The spinners are
 * filled on the first OnResume, and any selection change records both spinner positions. Cancel
 * closes the dialog without calling back.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	/// <summary>
	/// Picker for customized time in move to goal.
	/// </summary>
	public class MoveTimePickerDialog : DialogFragment
	{
		/// <summary>
		/// Optional; btnSetPressed skips it when null.
		/// </summary>
		Action<int, int> Callback;

		public MoveTimePickerProvider Provider;

		Spinner hourSpinner;
		Spinner minuteSpinner;

		int hours;
		int minutes;

		/// <summary>
		/// An instance built this way has no Provider, so OnResume dismisses it at once.
		/// </summary>
		public MoveTimePickerDialog ()
		{
		}

		public MoveTimePickerDialog (MoveTimePickerProvider provider, Action<int, int> callback)
		{
			this.Provider = provider;
			this.Callback = callback;
		}

		public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			var dialog = new Android.App.Dialog (Activity);
			dialog.SetTitle (Vernacular.Catalog.GetString ("Select your move time"));
			dialog.SetContentView(Resource.Layout.MoveTimePickerDialog);
			return dialog;
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container,Bundle savedInstanceState)
		{

			var view = inflater.Inflate(Resource.Layout.MoveTimePickerDialog, container);
			if (view != null)
			{
				hourSpinner = view.FindViewById<Spinner> (Resource.Id.spnHours);
				minuteSpinner = view.FindViewById<Spinner> (Resource.Id.spnMinutes);

				var btnCancel = view.FindViewById<Button> (Resource.Id.fitnessband_btn_dialogcancel);
				btnCancel.Click += (sender, e) => btnCancelPressed ();

				var btnSet = view.FindViewById<Button> (Resource.Id.fitnessband_btn_dialogset);
				btnSet.Click += (sender, e) => btnSetPressed ();
			}
			return view;
      
		}



		public override void OnResume ()
		{
			base.OnResume ();

			// Without a provider there are no rows to show, so the dialog closes before
			// SetupSpinners would use the null provider.
			if (Provider == null)
			{
				Dismiss ();
				return;
			}

			// Filling only while the adapter is unset keeps a later resume from rebuilding the
			// lists and subscribing ItemSelected a second time.
			if (hourSpinner.Adapter == null)
				SetupSpinners ();
		}

		/// <summary>
		/// Component 0 feeds the hour spinner and component 1 the minute spinner. Each spinner gets
		/// one row per provider title and starts at the provider's starting index.
		/// </summary>
		void SetupSpinners()
		{
			List<string> hourItems = new List<string> ();
			for (int i = 0; i < Provider.GetRowCount (0); i++)
			{
				hourItems.Add (Provider.GetTitleForRow (0, i));
			}
			hourSpinner.Adapter = new ArrayAdapter (Activity, Android.Resource.Layout.SimpleListItem1, hourItems);
			hourSpinner.ItemSelected += SpinnerItemSelected;
			hourSpinner.SetSelection (Provider.GetStartingIndexForComponent (0));

			List<string> minuteItems = new List<string> ();
			for (int i = 0; i < Provider.GetRowCount (1); i++)
			{
				minuteItems.Add (Provider.GetTitleForRow (1, i));
			}
			minuteSpinner.Adapter = new ArrayAdapter (Activity, Android.Resource.Layout.SimpleListItem1, minuteItems);
			minuteSpinner.ItemSelected += SpinnerItemSelected;
			minuteSpinner.SetSelection (Provider.GetStartingIndexForComponent (1));
		}

		/// <summary>
		/// Both spinners share this handler, and both positions are read on every change. The
		/// values are row indexes, so the third row gives 2 whatever its title reads.
		/// </summary>
		void SpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			hours = hourSpinner.SelectedItemPosition;
			minutes = minuteSpinner.SelectedItemPosition;
		}

		void btnCancelPressed()
		{
			Dismiss ();
		}

		void btnSetPressed()
		{
			if (Callback != null)
				Callback (hours, minutes);
			Dismiss ();
		}
	}
}
