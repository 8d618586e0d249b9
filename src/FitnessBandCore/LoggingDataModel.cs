using System;
using System.Collections.Generic;
using bellalio;

namespace FitnessBandCore
{
    public class FoodsToLog
    {
        private DateTime _currentDate;
        private readonly List<FoodToLog> _foodItems = new List<FoodToLog>();
        private object myLock = new object ();

        public FoodsToLog ()
        {
            _currentDate = DateTime.Now;
            _foodItems = new List<FoodToLog>();
        }

        public List<FoodToLog> FoodItems { get { return _foodItems; } }

        public DateTime CurrentDate { get { return _currentDate; } set { _currentDate = value; } }

        public int NumberOfCellsNeeded()
        {
            return _foodItems.Count;
        }

        public Boolean IsEmpty()
        {
            return _foodItems.Count == 0 ? true : false;
        }

        public void AddFoodToLog(FoodDetailFormatted foodDet)
        {
            _foodItems.Add(new FoodToLog(foodDet));
        } 

        public void LogFood(BusinessLayer businessLayer)
        {
            lock (myLock)
            {
                if (_foodItems.Count > 0)
                {
                    // Log # of food items logged to GA for analytics for every meal
                    GAUtil.LogEvent("FOOD_LOGGED", _foodItems.Count);

                    // Shift times in the midnight hour forward by a few seconds
                    if (_currentDate.Hour == 0)
                        _currentDate = _currentDate.AddSeconds(10);

                    // Convert the current date/time in to unix time
                    int currentUnixTimeStamp = DateTimeUtils.DateTimeToUnixTime(_currentDate);
                    Logger.L("Food", String.Format("currentUnixTimeStamp= {0}", currentUnixTimeStamp));

                    string userId = businessLayer.UserSession.UserId;
                    int totalCaloriesConsumed = 0;
                    for (int i = 0; i < _foodItems.Count; i++)
                    {
                        CalorieConsumedItem calorieConsumedItem = new CalorieConsumedItem();
                        FoodItem foodItem = new FoodItem();

                        Dictionary<string, string> foodDict = _foodItems[i].foodDetails.getDetailsFor(_foodItems[i].currentServing, _foodItems[i].currentNumOfServings);

                        // Make sure the time is unique
                        while (!businessLayer.FitnessBandDataManager.IsUniqueFoodItemTime(userId, currentUnixTimeStamp))
                        {
                            currentUnixTimeStamp++;
                        }

                        calorieConsumedItem.Time = currentUnixTimeStamp;

                        //Get the calories
                        int calories = 0;
                        int.TryParse(foodDict["Calories"], out calories);
                        calorieConsumedItem.Calories = calories;

                        calorieConsumedItem.UserId = userId;
                        calorieConsumedItem.SyncedToWeb = false;

                        //If this item is for today, we need to add it to todays total calories consumed 
                        if (_currentDate.DayOfYear == DateTime.Today.DayOfYear)
                        {
                            if (_currentDate.Year == DateTime.Today.Year)
                                totalCaloriesConsumed += calories;
                        }

                        //Insert this item into the DB
                        int res = businessLayer.FitnessBandDataManager.InsertCalorieConsumedItem(calorieConsumedItem);

                        //Add the food item
                        foodItem.CalorieConsumedID = calorieConsumedItem.Id;
                        foodItem.UserId = userId;

                        double vitDouble = 0;
                        double.TryParse(foodDict["Fiber"], out vitDouble);
                        foodItem.Fiber = (int)Math.Round(vitDouble);
                        vitDouble = 0;
                        double.TryParse(foodDict["Unsaturated Fat"], out vitDouble);

                        foodItem.UnsaturatedFat = (int)Math.Round(vitDouble);
                        vitDouble = 0;

                        double.TryParse(foodDict["Other Carbs"], out vitDouble);
                        foodItem.OtherCarbs = (int)Math.Round(vitDouble);
                        vitDouble = 0;

                        double.TryParse(foodDict["Protein"], out vitDouble);
                        foodItem.Protein = (int)Math.Round(vitDouble);
                        vitDouble = 0;

                        double.TryParse(foodDict["Sugar"], out vitDouble);
                        foodItem.Sugar = (int)Math.Round(vitDouble);
                        vitDouble = 0;
                        double.TryParse(foodDict["Sat Fat"], out vitDouble);
                        foodItem.SaturatedFat = (int)Math.Round(vitDouble);
                        vitDouble = 0;

                        double.TryParse(foodDict["Sodium"], out vitDouble);
                        foodItem.Sodium = (int)Math.Round(vitDouble);
                        vitDouble = 0;

                        double.TryParse(foodDict["Cholesterol"], out vitDouble);
                        foodItem.Cholesterol = (int)Math.Round(vitDouble);
                        vitDouble = 0;

                        foodItem.ServingId = foodDict["ServingId"];
                        foodItem.Servings = _foodItems[i].currentNumOfServings;
                        if (_foodItems [i].currentMeal.Equals ("exercise") || _foodItems [i].currentMeal.Equals (Vernacular.Catalog.GetString("exercise")))
                            foodItem.Meal = Vernacular.Catalog.GetString("workout");
                        else
                            foodItem.Meal = _foodItems [i].currentMeal;
                        //Set the food name and food id from the food details
                        foodItem.FoodId = _foodItems[i].foodDetails.food_id;
                        foodItem.FoodName = _foodItems[i].foodDetails.full_name;

                        //Convert the current unix time stamp back into the formats we want to store in the DB
                        DateTime dateFromUnixTime = new DateTime(1970, 1, 1).AddSeconds((double)currentUnixTimeStamp);
                        Logger.L("Food", String.Format("dateFromUnixTime = {0}", dateFromUnixTime));

                        //Convert the current date/time into a Legacy supported format (YYYY-MM-DD HH:mm:ss)
                        string dateFromUnixTimeLegacyFormat = dateFromUnixTime.ToString("yyyy-MM-dd HH:mm:ss") + " +0000";
                        Logger.L("Food", String.Format("date string= {0}", dateFromUnixTimeLegacyFormat));

                        foodItem.Date = dateFromUnixTimeLegacyFormat;
                        foodItem.Timestamp = dateFromUnixTimeLegacyFormat;
                        foodItem.UnixTime = currentUnixTimeStamp;

                        //Insert this food item into the DB
                        int res2 = businessLayer.FitnessBandDataManager.InsertFoodItem(foodItem);
                    }

                    _foodItems.Clear();

                    businessLayer.ChartDataManager.UpdateDailyCaloriesConsumed(totalCaloriesConsumed);
                }
            }

            businessLayer.SyncLoggedFoodToWeb();
        }      
    }

