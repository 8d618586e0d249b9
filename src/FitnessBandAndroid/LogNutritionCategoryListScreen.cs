/*
 * Lists quick-food categories, with a fixed "My Food Library" row at position 0 followed by one
 * row per category from the QuickFoodViewModel supplied by the hosting LogNutritionActivity.
 * Because the library row comes first, every category lookup subtracts one from the list position,
 * both in the click handler and in the adapter's GetView. The screen shows the search bar without
 * its results, puts a back button on the left, and asks before leaving when foods have already
 * been logged.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using bellalio;
using Vernacular;
using FitnessBandCore;
using Android.Graphics;
using Android.Views.Animations;
using Android.Util;
using Android.Views.InputMethods;

namespace FitnessBandAndroid
{
    // The screen with scrollable list of categories to try to log something by category
    public class LogNutritionCategoryListScreen : LogNutritionFragmentBase
    {
        ListView _categoryListView;
        QuickFoodViewModel _viewModel;

        public LogNutritionCategoryListScreen() : base()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment framework adds the returned view to the
            // container itself.
            return inflater.Inflate(Resource.Layout.LogNutritionCategoryList, container, false);
        }

        protected override void OnAppear(bool animated)
        {
            // base.OnAppear first pushes this screen's search-bar visibility and action bar
            // settings to the activity. The list, view model and adapter are then set up.
            base.OnAppear(animated);
            _categoryListView = View.FindViewById<ListView>(Resource.Id.LogNutritionCategoryList);
            _viewModel = LogNutritionScreen.GetQuickFoodCategoryViewModel();
            _categoryListView.Adapter = new QuickFoodCategoryListAdapter(_viewModel, Activity);

            _categoryListView.ItemClick += (sender, e) =>
            {
                // Position 0 opens the library. Any other position maps to Categories[position -
                // 1], so position 3 selects Categories[2], the third category.
                if (e.Position == 0)
                {
                    LogNutritionScreen.ShowFoodLibrary();
                }
                else
                {
                    LogNutritionScreen.SelectCategory(_viewModel.Categories[e.Position - 1]);
                }
            };
        }

        public override FoodSearchView.FoodSearchViewVisibility SearchViewBaseVisibility
        {
            get
            {
                // Shows the search bar but keeps its results list hidden.
                return FoodSearchView.FoodSearchViewVisibility.PartiallyVisible;
            }
        }

        protected override int LeftActionBarButtonResource()
        {
            return Resource.Drawable.ActionBarLeftButtonBack;
        }

        protected override int RightActionBarButtonResource()
        {
            return -1;
        }

        protected override string ActionBarTitle()
        {
            return Catalog.GetString("LOG FOOD OR DRINK");
        }

        protected override void OnLeftButtonTapped(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        protected override void OnRightButtonTapped(object sender, EventArgs e)
        {
            
        }

        public override bool HandleBackRequested()
        {
            // Relies on _viewModel, which is assigned in OnAppear. With logged items it shows the
            // confirmation dialog and returns true to mark the back request as handled. With none
            // it returns false, leaving the request to the caller.
            if (_viewModel.FoodLog.FoodItems.Count > 0)
            {
                WarnUserBeforeExiting();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// GetItem returns null and GetItemId returns 0 for every row, so a clicked row can only be
        /// identified by its position, which is how the screen's ItemClick handler works.
        /// </summary>
        class QuickFoodCategoryListAdapter : BaseAdapter
        {    
            /// <summary>
            /// Derives from Java.Lang.Object so it can be stored in the Java-side View.Tag.
            /// </summary>
            class ViewHolder : Java.Lang.Object
            {
                public TextView CategoryLabelView;
                public ImageView CategoryImageView;
            }
            
            QuickFoodViewModel _viewModel;
            Context _context;

            public QuickFoodCategoryListAdapter (QuickFoodViewModel vm, Context context)
            {
                _context = context;
                _viewModel = vm;

            }

            public override Java.Lang.Object GetItem (int position)
            {
                return null;
            }

            public override long GetItemId (int position)
            {
                return 0;
            }

            // Get a View that displays the data at the specified position in the data set.
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // using holder pattern for efficiency
                ViewHolder holder;
                if (convertView == null)
                {
                    // inflate a total new view if it's not being recycled
                    convertView = LayoutInflater.From(_context).Inflate(Resource.Layout.LogNutritionCategoryCell, null);
                    holder = new ViewHolder()
                    {
                        CategoryLabelView = convertView.FindViewById<TextView>(Resource.Id.CategoryLabel),
                        CategoryImageView = convertView.FindViewById<ImageView>(Resource.Id.CategoryImage)
                    };
                    // get holder to remember it for efficient recycling
                    convertView.Tag = holder;
                }
                else
                {
                    // retrieve our holder
                    holder = (ViewHolder)convertView.Tag;
                }

                var oldDensity = _context.Resources.DisplayMetrics;
                var imageSuffix = (oldDensity.DensityDpi >= 320) ? "@2x" : String.Empty;

                if (position == 0)
                {
                    holder.CategoryLabelView.Text = Catalog.GetString("My Food Library");
                    holder.CategoryImageView.SetImageBitmap(bellalio.ImageHelper.BitmapFromAssetsCarefully(
                        string.Format("LogNutritionImages/{0}{1}.jpeg", "library", imageSuffix), _context, "Food"));
                }
                else
                {
                    // Shifted by one because position 0 is the library row.
                    var category = _viewModel.Categories[position - 1];
                    holder.CategoryLabelView.Text = category.CategoryName;
                    holder.CategoryImageView.SetImageBitmap(bellalio.ImageHelper.BitmapFromAssetsCarefully(
                        string.Format("LogNutritionImages/{0}{1}.jpeg", category.CategoryImageName, imageSuffix), _context, "Food"));
                }

                return convertView;
            }

            // the category count plus the food library, or 0 if there are no categories
            public override int Count
            {
                get
                {
                    // A null Categories list gives zero rows, hiding even the library row. An
                    // empty but non-null list gives one row, the library alone.
                    if (_viewModel.Categories != null)
                    {
                        return _viewModel.Categories.Count + 1; // +1 for the food library
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        }
    }
}
