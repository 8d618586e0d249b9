/*
 * Holds a user's fitness and diet plan as one SQLite row. Several preferences are lists, which
 * SQLite ignores, so each list is mirrored in a comma-joined string column. PrepareForDBSave fills
 * those strings from the lists before a write, and RestoreFromDBSave rebuilds the lists from the
 * strings after a read. Both methods work only on equipment, workout days, meat, cuisines and
 * allergies.
 */
using System;
using System.Collections.Generic;
using bellalio;

namespace FitnessBandCore
{
    public class FitnessPlan
    {
        /// <summary>
        /// Weight-change steps in kilograms: 0.4536 is one pound, so 0.2268 is half a pound and
        /// -0.9072 is minus two pounds.
        /// </summary>
        public const double noWeightChange = 0.0;
        public const double posHalfPound = 0.2268;
        public const double posOnePound = 0.4536;
        public const double negHalfPound = -0.2268;
        public const double negOnePound = -0.4536;
        public const double negOneAndHalfPounds = -0.6804;
        public const double negTwoPounds = -0.9072;

        /// <summary>
        /// Only five lists are created here; UserPrefTargetAreas and UserPrefWorkoutTypes stay null
        /// until something assigns them.
        /// </summary>
        public FitnessPlan()
        {
            //initialize lists
            UserPrefEquipment = new List<UserPreferenceEquipment>();
            WorkoutDays = new List<string>();
            UserPrefMeat = new List<UserPreferenceMeat>();
            UserPrefCuisines = new List<UserPreferenceCuisines>();
            UserPrefAllergies = new List<UserPreferenceAllergies>();
        }

        //id
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }

        public string UserId { get; set; }

        public UserPreferenceFitnessGoals UserPrefFitnessGoals { get; set; }

        public UserPreferenceFitnessLevels UserPrefFitnessLevels { get; set; }
        public UserPreferenceDiet UserPrefDiet { get; set; }
        public UserActivityLevel UserActivityLevel { get; set; }

        public int MinWorkoutLength { get; set; }

        public int MaxWorkoutLength { get; set; }

        public bool GainWeight { get; set; }

        public double TargetWeightChange { get; set; }

        public double GoalWeight { get; set; }
        public long GoalWeightStart { get; set; }
        public long GoalWeightEnd { get; set; }

        /// <summary>
        /// These columns store the ignored lists below as comma-joined text; strTargetAreas and
        /// strWorkoutTypes are never written or read by the save and restore methods.
        /// </summary>
        public string strWorkoutDays { get; set; }
        public string strEquipment { get; set; }
        public string strTargetAreas { get; set; }
        public string strWorkoutTypes { get; set; }
        public string strMeat { get; set; }
        public string strCuisines { get; set; }
        public string strAllergies { get; set; }

        /// <summary>
        /// Ignored lists are not persisted, so anything put in them is lost unless PrepareForDBSave
        /// runs before the row is written.
        /// </summary>
        [SQLite.Ignore]
        public List<UserPreferenceEquipment> UserPrefEquipment { get; set; }
        [SQLite.Ignore]
        public List<string> WorkoutDays { get; set; }
        [SQLite.Ignore]
        public List<UserPreferenceTargetAreas> UserPrefTargetAreas { get; set; }
        [SQLite.Ignore]
        public List<UserPreferenceWorkoutTypes> UserPrefWorkoutTypes { get; set; }
        [SQLite.Ignore]
        public List<UserPreferenceMeat> UserPrefMeat { get; set; }
        [SQLite.Ignore]
        public List<UserPreferenceCuisines> UserPrefCuisines { get; set; }
        [SQLite.Ignore]
        public List<UserPreferenceAllergies> UserPrefAllergies { get; set; }

