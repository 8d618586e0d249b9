/*
 * Shows a navigable list of "about" sections built from the bundled about.json asset. NewInstance
 * stores a section index in the fragment arguments, and OnCreate reads it back to build the view
 * model. OnViewCreated wraps the model's sections and static rows in a list provider, and the
 * adapter reads row text from it. A row tap can open another AboutScreen for a section, toggle
 * server logging after repeated taps on the app version row, or open a legal screen for a row
 * inside a section. A custom action bar title is shown on appear and turned off on disappear.
 */
using System;
using FitnessBandCore;
using Vernacular;
using bellalio;
using System.IO;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.OS;
using Newtonsoft.Json;

namespace FitnessBandAndroid
{
	public class AboutScreen : FitnessBandFragment
	{
		ImageView imageView;
		ListView listView;
		/// <summary>
		/// Section index taken from the arguments, or -1 when the fragment was created without
		/// arguments.
		/// </summary>
		int section;
		AboutScreenListViewModel viewModel;
		AboutScreenListAdapter listAdapter;
		AboutScreenListProvider listProvider;

		const string sectionKey = "section";
		/// <summary>
		/// Counts taps on the "App Version:" row; it is reset to zero each time it reaches ten.
		/// </summary>
		int versionTaps;
		const bool SHOULD_SHOW_DEBUG_ALWAYS = false;
		static bool shouldShowDebug = false;

		public AboutScreen ()
		{
		}

		public static AboutScreen NewInstance (int section)
		{
			var args = new Bundle ();
			args.PutInt (sectionKey, section);

			return new AboutScreen { Arguments = args };
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			if (Arguments == null) {
				section = -1;
			} else {
				section = Arguments.GetInt (sectionKey);
			}

			// AboutJsonString opens the asset through Activity, so the fragment must already be
			// attached when this runs.
			viewModel = new AboutScreenListViewModel (section, AboutJsonString (), BusinessLayer, Activity);
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate (Resource.Layout.AboutScreen, container, false);
		}

		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			listView = view.FindViewById<ListView> (Resource.Id.listView);

			listProvider = new AboutScreenListProvider (viewModel.AboutSections, viewModel.StaticRows);
			listAdapter = new AboutScreenListAdapter (listProvider, Activity);

			listView.Adapter = listAdapter;

			listView.ItemClick += (sender, e) => {
				nextScreen (e.Position);
			};

			// Only compliance pages look up the image view and show the logo.
			if (viewModel.isCompliance) {
				imageView = this.View.FindViewById<ImageView> (Resource.Id.imageView);
				imageView.SetImageResource (Resource.Drawable.logo);
			}
		}

		public override void OnResume ()
		{
			base.OnResume ();
		}

		protected override void OnAppear (bool animated)
		{
			base.OnAppear (animated);

			var title = new ProximaTextView (Activity) {
				Text = viewModel.Title,
			};

			title.SetTextColor (CrossColor.Named424242);
			title.SetTextSize (Android.Util.ComplexUnitType.Sp, 14);
			title.SetTypeface (title.Typeface, TypefaceStyle.Bold);

			// The title is centred in the action bar and sized to its text.
			ActionBar.LayoutParams layout = new ActionBar.LayoutParams (ActionBar.LayoutParams.WrapContent, ActionBar.LayoutParams.WrapContent, GravityFlags.Center);
			Activity.ActionBar.SetCustomView (title, layout);
			Activity.ActionBar.SetDisplayShowCustomEnabled (true);
		}

		protected override void OnDisappear (bool animated)
		{
			base.OnDisappear (animated);

			// Without this, the custom title would stay in the shared action bar for whichever
			// screen appears next.
			Activity.ActionBar.SetDisplayShowCustomEnabled (false);
		}

		void nextScreen (int row)
		{
			// On the root page, rows up to Count minus StaticRows open a child AboutScreen whose
			// section is the tapped row. For example, with 6 rows and 2 static rows, rows 0 to 4
			// open a section. Other rows fall through to the version check.
			if (viewModel.IsRootPage () && row <= listView.Count - viewModel.StaticRows) {
				ActivityCheck (NewInstance (row));
			} else if (listProvider.GetTextForRow (0, row).Contains ("App Version:")) {
				versionTaps += 1;

				// On the tenth tap, the debug flag and BaseRestRequest logging are flipped
				// together, and a toast reports the new state.
				if (versionTaps == 10) {
					versionTaps = 0;

					if (viewModel.ShouldShowDebug) {
						viewModel.ShouldShowDebug = false;
						BaseRestRequest.LogsEnabled = false;

						Alert (Catalog.GetString ("Server logs disabled"));
					} else {
						viewModel.ShouldShowDebug = true;
						BaseRestRequest.LogsEnabled = true;

						Alert (Catalog.GetString ("Server logs enabled"));
					}
				}
			} else if (!viewModel.IsRootPage ()) {
				ActivityCheck (AboutScreenLegal.NewInstance (viewModel.Section, row));
			}
		}

		void ActivityCheck (FitnessBandFragment screen)
		{
			// Navigation happens only when the host is a NavigationDrawerActivity; otherwise the
			// tap does nothing.
			if (Activity is NavigationDrawerActivity && screen != null) {
				(Activity as NavigationDrawerActivity).SetMainFragment (screen, true, false);
			}
		}

		void Alert (string text)
		{
			Toast.MakeText (Activity, text, ToastLength.Short).Show ();
		}

		public string AboutJsonString ()
		{
			string text;
			// The using block disposes the reader and the asset stream it wraps once the whole
			// file has been read into memory.
			using (StreamReader sr = new StreamReader (Activity.Assets.Open ("about.json"))) {
				text = sr.ReadToEnd ();
			}
			return text;
		}
	}

	class AboutScreenListAdapter : BaseAdapter
	{
		AboutScreenListProvider listProvider;
		Android.Content.Context context;

		public AboutScreenListAdapter (AboutScreenListProvider listProvider, Android.Content.Context context)
		{
			this.context = context;
			this.listProvider = listProvider;
		}

		/// <summary>
		/// Clicks are handled by position in AboutScreen, so no item object or id is needed.
		/// </summary>
		public override Java.Lang.Object GetItem (int position)
		{
			return null;
		}

		public override long GetItemId (int position)
		{
			return 0;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var view = LayoutInflater.From (context).Inflate (Resource.Layout.ListItemWithChevron, null);

			TextView textView = view.FindViewById<TextView> (Resource.Id.cellForRowTextView);
			textView.Text = listProvider.GetTextForRow (0, position);

			// A chevron marks navigable rows. For example, with 6 rows and staticRows 2, positions
			// 0 to 4 get a chevron and position 5 does not.
			bool isNavRow = position < listProvider.GetRowCount (0) - (listProvider.staticRows - 1);

			ImageView chevronView = view.FindViewById<ImageView> (Resource.Id.chevronView);

			if (isNavRow) {
				chevronView.Visibility = ViewStates.Visible;
			} else {
				chevronView.Visibility = ViewStates.Invisible;
			}

			view.SetBackgroundColor (CrossColor.TableDefaultBackgroundColor);

			return view;
		}

		public override int Count {
			get {
				return listProvider.GetRowCount (0);
			}
		}
	}
}
