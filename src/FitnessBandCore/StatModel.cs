/*
 * Describes one selectable statistic for the goal and stat screens. A DataType picks the stat, and
 * static lookup tables and switches turn it into an icon name, localized full and short names, a
 * chart key, a category and a number format. Names and icons come from three parallel arrays
 * indexed by the enum value minus one, so the enum and the arrays must stay in the same order.
 * Category and DisplayFormat are recomputed from StatType on each read. Labels, units, colors,
 * goal target, value and selection state are plain settable properties that callers fill in.
 */
using System;
using System.Text;
using bellalio;
using Newtonsoft.Json;

namespace FitnessBandCore
{
    /// <summary>
    /// Data model to support a Goal Stat creation on the Stat Select screen. Similar to CrossTrainingMetadata but not identical.
    /// </summary>
    public class StatModel
    {
        /// <summary>
        /// Set a goal value for a StatModel
        /// </summary>
        public const string SET_ITEM = "SetItem";

        /// <summary>
        /// The values are explicit, so the stored number of each choice does not depend on member
        /// order.
        /// </summary>
        public enum SelectionType
        {
            RADIO = 0,
            CHECK = 1
        }

        /// <summary>
        /// Values run without gaps from 1 to 48, and each one is also a 1-based index into
        /// IconSource, StatNames and CompareStatsShortNames. For example, Steps = 11 reads element
        /// 10 of each array, so adding a member needs a matching entry at the same position in all
        /// three arrays.
        /// </summary>
        public enum DataType
        {
            WorkoutsCompleted = 1,
            WorkoutTime = 2,
            WorkoutDistance = 3,
            WorkoutBurn = 4,
            ElevationGain = 5,
            AveragePower = 6,
			AveragePaceSecondsPerMeter = 7,
			AverageSpeedMps = 8,
			WorkoutAvgHeartRate = 9,
			WorkoutMaxHeartRate = 10,
            Steps = 11,
            ActiveDistance = 12,
            TotalCalorieBurn = 13,
            ActiveBurn = 14,
            RestingBurn = 15,
            CalorieIntake = 16,
            NetCalories = 17,
            Carbs = 18,
            Protein = 19,
            Sugar = 20,
            Fiber = 21,
            Fat = 22,
            MonoFat = 23,
            PolyFat = 24,
            SaturatedFat = 25,
            TransFat = 26,
            Cholesterol = 27,
            Potassium = 28,
            Sodium = 29,
            Iron = 30,
            Calcium = 31,
            VitaminA = 32,
            VitaminC = 33,
            SleepTime = 34,
            LightSleep = 35,
            DeepSleep = 36,
            AwakeTime = 37,
            TimesWokeUp = 38,
            Weight = 39,
            ActiveTime = 40,
			AvgHeartRate = 41,
			MaxHeartRate = 42,
			HeartRate = 43,
			Pace = 44,
			Speed = 45,
			Incline = 46,
			ToBed = 47,
			WakeUp = 48
        }

        public enum StatCategory
        {
            Workout,
            Activity,
            Nutrition,
            Sleep,
            Weight,
            StatList
        }

