/*
 * Lets the user pick which band model to set up, then hands off to that model's startup flow. The
 * fragment loads the stored band setting on resume and writes it back on pause. A row tap saves a
 * device type string in preferences and opens a StartupScreen with the matching model. The adapter
 * draws seven rows of logo and band images, decoding each bitmap on a background thread once its
 * view has a size. The bitmap is applied on the main looper only if the view still belongs to the
 * same position. A separate list provider returns a fixed table of one section with two rows.
 */
using System;
using FitnessBandCore;
using Vernacular;
using bellalio;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Webkit;
using Android.App;
using Android.OS;

namespace FitnessBandAndroid
{
	public class SetupDeviceScreen : FitnessBandFragment
	{
		public FitnessBandSetting Setting {get; set;}

		SetupDeviceScreenAdapter Adapter;

		ListView lstSettings;

		public SetupDeviceScreen ()
		{
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// This screen runs without the action bar.
			Activity.ActionBar.Hide ();
			var view = inflater.Inflate (Resource.Layout.SetupDeviceScreen, null);

			if (view != null) {
				lstSettings = view.FindViewById<ListView> (Resource.Id.listView);
				lstSettings.ItemClick += (sender, e) => {
					RowSelected (e.Position);
				};
			}

			return view;
		}

		public override void OnResume ()
		{
			base.OnResume ();

			// A new adapter is attached on every resume, so the rows are rebuilt whenever the
			// screen comes back.
			Adapter = new SetupDeviceScreenAdapter (Activity);
			lstSettings.Adapter = Adapter;

			Setting = BusinessLayer.GetFitnessBandSetting ();
		}

		public override void OnPause ()
		{
			base.OnPause ();

			// The setting is written back only if OnResume managed to load one.
			if (Setting != null) {
				BusinessLayer.SetFitnessBandWatchSetting (Setting, false);
			}
		}

		public void RowSelected (int position)
		{
			// The row, not the raw position, selects the device; with a single section the two are
			// the same for positions 0 to 6.
			var indexPath = Adapter.ConvertPositionToIndexPath (position);
			switch (indexPath.Row) {
			case 0:
				// Each case follows the same pattern: store the type string, then show the startup
				// flow for that model, starting at model index 0.
				SetDeviceType ("vue");
				if (Activity is NavigationDrawerActivity) {

					
					var startupScreen = new StartupScreen ();
					startupScreen.MyModel = new VueStartupScreenModel ();
					startupScreen.MyModelIndex = 0;

					(Activity as NavigationDrawerActivity).SetMainFragment (startupScreen, true, false);
				}

				break;
			case 1:
				SetDeviceType ("link");
				if (Activity is NavigationDrawerActivity) {


					var startupScreen = new StartupScreen ();
					startupScreen.MyModel = new LinkStartupScreenModel ();
					startupScreen.MyModelIndex = 0;

					(Activity as NavigationDrawerActivity).SetMainFragment (startupScreen, true, false);
				}

				break;
			case 2:
				SetDeviceType ("classic");
				if (Activity is NavigationDrawerActivity) {


					var startupScreen = new StartupScreen ();
					startupScreen.MyModel = new ClassicStartupScreenModel ();
					startupScreen.MyModelIndex = 0;

					(Activity as NavigationDrawerActivity).SetMainFragment (startupScreen, true, false);
				}

				break;
			case 3:
				SetDeviceType ("duo_round");
				if (Activity is NavigationDrawerActivity) {

					var startupScreen = new StartupScreen ();
					startupScreen.MyModel = new DuoStartupScreenModel ();
					startupScreen.MyModelIndex = 0;

					(Activity as NavigationDrawerActivity).SetMainFragment (startupScreen, true, false);
				}

				break;
			case 4:
				SetDeviceType ("axis");
				if (Activity is NavigationDrawerActivity) {


					var startupScreen = new StartupScreen ();
					startupScreen.MyModel = new AxisStartupScreenModel ();
					startupScreen.MyModelIndex = 0;

					(Activity as NavigationDrawerActivity).SetMainFragment (startupScreen, true, false);
				}

				break;
			case 5:
				SetDeviceType ("active");
				if (Activity is NavigationDrawerActivity) {


					var startupScreen = new StartupScreen ();
					startupScreen.MyModel = new ActiveStartupScreenModel ();
					startupScreen.MyModelIndex = 0;

					(Activity as NavigationDrawerActivity).SetMainFragment (startupScreen, true, false);
				}

				break;
			case 6:
				SetDeviceType ("act");
				if (Activity is NavigationDrawerActivity) {


					var startupScreen = new StartupScreen ();
					startupScreen.MyModel = new ActStartupScreenModel ();
					startupScreen.MyModelIndex = 0;

					(Activity as NavigationDrawerActivity).SetMainFragment (startupScreen, true, false);
				}

				break;
			}
		}

