/*
 * Renders help menu rows as title cells. A cell's right arrow is hidden when the provider says
 * that row needs no disclosure arrow.
 */
using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	class HelpSettingsAdapter : BaseSettingsAdapter
	{
		
		public HelpSettingsAdapter (Context context, HelpSettingsListProvider provider) : base (context, provider)
		{
		}

		public new HelpSettingsListProvider Provider {
			get {
				return base.Provider as HelpSettingsListProvider;
			}
		}

		public override Android.Views.View GetView (IndexPath path)
		{
			// Reuses the calibration cell layout, which holds both the title and the arrow image.
			Android.Views.View view = View.Inflate(Context, Resource.Layout.CalibrateCell, null);
			
			
			if (view != null)
			{
				TextView statusLabel = view.FindViewById<TextView> (Resource.Id.CellTitle);
				statusLabel.Text = Provider.GetTextForRow (path.Section, path.Row);

				if (!Provider.RowNeedsDisclosureArrow (path.Section, path.Row)) {
					// Invisible keeps the arrow's space, so titles line up whether or not the
					// arrow shows.
					view.FindViewById<ImageView> (Resource.Id.rightArrowImageView).Visibility = ViewStates.Invisible;
				}
			}
			
			return view;
		}
	}
	
}
