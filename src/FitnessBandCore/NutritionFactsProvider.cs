/*
 * Turns one food to log into the rows of a nutrition facts label. The constructor looks up the
 * nutrient values for the food's selected serving and number of servings once, then appends 19
 * NutritionRowItem entries in a fixed order, each made of text pieces built by
 * CreateStringForText. A view reads them back through CellCount, GetRowData and
 * GetCellHeightAtIndex, which gives the last row, the notes, a taller cell. NutritionRowItem only
 * carries the left and right label pieces plus alignment, stretch and underline settings.
 */
using System;
using System.Collections.Generic;
using bellalio;

namespace FitnessBandCore
{
    public class NutritionFactsProvider
    {
        /// <summary>
        /// Filled once in the constructor; row positions are fixed, so inserting or reordering rows
        /// shifts the indexes used by GetRowData and the tall last cell in GetCellHeightAtIndex.
        /// </summary>
        private List<NutritionRowItem> RowData;

        #region Localized Strings

        /// <summary>
        /// Field initializers run before the constructor body, so every label below is localized
        /// through the catalog once per instance and is ready when the rows are built.
        /// </summary>
        private readonly string NUTRITION_FACTS = Vernacular.Catalog.GetString("Nutrition Facts");
        private readonly string SERVING_SIZE =  Vernacular.Catalog.GetString("Serving Size");  
        private readonly string AMOUNT_PER_SERVING = Vernacular.Catalog.GetString("AMOUNT PER SERVING");
        private readonly string CALORIES = Vernacular.Catalog.GetString("Calories");
        private readonly string CALORIES_FROM_FAT = Vernacular.Catalog.GetString("Calories from Fat");
        private readonly string PERCENT_DAILY_VALUES = Vernacular.Catalog.GetString("% DAILY VALUES");
        private readonly string TOTAL_FAT = Vernacular.Catalog.GetString("Total Fat");
        private readonly string SATURATED_FAT = Vernacular.Catalog.GetString("Saturated Fat");
        private readonly string POLYUNSATURATED_FAT = Vernacular.Catalog.GetString("Polyunsaturated Fat");
        private readonly string MONOUNSATURATED_FAT = Vernacular.Catalog.GetString("Monounsaturated Fat");
        private readonly string CHOLESTEROL = Vernacular.Catalog.GetString("Cholesterol");
        private readonly string SODIUM = Vernacular.Catalog.GetString("Sodium");
        private readonly string POTASSIUM = Vernacular.Catalog.GetString("Potassium");
        private readonly string TOTAL_CARBOHYDRATE = Vernacular.Catalog.GetString("Total Carbohydrate");
        private readonly string DIETARY_FIBER = Vernacular.Catalog.GetString("Dietary Fiber");
        private readonly string SUGARS = Vernacular.Catalog.GetString("Sugars");
        private readonly string PROTEIN = Vernacular.Catalog.GetString("Protein");
        private readonly string VITAMIN_A = Vernacular.Catalog.GetString("Vitamin A");
        private readonly string VITAMIN_C = Vernacular.Catalog.GetString("Vitamin C");
        private readonly string CALCIUM =  Vernacular.Catalog.GetString("Calcium");
        private readonly string IRON = Vernacular.Catalog.GetString("Iron");
        /// <summary>
        /// NOTE_1 is the footnote for the asterisk appended to the daily values header in row 4.
        /// </summary>
        private readonly string NOTE_1 = Vernacular.Catalog.GetString("Percent Daily Values are based on a 2,000 calorie diet. Your daily values may be higher or lower depending on your calorie needs.");
        private readonly string NOTE_2 = Vernacular.Catalog.GetString("Nutrition Values are based on USDA Nutrient Database SR18");

        #endregion

