/*
 * Dialog that lists wake-up window titles from a WakeUpWindowPickerProvider in a spinner and
 * returns the chosen index through a callback. The spinner is filled from provider section 0 on
 * resume and starts at the provider's starting index. Set passes the chosen index to the callback
 * and closes the dialog; Cancel only closes it.
 */
using System;
using System.Collections.Generic;

using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.OS;
using Android.Support.V4.App;


using Vernacular;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	public class WakeUpWindowPickerDialog : Android.Support.V4.App.DialogFragment
	{
		private Spinner spinner;
		
		public WakeUpWindowPickerProvider Provider;
		private Action<int> Callback;
		
		/// <summary>
		/// Stays 0 until the spinner reports a selection.
		/// </summary>
		private int selectedWindow;
		
		/// <summary>
		/// The framework uses this parameterless constructor when it recreates the dialog; the
		/// provider and callback are then missing, and OnResume closes the dialog.
		/// </summary>
		public WakeUpWindowPickerDialog ()
		{
		}
		
		public WakeUpWindowPickerDialog (WakeUpWindowPickerProvider provider, Action<int> callback) : base()
		{
			Provider = provider;
			Callback = callback;
		}
		
		public override Dialog OnCreateDialog (Bundle savedInstanceState)
		{
			Dialog dialog = new Dialog (Activity);
			dialog.SetTitle (Catalog.GetString ("Select a wake up window"));
			dialog.SetContentView (Resource.Layout.WakeUpWindowPicker);
			return dialog;
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate (Resource.Layout.WakeUpWindowPicker, container);
			
			if (view != null) {
				spinner = view.FindViewById<Spinner>(Resource.Id.spinner);
				
				Button btnCancel = view.FindViewById<Button> (Resource.Id.btnActionCancel);
				btnCancel.Click += (object sender, EventArgs e) => {
					btnCancelPressed ();
				};
				
				Button btnSet = view.FindViewById<Button> (Resource.Id.btnActionSet);
				btnSet.Click += (object sender, EventArgs e) => {
					btnSetPressed ();
				};
			}
			return view;
		}
		
		public override void OnResume()
		{
			base.OnResume ();
			
			// With no provider, there is nothing to list, so the dialog closes right away.
			if (Provider == null) {
				Dismiss ();
				return;
			}
			
			SetupSpinners ();
		}
		
		void SetupSpinners()
		{
			var windows = new List<string> ();
			// Rows of section 0 become spinner entries in order, so a spinner index equals the
			// provider row index.
			for (int i=0; i < Provider.GetRowCount(0); i++)
			{
				windows.Add (Provider.GetTitleForRow (0, i));
			}
			
			spinner.Adapter = new ArrayAdapter (Activity, Android.Resource.Layout.SimpleSpinnerItem, windows);
			spinner.ItemSelected += SpinnerItemSelected;
			spinner.SetSelection (Provider.GetStartingIndexForComponent (0));
		}
		
		void SpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			// Reads the spinner's own current position, not the event arguments.
			selectedWindow = spinner.SelectedItemPosition;
		}

		private void btnCancelPressed()
		{
			Dismiss ();
		}
		
		private void btnSetPressed()
		{
			// Cancel skips this, so the callback only ever hears about a confirmed choice.
			if (Callback != null) {
				Callback.Invoke (selectedWindow);
			}
			Dismiss ();
		}
	}
}
