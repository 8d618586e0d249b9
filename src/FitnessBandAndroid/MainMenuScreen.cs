/*
 * Builds the navigation drawer's main menu as a list of rows. MainMenuScreen creates
 * MainMenuScreenModel from its hosting activity, and that model wraps one SimpleListItemModel per
 * entry (icon, localized title, caret flag, command) in a SimpleListAdapter. Selecting a row
 * passes its position to the model, which forwards it to the adapter, which executes that row's
 * command. Some commands are DrawerNavigationCommands built from an activity type; the others swap
 * a fragment into fragment_container or go through the drawer's SetMainFragment.
 */
using System;
using Android.Widget;
using Android.Views;
using System.Collections.Generic;
using FitnessBandCore;
using bellalio;
using Android.Content;
using Android.Support.V4.App;
using Android.App;

namespace FitnessBandAndroid
{
	/// <summary>
	/// Base for list screens: an adapter that supplies the rows, plus a handler that receives the
	/// position of a selected row.
	/// </summary>
	public abstract class ListScreenModel {
		public IListAdapter Adapter
		{
			get;
			set;
		}

		public abstract void ItemSelected(int position);
	}

	class SimpleListAdapter : ArrayAdapter<SimpleListItemModel>
	{
		public SimpleListAdapter(Context context, List<SimpleListItemModel> models) 
			: base(context, Resource.Layout.simple_list_item_1, models)
		{
		}

		public int LayoutId
		{
			get;
			set;
		}

		/// <summary>
		/// Rows are recycled, and a new view is inflated only when convertView is null. Every field
		/// is then rewritten, so a reused row never keeps the previous item's icon, title or caret;
		/// Invisible keeps the caret's space so titles stay aligned.
		/// </summary>
		public override View GetView (int position, View convertView, ViewGroup parent) {
			if (convertView == null) {
				var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
				convertView = inflater.Inflate (Resource.Layout.simple_list_item_1, null);
			}

			SimpleListItemModel k = GetItem (position);

			if (k != null) {
				convertView.FindViewById<ImageView> (Resource.Id.list_item_image).SetImageResource (k.IconResource);
				convertView.FindViewById<TextView> (Resource.Id.list_item_title).Text = k.Title;
				convertView.FindViewById<ImageView> (Resource.Id.caret_image).Visibility = k.ShowCaret? ViewStates.Visible : ViewStates.Invisible;
			}
			return convertView;
		}

		/// <summary>
		/// Looks up the model at that position and executes its command, so all per-row behaviour
		/// lives in the commands built by MainMenuScreenModel.
		/// </summary>
		public void ItemSelected(int position) {
			SimpleListItemModel item = GetItem (position);
			item.Command.Execute ();
		}
	}

	/// <summary>
	/// Row data: the base class takes the command, and this class adds the icon, title and caret
	/// flag that GetView draws.
	/// </summary>
	class SimpleListItemModel : FitnessBandCore.ListItemModel
	{
		public SimpleListItemModel(int iconResource, string title, bool showCaret, FitnessBandCore.Command command):
            base(command)
		{
			IconResource = iconResource;
			Title = title;
			ShowCaret = showCaret;
		}

		public int IconResource
		{
			get;
			set;
		}

		public string Title 
		{
			get;
			set;
		}

		public bool ShowCaret 
		{
			get;
			set;
		}
	}

	public class MainMenuScreenModel : ListScreenModel
	{
		public MainMenuScreenModel(Context context, Android.Support.V4.App.FragmentManager manager, NavigationDrawerActivity navDrawer, BusinessLayer businessLayer) 
		{
			// homeCommand is also handed to TipsScreen as its HomeCommand, so the same command is
			// used from Tips as from the Home row.
			var homeCommand = new DrawerNavigationCommand(typeof(MainActivity), context);
			var settingsCommand = new FitnessBandCore.ActionCommand(() => 
				{
					var settingsFragment = new SettingsScreen();
					// Settings is shown through the drawer activity's SetMainFragment, with false
					// and true, rather than through a transaction built here.
					navDrawer.SetMainFragment(settingsFragment, false, true);
				});

			var prototypeCommand = new FitnessBandCore.ActionCommand(() => 
				{
					((Activity)context).FragmentManager.BeginTransaction().Replace(Resource.Id.fragment_container, new ProtoListScreen()).AddToBackStack(null).Commit();
				});
			var mainCommand = new DrawerNavigationCommand(typeof(MainActivity), context);
			var statsCommand = new DrawerNavigationCommand(typeof(FitnessBandCore.StatsScreenActivity), context);
			var tipsCommand = new FitnessBandCore.ActionCommand(() => 
				{
					TipsScreen f = new TipsScreen();
					f.HomeCommand = homeCommand;
					if (null != f) {
						// Tips and Change Pic are pushed onto the back stack with the standard
						// animations, so back returns to the fragment shown before.
						manager.BeginTransaction().AddStandardFragmentTransactionAnimations().Replace(Resource.Id.fragment_container, f).AddToBackStack(null).Commit();
					}

				});

			var changeProfilePic = new FitnessBandCore.ActionCommand(() => 
				{
					ChangeProfilePic f = new ChangeProfilePic(context);
					if (null != f) {
						manager.BeginTransaction().AddStandardFragmentTransactionAnimations().Replace(Resource.Id.fragment_container, f).AddToBackStack(null).Commit();
					}

				});

			// Insertion order is row order, so position 0 is Home and 6 is Change Pic; a new row
			// needs only its model and command here, because ItemSelected dispatches by position.
			var items = new List<SimpleListItemModel>();
			items.Add(new SimpleListItemModel(Resource.Drawable.list_play_24, Vernacular.Catalog.GetString("Home"), false, homeCommand));
			items.Add(new SimpleListItemModel(Resource.Drawable.list_play_24, Vernacular.Catalog.GetString("Dashboard"), false, mainCommand));
			items.Add(new SimpleListItemModel(Resource.Drawable.list_play_24, Vernacular.Catalog.GetString("Stats"), false, statsCommand));
			items.Add(new SimpleListItemModel(Resource.Drawable.list_play_24, Vernacular.Catalog.GetString("Settings"), false, settingsCommand));
			items.Add(new SimpleListItemModel(Resource.Drawable.list_play_24, Vernacular.Catalog.GetString("Prototype"), false, prototypeCommand));
			items.Add(new SimpleListItemModel(Resource.Drawable.list_play_24, Vernacular.Catalog.GetString("Tips"), false, tipsCommand));
			items.Add(new SimpleListItemModel(Resource.Drawable.list_play_24, Vernacular.Catalog.GetString("Change Pic"), false, changeProfilePic));
			Adapter = new SimpleListAdapter(context, items);
		}


		/// <summary>
		/// The cast holds because the constructor always assigns a SimpleListAdapter; assigning any
		/// other adapter type to Adapter would make this throw.
		/// </summary>
		public override void ItemSelected(int position) {
			((SimpleListAdapter)Adapter).ItemSelected (position);
		}
	}

	public class MainMenuScreen : ListScreen
	{
		public override void OnCreate(Android.OS.Bundle bundle)
		{
			// The hosting activity is passed as the context and as the drawer, so it must be a
			// NavigationDrawerActivity or the cast throws; Model is set before base.OnCreate runs.
			Model = new MainMenuScreenModel(Activity, Activity.SupportFragmentManager, (NavigationDrawerActivity)Activity, BusinessLayer);
			base.OnCreate(bundle);
		}
	}
}
