/*
 * Shows a prototype menu as a tappable list and opens the matching screen activity for each entry.
 * Entries whose screen is not a known type open a generic placeholder screen instead.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Views;
using FitnessBandCore;
using System;
using Android.Content;

namespace FitnessBandAndroid
{
	public  class ProtoListScreen : ListFragment {
        /// <summary>
        /// Built once per fragment instance, and the click handler indexes this same array by row
        /// position. Rows stay aligned because the adapter is given this array too.
        /// </summary>
        NavItem [] navItems = Navigation.PrototypeList();

		public ProtoListScreen() {
		}

		public override void OnCreate (Bundle bundle) {
			base.OnCreate (bundle);
			// SimpleListItem1 rows show each NavItem's ToString() text.
			ListAdapter = new ArrayAdapter<NavItem>(Activity, Android.Resource.Layout.SimpleListItem1, navItems);
			SetHasOptionsMenu (true);
		}

		public override void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater) {
			base.OnCreateOptionsMenu (menu, inflater);
			inflater.Inflate (Resource.Menu.Fragment, menu);
		}

		public override void OnListItemClick(ListView l, View v, int position, long id) {
			base.OnListItemClick(l, v, position, id);
			NavItem navItem = navItems[position];
			Intent intent = null;
			// The name is resolved as "FitnessBandAndroid." plus screen, with no assembly name, so
			// only types reachable that way count. An empty screen or an unresolved name falls
			// back to the placeholder screen, which gets the entry's title as an extra.
			if (navItem.screen == string.Empty || Type.GetType("FitnessBandAndroid." + navItem.screen) == null) {
				intent = new Intent(Activity, typeof(ProtoDefaultScreen));
				intent.PutExtra("Title", navItem.title);
			} else {
                intent = new Intent(Activity, Type.GetType("FitnessBandAndroid." + navItem.screen));
			}
            StartActivity(intent);
		}
	}


    [Activity(Label = "ProtoDefaultScreen")]
    public class ProtoDefaultScreen : Activity
    {
        public ProtoDefaultScreen()
        {
        }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.DefaultScreen);
            var titleView = FindViewById<TextView>(Resource.Id.default_screen_title);
            // Shows "Debug" when no "Title" extra was passed.
            titleView.Text = this.Intent.GetStringExtra("Title") ?? "Debug";
        }
    }   
}
