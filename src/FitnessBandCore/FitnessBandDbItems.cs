/*
 * Defines the SQLite row types for band and web data: timed activity, calorie, distance and food
 * entries, goals, comments, friends, achievements, calibration and device logs. Four types (active
 * time, calories burned, calories consumed, distance) have a constructor taking a
 * DailyActivitiesResponse.Item. That constructor copies the item's value and user, divides its
 * timestamps by 1000, and sets SyncedToWeb and SyncedFromWeb true. Those same four return true
 * from ShouldDeleteOnFail and name their time column in ColumnToKeep; every other type that has
 * these methods returns false and an empty string. FoodItem is built from the same web item plus a
 * stored CalorieConsumedItem, whose Id becomes its primary key.
 */
using System;
using bellalio;

namespace FitnessBandCore
{
    public class Achievement : FenrevioDbEntity, ISqlQuery
    {
        /// <summary>
        /// sqlite-net fills this auto-increment key on insert, so a new object holds 0 until it has
        /// been stored.
        /// </summary>
        [SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int Id { get; set; }

        public string UserId { get; set; }
        public bool SyncedToWeb { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public string Category { get; set; }
        public double PercentComplete { get; set; }

        /// <summary>
        /// Returns false, unlike the four timed activity rows, which return true.
        /// </summary>
        public bool ShouldDeleteOnFail()
        {
            return false;
        }

        public string ColumnToKeep()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Time span with active and inactive minute counts; rows built from a web item carry only the
    /// active count.
    /// </summary>
    public class ActiveTimeItem : FenrevioDbEntity, ISqlQuery
    {
        public ActiveTimeItem()
        {
        }

        public ActiveTimeItem(DailyActivitiesResponse.Item item)
        {
            // The web timestamps are divided by 1000 before the int cast, so a startTime of 90000
            // becomes 90; any remainder or fraction is dropped.
            StartTime = (int)(item.startTime / 1000);
            EndTime = (int)(item.endTime / 1000);
            SyncedToWeb = true;
            SyncedFromWeb = true;
            UserId = item.userId;
            // The cast truncates, so a fractional value such as 12.7 is stored as 12 minutes.
            ActiveMinutes = (int)item.value;
        }


        [SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int Id { get; set; }

        public string UserId { get; set; }
        public bool SyncedToWeb { get; set; }
        public bool SyncedFromWeb { get; set; }
        public bool HasMixedValues { get; set; }
        public bool IsCurrentHour { get; set; }
        public bool UpdateWeb { get; set; }

        public int ActiveMinutes { get; set; }
        public int InactiveMinutes { get; set; }
        public int StartTime { get; set; }
        public int EndTime { get; set; }

        /// <summary>
        /// Returns true, and ColumnToKeep below names StartTime; the burned, consumed and distance
        /// rows follow the same pattern with their own time column.
        /// </summary>
        public bool ShouldDeleteOnFail()
        {
            return true;
        }

        public string ColumnToKeep()
        {
            return "StartTime";
        }
    }

    /// <summary>
    /// Calibration record holding measured walk and run step counts and distances, from which
    /// strides are computed on read.
    /// </summary>
    public class CalibrationInput
    {
        public CalibrationInput()
        {
        }

        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }

        public string UserId { get; set; }
        public int WalkSteps { get; set; }
        public double WalkDistMeters { get; set; }
        public int RunSteps { get; set; }
        public double RunDistMeters { get; set; }

        public int WalkStride
        {
            get { return CalculateStride(WalkDistMeters, WalkSteps); }
        }

        public int RunStride
        {
            get { return CalculateStride(RunDistMeters, RunSteps); }
        }

        /// <summary>
        /// Gives stride in whole centimetres: metres times 100 divided by steps, so 75 m over 100
        /// steps gives 75. Zero steps returns 0 instead of dividing.
        /// </summary>
        private int CalculateStride(double distance, int steps)
        {
            if (steps == 0) return 0;
            // Math.Round with zero digits rounds halves to even, so 80.5 becomes 80 and 81.5
            // becomes 82.
            int stride = (int) System.Math.Round(distance*100/steps, 0);
            return stride;
        }
    }

    /// <summary>
    /// Calorie burn over a time span, tagged with one of the three type strings below or whatever
    /// typeDetails the web item supplied.
    /// </summary>
    public class CalorieBurnedItem : FenrevioDbEntity
    {
        public static readonly string TYPE_METABOLIC = "metabolic";
        public static readonly string TYPE_EXCISE = "excise";
        public static readonly string TYPE_ACTIVE = "active";

        public CalorieBurnedItem()
        {
        }

        public CalorieBurnedItem(DailyActivitiesResponse.Item item)
        {
            // A missing typeDetails falls back to the active type, so BurnType is never null for
            // rows made this way.
            BurnType = item.typeDetails ?? TYPE_ACTIVE;
            Calories = (int) item.value;
            StartTime = (int) (item.startTime/1000);
            EndTime = (int) (item.endTime/1000);
            SyncedToWeb = true;
            SyncedFromWeb = true;
            UserId = item.userId;
            RelatedId = item.relatedId;
        }


        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }

        public string UserId { get; set; }
        public bool SyncedToWeb { get; set; }
        public bool SyncedFromWeb { get; set; }
        public bool SyncedToDevice { get; set; }
        public bool SyncedFromDevice { get; set; }
        public bool HasMixedValues { get; set; }
        public bool UpdateWeb { get; set; }
        public bool IsCurrentHour { get; set; }

        public string BurnType { get; set; }
        public int Calories { get; set; }

        public int CaloriesMissingFromHourOnBand
        {
            get; set;
        }

        public int StartTime { get; set; }
        public int EndTime { get; set; }
        public int WebDiffValue { get; set; }
        public bool Deleted { get; set; }


        public bool IsWebRestingMetabolicRate { get; set; }
        public string RelatedId { get; set; }

        public bool ShouldDeleteOnFail()
        {
            return true;
        }

        public string ColumnToKeep()
        {
            return "StartTime";
        }

        /// <summary>
        /// Builds a one-line debug string of labelled values, each followed by a space. Id, UserId,
        /// SyncedFromDevice, CaloriesMissingFromHourOnBand and IsWebRestingMetabolicRate are left
        /// out.
        /// </summary>
        public string PropertyString()
        {
            string output = string.Empty;
            output += string.Format("SyncedToWeb: {0} ", SyncedToWeb);
            output += string.Format("SyncedFromWeb: {0} ", SyncedFromWeb);
            output += string.Format("SyncedToDevice: {0} ", SyncedToDevice);
            output += string.Format("HasMixedValues: {0} ", HasMixedValues);
            output += string.Format("UpdateWeb: {0} ", UpdateWeb);
            output += string.Format("IsCurrentHour: {0} ", IsCurrentHour);
            output += string.Format("BurnType: {0} ", BurnType);
            output += string.Format("Calories: {0} ", Calories);
            output += string.Format("StartTime: {0} ", StartTime);
            output += string.Format("EndTime: {0} ", EndTime);
            output += string.Format("WebDiffValue: {0} ", WebDiffValue);
            output += string.Format("Deleted: {0} ", Deleted);
            output += string.Format("RelatedId: {0} ", RelatedId);
            return output;
        }
    }

    /// <summary>
    /// Food calories logged at one moment, optionally with nutrient totals taken from the related
    /// food's matching serving.
    /// </summary>
    public class CalorieConsumedItem : FenrevioDbEntity, ISqlQuery
    {
        public CalorieConsumedItem()
        {
        }

        public CalorieConsumedItem(DailyActivitiesResponse.Item item)
        {
            Calories = (int) item.value;
            SyncedToWeb = true;
            SyncedFromWeb = true;
            // Only the start timestamp is kept, divided by 1000 into Time; the item's end time is
            // not used.
            Time = (int) (item.startTime/1000);
            UserId = item.userId;
            // UniqueId keeps the web item's id, since the local Id is a separate auto-increment
            // key.
            UniqueId = item.id;

            // Without related data every nutrient field stays at 0.
            if (item.related != null)
            {
                try
                {
                    // Any null along item.related.food.servings.serving throws
                    // NullReferenceException. That exception is caught below, so the row keeps its
                    // calories with zero nutrients.
                    var servingsFromApi = item.related.food.servings.serving;

                    // Find returns the first serving whose serving_id, converted to int, equals
                    // the related servingId, or null if none match.
                    var serving =
                        servingsFromApi.Find(x => Convert.ToInt32(x.serving_id) == item.related.servingId);
                    double numberServings = item.related.servings;

                    if (serving != null)
                    {
                        // Each nutrient string is parsed and scaled by the number of servings, so
                        // carbohydrate "12.5" with 2 servings gives 25; unparsable or missing
                        // strings count as 0.
                        Carbs = TryParseDoubleFromString(serving.carbohydrate)*numberServings;
                        Protein = TryParseDoubleFromString(serving.protein)*numberServings;
                        Sugar = TryParseDoubleFromString(serving.sugar)*numberServings;
                        Fiber = TryParseDoubleFromString(serving.fiber)*numberServings;
                        Fat = TryParseDoubleFromString(serving.fat)*numberServings;
                        MonounsaturatedFat =
                            TryParseDoubleFromString(serving.monounsaturated_fat)*numberServings;
                        PolyunsaturatedFat =
                            TryParseDoubleFromString(serving.polyunsaturated_fat)*numberServings;
                        SaturatedFat = TryParseDoubleFromString(serving.saturated_fat)*numberServings;
                        TransFat = TryParseDoubleFromString(serving.trans_fat)*numberServings;
                        Cholesterol = TryParseDoubleFromString(serving.cholesterol)*numberServings;
                        Potassium = TryParseDoubleFromString(serving.potassium)*numberServings;
                        Sodium = TryParseDoubleFromString(serving.sodium)*numberServings;
                        Iron = TryParseDoubleFromString(serving.iron)*numberServings;
                        Calcium = TryParseDoubleFromString(serving.calcium)*numberServings;
                        VitaminA = TryParseDoubleFromString(serving.vitamin_a)*numberServings;
                        VitaminC = TryParseDoubleFromString(serving.vitamin_c)*numberServings;
                    }
                    else
                    {
                        // No matching serving leaves every nutrient at 0 and only logs the food
                        // id.
                        Logger.L("ApiDebugLog",
                            "Serving id not found in servings for food ID " + item.related.foodId);
                    }
                }
                catch (System.NullReferenceException)
                {
                    Logger.L("ApiDebugLog",
                        "Null food serving data for food ID " + item.related.foodId);
                }
            }
        }

        /// <summary>
        /// double.TryParse sets output to 0 on failure, so null, empty or non-numeric input yields
        /// 0. Parsing follows the current culture's number format.
        /// </summary>
        private double TryParseDoubleFromString(string input)
        {
            double output;
            double.TryParse(input, out output);
            return output;
        }

        [SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int Id { get; set; }

        public string UserId { get; set; }
        public bool SyncedToWeb { get; set; }
        public bool SyncedFromWeb { get; set; }
        public bool HasMixedValues { get; set; }
        public bool UpdateWeb { get; set; }

        public int Calories { get; set; }
        public int Time { get; set; }

        public bool FromBand { get; set; }
        public bool SyncedToDevice { get; set; }
        public bool Deleted { get; set; }
        public string UniqueId { get; set; }

        public double Carbs { get; set; }
        public double Protein { get; set; }
        public double Sugar { get; set; }
        public double Fiber { get; set; }
        public double Fat { get; set; }
        public double MonounsaturatedFat { get; set; }
        public double PolyunsaturatedFat { get; set; }
        public double SaturatedFat { get; set; }
        public double TransFat { get; set; }
        public double Cholesterol { get; set; }
        public double Potassium { get; set; }
        public double Sodium { get; set; }
        public double Iron { get; set; }
        public double Calcium { get; set; }
        public double VitaminA { get; set; }
        public double VitaminC { get; set; }


        public bool ShouldDeleteOnFail()
        {
            return true;
        }

        public string ColumnToKeep()
        {
            return "Time";
        }
    }

    /// <summary>
    /// Comment attached to an event, whose id is kept as a string in EventId.
    /// </summary>
    public class Comment : FenrevioDbEntity, ISqlQuery
    {
        public Comment()
        {
        }

        [SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int Id { get; set; }

        public string UserId { get; set; }
        public bool SyncedToWeb { get; set; }
        public string EventId { get; set; }
        public string Text { get; set; }
        public string Commenter { get; set; }
        /// <summary>
        /// lTime and Time both hold a time, as long and int; the mock data fills only Time.
        /// </summary>
        public long lTime { get; set; }
        public int Time { get; set; }

        public bool ShouldDeleteOnFail()
        {
            return false;
        }

        public string ColumnToKeep()
        {
            return string.Empty;
        }

        /// <summary>
        /// Ignore keeps ImageUrl out of the table, so a row read back from the database always has
        /// it null.
        /// </summary>
        [SQLite.Ignore]
        public string ImageUrl { get; set; }
    }

    /// <summary>
    /// Log row holding a device name, device id and connection time.
    /// </summary>
    public class DeviceConnectionLog : ISqlQuery
    {
        public DeviceConnectionLog()
        {
        }

        [SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int Id { get; set; }

        public string DeviceName { get; set; }
        public string DeviceId { get; set; }
        public int ConnectionTime { get; set; }

        public bool ShouldDeleteOnFail()
        {
            return false;
        }

        public string ColumnToKeep()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Per-user goal targets; UserId is the primary key, so each user has at most one row.
    /// </summary>
    public class DeviceGoals : FenrevioDbEntity, ISqlQuery
    {
        public DeviceGoals()
        {
        }

        [SQLite.PrimaryKey]
        public string UserId { get; set; }

        public bool SyncedToWeb { get; set; }
        public int Steps { get; set; }
        public int Meters { get; set; }
        public int CaloriesBurned { get; set; }
        public int CaloriesConsumed { get; set; }
        public int NetCalories { get; set; }
        public int SleepMinutes { get; set; }

        public float SleepHours
        {
            // Divides by 60.0 in floating point, so 450 minutes gives 7.5 hours rather than an
            // integer 7.
            get { return (float) (SleepMinutes/60.0); }
        }

        /// <summary>
        /// True when steps, meters and all three calorie goals are 0; SleepMinutes is not checked.
        /// </summary>
        public bool IsEmpty()
        {
            return Steps == 0 && Meters == 0 && CaloriesBurned == 0 && CaloriesConsumed == 0 && NetCalories == 0;
        }

        public bool ShouldDeleteOnFail()
        {
            return false;
        }

        public string ColumnToKeep()
        {
            return string.Empty;
        }

        /// <summary>
        /// Not the exact inverse of IsEmpty: NetCalories is not checked here, so a row whose only
        /// nonzero goal is net calories is neither empty nor valid.
        /// </summary>
        public bool IsValid()
        {
            return Steps != 0 ||
                   Meters != 0 ||
                   CaloriesBurned != 0 ||
                   CaloriesConsumed != 0;
        }
    }

    /// <summary>
    /// Log row of one device sync: device name, device id and sync time.
    /// </summary>
    public class DeviceSyncLog : ISqlQuery
    {
        public DeviceSyncLog()
        {
        }

        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }

        public string DeviceName { get; set; }
        public string DeviceId { get; set; }

        public int SyncTime { get; set; }

        public bool ShouldDeleteOnFail()
        {
            return false;
        }

        public string ColumnToKeep()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Record of calorie, weight, distance and step values with a sync time; it carries no sync
    /// flags or UserId.
    /// </summary>
    public class DeviceValuesSetLog
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }

        public int SyncTime { get; set; }
        public int InCalories { get; set; }
        public int OutCalories { get; set; }
        public int WeightKg { get; set; }
        public int DistanceMeters { get; set; }
        public int Steps { get; set; }
    }

    /// <summary>
    /// Distance over a time span, as total meters with optional run and walk splits.
    /// </summary>
    public class DistanceItem : FenrevioDbEntity, ISqlQuery
    {
        public DistanceItem()
        {
        }

        /// <summary>
        /// Copies value into Meters and leaves the run and walk splits at 0.
        /// </summary>
        public DistanceItem(DailyActivitiesResponse.Item item)
        {
            Meters = (int) item.value;
            StartTime = (int) (item.startTime/1000);
            EndTime = (int) (item.endTime/1000);
            SyncedToWeb = true;
            SyncedFromWeb = true;
            UserId = item.userId;
            RelatedId = item.relatedId;
        }


        [SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int Id { get; set; }

        public string UserId { get; set; }
        public bool SyncedToWeb { get; set; }
        public bool SyncedFromWeb { get; set; }
        public bool SyncedToDevice { get; set; }
        public bool SyncedFromDevice { get; set; }
        public bool HasMixedValues { get; set; }
        public bool IsCurrentHour { get; set; }
        public bool UpdateWeb { get; set; }
        public int Meters { get; set; }

        public int MetersMissingFromHourOnBand { get; set; }

        public int StartTime { get; set; }
        public int EndTime { get; set; }
        public int WebDiffValue { get; set; }
        public bool Deleted { get; set; }
        public string RelatedId { get; set; }

        public int RunMeters { get; set; }
        public int WalkMeters { get; set; }
        public int RunMetersMissingFromHourOnBand { get; set; }
        public int WalkMetersMissingFromHourOnBand { get; set; }

        public bool ShouldDeleteOnFail()
        {
            return true;
        }

        public string ColumnToKeep()
        {
            return "StartTime";
        }

        /// <summary>
        /// Debug string built like CalorieBurnedItem's. It leaves out Id, UserId, SyncedFromDevice
        /// and the three MetersMissingFromHourOnBand fields.
        /// </summary>
        public string PropertyString()
        {
            string output = string.Empty;
            output += string.Format("SyncedToWeb: {0} ", SyncedToWeb);
            output += string.Format("SyncedFromWeb: {0} ", SyncedFromWeb);
            output += string.Format("SyncedToDevice: {0} ", SyncedToDevice);
            output += string.Format("HasMixedValues: {0} ", HasMixedValues);
            output += string.Format("IsCurrentHour: {0} ", IsCurrentHour);
            output += string.Format("UpdateWeb: {0} ", UpdateWeb);
            output += string.Format("Meters: {0} ", Meters);
            output += string.Format("StartTime: {0} ", StartTime);
            output += string.Format("EndTime: {0} ", EndTime);
            output += string.Format("WebDiffValue: {0} ", WebDiffValue);
            output += string.Format("Deleted: {0} ", Deleted);
            output += string.Format("RelatedId: {0} ", RelatedId);
            output += string.Format("RunMeters: {0} ", RunMeters);
            output += string.Format("WalkMeters: {0} ", WalkMeters);
            return output;
        }
    }

    /// <summary>
    /// Food details for one consumed entry, with nutrients rounded to whole numbers through
    /// FoodDetailFormatted.
    /// </summary>
    public class FoodItem
    {
        public FoodItem()
        {
        }

        /// <summary>
        /// cci should already be stored, since its auto-increment Id becomes this row's key and an
        /// unsaved item has Id 0. item.related is read without a null check.
        /// </summary>
        public FoodItem(DailyActivitiesResponse.Item item, CalorieConsumedItem cci)
        {
            CalorieConsumedID = cci.Id;
            FoodId = "" + item.related.foodId;
            Meal = item.related.meal;
            Date = item.related.date;
            Timestamp = item.related.timestamp;
            ServingId = "" + item.related.servingId;
            Servings = (float) item.related.servings;
            UnixTime = cci.Time;
            UserId = cci.UserId;

            // The raw food is wrapped in a FoodDetailResponse so that FoodDetailFormatted can be
            // built from it.
            var foodDetailResponse = new FoodDetailResponse();
            foodDetailResponse.food = new FoodDetailResponse.FoodWrapper();
            foodDetailResponse.food.food = item.related.food;
            var foodDetailFormatted = new FoodDetailFormatted(foodDetailResponse);

            FoodName = foodDetailFormatted.full_name;

            // A null or empty serving type skips the nutrients, leaving them all at 0.
            var servingType = foodDetailFormatted.GetServingTypeForId("" + item.related.servingId);
            if (servingType != null && servingType.Length > 0)
            {
                // details is read by fixed label keys such as "Sat Fat" and "Other Carbs". Each
                // value is parsed, falling back to 0, then rounded half to even, so 2.5 g becomes
                // 2.
                var details = foodDetailFormatted.getDetailsFor(servingType, (float) item.related.servings);

                double fiber = 0;
                double.TryParse(details["Fiber"], out fiber);

                Fiber = (int) Math.Round(fiber);
                double unsaturatedFat = 0;
                double.TryParse(details["Unsaturated Fat"], out unsaturatedFat);
                UnsaturatedFat = (int) Math.Round(unsaturatedFat);
                double otherCarbs = 0;
                double.TryParse(details["Other Carbs"], out otherCarbs);
                OtherCarbs = (int) Math.Round(otherCarbs);
                double protein = 0;
                double.TryParse(details["Protein"], out protein);
                Protein = (int) Math.Round(protein);
                double sugar = 0;
                double.TryParse(details["Sugar"], out sugar);
                Sugar = (int) Math.Round(sugar);
                double saturatedFat = 0;
                double.TryParse(details["Sat Fat"], out saturatedFat);
                SaturatedFat = (int) Math.Round(saturatedFat);
                double sodium = 0;
                double.TryParse(details["Sodium"], out sodium);
                Sodium = (int) Math.Round(sodium);
                double cholesterol = 0;
                double.TryParse(details["Cholesterol"], out cholesterol);
                Cholesterol = (int) Math.Round(cholesterol);
            }
        }

        /// <summary>
        /// Keyed by the CalorieConsumedItem Id, so there is at most one FoodItem per consumed
        /// entry.
        /// </summary>
        [SQLite.PrimaryKey]
        public int CalorieConsumedID { get; set; }

        public int Fiber { get; set; }
        public int UnsaturatedFat { get; set; }
        public int SaturatedFat { get; set; }
        public int OtherCarbs { get; set; }
        public int Protein { get; set; }
        public int Sugar { get; set; }
        public int Sodium { get; set; }
        public int Cholesterol { get; set; }

        public string ServingId { get; set; }
        public float Servings { get; set; }
        public string Meal { get; set; }
        public string FoodId { get; set; }
        public string Timestamp { get; set; }
        public string Date { get; set; }
        public int UnixTime { get; set; }
        public string FoodName { get; set; }
        public string UserId { get; set; }

        public bool ShouldDeleteOnFail()
        {
            return false;
        }

        public string ColumnToKeep()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Friend entry with names, a mutual friend count and a pending flag.
    /// </summary>
    public class FriendsItem : FenrevioDbEntity
    {
        public FriendsItem()
        {
        }

        [SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int Id { get; set; }

        public bool SyncedToWeb { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int MutualFriends { get; set; }
        public bool IsPending { get; set; }
    }
}
