/*
 * Shows a calibration list for a connected band, where one row opens stride calculation settings
 * and another resets stride calibration to defaults. The screen fragment builds a fresh provider
 * and adapter on every resume and leaves as soon as it finds the band disconnected. Taps go
 * through the adapter's position-to-path mapping, and the row number picks the action. The adapter
 * fills one simple title cell per row from the provider.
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
	/// <summary>
	/// Fragment for the calibration list; RowSelected needs Adapter, which OnResume sets, so taps
	/// only work once the fragment has resumed.
	/// </summary>
	public class CalibrateSettingsScreen : FitnessBandFragment
	{
		CalibrateSettingsListProvider Provider;
		CalibrateSettingsAdapter Adapter;
		private ListView lstSettings;
		
		public CalibrateSettingsScreen () : base ()
		{
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The view is inflated with no parent, so layout params from the container are not
			// applied.
			View view = inflater.Inflate (Resource.Layout.CalibrateSettings, null);
			
			if (view != null) {
				// lstSettings is only set when inflation succeeds, but OnResume uses it without a
				// check.
				lstSettings = view.FindViewById<ListView> (Android.Resource.Id.List);
				lstSettings.ItemClick += (sender, e) => {
					RowSelected (e.Position);
				};
			}
			
			return view;
		}
		
		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}
		
		public override void OnResume()
		{
			base.OnResume ();
			
			// Provider and adapter are rebuilt on each resume, so rows reflect current state
			// whenever the screen returns to the front.
			Provider = new CalibrateSettingsListProvider ();
			Adapter = new CalibrateSettingsAdapter(Activity, Provider);
			lstSettings.Adapter = Adapter;
			
			bool connected = BusinessLayer.IsFitnessBandConnected ();
			// With no band connected, a toast is shown and this fragment is popped; the title
			// below is still set in the same call.
			if (!connected) {
				Toaster (FitnessBandService.ReplaceTextForProduct( Catalog.GetString ("Device is not connected")), false);
				FragmentManager.PopBackStack ();
			}
			
			Activity.SetProximaTitle (Catalog.GetString ("CALIBRATE"), null);
		}
		
		public override void OnPause()
		{
			base.OnPause ();
		}
				
		void RowSelected(int position)
		{
			// The flat list position becomes a section/row path, and only the row number is used
			// to pick the action.
			var path = Adapter.ConvertPositionToIndexPath (position);
			switch ((CalibrateSettingsListProvider.CalibrateListRows)path.Row) {
			case (CalibrateSettingsListProvider.CalibrateListRows.StrideCalculationRow):
				GoToStrideCalculationSettingsScreen ();
				break;
			case (CalibrateSettingsListProvider.CalibrateListRows.StrideResetRow):
				// The success toast appears as soon as this call returns; nothing here checks its
				// outcome.
				SyncingLayer.Instance.SetFitnessBandCalibrationToDefaults ();
				Toast.MakeText (Activity, Catalog.GetString ("Stride has been successfully reset to default values"), ToastLength.Long).Show ();
				break;
			}
		}
		
		
		void GoToStrideCalculationSettingsScreen()
		{
			// Swaps this screen out of fragment_container and puts the change on the back stack,
			// so Back returns to the calibration list.
			var fragment = new StrideCalculationSettingsScreen ();
			FragmentManager
				.BeginTransaction ()
				.AddStandardFragmentTransactionAnimations ()
					.Replace (Resource.Id.fragment_container, fragment)
					.AddToBackStack (null).Commit ();
		}
	}
	
	/// <summary>
	/// Adapter that renders each calibration row as a single title cell.
	/// </summary>
	class CalibrateSettingsAdapter : BaseSettingsAdapter
	{
		
		public CalibrateSettingsAdapter (Context context, CalibrateSettingsListProvider provider) : base (context, provider)
		{
		}

		/// <summary>
		/// Hides the base Provider with its typed form; the 'as' cast yields null if the base holds
		/// some other provider type.
		/// </summary>
		public new CalibrateSettingsListProvider Provider {
			get {
				return base.Provider as CalibrateSettingsListProvider;
			}
		}
		
		public override Android.Views.View GetView (IndexPath path)
		{
			// A new cell is inflated for every call; no recycled view is reused.
			Android.Views.View view = View.Inflate(Context, Resource.Layout.CalibrateCell, null);
			
			
			if (view != null)
			{
				TextView statusLabel = view.FindViewById<TextView> (Resource.Id.CellTitle);
				statusLabel.Text = Provider.GetTextForRow (path.Section, path.Row);
			}
			
			return view;
		}
	}
}