        public NutritionFactsProvider (FoodToLog food)
        {
            // Every nutrient below is read with the dictionary indexer, so a key missing from the
            // returned details throws KeyNotFoundException and no provider is built.
            Dictionary<String, String> foodServingDetails = food.foodDetails.getDetailsFor(food.currentServing, food.currentNumOfServings);

            RowData = new List<NutritionRowItem>();

            // Row 0
            NutritionRowItem nutritionTitleRow = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(NUTRITION_FACTS, bold: true, big: true, black: true)},
                UnderLineWeight = 0
            };
            // Title row: the only piece made large, as well as bold and black, with no underline.
            RowData.Add(nutritionTitleRow);

            // Row 1
            NutritionRowItem servingSizeRow = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("{0} {1} {2}", SERVING_SIZE,food.currentNumOfServings, food.currentServing), false, false, false)},
                StretchLeftLabelAcrossScreen = true,
                UnderLineWeight = 5
            };
            // The serving size row stretches across the screen; with 1.5 servings of "cup" the
            // text reads "Serving Size 1.5 cup", the number formatted by the current culture.
            RowData.Add(servingSizeRow);

            // Row 2
            NutritionRowItem servingSizePerAmountRow = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(AMOUNT_PER_SERVING, false, false, false)},
                UnderLineWeight = 1
            };
            // Plain grey caption above the calorie row.
            RowData.Add(servingSizePerAmountRow);

            // Row 3
            NutritionRowItem caloriesRow = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(CALORIES, true, false, true), CreateStringForText(String.Format(" {0}", foodServingDetails["Calories"]), false, false, true)},
                RightLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(CALORIES_FROM_FAT, false, false, true), CreateStringForText(String.Format(" {0}", foodServingDetails["Calories From Fat"]), false, false, true)},
                AlignRightLabelToRight = true,
                UnderLineWeight = 5
            };
            // Calories sit on the left with a bold label and calories from fat on the right, all
            // in black, followed by a weight-5 underline like the serving size and protein rows.
            RowData.Add(caloriesRow);

            // Row 4
            NutritionRowItem percentDailyValues = new NutritionRowItem()
            {
                RightLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("{0}*", PERCENT_DAILY_VALUES), false, false, false)},
                AlignRightLabelToRight = true,
                UnderLineWeight = 1
            };
            // This header has only a right label; its asterisk points to NOTE_1 in the last row.
            RowData.Add(percentDailyValues);

            // Row 5
            NutritionRowItem rowTotalFat = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(TOTAL_FAT, true, false, true), CreateStringForText(String.Format(" {0}g", foodServingDetails["Total Fat"]), false, false, true)},
                RightLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("{0}", foodServingDetails["Total Fat Daily Value"]),true, false, true), CreateStringForText("%", false, false, true)},
                AlignRightLabelToRight = true,
                UnderLineWeight = 1
            };
            // Main nutrients put a bold black label and a regular value with its unit on the left,
            // and a bold daily value followed by "%" on the right; the daily value strings are
            // shown as given, not computed here.
            RowData.Add(rowTotalFat);

            // Row 6
            NutritionRowItem rowSaturatedFat = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("    {0}", SATURATED_FAT), false, false, false), CreateStringForText(String.Format(" {0}g", foodServingDetails["Sat Fat"]), false, false, false)},
                RightLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("{0}", foodServingDetails["Sat Fat Daily Value"]),true, false, true), CreateStringForText("%", false, false, true)},
                AlignRightLabelToRight = true,
                UnderLineWeight = 1
            };
            // Sub-nutrients are indented by four spaces and drawn in regular grey, while their
            // daily value on the right keeps the bold black style of the main rows.
            RowData.Add(rowSaturatedFat);

            // Row 7
            NutritionRowItem rowPolyunsaturatedFat = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("    {0}", POLYUNSATURATED_FAT), false, false, false), CreateStringForText(String.Format(" {0}g", foodServingDetails["Polyunsaturated Fat"]), false, false, false)},
                UnderLineWeight = 1
            };
            // Polyunsaturated fat, like monounsaturated fat and sugars, sets no right label, so
            // RightLabel is left null.
            RowData.Add(rowPolyunsaturatedFat);

            // Row 8
            NutritionRowItem rowMonounsaturatedFat = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("    {0}", MONOUNSATURATED_FAT), false, false, false), CreateStringForText(String.Format(" {0}g", foodServingDetails["Monounsaturated Fat"]), false, false, false)},
                UnderLineWeight = 1
            };
            // Same layout as row 7, read from the "Monounsaturated Fat" key.
            RowData.Add(rowMonounsaturatedFat);

            // Row 9
            NutritionRowItem rowCholesterol = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(CHOLESTEROL, true, false, true), CreateStringForText(String.Format(" {0}mg", foodServingDetails["Cholesterol"]), false, false, true)},
                RightLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("{0}", foodServingDetails["Cholesterol Daily Value"]), true, false, true), CreateStringForText("%", false, false, true)},
                AlignRightLabelToRight = true,
                UnderLineWeight = 1
            };
            // Cholesterol is shown in milligrams; the sodium and potassium rows below use the same
            // mg suffix.
            RowData.Add(rowCholesterol);

            // Row 10
            NutritionRowItem rowSodium = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(SODIUM, true, false, true), CreateStringForText(String.Format(" {0}mg", foodServingDetails["Sodium"]), false, false, true)},
                RightLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("{0}", foodServingDetails["Sodium Daily Value"]), true, false, true), CreateStringForText("%", false, false, true)},
                AlignRightLabelToRight = true,
                UnderLineWeight = 1
            };
            RowData.Add(rowSodium);

            // Row 11
            NutritionRowItem rowPotassium = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(POTASSIUM, true, false, true), CreateStringForText(String.Format(" {0}mg", foodServingDetails["Potassium"]), false, false, true)},
                RightLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("{0}", foodServingDetails["Potassium Daily Value"]),true, false, true), CreateStringForText("%", false, false, true)},
                AlignRightLabelToRight = true,
                UnderLineWeight = 1
            };
            // Potassium follows sodium with the same milligram value and daily percentage layout.
            RowData.Add(rowPotassium);

            // Row 12
            NutritionRowItem rowTotalCarbs = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(TOTAL_CARBOHYDRATE, true, false, true), CreateStringForText(String.Format(" {0}g", foodServingDetails["Carbs"]), false, false, true)},
                RightLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("{0}", foodServingDetails["Carbs Daily Value"]), true, false, true), CreateStringForText("%", false, false, true)},
                AlignRightLabelToRight = true,
                UnderLineWeight = 1
            };
            // Total carbohydrate is read from the "Carbs" and "Carbs Daily Value" keys rather than
            // keys matching the label text.
            RowData.Add(rowTotalCarbs);

            // Row 13
            NutritionRowItem rowDietaryFiber = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("    {0}", DIETARY_FIBER), false, false, false), CreateStringForText(String.Format(" {0}g", foodServingDetails["Fiber"]), false, false, false)},
                RightLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("{0}", foodServingDetails["Fiber Daily Value"]),true, false, true), CreateStringForText("%", false, false, true)},
                AlignRightLabelToRight = true,
                UnderLineWeight = 1
            };
            // Fiber is an indented sub-nutrient of carbohydrate but, unlike sugars, shows a daily
            // value.
            RowData.Add(rowDietaryFiber);

            // Row 14
            NutritionRowItem rowSugars = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("    {0}", SUGARS), false, false, false), CreateStringForText(String.Format(" {0}g", foodServingDetails["Sugar"]), false, false, false)},
                UnderLineWeight = 1
            };
            // Sugars, indented under carbohydrate, takes its value from the "Sugar" key and has no
            // right label.
            RowData.Add(rowSugars);

            // Row 15
            NutritionRowItem rowProtein = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(PROTEIN, true, false, true), CreateStringForText(String.Format(" {0}g", foodServingDetails["Protein"]), false, false, true)},
                RightLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("{0}", foodServingDetails["Protein Daily Value"]), true, false, true), CreateStringForText("%", false, false, true)},
                AlignRightLabelToRight = true,
                UnderLineWeight = 5
            };
            // Protein closes the nutrient block with a weight-5 underline before the vitamin and
            // mineral rows.
            RowData.Add(rowProtein);

            // Row 16
            NutritionRowItem rowVitaminAandC = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(VITAMIN_A, false, false, true), CreateStringForText(String.Format(" {0}%", foodServingDetails["Vitamin A"]), false, false, true)},
                RightLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(VITAMIN_C, false, false, true), CreateStringForText(String.Format(" {0}%", foodServingDetails["Vitamin C"]), false, false, true)},
                AlignRightLabelToRight = false,
                UnderLineWeight = 1
            };
            // Vitamin A and C share a row as two label-value pairs with percentages;
            // AlignRightLabelToRight is false here, unlike in the nutrient rows.
            RowData.Add(rowVitaminAandC);

            // Row 17
            NutritionRowItem rowCalciumAndIron = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(CALCIUM, false, false, true), CreateStringForText(String.Format(" {0}%", foodServingDetails["Calcium"]), false, false, true)},
                RightLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(IRON, false, false, true), CreateStringForText(String.Format(" {0}%", foodServingDetails["Iron"]), false, false, true)},
                AlignRightLabelToRight = false,
                UnderLineWeight = 1
            };
            // Calcium and iron use the same two-pair layout as the vitamin row.
            RowData.Add(rowCalciumAndIron);

            // Row 18
            NutritionRowItem rowNotes = new NutritionRowItem()
            {
                LeftLabel = new List<StringWithDifferentFonts>(){ CreateStringForText(String.Format("\n*{0}", NOTE_1), false, false, false), CreateStringForText(String.Format("\n\n{0}", NOTE_2), false, false, false)},
                StretchLeftLabelAcrossScreen = true,
                UnderLineWeight = 0
            };
            // The notes row goes last, stretched across the screen with no underline; its two
            // pieces start with newlines so the footnote and the source note sit on separate
            // lines, and GetCellHeightAtIndex gives it the tall cell.
            RowData.Add(rowNotes);
        }

        /// <summary>
        /// The defaults give regular, small, black text. The constructor passes all three flags
        /// positionally, so (CALORIES, true, false, true) yields the bold font at size 10 in BLACK.
        /// bold picks the bold font name, big picks LARGE_TEXT over SMALL_TEXT, and black picks
        /// BLACK over GREY. The remaining false and 255 are passed through unchanged.
        /// </summary>
        public StringWithDifferentFonts CreateStringForText(String text, bool bold = false, bool big = false, bool black = true)
        {
            const float SMALL_TEXT = 10f;
            const float LARGE_TEXT = 22f;
            const int GREY = 8421504;
            const int BLACK = 0;

            return new StringWithDifferentFonts(text, bold == true ? "ProximaNova-Bold" : "ProximaNova-Regular", big == true ? LARGE_TEXT : SMALL_TEXT, false, black == true ? BLACK : GREY, 255);
        }

        public int CellCount()
        {
            // This is always 19 after construction, since the row list is built once and this
            // class never changes it.
            return RowData.Count;
        }

        public float GetCellHeightAtIndex(int position)
        {
            // With 19 rows, positions 0 to 17 get height 22 and position 18, the notes row, gets
            // 80; any position past the end also gets 80 and a negative one gets 22.
            if(position < RowData.Count - 1)
                return 22;
            return 80;
        }

        public NutritionRowItem GetRowData(int position)
        {
            // Indexes the list directly, so a position outside 0 to 18 throws
            // ArgumentOutOfRangeException.
            return RowData[position];
        }
    }

    /// <summary>
    /// A plain settings holder for one label row; LeftLabel and RightLabel are lists of differently
    /// styled text pieces and may be left null.
    /// </summary>
    public class NutritionRowItem
    {
        public NutritionRowItem()
        {
            
        }

        public List<StringWithDifferentFonts> LeftLabel {get;set;}

        public List<StringWithDifferentFonts> RightLabel {get;set;}

        public bool AlignRightLabelToRight {get;set;}

        public int UnderLineWeight {get;set;}

        public bool StretchLeftLabelAcrossScreen {get;set;}
    }
}