		/// <summary>
		/// The saved type string is the value read back later under CONNECTED_DEVICE_TYPE.
		/// </summary>
		public void SetDeviceType (string type)
		{
			CrossPrefs.putString (FitnessBandCore.PrefConsts.CONNECTED_DEVICE_TYPE, type);
		}
	}

	public class SetupDeviceScreenAdapter : BaseAdapter
	{
		Context Context;

		/// <summary>
		/// Width-to-height ratios for the logos; GetView multiplies a 60-unit height by these to
		/// get each logo's width.
		/// </summary>
		public const double ActiveLogoRatio = 6.175;
		public const double ActLogoRatio = 4.5;
		public const double VueLogoRatio = 4.5;
		public const double ClassicLogoRatio = 8.75;
		public const double DuoLogoRatio = 4.5;
		public const double AxisLogoRatio = 6.5;

		const int RowCount = 5;
		const int SectionCount = 1;

		public SetupDeviceScreenAdapter (Context context)
		{
			Context = context;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return null;
		}

		public override int Count {
			get {
				// 5 times 1 plus 2 gives 7 rows, matching the seven cases (0 to 6) in GetView and
				// RowSelected.
				return (RowCount * SectionCount) + 2;
			}
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			// Views are recycled, so a reused view may still be waiting for an image meant for an
			// earlier position.
			var view = convertView;
			if (view == null) {
				view = View.Inflate (Context, Resource.Layout.SetupDeviceScreenItem, null);
			}

			ImageView logo = view.FindViewById<ImageView> (Resource.Id.logo);
			ImageView band = view.FindViewById<ImageView> (Resource.Id.picture);

			int logoResource = 0;
			int bandResource = 0;
			double ratio = 0;
			var indexPath = ConvertPositionToIndexPath (position);
			// The position is tagged on both image views so that late bitmap callbacks can tell
			// whether the view has since been reused.
			logo.Tag = new Java.Lang.Integer (position);
			band.Tag = new Java.Lang.Integer (position);

			switch (indexPath.Row) {
			case 0:
				logoResource = Resource.Drawable.vueLogoActive;
				bandResource = Resource.Drawable.vueBandActive;

				ratio = VueLogoRatio;
				break;
			case 1:
				logoResource = Resource.Drawable.linkLogoActive;
				bandResource = Resource.Drawable.linkBandActive;

				ratio = 4.5;
				break;
			case 2:
				logoResource = Resource.Drawable.classicLogoActive;
				bandResource = Resource.Drawable.classicBandActive;

				ratio = ClassicLogoRatio;
				break;
			case 3:
				logoResource = Resource.Drawable.duoLogoActive;
				bandResource = Resource.Drawable.duoBandActive;

				ratio = DuoLogoRatio;
				break;
			case 4:
				logoResource = Resource.Drawable.axisLogoActive;
				bandResource = Resource.Drawable.axisBandActive;

				ratio = AxisLogoRatio;
				break;
			case 5:
				logoResource = Resource.Drawable.activeLogoActive;
				bandResource = Resource.Drawable.activeBandActive;

				ratio = ActiveLogoRatio;
				break;
			case 6:
				logoResource = Resource.Drawable.actLogoActive;
				bandResource = Resource.Drawable.actBandActive;

				ratio = ActLogoRatio;
				break;
			}

			new System.Threading.Thread (new System.Threading.ThreadStart (() => {
				// The target size is unknown until layout, so the thread polls every 25 ms until
				// the view has a non-zero width and height.
				while (logo.Width == 0 || logo.Height == 0) {
					System.Threading.Thread.Sleep (25);
				}

				// The bitmap is decoded at a size sampled to fit the laid-out view, off the UI
				// thread.
				Bitmap logoBitmap = CrossImage.DecodeSampledBitmapFromResource (Context.Resources, logoResource, logo.Width, logo.Height);

				// Views may only be changed on the main thread, so the result is posted to the
				// main looper.
				new Android.OS.Handler (Application.Context.MainLooper).Post (() => {
					// If the tag no longer matches this position, the view was recycled for
					// another row and this bitmap is dropped.
					if (logo.Tag == null || logo.Tag.ToString () != position.ToString ()) return;
					LinearLayout.LayoutParams layout = (LinearLayout.LayoutParams)logo.LayoutParameters;
					// For example, the classic logo with ratio 8.75 gets width 525 and height 60.
					layout.Width = (int)(60.0 * ratio);
					layout.Height = 60;

					// Row 2 (classic) uses a negative left margin of -46; every other logo uses
					// 15.
					if (indexPath.Row == 2) {
						layout.LeftMargin = -46;
					} else {
						layout.LeftMargin = 15;
					}
					logo.LayoutParameters = layout;

					logo.SetImageBitmap (logoBitmap);
				});
			})).Start ();

			// This repeats the same wait, decode and post sequence for the band picture, without
			// any layout changes.
			new System.Threading.Thread (new System.Threading.ThreadStart (() => {
				while (band.Width == 0 || band.Height == 0) {
					System.Threading.Thread.Sleep (25);
				}

				Bitmap bandBitmap = CrossImage.DecodeSampledBitmapFromResource (Context.Resources, bandResource, band.Width, band.Height);

				new Android.OS.Handler (Application.Context.MainLooper).Post (() => {
					if (band.Tag == null || band.Tag.ToString () != position.ToString ()) return;
					band.SetImageBitmap (bandBitmap);
				});
			})).Start ();

			return view;
		}

