/*
 * Renders each settings row as a label plus switch read from the provider, and saves switch
 * changes back through the provider. GetView remembers the row-0 switch and the switch of any
 * other row as the two toggle targets, so the toggle methods need those rows rendered first.
 * Changes arrive either from a switch's own CheckedChange event or from the public toggle methods.
 * Both paths end in SwitchSwitched, which picks the provider setter by comparing the sender to the
 * remembered switches.
 */
using System;
using System.Threading.Tasks;

using Android.Content;
using Android.Views;
using Android.Widget;

using bellalio;
using FitnessBandCore;

namespace FitnessBandAndroid
{
    class OtherProductsSettingsAdapter : BaseSettingsAdapter
    {
        public delegate void SettingNotFound();
        public SettingNotFound OnSettingNotFound;

        CustomSwitch WearWithOutside;
        CustomSwitch WearWithEquipment;

        /// <summary>
        /// Limits the setting-not-found callback to once per adapter instance, even though GetView
        /// runs for every row and on every re-render.
        /// </summary>
        bool _showSettingNotFound = true;

        public OtherProductsSettingsAdapter(Context context, FitnessBandCore.OtherProductsSettingsListProvider provider)
            : base(context, provider)
        {
        }

        public FitnessBandCore.OtherProductsSettingsListProvider Provider
        {
            get { return base.Provider as FitnessBandCore.OtherProductsSettingsListProvider; }
        }

        public override View GetView(IndexPath path)
        {
            View view = View.Inflate(Context, Resource.Layout.LayoutSettingsReadOnlyCell, null);

            if (view != null)
            {
                TextView label = view.FindViewById<TextView>(Resource.Id.txtLabel);
                label.Text = Provider.GetTextForRow(path.Section, path.Row);

                CustomSwitch switchView = view.FindViewById<CustomSwitch>(Resource.Id.switchView);

                try
                {
                    // Checked is set before the CheckedChange handler is attached below, so
                    // loading the stored value does not trigger a save.
                    switchView.Checked = Provider.IsSwitchOn(path.Section, path.Row);
                }
                catch (OtherProductSettingsException)
                {
                    switchView.Checked = false;

                    if (OnSettingNotFound != null && _showSettingNotFound)
                    {
                        OnSettingNotFound();
                        _showSettingNotFound = false;
                    }
                }

                switchView.CheckedChange += HandleSwitchSwitched;

                // Section is ignored: row 0 becomes WearWithOutside and any other row overwrites
                // WearWithEquipment, so the last rendered non-zero row wins.
                if (path.Row == 0)
                {
                    WearWithOutside = switchView;
                }
                else
                {
                    WearWithEquipment = switchView;
                }
            }

            return view;
        }

        async void HandleSwitchSwitched(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            await SwitchSwitched(sender, e);
        }

        /// <summary>
        /// Returns the provider's save result. It returns false when the sender is not a
        /// CustomSwitch, is neither remembered switch, or the save throws. The event args are never
        /// read, which lets the toggle methods pass null.
        /// </summary>
        async Task<bool> SwitchSwitched(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                CustomSwitch aSwitch = sender as CustomSwitch;

                if (aSwitch != null)
                {
                    if (sender == WearWithOutside)
                    {
                        return await Provider.SetWearWithAlriNor(aSwitch.Checked);
                    }
                    else if (sender == WearWithEquipment)
                    {
                        return await Provider.SetWearWithIfitTreadmill(aSwitch.Checked);
                    }
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> ToggleWearWithOutside()
        {
            try
            {
                // The switch is flipped first with its handler detached and then saved explicitly,
                // so one save runs and its result reaches the caller.
                ToggleWearWithOutsideSwitch();
                return await SwitchSwitched(WearWithOutside, null);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> ToggleWearWithEquipment()
        {
            try
            {
                ToggleWearWithEquipmentSwitch();
                return await SwitchSwitched(WearWithEquipment, null);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Detaching the handler around the flip keeps this from issuing a save; the screen uses it
        /// to revert the switch after a failed save.
        /// </summary>
        public void ToggleWearWithOutsideSwitch()
        {
            WearWithOutside.CheckedChange -= HandleSwitchSwitched;
            WearWithOutside.Checked = !WearWithOutside.Checked;
            WearWithOutside.CheckedChange += HandleSwitchSwitched;
        }

        public void ToggleWearWithEquipmentSwitch()
        {
            WearWithEquipment.CheckedChange -= HandleSwitchSwitched;
            WearWithEquipment.Checked = !WearWithEquipment.Checked;
            WearWithEquipment.CheckedChange += HandleSwitchSwitched;
        }

    }
}