        /// <summary>
        /// Icon resource names in DataType order, 48 entries in all. Several types share an icon,
        /// such as the heart-rate stats, which all use the same heart-beat icon.
        /// </summary>
        static private readonly string[] IconSource = new string[]
        {
            "core_workout_icon",
            "icn_access_time_wht",
            "icn_distance_wht",
            "icn_calories_wht",
            "core_elevation_gain_stat_icon",
            "core_watts_icon",
	        "core_pace_icon",
	        "core_speed_icon",
            "icn_heart_beat_wht", 
            "icn_heart_beat_wht",
            "icn_steps_wht",
            "icn_distance_wht",
            "icn_total_calories_wht",
            "icn_calories_wht",
            "core_passive_burn_icon",
            "icn_calories_consumed_wht",
            "icn_net_score_wht",
            "core_carbs_icon",
            "core_protein_icon",
            "icn_sugar_variant_wht",
            "core_fiber_icon",
            "core_unsaturated_fat_icon",
            "core_monounsaturated_icon",
            "core_polyunsaturated_icon",
            "icn_saturated_fat_wht",
            "icn_trans_fat_wht",
            "core_cholesterol_icon",
            "core_potassium_icon",
            "core_sodium_icon",
            "core_iron_icon",
            "core_calcium_icon",
            "core_vitamin_a_icon",
            "core_vitamin_c_icon",
            "core_sleep_time_icon",
            "core_light_sleep_icon",
            "core_deep_sleep_icon",
            "core_awake_icon",
            "core_awake_icon",
            "core_logging_weight",
            "icn_access_time_wht",
	        "icn_heart_beat_wht",
	        "icn_heart_beat_wht",
	        "icn_heart_beat_wht",
	        "core_pace_icon",
	        "core_speed_icon",
	        "core_incline_icon",
	        "icn_to_bed_wht",
	        "icn_access_alarm_wht"
        };

        /// <summary>
        /// Localized display names in DataType order. Vernacular.Catalog.GetString runs once, when
        /// the static fields are initialized, so the text reflects the language at that moment.
        /// WorkoutDistance and ActiveDistance both read "Distance".
        /// </summary>
        static private readonly string[] StatNames = new string[] 
        { 
            Vernacular.Catalog.GetString("Workouts Completed"),
            Vernacular.Catalog.GetString("Workout Time"),
            Vernacular.Catalog.GetString("Distance"),
            Vernacular.Catalog.GetString("Workout Burn"),
            Vernacular.Catalog.GetString("Elevation Gain"),
            Vernacular.Catalog.GetString("Average Power"),
	        Vernacular.Catalog.GetString("Average Pace"),
	        Vernacular.Catalog.GetString("Average Speed"),
	        Vernacular.Catalog.GetString("Average Heart Rate"),
	        Vernacular.Catalog.GetString("Max Heart Rate"),
            Vernacular.Catalog.GetString("Steps"),
            Vernacular.Catalog.GetString("Distance"),
            Vernacular.Catalog.GetString("Total Calories Burned"),
            Vernacular.Catalog.GetString("Active Burn"),
            Vernacular.Catalog.GetString("Resting Burn"),            
            Vernacular.Catalog.GetString("Calorie Intake"),
            Vernacular.Catalog.GetString("Net Calories"),
            Vernacular.Catalog.GetString("Carbohydrates"),
            Vernacular.Catalog.GetString("Protein"),
            Vernacular.Catalog.GetString("Sugar"),
            Vernacular.Catalog.GetString("Fiber"),
            Vernacular.Catalog.GetString("Fat"),
            Vernacular.Catalog.GetString("Monounsaturated Fat"),
            Vernacular.Catalog.GetString("Polyunsaturated Fat"),
            Vernacular.Catalog.GetString("Saturated Fat"),
            Vernacular.Catalog.GetString("Trans Fat"),
            Vernacular.Catalog.GetString("Cholesterol"),
            Vernacular.Catalog.GetString("Potassium"),
            Vernacular.Catalog.GetString("Sodium"),
            Vernacular.Catalog.GetString("Iron"),
            Vernacular.Catalog.GetString("Calcium"),
            Vernacular.Catalog.GetString("Vitamin A"),
            Vernacular.Catalog.GetString("Vitamin C"),
            Vernacular.Catalog.GetString("Sleep Time"),
            Vernacular.Catalog.GetString("Light Sleep"),
            Vernacular.Catalog.GetString("Deep Sleep"),
            Vernacular.Catalog.GetString("Awake Time"),
            Vernacular.Catalog.GetString("Times Woke Up"),
            Vernacular.Catalog.GetString("Weight"),
	        Vernacular.Catalog.GetString("Active Time"),
	        Vernacular.Catalog.GetString("Average Heart Rate"),
	        Vernacular.Catalog.GetString("Max Heart Rate"),
	        Vernacular.Catalog.GetString("Heart Rate"),
	        Vernacular.Catalog.GetString("Pace"),
	        Vernacular.Catalog.GetString("Speed"),
	        Vernacular.Catalog.GetString("Incline"),
	        Vernacular.Catalog.GetString("To Bed"),
	        Vernacular.Catalog.GetString("Wake Up")
        };

