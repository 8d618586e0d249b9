/*
 * Lists quick food categories by name in a ListFragment. OnAttach builds a QuickFoodViewModel from
 * the activity's BusinessLayer. OnResume creates a new adapter over the view model's Categories,
 * so the list is rebuilt each time the fragment resumes. The adapter caches each row's views in a
 * ViewHolder kept in the row's Tag. Item clicks are ignored.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	public class QuickFoodCategoryScreen : Android.Support.V4.App.ListFragment
	{
		QuickFoodViewModel _viewModel;
		public QuickFoodCategoryScreen ()
		{
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}

		public override void OnAttach (Activity activity)
		{
			base.OnAttach (activity);
			// The cast requires the hosting activity to be a BaseFitnessBandActivity; any other
			// activity throws here.
			_viewModel = new QuickFoodViewModel (this.Activity, ((BaseFitnessBandActivity)activity).BusinessLayer);
		}

		public override void OnResume ()
		{
			base.OnResume ();
			this.ListAdapter = new FoodCategoryAdapter (this.Activity, _viewModel.Categories);
		}

		public override void OnListItemClick (Android.Widget.ListView l, View v, int position, long id)
		{
		}
		
		private class ViewHolder : Java.Lang.Object
		{
			public TextView CategoryTitle {
				get;
				set;
			}
			
			public ImageView CategoryImage {
				get;
				set;
			}
		}

		private class FoodCategoryAdapter : BaseAdapter
		{
			private Context _context;
			private System.Collections.Generic.List<QuickFoodCategory> _foodCategories;

			public FoodCategoryAdapter (Context context, System.Collections.Generic.List<QuickFoodCategory> foodCategories)
			{
				_context = context;
				_foodCategories = foodCategories;
			}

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
				TextView categoryTitle;
				ImageView categoryImage;
				if (convertView == null) {
					// Inflates against the parent for its layout params but does not attach the
					// row, since the ListView adds it itself.
					convertView = LayoutInflater.From (_context).Inflate (Resource.Layout.QuickFoodCategoryCell, parent, false);
					categoryTitle = convertView.FindViewById<TextView> (Resource.Id.QuickFoodCategoryItemTitle);
					categoryImage = convertView.FindViewById<ImageView> (Resource.Id.CategoryImageView);
					var viewHolder = new ViewHolder () {
						CategoryTitle = categoryTitle,
						CategoryImage = categoryImage
					};

					convertView.Tag = viewHolder;
				} else {
					var previousViewHolder = (convertView.Tag) as ViewHolder;
					categoryTitle = previousViewHolder.CategoryTitle;
					categoryImage = previousViewHolder.CategoryImage;
				}

				// The position indexes the category list directly, and Count bounds that position.
				QuickFoodCategory category = _foodCategories [position];
				categoryTitle.Text = category.CategoryName;
				return convertView;
			}

			public override int Count {
				get {
					// With no category list, the count is zero, so GetView is never called.
					if (_foodCategories == null) {
						return 0;
					}
					return _foodCategories.Count;
				}
			}
		}

	}
}
