/*
 * Loads quick-food categories from a JSON asset of the Android app and serves them by index or by
 * name; each category is a named list of items with estimated calories, search text and image
 * names. QuickFoodViewModel reads the whole file in its constructor. For a chosen category it
 * creates a QuickFoodItemListViewModel that is handed the same business layer and _foodLog as the
 * parent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Newtonsoft.Json;
using bellalio;

namespace FitnessBandCore
{
    public class QuickFoodCategory
    {
        public QuickFoodCategory()
        {
            
        }

        public string CategoryName { get; set; }

        public List<QuickFoodItem> Items { get; set; }

        public string CategoryImageName { get; set; }
    }

    public class QuickFoodItem
    {
        public QuickFoodItem()
        {
            
        }

        public string ItemName { get; set; }

        public int EstimatedCalories { get; set; }

        public string SearchText { get; set; }

        public string ImageName { get; set; }
    }

    public class QuickFoodViewModel : LogNutritionViewModel
    {
        private const string QuickFoodSourceFile = "FoodCategories.json";

        readonly List<QuickFoodCategory> _categories;

        /// <summary>
        /// The base receives a null foodLog here. The asset is read in full and deserialized with
        /// Json.NET, which fills the category and item properties from the matching JSON keys; a
        /// missing asset makes Assets.Open throw.
        /// </summary>
        public QuickFoodViewModel(Activity activity, BusinessLayer businessLayer):base(businessLayer, null)
        {
            string jsonCategoryContents;
            using (var sr = new StreamReader(activity.Assets.Open(QuickFoodSourceFile))) {
                jsonCategoryContents = sr.ReadToEnd ();
            }
            _categories = JsonConvert.DeserializeObject<List<QuickFoodCategory>> (jsonCategoryContents);
        }

        public List<QuickFoodCategory> Categories
        {
            get { return _categories; }
        }

        public QuickFoodCategory CategoryAtIndex(int index)
        {
            // Returns null instead of throwing for an index outside the list or when the JSON held
            // no list.
            if (_categories != null && index >= 0 && index < _categories.Count)
            {
                return _categories [index];
            }
            return null;
        }

        public List<QuickFoodItem> FoodItemsForCategoryName(String categoryName)
        {
            // This is an exact, case-sensitive name match: the first category wins on duplicates,
            // and an unknown name throws InvalidOperationException from First.
            var category = _categories.First (x => x.CategoryName == categoryName);
            return category.Items;
        }

        public QuickFoodItemListViewModel GetQuickFoodItemListViewModel(QuickFoodCategory category)
        {
            QuickFoodItemListViewModel viewModel = new QuickFoodItemListViewModel (_businessLayer, category, _foodLog);
            return viewModel;
        }
    }

    public class QuickFoodItemListViewModel : LogNutritionViewModel
    {
        readonly QuickFoodCategory _quickFoodCategory;

        public QuickFoodItemListViewModel(BusinessLayer businessLayer, QuickFoodCategory category, FoodsToLog foodLog):base(businessLayer, foodLog)
        {
            _quickFoodCategory = category;
        }

        public QuickFoodCategory QuickFoodCategory
        {
            get {return _quickFoodCategory;}
        }

        public String Title
        {
            get { return _quickFoodCategory.CategoryName; }
        }
        
    }
}