        /// <summary>
        /// Uppercase localized labels in the same DataType order, read by CompareStatsName. Like
        /// StatNames, they are resolved once at type initialization.
        /// </summary>
        static private readonly string[] CompareStatsShortNames = new string[]
        {
            Vernacular.Catalog.GetString("WORKOUTS"),
            Vernacular.Catalog.GetString("TIME"),
            Vernacular.Catalog.GetString("DISTANCE"),
            Vernacular.Catalog.GetString("BURN"),
            Vernacular.Catalog.GetString("GAIN"),
            Vernacular.Catalog.GetString("POWER"),
	        Vernacular.Catalog.GetString("PACE"),
	        Vernacular.Catalog.GetString("SPEED"),
	        Vernacular.Catalog.GetString("AVG HR"),
	        Vernacular.Catalog.GetString("MAX HR"),
            Vernacular.Catalog.GetString("STEPS"),
            Vernacular.Catalog.GetString("DISTANCE"),
            Vernacular.Catalog.GetString("BURNED"),
            Vernacular.Catalog.GetString("BURNED"),
            Vernacular.Catalog.GetString("BURN"),
            Vernacular.Catalog.GetString("INTAKE"),
            Vernacular.Catalog.GetString("NET"),
            Vernacular.Catalog.GetString("CARBS"),
            Vernacular.Catalog.GetString("PROTEIN"),
            Vernacular.Catalog.GetString("SUGAR"),
            Vernacular.Catalog.GetString("FIBER"),
            Vernacular.Catalog.GetString("FAT"),
            Vernacular.Catalog.GetString("MONOUNSATURATED"),
            Vernacular.Catalog.GetString("POLYUNSATURATED"),
            Vernacular.Catalog.GetString("SATURATED"),
            Vernacular.Catalog.GetString("TRANS FAT"),
            Vernacular.Catalog.GetString("CHOLESTEROL"),
            Vernacular.Catalog.GetString("POTASSIUM"),
            Vernacular.Catalog.GetString("SODIUM"),
            Vernacular.Catalog.GetString("IRON"),
            Vernacular.Catalog.GetString("CALCIUM"),
            Vernacular.Catalog.GetString("VITAMIN A"),
            Vernacular.Catalog.GetString("VITAMIN C"),
            Vernacular.Catalog.GetString("SLEEP"),
            Vernacular.Catalog.GetString("LIGHT"),
            Vernacular.Catalog.GetString("DEEP"),
            Vernacular.Catalog.GetString("AWAKE"),
            Vernacular.Catalog.GetString("WOKEN"),
            Vernacular.Catalog.GetString("WEIGHT"),
	        Vernacular.Catalog.GetString("TIME"),
	        Vernacular.Catalog.GetString("AVG HR"),
	        Vernacular.Catalog.GetString("MAX HR"),
	        Vernacular.Catalog.GetString("HEART RATE"),
	        Vernacular.Catalog.GetString("PACE"),
	        Vernacular.Catalog.GetString("SPEED"),
	        Vernacular.Catalog.GetString("INCLINE"),
	        Vernacular.Catalog.GetString("TO BED"),
	        Vernacular.Catalog.GetString("WAKE UP")
        };

        static private readonly string[] StatGoalNames = new string[] 
        { 
        };

