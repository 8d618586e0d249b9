/*
 * A SQLite row for one sleep segment whose Type column holds one of four strings. SetType turns an
 * integer code into such a string, and GetType turns the string back into a
 * BleConnectionManager.SleepType value cast to int.
 */
namespace FitnessBandCore {
    using System;
    using Newtonsoft.Json;
    using SQLite;
    using bellalio;

    public class SleepItem : FenrevioDbEntity, ISqlQuery
    {
        public const int MaximumAllowedDuration = 12 * 60 * 60; // 12 hours.
        public const string TYPE_DEEP = "deep";
        public const string TYPE_LIGHT = "light";
        public const string TYPE_AWAKE = "awake";
        public const string TYPE_OTHER = "other";

        public SleepItem() { }

        public SleepItem(DailyActivitiesResponse.Item item)
        {
            // Copied as is rather than passed through SetType, so any string from the response is
            // stored.
            Type = item.typeDetails;
            StartTime = (int)(item.startTime / 1000L);
            EndTime = (int)(item.endTime / 1000L);
            SyncedToWeb = true;
            SyncedFromWeb = true;
            UserId = item.userId;
        }

        // ISqlQuery implementation
        public bool ShouldDeleteOnFail() {
            return true;
        }

        public String ColumnToKeep() {
            return "StartTime";
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string UserId { get; set; }
        public bool SyncedToWeb { get; set; }
        public bool SyncedFromWeb { get; set; }
        public bool HasMixedValues { get; set; }
        public bool IsCurrentHour { get; set; }
        public bool UpdateWeb { get; set; }

        public string Type { get; set; }
        public int StartTime { get; set; }
        public int EndTime { get; set; }

        // new stuff
        public void SetType(int type)
        {

            // Codes 0, 1 and 2 map to deep, light and awake; anything else, including negative
            // codes, becomes "other".
            switch (type)
            {
                case 0:
                    Type = TYPE_DEEP;
                    break;

                case 1:
                    Type = TYPE_LIGHT;
                    break;

                case 2:
                    Type = TYPE_AWAKE;
                    break;

                default:
                    Type = TYPE_OTHER;
                    break;
            }
        }

        /// <summary>
        /// This method has the same empty parameter list as object.GetType, so it hides that
        /// method: calling GetType() on a SleepItem reference returns this int, and getting the
        /// runtime type needs a cast to object first.
        /// </summary>
        public int GetType(){
            if (TYPE_DEEP.Equals(Type))
                return (int) BleConnectionManager.SleepType.TYPE_DEEP;
            else if (TYPE_LIGHT.Equals(Type))
                return (int) BleConnectionManager.SleepType.TYPE_LIGHT;
            else if (TYPE_AWAKE.Equals(Type))
                return (int) BleConnectionManager.SleepType.TYPE_AWAKE;
            // Reached for "other", for null or for any other string; the comparisons are
            // case-sensitive and are called on the constants, so a null Type does not throw.
            return -1;
        }
    }
}
