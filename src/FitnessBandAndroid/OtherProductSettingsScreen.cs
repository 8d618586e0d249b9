/*
 * Shows two settings switches in a list and saves a change when a row is tapped. OnResume binds a
 * fresh provider and adapter. For an authenticated user with a loaded user record, it then fetches
 * user details and rebinds both on the UI thread before hiding the progress dialog. Taps go
 * through ItemClicked to the adapter's toggle methods, and a failed or timed-out save flips the
 * switch back and shows an error. OnPause detaches the tap handler and dismisses the dialog.
 */
using System;
using System.Text;

using FitnessBandCore;
using bellalio;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Vernacular;
using HockeyApp.Android;

namespace FitnessBandAndroid
{
    public class OtherProductSettingsScreen : FitnessBandFragment
    {
        ListView lstSettings;
        Android.App.ProgressDialog pd;

        readonly string ERROR_SAVING = Catalog.GetString("There was a problem saving your change. Please check your internet connection and try again.");
        readonly string ERROR_LOADING = Catalog.GetString("There was a problem retrieving one or more settings. Please check your internet connection or select your preferred setting.");

        /// <summary>
        /// Replaced on every resume and again after user details arrive; ItemClicked reads the
        /// current Adapter field, so taps reach whichever adapter was bound last.
        /// </summary>
        FitnessBandCore.OtherProductsSettingsListProvider Provider;
        OtherProductsSettingsAdapter Adapter;


        public OtherProductSettingsScreen()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.LayoutOtherProductSettingsScreen, null);

            if (view != null)
            {
                lstSettings = view.FindViewById<ListView>(Resource.Id.lstOtherProducts);
            }

            return view;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnResume()
        {
            base.OnResume();

            // A new dialog is created on each resume, but it is shown only while the activity
            // exists and is not finishing.
            pd = new Android.App.ProgressDialog(Activity);
            pd.SetMessage(Catalog.GetString("Loading"));

            if (Activity != null && !Activity.IsFinishing)
            {
                pd.Show();
            }

            Provider = new FitnessBandCore.OtherProductsSettingsListProvider(BusinessLayer);
            Adapter = new OtherProductsSettingsAdapter(Activity, Provider);

            Adapter.OnSettingNotFound += HandleSettingNotFound;

            lstSettings.ItemClick += ItemClicked;

            lstSettings.Adapter = Adapter;

            // Without an authenticated user record there is nothing to refresh, so the dialog is
            // hidden at once and the adapter built above stays bound.
            if (BusinessLayer.IsAuthenticated() && BusinessLayer.UserSession.User != null)
            {
                BusinessLayer.GetUserDetails((response) =>
                {
                    GotUserDetails();
                });
            }
            else
            {
                pd.Hide();
            }

            Activity.SetProximaTitle(Vernacular.Catalog.GetString("OTHER IFIT PRODUCTS"));


        }

        public override void OnPause()
        {
            base.OnPause();

            lstSettings.ItemClick -= ItemClicked;

            if (pd != null)
            {
                pd.Dismiss();
            }
        }


        /// <summary>
        /// async void because it is an event handler; the progress indicator stays up until the
        /// save for the tapped row finishes or times out.
        /// </summary>
        async void ItemClicked(object sender, AdapterView.ItemClickEventArgs e)
        {
            ShowProgress();
            // The list position is mapped to a section/row pair, and only the row picks the
            // setting; rows other than 0 and 1 do nothing beyond showing and hiding progress.
            var path = Adapter.ConvertPositionToIndexPath(e.Position);
            var row = path.Row;
            var boolResult = false;

            switch (row)
            {
                //0 = wear with outside
                case 0:
                    try
                    {
                        // A save that takes longer than 10000 ms (10 seconds) counts as a failure
                        // and is logged under the method name.
                        boolResult = await Adapter.ToggleWearWithOutside().TimeoutAfter(10000);
                    }
                    catch (TimeoutException)
                    {
                        APIRequest.LogTimeout("ToggleWearWithOutside", 10000);
                        boolResult = false;
                    }

                    // The toggle flipped the switch before saving, so on failure it is flipped
                    // back without triggering another save, keeping the switch in line with the
                    // stored value.
                    if (!boolResult)
                    { 
                        ShowMessage(ERROR_SAVING);
                        Adapter.ToggleWearWithOutsideSwitch();
                    }
                    break;

                //1 = wear with equipment
                case 1:
                    try
                    {
                        boolResult = await Adapter.ToggleWearWithEquipment().TimeoutAfter(10000);
                    }
                    catch (TimeoutException)
                    {
                        APIRequest.LogTimeout("ToggleWearWithEquipment", 10000);
                        boolResult = false;
                    }

                    if (!boolResult)
                    {
                       ShowMessage(ERROR_SAVING);
                        Adapter.ToggleWearWithEquipmentSwitch();
                    }
                    break;
            }

            HideProgress();
        }

        void GotUserDetails()
        {
            if (Activity == null) return;


            // Rebuilds provider and adapter so the rows are rendered again once details arrive;
            // rebinding the list and hiding the dialog are view work, which Android requires on
            // the UI thread.
            Activity.RunOnUiThread(() =>
                {
                    Provider = new FitnessBandCore.OtherProductsSettingsListProvider(BusinessLayer);
                    Adapter = new OtherProductsSettingsAdapter(Activity, Provider);

                    Adapter.OnSettingNotFound += HandleSettingNotFound;

                    lstSettings.Adapter = Adapter;

                    pd.Hide();

                });
        }

        void HandleSettingNotFound()
        {
            ShowMessage(ERROR_LOADING);
        }
    }
}