        /// <summary>
        /// Maps a stat to the key used for its chart data, and only the listed types have a key.
        /// MonoFat and PolyFat return an empty string, while every other type, such as NetCalories,
        /// Weight, SleepTime or HeartRate, falls through to null, so the two cases give different
        /// results.
        /// </summary>
        public static string ChartDataManagerName(DataType statType)
        {
            switch (statType)
            {
                case DataType.WorkoutsCompleted: return "NUM_WORKOUTS";
                case DataType.WorkoutTime: return "WORKOUT_TIME";
                case DataType.WorkoutDistance: return "WORKOUT_DISTANCE";
                case DataType.ActiveDistance: return "DISTANCE";
                case DataType.ElevationGain: return "ELEVATION";
                case DataType.AveragePower: return "WATTS";
                case DataType.Steps: return "STEPS";
                case DataType.WorkoutBurn: return "WORKOUT_BURN";
                case DataType.TotalCalorieBurn: return "CALORIES_BURNED";
                case DataType.WorkoutAvgHeartRate: return "AVERAGE_HR";
                case DataType.WorkoutMaxHeartRate: return "MAXIMUM_HR";
                case DataType.CalorieIntake: return "CALORIES_CONSUMED";
                case DataType.Fiber: return "FIBER";
                case DataType.Fat: return "FAT";
                case DataType.PolyFat: return string.Empty;
                case DataType.MonoFat: return string.Empty;
                case DataType.SaturatedFat: return "SATURATED_FAT";
                case DataType.TransFat: return "TRANS_FAT";
                case DataType.Carbs: return "CARBS";
                case DataType.Protein: return "PROTEIN";
                case DataType.Sugar: return "SUGAR";
                case DataType.Sodium: return "SODIUM";
                case DataType.Cholesterol: return "CHOLESTEROL";
                case DataType.Potassium: return "POTASSIUM";
                case DataType.Iron: return "IRON";
                case DataType.Calcium: return "CALCIUM";
                case DataType.VitaminA: return "VITAMIN_A";
                case DataType.VitaminC: return "VITAMIN_C";
                case DataType.LightSleep: return "SLEEP_LIGHT";
                case DataType.DeepSleep: return "SLEEP_DEEP";
                case DataType.AwakeTime: return "SLEEP_AWAKE";
                case DataType.TimesWokeUp: return "TIMES_WOKEN";
                default: return null;
            }
        }

        /// <summary>
        /// Groups stats for the selection screen. The explicit cases cover DataType 1 to 39 plus
        /// ToBed and WakeUp. ActiveTime, AvgHeartRate, MaxHeartRate, HeartRate, Pace, Speed and
        /// Incline (40 to 46) reach the default and are reported as Activity, and StatList is never
        /// returned.
        /// </summary>
        public static StatModel.StatCategory StatCategories(DataType statType)
        {
            switch (statType)
            {
                case DataType.WorkoutsCompleted:
                case DataType.WorkoutTime:
                case DataType.WorkoutDistance:
                case DataType.WorkoutBurn:
                case DataType.ElevationGain:
                case DataType.AveragePower:
					case DataType.AveragePaceSecondsPerMeter:
					case DataType.AverageSpeedMps:
					case DataType.WorkoutAvgHeartRate:
					case DataType.WorkoutMaxHeartRate:
							return StatModel.StatCategory.Workout;

                case DataType.Steps:
                case DataType.ActiveDistance:
                case DataType.TotalCalorieBurn:
                case DataType.ActiveBurn:
                case DataType.RestingBurn:
                    return StatModel.StatCategory.Activity;

                case DataType.CalorieIntake:
                case DataType.NetCalories:
                case DataType.Carbs:
                case DataType.Protein:
                case DataType.Sugar:
                case DataType.Fiber:
                case DataType.Fat:
                case DataType.MonoFat:
                case DataType.PolyFat:
                case DataType.SaturatedFat:
                case DataType.TransFat:
                case DataType.Cholesterol:
                case DataType.Potassium:
                case DataType.Sodium:
                case DataType.Iron:
                case DataType.Calcium:
                case DataType.VitaminA:
                case DataType.VitaminC:
                    return StatModel.StatCategory.Nutrition;

                case DataType.SleepTime:
                case DataType.LightSleep:
                case DataType.DeepSleep:
                case DataType.AwakeTime:
                case DataType.TimesWokeUp:
				case DataType.ToBed:
				case DataType.WakeUp:
                    return StatModel.StatCategory.Sleep;

                case DataType.Weight:
                    return StatModel.StatCategory.Weight;


                // Any unlisted or out-of-range value, for example (DataType)99, is treated as
                // Activity rather than failing.
                default: return StatModel.StatCategory.Activity;
            }
        }

