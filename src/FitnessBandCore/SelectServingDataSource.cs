/*
 * Backs a two-column serving picker: amounts in quarter steps, the food's serving types, and the
 * starting row of each column.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FitnessBandCore
{
    public class SelectServingDataSource
    {
        private const int MAXSERVINGS = 20;
        private const int COLUMN_COUNT = 2;

        public List<string[]> values;
        private int[] initialValues;

        public SelectServingDataSource (FoodToLog food)
        {
            values = new List<string[]>() { 
                Enumerable.Range (1, 80).Select (i => (i / 4.0f).ToString ()).ToArray (),
                food.foodDetails.getServingTypes ().ToArray ()
            };
            // Amount row k shows (k+1)/4, from 0.25 to 20, so n servings maps to row n*4-1: 1
            // gives row 3 and 2.5 gives row 9. The serving column uses IndexOf, which is -1 when
            // the serving is not found.
            initialValues = new int[] { (int)(food.currentNumOfServings * 4f) - 1,
                                        Array.IndexOf<String>(values[COLUMN_COUNT - 1], food.currentServing) };  
        }

        public int GetColumns()
        {
            return COLUMN_COUNT;
        }

        public int GetRows(int col)
        {
            return values[col].Length;
        }

        public int GetInitialValue(int col)
        {
            return initialValues[col];
        }
    }
}
