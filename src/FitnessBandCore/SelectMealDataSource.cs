/*
 * Backs a one-column meal picker with the food's meal types, copied to an array, and the row of
 * its current meal.
 */
using System;
using Android.Widget;
using Vernacular;
using System.Linq;

namespace FitnessBandCore
{
    public class SelectMealDataSource
    {
        public const int COLUMN_COUNT = 1;

        public String[] values;
        private int initialValue;

        public SelectMealDataSource (FoodToLog food)
        {
            values = food.getMealTypes ().ToArray ();
            // IndexOf gives -1 when currentMeal is not among the types.
            initialValue = Array.IndexOf<String> (values, food.currentMeal);
        }

        public int GetColumns()
        {
            return COLUMN_COUNT;
        }

        public int GetRows()
        {
            return values.Length;
        }

        public int GetInitialValue()
        {
            return initialValue;
        }
    }
}