        /// <summary>
        /// Chooses a composite format string for string.Format: the listed types show one decimal
        /// and the rest show none. Under an English culture, 1234.56 becomes "1,234.6" with N1 and
        /// "1,235" with N0; group and decimal separators follow the current culture.
        /// </summary>
        public static string StatDisplayFormats(DataType statType)
        {
            switch (statType)
            {
                case DataType.WorkoutTime:
                case DataType.WorkoutDistance:
                case DataType.AveragePower:
					case DataType.AveragePaceSecondsPerMeter:
					case DataType.AverageSpeedMps:
                case DataType.ActiveDistance:
                case DataType.Carbs:
                case DataType.Protein:
                case DataType.MonoFat:
                case DataType.PolyFat:
                case DataType.SleepTime:
                case DataType.LightSleep:
                case DataType.DeepSleep:
                case DataType.AwakeTime:
                case DataType.TimesWokeUp:
                case DataType.Weight:
				case DataType.ToBed:
				case DataType.WakeUp:
                    return "{0:N1}";
                default:
                    // Counts and calorie or nutrient amounts, such as Steps, TotalCalorieBurn and
                    // Sodium, land here and show whole numbers.
                    return "{0:N0}";
            }
        }

        /// <summary>
        /// Should this stat allow multiple selections? Probably not.
        /// </summary>
        public SelectionType ImageSelectionType
        {
            get;
            set;
        }

        /// <summary>
        /// Category select for this stat - workout log, activity, etc.
        /// </summary>
        public StatCategory Category
        {
            get
            {
                // Recomputed from StatType on every read, so changing StatType also changes the
                // category.
                return StatCategories(this.StatType);
            }
        }

        /// <summary>
        /// Type of stat (Distance, Steps, etc.)
        /// </summary>
        public DataType StatType
        {
            // Defaults to 0, which is not a DataType member, so ImageSource, Name and
            // CompareStatsName all need this set before they are read.
            get;
            set;
        }

        /// <summary>
        /// Goal target for this stat.
        /// </summary>
        public virtual float GoalTarget
        {
            get;
            set;
        }

        /// <summary>
        /// Virtual, like GoalTarget, so a subclass can supply its own storage or calculation.
        /// </summary>
        public virtual double Value { get; set; }

        /// <summary>
        /// The format to display the goal in the "Select Stats" screen.
        /// </summary>
        public string DisplayFormat
        {
            get
            {
                // Delegates to StatDisplayFormats, so the format always follows the current
                // StatType.
                return StatDisplayFormats(StatType);
            }
        }

        /// <summary>
        /// Output units for this stat, relevant to user's region containing KG or lbs.
        /// </summary>
        public string Units
        {
            get;
            set;
        }

        /// <summary>
        /// Headline label for this stat - I.e. Distance.
        /// </summary>
        public string LeftTopLabel
        {
            get;
            set;
        }

        /// <summary>
        /// Units displayed below distance total - I.e. miles.
        /// </summary>
        public string LeftBottomLabel
        {
            get;
            set;
        }

        /// <summary>
        /// What the progress indicator is started with, I.e. of 10 miles.
        /// </summary>
        public string GoalTotalLabel
        {
            get;
            set;
        }