    public class FoodToLog
    {
        private const string SERVING = "serving";

        public FoodDetailFormatted foodDetails;            //The food item we are logging
        public string currentServing;                //The serving size the user has selected
        public float currentNumOfServings;        //The number of servings
        public string currentMeal;                   //What meal the user has selected (breakfast, lunch, dinner)
        public bool shouldDisplayDetails;           //Whether we are to display the details of this cell

        private List<string> mealTypes;

        public FoodToLog(FoodDetailFormatted foodDet)
        {
            foodDetails = foodDet;

            //Set the default number of servings as 1
            currentNumOfServings = 1.0f;

            //Set the default serving size to the first one on the list
            currentServing = foodDetails.getServingTypes()[0];

            //Look for a serving of size serving and default to this one
            foreach(String sz in foodDetails.getServingTypes())
            {
                if(sz.Contains(SERVING))
                {
                    currentServing = sz;
                    break;
                }
            }

            //Set the default meal
            int currentHour = 12;
            Int32.TryParse(DateTime.Now.ToString("HH"), out currentHour);
            if (currentHour >= 0 && currentHour < 11)
                currentMeal = Vernacular.Catalog.GetString("breakfast");
            else if (currentHour >= 11 && currentHour < 16)
                currentMeal = Vernacular.Catalog.GetString("lunch");
            else
                currentMeal = Vernacular.Catalog.GetString("dinner");

            mealTypes = new List<string>();
            mealTypes.Add(Vernacular.Catalog.GetString("breakfast"));
            mealTypes.Add(Vernacular.Catalog.GetString("lunch"));
            mealTypes.Add(Vernacular.Catalog.GetString("dinner"));
            mealTypes.Add(Vernacular.Catalog.GetString("exercise"));

            shouldDisplayDetails = false;
        }

        public List<string> getMealTypes()
        {
            return mealTypes;
        }
    }
}
