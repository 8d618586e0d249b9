/*
 * Shows food search results as a list of names, one row per FoodDetails entry. Assigning Foods
 * swaps the list and tells the list view to redraw, and a null list counts as empty.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System.Linq;
using bellalio;
using bellalioandroid;

namespace FitnessBandAndroid
{
    public class SearchFoodAdapter : BaseAdapter
    {
		private List<FoodSearchFormatted.FoodDetails> _foods;

		public List<FoodSearchFormatted.FoodDetails> Foods { 
			get { return _foods; }
			set 
			{
				_foods = value;
				this.NotifyDataSetChanged();
			}
		}

		private Context _context;

        public SearchFoodAdapter(Context context, List<FoodSearchFormatted.FoodDetails> foods)
        {
			_foods = foods;
			_context = context;
        }

		public override int Count {
			get {
				if (_foods == null)
					return 0;
				return _foods.Count();
			}
		}

		public override Java.Lang.Object GetItem (int position)
		{
			// Adapters must hand back Java objects, so the entry is wrapped in FoodDetailWrapper.
			// Positions past the end give null.
			if(_foods != null && position < _foods.Count())
				return new FoodDetailWrapper(){
					FoodDetail = _foods [position]
				};

			return null;
		}

		public override long GetItemId (int position)
		{
			return 0;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			ViewHolder viewHolder;

			// Only a newly inflated row looks up its label. The ViewHolder stored in Tag lets
			// recycled rows skip FindViewById.
			if (view == null) 
			{
				view = Android.Views.LayoutInflater.From(_context).
					Inflate(Resource.Layout.log_food_search_list_item, parent, false);
				viewHolder = new ViewHolder () {
					FoodNameLabel = view.FindViewById<TextView>(Resource.Id.foodNameLabel),
				};
				view.Tag = viewHolder;
			}
			else
				viewHolder = (view.Tag as ViewHolder);

			// The name is set on every call, because a recycled row still shows the food it showed
			// before.
			viewHolder.FoodNameLabel.Text = _foods.ElementAt (position).food_full_name;

			return view;
		}

		public class FoodDetailWrapper : Java.Lang.Object
		{
			public FoodSearchFormatted.FoodDetails FoodDetail { get; set; }
		}

		private class ViewHolder : Java.Lang.Object
		{
			public TextView FoodNameLabel;
		}
    }
}