        public string GoalName
        {
            get 
            {
                // Only eight types have a goal title: ActiveDistance, Steps, WorkoutBurn,
                // TotalCalorieBurn, CalorieIntake, NetCalories, SleepTime and Weight. Unlike the
                // arrays, each string is looked up again through Vernacular.Catalog on every read.
                switch (StatType)
                {
					case DataType.ActiveDistance:
						return Vernacular.Catalog.GetString("Distance Goal");

					case DataType.Steps:
						return Vernacular.Catalog.GetString("Step Goal");

					case DataType.WorkoutBurn:
						return Vernacular.Catalog.GetString("Workout Burn Goal");

					case DataType.TotalCalorieBurn:
						return Vernacular.Catalog.GetString("Total Calorie Burn Goal");

					case DataType.CalorieIntake:
						return Vernacular.Catalog.GetString("Calorie Intake Goal");

					case DataType.NetCalories:
						return Vernacular.Catalog.GetString("Net Calorie Goal");

					case DataType.SleepTime:
						return Vernacular.Catalog.GetString("Sleep Time Goal");

					case DataType.Weight:
						return Vernacular.Catalog.GetString("Weight Goal");

                    default:
                        // Reading this for any other stat, such as WorkoutTime, throws
                        // InvalidOperationException.
                        throw new InvalidOperationException("Goal " + StatType + " not supported");
                }
            }
        }

        public string ImageSource
        {
            get
            {
                // Subtracts one because DataType starts at 1; for example, Weight = 39 reads
                // IconSource[38], "core_logging_weight". With StatType still 0, the index is -1
                // and this throws IndexOutOfRangeException.
                return IconSource[((int)StatType) - 1];
            }
        }

        /// <summary>
        /// UI friendly name for goals.
        /// </summary>
        public string Name
        {
            get
            {
                // Reads StatNames the same way, so Steps (11) gives the localized "Steps" and both
                // distance types give "Distance".
                return StatNames[((int)StatType) - 1];
            }
        }

        /// <summary>
        /// Abbreviated name variation used on graphs.
        /// </summary>
        public string ShortName
        {
            get {
                // A graph label for the same eight goal types as GoalName, with the same exception
                // for any other type. Some labels differ from CompareStatsName: NetCalories gives
                // "NET SCORE" here but "NET" there, SleepTime gives "TOTAL" instead of "SLEEP",
                // and TotalCalorieBurn gives "BURN" instead of "BURNED".
                switch (StatType)
                {
					case DataType.ActiveDistance:
						return Vernacular.Catalog.GetString("DISTANCE");

					case DataType.Steps:
						return Vernacular.Catalog.GetString("STEPS");

					case DataType.WorkoutBurn:
						return Vernacular.Catalog.GetString("BURN");

					case DataType.TotalCalorieBurn:
						return Vernacular.Catalog.GetString("BURN");

					case DataType.CalorieIntake:
						return Vernacular.Catalog.GetString("INTAKE");

					case DataType.NetCalories:
						return Vernacular.Catalog.GetString("NET SCORE");

					case DataType.SleepTime:
						return Vernacular.Catalog.GetString("TOTAL");

					case DataType.Weight:
						return Vernacular.Catalog.GetString("WEIGHT");

                    default:
                        throw new InvalidOperationException("Goal " + StatType + " not supported");
                }
            }
        }

        public string CompareStatsName
        {
            get
            {
                // Covers every DataType through CompareStatsShortNames, unlike ShortName, which
                // supports only eight; for example, Sodium (29) gives "SODIUM".
                return CompareStatsShortNames[((int) StatType) - 1];
            }
        }

        public CrossColor ImageColor
        {
            get;
            set;
        }

        public CrossColor TextColor
        {
            get;
            set;
        }

        public CrossColor SelectionImageColor
        {
            get;
            set;
        }

        public bool IsSelected
        {
            get;
            set;
        }
    }
}
