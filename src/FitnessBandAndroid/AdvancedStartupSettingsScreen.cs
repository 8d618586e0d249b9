/*
 * Fragment used during band setup that lists advanced startup settings for the connected device
 * type and then moves on to the startup flow. Each time it needs the device type, it reads it from
 * CrossPrefs. OnCreateView uses it to pick the header text, CreateNewProvider uses it to choose
 * the settings list provider that the base class works with, and BtnNext uses it to choose the
 * startup screen model. Row taps are passed to the base class's RowSelected by position. The Next
 * button replaces the main fragment with a StartupScreen that starts after its introduction.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using bellalio;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Views.Animations;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	public class AdvancedStartupSettingsScreen : AdvancedSettingsScreen
    {
        private CrossButton nextButton;

        public AdvancedStartupSettingsScreen() : base()
        {
        }

        /// <summary>
        /// Inflates the settings layout, hooks the list and Next button, and overrides the header
        /// texts for certain device types; other types keep the layout's own title and subtitle.
        /// </summary>
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            Activity.ActionBar.Hide();
            var result = inflater.Inflate(Resource.Layout.advanced_startup_settings_screen, null);
            ListView = result.FindViewById<Android.Widget.ListView>(Resource.Id.settingListView);
            // The adapter position is handed straight to RowSelected, so list rows and provider
            // rows must stay in the same order.
            ListView.ItemClick += (sender, e) => { RowSelected(e.Position); };

            nextButton = new CrossButton(result.FindViewById<Android.Widget.Button>(Resource.Id.btnNext));
            nextButton.Text = Vernacular.Catalog.GetString("Next");
            nextButton.OnClick += BtnNext;

            if (PrefConsts.ACT.Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
            {
                var title_text = result.FindViewById<Android.Widget.TextView>(Resource.Id.tvTitle);
                title_text.Text = Vernacular.Catalog.GetString("CUSTOMIZE YOUR ACT");
                var sub_text = result.FindViewById<Android.Widget.TextView>(Resource.Id.tvSubText);
                // The second argument is a note for translators about keeping the line break.
                sub_text.Text = Vernacular.Catalog.GetString("Choose your sleep settings to\ncomplete your iFit Act setup process.", "\\n is a line break, keep where the break should be");
            }

            // This begins a separate if chain from the ACT check above, so the else-if branch
            // below is still evaluated for an ACT device.
            if (PrefConsts.ACTIVE.Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
            {
                var title_text = result.FindViewById<Android.Widget.TextView>(Resource.Id.tvTitle);
                title_text.Text = Vernacular.Catalog.GetString("CUSTOMIZE YOUR ACTIVE");
                var sub_text = result.FindViewById<Android.Widget.TextView>(Resource.Id.tvSubText);
                sub_text.Text = Vernacular.Catalog.GetString("Set up move time, and sleep settings to\ncomplete your iFit Active setup process.", "\\n is a line break, keep where the break should be");
            }
            else if (FitnessBandService.IsFenrevioDuo() ||
                PrefConsts.VUE.Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)) ||
                PrefConsts.CLASSIC.Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)) ||
                PrefConsts.LINK.Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)) ||
                PrefConsts.AXIS.Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
            {
                var title_text = result.FindViewById<Android.Widget.TextView>(Resource.Id.tvTitle);
                title_text.Text = Vernacular.Catalog.GetString("WHAT DO YOU PREFER?");
                var sub_text = result.FindViewById<Android.Widget.TextView>(Resource.Id.tvSubText);
                sub_text.Text = Vernacular.Catalog.GetString("Customize your settings.");
            }

            return result;
        }

        public override void OnResume()
        {
            // Cleared before base.OnResume runs, so the base class already sees the flag as false
            // during its resume logic.
            ShouldPerformUpdate = false;
            base.OnResume();
        }

        /// <summary>
        /// Maps the stored device type string to a startup provider; DUO_ROUND and DUO_SQUARE share
        /// one provider, and any unmatched value, including null, falls to the Vue provider.
        /// </summary>
        protected override BaseAdvancedSettingsListProvider CreateNewProvider()
        {
            BaseStartupAdvancedSettingsListProvider readyToReturn;

            switch (CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE))
            {
                case PrefConsts.ACT:
                    readyToReturn = new StartupActAdvancedSettingsListProvider();
                    break;

                case PrefConsts.ACTIVE:
                    readyToReturn = new StartupActiveAdvancedSettingsListProvider();
                    break;

                case PrefConsts.CLASSIC:
                    readyToReturn = new StartupClassicAdvancedSettingsListProvider();
                    break;

                case PrefConsts.DUO_ROUND:
                case PrefConsts.DUO_SQUARE:
                    readyToReturn = new StartupDuoAdvancedSettingsListProvider();
                    break;

                case PrefConsts.VUE:
                    readyToReturn = new StartupVueAdvancedSettingsListProvider();
                    // VUE, LINK, AXIS and the default case force IsManualSleep off on the new
                    // provider's setting, while the other types keep whatever value their provider
                    // starts with.
                    readyToReturn.Setting.IsManualSleep = false;
                    break;

                case PrefConsts.LINK:
                    readyToReturn = new StartupLinkAdvancedSettingsListProvider();
                    readyToReturn.Setting.IsManualSleep = false;
                    break;

                case PrefConsts.AXIS:
                    readyToReturn = new StartupAxisAdvancedSettingsListProvider();
                    readyToReturn.Setting.IsManualSleep = false;
                    break;

                default:
                    readyToReturn = new StartupVueAdvancedSettingsListProvider();
                    readyToReturn.Setting.IsManualSleep = false;
                    break;
            }

            return readyToReturn;
        }

        protected override AdvancedSettingsAdapter CreateAdvancedSettingsAdapter(Context context, BaseAdvancedSettingsListProvider provider)
        {
            return new AdvancedSettingsAdapter(context, provider);
        }

        void listView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            RowSelected(e.Position);
        }

        /// <summary>
        /// Does nothing unless the host activity is a NavigationDrawerActivity.
        /// </summary>
        void BtnNext(object a, EventArgs b)
        {
            if (Activity is NavigationDrawerActivity)
            {
                StartupScreen screen = new StartupScreen();

                // The checks run in a fixed order: Classic, Act, Active, Link, Duo, Axis, then Vue
                // as the fallback; a type that matches none of them gets the Vue model.
                if (PrefConsts.CLASSIC.Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
                {
                    screen.MyModel = new ClassicStartupScreenModel();
                }
                else if (PrefConsts.ACT.Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
                {
                    screen.MyModel = new ActStartupScreenModel();
                }
                else if (PrefConsts.ACTIVE.Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
                {
                    screen.MyModel = new ActiveStartupScreenModel();
                }
                else if (PrefConsts.LINK.Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
                {
                    screen.MyModel = new LinkStartupScreenModel();
                }
                else if (FitnessBandService.IsFenrevioDuo())
                {
                    screen.MyModel = new DuoStartupScreenModel();
                }
                else if (PrefConsts.AXIS.Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
                {
                    screen.MyModel = new AxisStartupScreenModel();
                }
                else
                {
                    screen.MyModel = new VueStartupScreenModel();
                }

                // Starts the new screen at the model's postIntroIndex, so the introduction steps
                // are skipped after this settings page.
                screen.MyModelIndex = screen.MyModel.postIntroIndex;
                (Activity as NavigationDrawerActivity).SetMainFragment(screen, false);
            }
        }
    }
}
