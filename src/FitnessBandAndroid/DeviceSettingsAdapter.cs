/*
 * Renders each row of the device settings list from a DeviceSettingsListProvider, leaving section
 * headers, footers and position mapping to BaseSettingsAdapter.
 */
using FitnessBandCore;
using Android.Views;
using Android.Widget;

using Android.Content;

namespace FitnessBandAndroid
{
	class DeviceSettingsAdapter : BaseSettingsAdapter
	{
		public DeviceSettingsAdapter(Context context, DeviceSettingsListProvider provider):base(context,provider)
		{

		}

		/// <summary>
		/// Hides the base property with a typed view of the same provider object; the constructor
		/// accepts only a DeviceSettingsListProvider, so the cast matches.
		/// </summary>
		public new DeviceSettingsListProvider Provider {
			get { return base.Provider as DeviceSettingsListProvider; }
		}

		/// <summary>
		/// Inflates a new settings_row per call; the primary text, its colour and the secondary
		/// detail text all come from the provider by section and row.
		/// </summary>
		public override Android.Views.View GetView (IndexPath path) {
            View view = Android.Views.View.Inflate(Context, Resource.Layout.settings_row, null);

            if (view != null)
            {
                TextView lblPrimary = view.FindViewById<TextView>(Resource.Id.settingsRowPrimary);
                lblPrimary.Text = Provider.GetTextForRow(path.Section,path.Row);
                lblPrimary.SetTextColor(Provider.GetTextColorForRow(path.Section, path.Row));
                
                TextView lblSecondary = view.FindViewById<TextView>(Resource.Id.settingsRowSecondary);
                lblSecondary.Text = Provider.GetDetailTextForRow(path.Section, path.Row);
            }

            return view;
		}
	}
}
