/*
 * Holds an array copy of the food's meal types, taken once at construction.
 */
using System;
using System.Linq;

namespace FitnessBandCore
{
    public class SelectMealPickerViewDelegate
    {
        private String[] values;

        public SelectMealPickerViewDelegate(FoodToLog food)
        {
            values = food.getMealTypes ().ToArray ();
        }
    }
}
