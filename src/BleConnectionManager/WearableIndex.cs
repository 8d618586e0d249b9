/*
 * Maps slot numbers to file types and reports which slots hold a given type. AddIndex records a
 * slot's type. GetIndexesForFileType scans that map. FormattedString and Markdown pass every enum
 * value through that lookup to list each type with its slots. From construction, slot 0 holds
 * INDEX and slot 254 holds DEBUG.
 */
using System;
using System.Collections.Generic;

namespace BleConnectionManager
{
    public class WearableIndex : WearableBaseData
    {
        public enum FileType
        {
            /// <summary>
            /// HEART_RATE is set to 19 explicitly, while the other values run from 0 for INDEX to
            /// 16 for WATCH_CALIBRATE.
            /// </summary>
            INDEX, VERSION, SYSTEM_SETTINGS, TIME, USER, GOAL, CURRENT_TOTALS, OFFSET_TOTALS, MESSAGE, POPUP, WORKOUT, DAY, HOUR, MINUTE, SLEEP, DEBUG, WATCH_CALIBRATE, HEART_RATE = 19
        };

        /// <summary>
        /// It is returned as the only entry when a type has no slot, so the lookup never returns an
        /// empty array.
        /// </summary>
        public const int NO_INDEX = -1;

        Dictionary<int, FileType> FileIndexes = new Dictionary<int, FileType>();

        public WearableIndex()
        {
            AddIndex(0, FileType.INDEX);
            AddIndex(254, FileType.DEBUG);
        }

        public void AddIndex(int index, FileType type)
        {
            // Indexer assignment replaces any type already stored at that slot rather than
            // throwing on a duplicate.
            FileIndexes[index] = type;
        }

        public virtual int[] GetIndexesForFileType(FileType type)
        {
            // INDEX always maps to slot 0 without consulting the map.
            if(FileType.INDEX == type)
            {
                return new int[1] { 0 };
            }
            List<int> indexes = new List<int>();
            foreach(int index in FileIndexes.Keys)
            {
                if(FileIndexes[index] == type)
                {
                    // Slot 0 holding any other type makes the lookup throw. For example, after
                    // AddIndex(0, FileType.TIME), asking for TIME throws.
                    if(index == 0)
                    {
                        throw new Exception("Something really bad happened to the WearableIndex");
                    }
                    indexes.Add(index);
                }
            }
            if (indexes.Count == 0)
            {
                indexes.Add(NO_INDEX);
            }
            return indexes.ToArray();
        }

        public string FormattedString()
        {
            string resultString = string.Empty;
            int count = 0;
            foreach (object fileType in Enum.GetValues(typeof(FileType)))
            {
                int[] indexes = GetIndexesForFileType((FileType)fileType);
                foreach (int index in indexes)
                {
                    if(count != 0)
                    {
                        resultString += ", ";
                    }
                    // Types with no slot still appear, as "USER at -1".
                    resultString += fileType + " at " + index;
                    count++;
                }
            }
            return resultString;
        }

        public override string Markdown()
        {
            string resultString = "### Index Results:\n";
            int count = 0;
            foreach (object fileType in Enum.GetValues(typeof(FileType)))
            {
                int[] indexes = GetIndexesForFileType((FileType)fileType);
                foreach (int index in indexes)
                {
                    if (count != 0)
                    {
                        resultString += ", ";
                    }
                    // The separator is added before the newline, so every bullet except the last
                    // ends with a comma.
                    resultString += "\n* " + fileType + " at " + index;
                    count++;
                }
            }
            return resultString;
        }
    }
}
