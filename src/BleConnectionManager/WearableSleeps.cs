/*
 * Holds a list of sleep-state changes reported by a wearable and renders them as Markdown, with
 * one paragraph per entry showing its date, time and numeric state. Sleep entries can be ordered
 * through CompareTo, which builds a DateTime from the stored fields and places entries that do not
 * form a valid DateTime after valid ones.
 */
using System;
using System.Collections.Generic;

namespace BleConnectionManager
{
    public class WearableSleeps : WearableBaseData
    {
        public List<Sleep> sleeps;

        public WearableSleeps()
        {
        }

        public override string Markdown()
        {
            string markdown = "### Sleep Results: ";

            // sleeps must be set before this is called: a null list throws here, and an empty list
            // yields only the heading.
            for (int i = 0; i < sleeps.Count; i++)
            {
                Sleep sleep = sleeps[i];

                // Only the minute is zero-padded, so hour 9 and minute 5 print as 9:05.
                string datetime = string.Format("{0}/{1}/{2} {3}:{4:D2}", sleep.month, sleep.day, sleep.year, sleep.hour, sleep.minute);
                markdown += "\n\n**" + datetime + ":** " + sleep.sleepState;

                // States outside 0 to 2, such as -1, get no label after the number.
                switch (sleep.sleepState)
                {
                    case 0:
                        markdown += " (woke up)";
                        break;
                    case 1:
                        markdown += " (entered light sleep)";
                        break;
                    case 2:
                        markdown += " (entered deep sleep)";
                        break;
                }

            }

            return markdown;
        }

        /// <summary>
        /// Each sleep callback has a year/month/day, and the current minute (0 - 1439) the sleep occurred
        /// We also get a restPacket which gives additional sleepState
        /// </summary>
        public class Sleep : IComparable
        {
            public int year;
            public int month;
            public int day;
            public int hour;
            public int minute;

            /// <summary>
            /// valid sleep states and their numeric values

            /// INVALID = -1;
            /// AWAKE = 0;
            /// LIGHT_SLEEP = 1;
            /// DEEP_SLEEP = 2;
            /// </summary>
            public int sleepState;

            /// <summary>
            /// The valid sleepState values by name.
            /// </summary>
            public enum SleepStates
            {
                Awake = 0,
                Light = 1,
                Asleep = 2
            }

            public Sleep()
            {
            }

            /// <summary>
            /// Seconds are fixed at zero, so two entries in the same minute compare equal. DateTime
            /// accepts minutes only from 0 to 59, so a larger minute value counts as an invalid
            /// date.
            /// </summary>
            public int CompareTo(Object obj)
            {
                if (obj is Sleep)
                {
                    Sleep cmp = (Sleep)obj;

                    DateTime cmpWhen;
                    try
                    {
                        cmpWhen = new DateTime(cmp.year, cmp.month, cmp.day, cmp.hour, cmp.minute, 0);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // cmp has no valid date, so this entry sorts before it, which moves
                        // invalid entries behind valid ones.
                        return -1;
                    }

                    DateTime when;
                    try
                    {
                        when = new DateTime(year, month, day, hour, minute, 0);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        return 1;
                    }

                    return when.CompareTo(cmpWhen);
                }

                // Objects that are not Sleep compare as equal.
                return 0;
            }
        }
    }
}
