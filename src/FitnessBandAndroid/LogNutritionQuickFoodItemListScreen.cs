/*
 * Fragment showing the items of one quick food category in a grid, using a nested adapter that
 * reads the category's items by position. Tapping a cell passes the item at that position to the
 * activity's SelectQuickFoodItem. The left button goes back, and the right button starts a food
 * search through LogNutritionScreen.
 */
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using System;
using Vernacular;
using bellalio;

namespace FitnessBandAndroid
{
	public class LogNutritionQuickFoodItemListScreen : LogNutritionFragmentBase
	{
		class QuickFoodItemAdapter : BaseAdapter
		{
			readonly QuickFoodCategory _category;
			Android.Content.Context _context;

			public QuickFoodItemAdapter (QuickFoodCategory category, Android.Content.Context context)
			{
				_category = category;
				_context = context;
			}
			#region implemented abstract members of BaseAdapter
			/// <summary>
			/// Items are not exposed through GetItem; the fragment's click handler reads the
			/// category's Items by position instead.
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
				ViewHolder viewHolder;
				if (convertView == null) 
				{
					convertView = LayoutInflater.From (_context).Inflate (Resource.Layout.QuickFoodItemRow, null);
					viewHolder = new ViewHolder{
						QuickFoodItemLabel = convertView.FindViewById<TextView> (Resource.Id.quickFoodItemLabel),
						QuickFoodItemImage = convertView.FindViewById<ImageView> (Resource.Id.quickFoodItemImage)
					};
					convertView.Tag = viewHolder;
				} 
				else 
				{
					viewHolder = convertView.Tag as ViewHolder;
				}

				QuickFoodItem item = _category.Items[position];

				var metrics = _context.Resources.DisplayMetrics;
				var imageDensity = (int) metrics.DensityDpi >= 320 ? "@2x" : string.Empty;
				viewHolder.QuickFoodItemImage.SetImageBitmap (ImageHelper.BitmapFromAssetsCarefully (
					string.Format("LogNutritionImages/{0}{1}.jpeg", item.ImageName, imageDensity), _context, "Food"));
				viewHolder.QuickFoodItemLabel.Text = item.ItemName;

				return convertView;
			}

			/// <summary>
			/// A category with a null Items list shows an empty grid.
			/// </summary>
			public override int Count {
				get {
					if (_category.Items != null) {
						return _category.Items.Count;	
					}
					return 0;
				}
			}
			#endregion

			/// <summary>
			/// Derives from Java.Lang.Object so that it can be stored in a view's Tag.
			/// </summary>
			class ViewHolder : Java.Lang.Object
			{
				public TextView QuickFoodItemLabel;
				public ImageView QuickFoodItemImage;
			}
		}
		GridView _gridView;
		QuickFoodItemListViewModel _viewModel;

		public LogNutritionQuickFoodItemListScreen ()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.QuickFoodItemListScreen, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			_viewModel = LogNutritionScreen.GetQuickFoodItemViewModel();
			_gridView = view.FindViewById<GridView> (Resource.Id.quickFoodItemListGridView);
			// Reads from the same Items list the adapter displays, so the tapped position maps to
			// the item shown in that cell.
			_gridView.ItemClick += async (sender, e) => {
				var item = _viewModel.QuickFoodCategory.Items[e.Position];
				await Activity.SelectQuickFoodItem(item);
			};
			_gridView.Adapter = new QuickFoodItemAdapter (_viewModel.QuickFoodCategory, Activity);
		}

		#region implemented abstract members of BaseActionBarFragment


		protected override int LeftActionBarButtonResource ()
		{
			return Resource.Drawable.icon_back;
		}

		protected override int RightActionBarButtonResource ()
		{
			return Resource.Drawable.icon_search_log;
		}

		protected override string ActionBarTitle ()
		{
			return _viewModel.QuickFoodCategory.CategoryName.ToUpper();
		}

		protected override void OnLeftButtonTapped (object sender, EventArgs e)
		{
			Activity.OnBackPressed ();
		}

		protected override async void OnRightButtonTapped (object sender, EventArgs e)
		{
			await LogNutritionScreen.DoSearch ();
		}
		#endregion
	}
}