        /// <summary>
        /// Each list is joined with a comma after every item, and the last comma is then cut off.
        /// For example, days ["Mon","Wed"] become "Mon,Wed" and an empty list becomes an empty
        /// string. Enum items are written by name, or by number for an undefined value, which
        /// matches what Enum.TryParse reads back. All five lists must be non-null, because foreach
        /// over a null list throws.
        /// </summary>
        public void PrepareForDBSave()
        {
            strEquipment = string.Empty;
            strWorkoutDays = string.Empty;
            strMeat = string.Empty;
            strCuisines = string.Empty;
            strAllergies = string.Empty;

            foreach (UserPreferenceEquipment item in UserPrefEquipment)
            {
                strEquipment += item.ToString() + ",";
            }

            foreach (string item in WorkoutDays)
            {
                strWorkoutDays += item + ",";
            }

            foreach (UserPreferenceMeat item in UserPrefMeat)
            {
                strMeat += item + ",";
            }

            foreach (UserPreferenceCuisines item in UserPrefCuisines)
            {
                strCuisines += item + ",";
            }

            foreach (UserPreferenceAllergies item in UserPrefAllergies)
            {
                strAllergies += item + ",";
            }

            // The trim runs only when something was appended, since Remove(-1) on an empty string
            // would throw.
            if (strEquipment.Length > 0)
            {
                strEquipment = strEquipment.Remove(strEquipment.Length - 1);
            }

            if (strWorkoutDays.Length > 0)
            {
                strWorkoutDays = strWorkoutDays.Remove(strWorkoutDays.Length - 1);
            }

            if (strMeat.Length > 0)
            {
                strMeat = strMeat.Remove(strMeat.Length - 1);
            }

            if (strCuisines.Length > 0)
            {
                strCuisines = strCuisines.Remove(strCuisines.Length - 1);
            }

            if (strAllergies.Length > 0)
            {
                strAllergies = strAllergies.Remove(strAllergies.Length - 1);
            }
        }

        /// <summary>
        /// The lists are cleared first so that a second restore does not add duplicates; this means
        /// they must be non-null on entry. A null or empty string gives a fresh empty list.
        /// </summary>
        public void RestoreFromDBSave()
        {
            UserPrefEquipment.Clear();
            WorkoutDays.Clear();
            UserPrefMeat.Clear();
            UserPrefCuisines.Clear();
            UserPrefAllergies.Clear();

            if (strEquipment != null && strEquipment.Length > 0)
            {
                char[] delim = { ',' };
                string[] equipStrings = strEquipment.Split(delim);

                foreach (string item in equipStrings)
                {
                    UserPreferenceEquipment equipItem;
                    // Tokens that are empty or not a valid enum name or number are dropped without
                    // error, so "A,,Bad" restores only A if Bad is not a member; Enum.TryParse
                    // here is case-sensitive.
                    if (!string.IsNullOrEmpty(item))
                    {
                        if (Enum.TryParse(item, out equipItem))
                        {
                            UserPrefEquipment.Add(equipItem);
                        }
                    }
                }
            }
            else
            {
                UserPrefEquipment = new List<UserPreferenceEquipment>();
            }

            if (strWorkoutDays != null && strWorkoutDays.Length > 0)
            {
                char[] delim = { ',' };
                string[] daysStrings = strWorkoutDays.Split(delim);

                foreach (string item in daysStrings)
                {
                    // Day strings are added exactly as stored with no parsing, and any empty token
                    // from a doubled comma is kept.
                    WorkoutDays.Add(item);
                }
            }
            else
            {
                WorkoutDays = new List<string>();
            }

            if (strMeat != null && strMeat.Length > 0)
            {
                char[] delim = { ',' };
                string[] meatStrings = strMeat.Split(delim);

                foreach (string item in meatStrings)
                {
                    UserPreferenceMeat meatItem;
                    // Unlike equipment, empty tokens are not pre-checked here, but Enum.TryParse
                    // rejects them anyway, so the result is the same.
                    if (Enum.TryParse(item, out meatItem))
                    {
                        UserPrefMeat.Add(meatItem);
                    }
                }
            }
            else
            {
                UserPrefMeat = new List<UserPreferenceMeat>();
            }

            if (strCuisines != null && strCuisines.Length > 0)
            {
                char[] delim = { ',' };
                string[] cuisineStrings = strCuisines.Split(delim);

                foreach (string item in cuisineStrings)
                {
                    UserPreferenceCuisines cuisineItem;
                    if (Enum.TryParse(item, out cuisineItem))
                    {
                        UserPrefCuisines.Add(cuisineItem);
                    }
                }
            }
            else
            {
                UserPrefCuisines = new List<UserPreferenceCuisines>();
            }

            if (strAllergies != null && strAllergies.Length > 0)
            {
                char[] delim = { ',' };
                string[] allergyStrings = strAllergies.Split(delim);

                foreach (string item in allergyStrings)
                {
                    UserPreferenceAllergies allergyItem;
                    if (Enum.TryParse(item, out allergyItem))
                    {
                        UserPrefAllergies.Add(allergyItem);
                    }
                }
            }
            else
            {
                UserPrefAllergies = new List<UserPreferenceAllergies>();
            }
        }
    }
}
