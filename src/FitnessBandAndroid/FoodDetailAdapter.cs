/*
 * Feeds a list view of foods being logged. Rows below the model's cell count are LogFoodDetailView
 * instances bound to detail models from the LogFoodViewModel, and one extra trailing row is a
 * prebuilt "Anything else?" cell. Events from a row either toggle that food's expanded state and
 * redraw the list, or are passed on as this adapter's meal, serving-size and nutrition-facts
 * events for the owning screen. Touching the trailing cell invokes OnAddAnotherFoodItemRequested.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using bellalio;
using bellalioandroid;
using Vernacular;
using FitnessBandCore;

namespace FitnessBandAndroid
{
    class FoodDetailAdapter : BaseAdapter
    {
        private readonly FoodsToLog _foodsToLog;
        private readonly List<FoodToLog> _foods;
        private readonly LogFoodViewModel _viewModel;
        private BitmapCache _bitmapCache;

        private Context _context;
        public int LayoutId { get; set; }

        /// <summary>
        /// Each is raised with the tapped food. These are plain delegate fields, so listeners are
        /// added with += and a null field means no one is told.
        /// </summary>
        public EventHandler<FoodDetailAdapterEventArgs> OnMealChangeRequested;
        public EventHandler<FoodDetailAdapterEventArgs> OnServingSizeChangeRequested;
        public EventHandler<FoodDetailAdapterEventArgs> OnNutritionFactsRequested;
        public Action OnAddAnotherFoodItemRequested;

        public FoodDetailAdapter(Context context, LogFoodViewModel viewModel)
        {
            _bitmapCache = BitmapCache.CreateCache(context, "FoodDetailsCache", "1.0");
            _viewModel = viewModel;
            _foodsToLog = viewModel.FoodLog;
            // The list is copied and reversed so that, in the loop below, only the item that was
            // last in FoodItems gets shouldDisplayDetails set and every other item is collapsed.
            // For items A, B, C the reversed list is C, B, A, and only C starts expanded.
            _foods = new List<FoodToLog>(_foodsToLog.FoodItems);
            _foods.Reverse();

            for (int i = 0; i < _foods.Count; i++)
            {
                var foodItem = _foods[i];

                if (i == 0)
                    foodItem.shouldDisplayDetails = true;
                else
                    foodItem.shouldDisplayDetails = false;
            }

            _context = context;
            var inflater = (LayoutInflater)_context.
                                GetSystemService(Context.LayoutInflaterService);

            // Inflated once with no parent. GetView returns this same instance for the trailing
            // row every time.
            AddAnotherFoodCell = (RelativeLayout)inflater.Inflate(Resource.Layout.listitem_log_add_another, null);
            var text = AddAnotherFoodCell.FindViewById<ProximaTextView>(Resource.Id.addAnotherTextView);
            text.Text = Catalog.GetString("Anything else?");

            AddAnotherFoodCell.Touch += (object sender, View.TouchEventArgs e) => 
            {
                if (e.Event.Action == MotionEventActions.Down)
                    AddAnotherFoodItem();
            };
        }
        private void SetupButtons(View view, int position)
        {
            if (position >= _foodsToLog.NumberOfCellsNeeded())
            {
                var addAnotherFoodCell = view.FindViewById<RelativeLayout>(Resource.Id.addAnotherFoodCell);
                addAnotherFoodCell.Touch += (object sender, View.TouchEventArgs e) =>
                {
                    if (e.Event.Action == MotionEventActions.Down)
                        AddAnotherFoodItem();
                };
            }
        }

        private RelativeLayout AddAnotherFoodCell;
        
        public override int Count 
        {
            // One row for each cell the food log needs, plus the trailing add-another row. With 3
            // cells needed, Count is 4 and position 3 gets AddAnotherFoodCell.
            get{ return _foodsToLog.NumberOfCellsNeeded() + 1; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (position >= _foodsToLog.NumberOfCellsNeeded())
                return AddAnotherFoodCell;

            LogFoodDetailView view;

            // Reuse if possible
            if (convertView == null || convertView.GetType() != typeof(LogFoodDetailView))
            {
                // A new view is built when there is nothing to recycle or when the recycled view
                // is the trailing RelativeLayout cell rather than a LogFoodDetailView.
                view = new LogFoodDetailView(_context, _bitmapCache);

                // Handle view events
                view.OnFoodItemHeaderClicked += (sender, e) =>
                    {
                        // Handlers are attached only when a view is created, so recycled views
                        // never collect duplicates. They act on the food carried in the event, not
                        // on the row position, so they stay correct after rebinding. A header
                        // click flips the food's flag and redraws all rows.
                        e.Food.shouldDisplayDetails = !e.Food.shouldDisplayDetails;
                        this.NotifyDataSetChanged();
                    };

                view.OnServingSizeChangeRequested += (sender, e) =>
                    {
                        this.ChangeServingSize(e.Food);
                    };

                view.OnMealChangeRequested += (sender, e) =>
                    {
                        this.ChangeMeal(e.Food);
                    };

                view.OnNutritionFactsRequested += (sender, e) =>
                    {
                        this.RequestNutritionFacts(e.Food);
                    };

                convertView = view;
            }
            else
                view = (LogFoodDetailView) convertView;

            // Rebinding happens for both new and reused views, and the detail model is chosen by
            // the row's position.
            view.ViewModel = _viewModel.GetDetailFoodModel(position);

            return convertView;
        }

        private void RequestNutritionFacts (FoodToLog food)
        {
            var arg = new FoodDetailAdapterEventArgs (food);
            FireEvent (OnNutritionFactsRequested, arg);
        }

        private void ChangeMeal (FoodToLog food)
        {
            var arg = new FoodDetailAdapterEventArgs (food);
            FireEvent (OnMealChangeRequested, arg);
        }

        private void  ChangeServingSize(FoodToLog food)
        {
            var arg = new FoodDetailAdapterEventArgs(food);
            FireEvent(OnServingSizeChangeRequested, arg);
        }

        private void AddAnotherFoodItem ()
        {
            if (OnAddAnotherFoodItemRequested != null)
                OnAddAnotherFoodItemRequested ();
        }

        private void FireEvent (EventHandler<FoodDetailAdapterEventArgs>handler, FoodDetailAdapterEventArgs args)
        {
            if (handler != null)
                handler(this, args);
        }

        public void UpdateAdapterView ()
        {
            this.NotifyDataSetChanged();
        }

        public class FoodDetailAdapterEventArgs : EventArgs
        {
            public FoodDetailAdapterEventArgs (FoodToLog food)
            {
                FoodToLog = food;
            }

            public FoodToLog FoodToLog { get; set; }
        }
    }
}
