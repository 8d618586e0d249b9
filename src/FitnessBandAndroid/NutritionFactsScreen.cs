/*
 * Shows the nutrition facts of one food as a list inside a fragment with an action bar. SetupView
 * takes the food from the static LogNutritionScreen.NutritionFactsFoodItem and wraps it in a
 * NutritionFactsProvider. The nested adapter asks the provider for the row count and for each
 * row's labels, alignment and underline. The action bar has a back arrow on the left that triggers
 * the activity's back handling. Its title is the food's full name in upper case, and
 * ActionBarTitle relies on SetupView having already assigned Food.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using bellalio;

namespace FitnessBandAndroid
{
    public class NutritionFactsScreen : LogNutritionFragmentBase
    {
        private FoodToLog Food;
        private ListView nutritionListView;

        public NutritionFactsScreen()
        {

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.NutritionFactsView, container, false);
        }

        protected override void SetupView(View view, Bundle savedInstanceState)
        {
            base.SetupView(view, savedInstanceState);
            // Takes the food from a static member of LogNutritionScreen rather than from fragment
            // arguments, so that value must be set before this screen is shown.
            Food = LogNutritionScreen.NutritionFactsFoodItem;
            nutritionListView = this.View.FindViewById<ListView>(Resource.Id.NutritionFactListView);
            NutritionFactsProvider provider = new NutritionFactsProvider(Food);
			nutritionListView.Adapter = new NutritionFactsAdapter(this.View.Context, provider);
        }

        protected override int LeftActionBarButtonResource()
        {
            return Resource.Drawable.BackArrow;
        }

        protected override int RightActionBarButtonResource()
        {
            // Returns -1 in place of a drawable id; OnRightButtonTapped does nothing.
            return -1;
        }

        protected override string ActionBarTitle()
        {
            // ToUpper uses the current culture.
            return Food.foodDetails.full_name.ToUpper();
        }

        protected override void OnLeftButtonTapped(object sender, System.EventArgs e)
        {
            this.Activity.OnBackPressed();
        }

        protected override void OnRightButtonTapped(object sender, System.EventArgs e)
        {
        }

        private class NutritionFactsAdapter : BaseAdapter
        {	
            private NutritionFactsProvider Provider;
            private Context Context;
			
			public NutritionFactsAdapter (Context context, NutritionFactsProvider provider)
			{
                this.Provider = provider;
				this.Context = context;
			}
			
			/// <summary>
			/// Derives from Java.Lang.Object so it can be stored in a row view's Tag.
			/// </summary>
			class ViewHolder : Java.Lang.Object
			{
				public ProximaTextView left  { get; set; }
                public ProximaTextView right { get; set; }
                public View            underline { get; set; }
			}
			
			//---------------------------------------------
			// PUBLIC METHODS
			//---------------------------------------------
			
			public override int Count
			{		
                get {
                    return Provider.CellCount();
                }
			}
			
			/// <summary>
			/// Rows are built straight from the provider by position, so no item object or id is
			/// exposed.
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
				ViewHolder holder;
				
				// Inflates a row only when the list has none to recycle. Otherwise it reuses the
				// label and underline views cached in the Tag.
				if (convertView == null)
				{
					holder = new ViewHolder();
					
					convertView = View.Inflate(Context, Resource.Layout.NutritionFactCell, null);
					holder.left  = convertView.FindViewById<ProximaTextView> (Resource.Id.ListLabelTextView);
                    holder.right = convertView.FindViewById<ProximaTextView> (Resource.Id.ListValueTextView);
					holder.underline = convertView.FindViewById<View> (Resource.Id.NutritionFactUnderlineView);
					convertView.Tag = holder;
				} else {
					holder = convertView.Tag as ViewHolder;
				}
				NutritionRowItem rowData = Provider.GetRowData(position);

                // The last row lets its left label wrap onto several lines.
                if(position == Provider.CellCount() - 1) {
                    holder.left.SetSingleLine(false);
                }

                // Visibility is reset on every bind, because a recycled row may have had its right
                // label hidden.
                holder.right.Visibility = ViewStates.Visible;
                if(rowData.LeftLabel != null && rowData.LeftLabel.Count > 0) {
                    // Hides the right label so the left label can take the full width of the row.
                    if(rowData.StretchLeftLabelAcrossScreen) {
                        holder.right.Visibility = ViewStates.Gone;
                    }
                    holder.left.TextFormatted = CrossAttributedString.FormatMyListOfStrings(rowData.LeftLabel, null);
                } else {
                    // Empty labels are cleared, so a recycled row does not keep the previous row's
                    // text.
                    holder.left.Text = string.Empty;
                }

                if(rowData.RightLabel != null && rowData.RightLabel.Count > 0) {
                    holder.right.TextFormatted = CrossAttributedString.FormatMyListOfStrings(rowData.RightLabel, null);
                    holder.right.Gravity = rowData.AlignRightLabelToRight ? GravityFlags.Right : GravityFlags.Left;
                } else {
                    holder.right.Text = string.Empty;
                }
                
				// The underline height is set to UnderLineWeight in pixels, and the underline is
				// hidden below 1. For example, a weight of 0 hides it and a weight of 2 shows a
				// 2-pixel line. The cast assumes the underline's parent in the cell layout is a
				// RelativeLayout.
				RelativeLayout.LayoutParams underlineParams = (RelativeLayout.LayoutParams)holder.underline.LayoutParameters;
                underlineParams.Height = rowData.UnderLineWeight;
                holder.underline.LayoutParameters = underlineParams;
                holder.underline.Visibility = rowData.UnderLineWeight >= 1 ? ViewStates.Visible : ViewStates.Gone;

                return convertView;
			}
		}
    }
}