		public IndexPath ConvertPositionToIndexPath (int position)
		{
			int test = 0;

			for (int i = 0; i < SectionCount; i++) {

				int c = RowCount;

				// Each section covers RowCount plus 2 positions. For example, position 3 gives (0,
				// 3) and position 6 gives (0, 6).
				if (position < (c + test + 2)) {
					return new IndexPath (i, position - test);
				}

				test += c + 2;
			}

			// Positions past the last section return (-1, -1), which matches no case in either
			// switch.
			return new IndexPath (-1, -1);
		}
	}

	/// <summary>
	/// Provides one section of two fixed rows with detail text and empty header and footer text;
	/// rows other than 0 and 1 return an empty string.
	/// </summary>
	public class SetupDeviceScreenListProvider : ListProvider
	{
		public SetupDeviceScreenListProvider (BusinessLayer businessLayer)
		{
			BusinessLayer = businessLayer;
		}

		public BusinessLayer BusinessLayer { get; set; }

		public override int GetRowCount (int section)
		{
			return 2;
		}

		public override int GetSectionCount ()
		{
			return 1;
		}

		public override string GetSectionHeaderText (int section)
		{
			return string.Empty;
		}

		public override string GetSectionFooterText (int section)
		{
			return string.Empty;
		}

		public override string GetTextForRow (int section, int row)
		{
			switch (row) {
			case 0:
				return "Row 1";
			case 1:
				return "Row 2";
			default:
				return string.Empty;
			}
		}

		public override string GetDetailTextForRow (int section, int row)
		{
			switch (row) {
			case 0:
				return "Detail 1";
			case 1:
				return "Detail 2";
			default:
				return string.Empty;
			}
		}
	}
}
