/*
 * Converts the band's grouped heart-rate readings for one calendar day into timestamped
 * HeartRateItems. The Day, Month and Year properties must be set first, because SetHeartRateItems
 * does nothing unless that date passes a range check. IsValid then reports whether both the date
 * and the converted list are present.
 */
using BleConnectionManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using bellalio;

namespace FitnessBandCore
{
	public class HRData
	{        
        /// <summary>
        /// This stays null until SetHeartRateItems succeeds; every successful call replaces it with
        /// a new list.
        /// </summary>
        private List<HeartRateItem> heartRates;
        public int Day { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public int TimeBetweenEntries { get; set; }

        public List<HeartRateItem> HeartRates
        {
            get { return heartRates; }
        }

        public void SetHeartRateItems(List<HeartRateGroup> hrValues)
        {            
            if (hrValues == null || !IsDateValid())
            {                
                return;
            }

            heartRates = new List<HeartRateItem>();
            // Each group's readings start at the group's own minute-level timestamp, with seconds
            // set to zero.
            hrValues.ForEach(hrGroup =>
            {                
                DateTime time = new DateTime(hrGroup.year, hrGroup.month, hrGroup.day, hrGroup.hour, hrGroup.minute, 0);
                if (hrGroup.opCode == HeartRateOpCode.HEART_RATE_FLAT_ACTIVE_MODE_BUFFER)
                { 
                    // In flat active mode a group yields one item spanning one interval with its
                    // first bpm, or 0 if the group has no readings.
                    heartRates.Add(CreateHeartRateItem(time, time.AddSeconds(hrGroup.interval), hrGroup.heartRates.FirstOrDefault()));
                }
                else
                {
                    // The assignment inside the argument list moves time forward, so readings
                    // follow each other: start 10:00, interval 60, three readings give
                    // 10:00–10:01, 10:01–10:02 and 10:02–10:03.
                    hrGroup.heartRates.ForEach(heartRate =>
                        heartRates.Add(CreateHeartRateItem(time, time = time.AddSeconds(hrGroup.interval),heartRate)));
                }
            });
        }

        private HeartRateItem CreateHeartRateItem(DateTime startTime, DateTime endTime, int bpm)
        {
            return new HeartRateItem()
            {
                HeartRateBpm = bpm,
                SyncedFromDevice = true,
                StartTime = DateTimeUtils.DateTimeToUnixTime(startTime),
                EndTime = DateTimeUtils.DateTimeToUnixTime(endTime)
            };          
        }

        private bool IsDateValid()
        {
            // This check is coarse: a day up to 31 is accepted for any month.
            return (Year > 2000 && Year <= 2038) && (Month > 0 && Month <= 12) && (Day > 0 && Day <= 31); 
        }

        public bool IsValid
        {
            get { return IsDateValid() && HeartRates != null; }
        }

        private DateTime GetDate()
        {
            return new DateTime(Year, Month, Day, 0, 0, 0, DateTimeKind.Local);
        }
        
        public bool IsToday()
        {
            return GetDate() == DateTime.Today;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(string.Format("{0}/{1}/{2} Time Between Entries: {3} bpm: ", Month, Day, Year, TimeBetweenEntries));
            if (heartRates == null) return builder.Append("Bad Heart Rate Data").ToString();
            // Readings are grouped by the local hour of their start time; each of the 24 hours is
            // listed, even if empty.
            for(int i = 0; i < 24; i++)
            {
                builder.Append(string.Format("\n Hour {0} :", i));
                heartRates.Where(x =>  DateTimeUtils.UnixTimeToDateTime(x.StartTime).ToLocalTime().Hour == i).ToList().ForEach(x =>
                {
                    builder.Append(string.Format(" {0},", x.HeartRateBpm));
                });
            }
            return builder.ToString();
        }
	}
}
