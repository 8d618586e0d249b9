/*
 * Builds a one-day heart-rate summary for the signed-in user. RefreshHeartRateData loads the day's
 * heart-rate, workout and sleep records through the BusinessLayer singleton. It labels each
 * reading as active, sleep or resting by whether its time falls inside another record, puts the
 * highest reading of each interval into chart bars, and then fills the public summary properties.
 * The lowest resting reading and an age-based maximum give the heart-rate reserve, which sets five
 * zone thresholds; zone percentages come only from workout readings flagged FromBandWorkout. Chart
 * data is a later, separate step: set currentChartType before refreshing, then call
 * PopulateChartDataByRange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Vernacular;
using bellalio;

namespace FitnessBandCore
{
	public class HeartRateData
	{
		//Raw Data
		private readonly BusinessLayer businessLayer;
		/// <summary>
		/// Records cached for the day in Date; a non-null heartRateItems also marks that data has
		/// been loaded once.
		/// </summary>
		private WorkoutItem[] workoutItems;
		private SleepItem[] sleepItems;
		private HeartRateItem[] heartRateItems;

		//HR Data Sorted into Arrays
		private HeartRateItem[] restingHeartRateItems;
		private HeartRateItem[] activeHeartRateItems;
		private HeartRateItem[] sleepHeartRateItems;
		/// <summary>
		/// One entry per chart bar across the day. Empty bars hold a placeholder item, so the list
		/// length always equals the bar count.
		/// </summary>
		private List<HeartRateItem> peakHeartRateItemByInterval;
		/// <summary>
		/// The 24-entry window chosen by PopulateChartDataByRange.
		/// </summary>
		private HeartRateItem[] peak24HeartRatesAtInterval;

		public static readonly string LearnMoreString = "http://blog.example/your-expert-guide-to-proper-heart-rate-training/";
		public static readonly string NoWorkoutsString = Catalog.GetString("So what's in a number?  Training at the proper intensity while swimming, biking, and running is one of the key elements in improving athletic performance and staying injury free.");
		/// <summary>
		/// Static readonly, so each text is looked up through Catalog once, when the class is first
		/// used, and keeps that result.
		/// </summary>
		public static readonly string ZoneOneInfoString = Catalog.GetString("Zone one activities have been shown to decrease disease rates and increase overall health. This is a great intensity level for beginners, recovery days, and for warm-ups.");
		public static readonly string ZoneTwoInfoString = Catalog.GetString("If weight management or long endurance training is your goal, then zone two is a fantastic place to begin. This workload is maintainable for up to 90 minutes, and it’s the lowest intensity where your cardiovascular system can see improvements.");
		public static readonly string ZoneThreeInfoString = Catalog.GetString("Zone three is where your body gets the most cardiovascular benefit, and it’s sometimes referred to as the aerobic zone. Also, it’s shown to be the most effective training zone for developing strength in weight training as well.");
		public static readonly string ZoneFourInfoString = Catalog.GetString("Between zone three and four is where most people switch from an aerobic to an anaerobic energy system. When it comes to boosting your performance and increasing your lactate threshold, training in zone four is a must.");
		public static readonly string ZoneFiveInfoString = Catalog.GetString("Use zone five for short sprints and in competitions. This energy system should be reserved for those who are well trained and should be used sparingly. It’s not sustainable for long periods of time.");

		public HeartRateData ()
		{
			// Captured once; all database queries and the birthday lookup go through this
			// instance.
			businessLayer = BusinessLayer.Instance;
		}

		#region Properties

		/// <summary>
		/// Day of the last successful refresh. GetDatabaseData compares against it to decide
		/// whether to reload, and SetPeakHeartRateByChartType starts its bars from its local
		/// midnight.
		/// </summary>
		public DateTime Date { get; set; }

		// Heart Rate Overview
		public int LatestHeartRate { get; set; }

		/// <summary>
		/// Values are beats per minute. RestingHeartRate is the lowest resting reading, not an
		/// average, and HeartRateReserve is MaxHeartRate minus it.
		/// </summary>
		public int RestingHeartRate { get; set; }
		public int MaxHeartRate { get; set; }
		public int HeartRateReserve { get; set; }
		public int PeakHeartRate { get; set; }
		public int AverageHeartRate { get; set; }

		//Workout
		public int WorkoutDuration { get; set; }

		public int WorkoutPeakHeartRate { get; set; }
		public int WorkoutAverageHeartRate { get; set; }

		//Sleep Summary;
		public int SleepAverageHeartRate { get; set; }

		public int SleepPeakHeartRate { get; set; }
		public int SleepLowHeartRate { get; set; }

		//Zone Percentages
		public int ZoneOneMinimum { get; set; }

		/// <summary>
		/// Lower bounds of the zones; a zone runs from its minimum up to, but not including, the
		/// next zone's minimum.
		/// </summary>
		public int ZoneTwoMinimum { get; set; }
		public int ZoneThreeMinimum { get; set; }
		public int ZoneFourMinimum { get; set; }
		public int ZoneFiveMinimum { get; set; }

		/// <summary>
		/// Share of flagged workout time, 0 to 100, spent in each zone; because each is rounded,
		/// the five need not add up to 100.
		/// </summary>
		public int PercentForBarOne { get; set; }
		public int PercentForBarTwo { get; set; }
		public int PercentForBarThree { get; set; }
		public int PercentForBarFour { get; set; }
		public int PercentForBarFive { get; set; }

		//Charts
		public HeartRateChartType currentChartType { get; set; }

		List<int> PeakHeartRatesChartData { get; set; }

		/// <summary>
		/// Indices 0 to 23 into HeartRateChartDotData, split by whether that interval's peak
		/// reading was typed as sleep.
		/// </summary>
		public List<int> SleepHeartRateHours { get; set; }
		public List<int> AwakeHeartRateHours { get; set; }
		public List<float> HeartRateChartDotData { get; set; }

		#endregion

		public void RefreshHeartRateData ( DateTime day )
		{
			// Pull data from database if necessary
			var changes = GetDatabaseData ( day );
			// Nothing new for this day, so earlier results stay as they are.
			if ( !changes )
			{
				return;
			}
			
			// Date must be set before binning, because bars start from Date's local midnight.
			// Typing must run before PopulateData, which splits readings by Type.
			Date = day;
			TypeHeartRateItems ();
			SetPeakHeartRateByChartType ();
			PopulateData ();

		}


		private bool GetDatabaseData ( DateTime day )
		{
			var startTime = DateTimeUtils.BeginningOfDayLocal ( day );
			var endTime = DateTimeUtils.EndOfDayLocal ( day );

			// Keeps only readings with no RelatedId, from local midnight to the end of the local
			// day.
			var res = businessLayer.FitnessBandDataManager.GetHeartRateItems ( businessLayer.UserSession.UserId, startTime, endTime ).Where ( x => x.RelatedId == null ).ToArray ();
			if ( heartRateItems != null)
			{
				// Only the count is compared: the same day with the same number of readings counts
				// as unchanged. On the first call heartRateItems is null, so data always loads.
				if(day.Date == Date.Date && res.Count() == heartRateItems.Count())
				{
//					Check to see the start and end data have changed;
					return false;
				}
			}

			heartRateItems = res;			
			// Workouts and sleep are reloaded only when the heart-rate data was found changed.
			workoutItems = businessLayer.FitnessBandDataManager.GetWorkoutItems ( businessLayer.UserSession.UserId, startTime, endTime, false ).ToArray ();
			sleepItems = businessLayer.FitnessBandDataManager.GetSleepItems ( businessLayer.UserSession.UserId, startTime, endTime ).ToArray ();

			return true;
		}

		//Active Heart Rate Items are Heart Beats which occurred during a workout
		//Sleep Heart Rate Items are Heart Beats which occurred during sleep
		//Resting Heart Rate Items are all other HeartBeats which occurred during the day
		private void TypeHeartRateItems ()
		{
			foreach ( var item in heartRateItems )
			{
				// A reading counts only if it lies wholly inside a workout; workout containment
				// wins over sleep when both match.
				if ( workoutItems.Any ( x => item.StartTime >= x.StartTime && item.EndTime <= x.EndTime ) )
				{
					item.Type = HeartRateType.Active;
				}
				else if ( sleepItems.Any ( x => ( item.StartTime >= x.StartTime && item.EndTime <= x.EndTime ) && ( x.Type == SleepItem.TYPE_DEEP || x.Type == SleepItem.TYPE_LIGHT ) ) )
				{
					// Only deep and light sleep segments qualify; a reading inside a sleep segment
					// of any other type falls through to resting.
					item.Type = HeartRateType.Sleep;
				}
				else
				{
					item.Type = HeartRateType.Resting;
				}
			}
		}

		/// <summary>
		/// Public, so a caller that changes currentChartType can rebuild the bars without
		/// reloading; Date and heartRateItems must already be set.
		/// </summary>
		public void SetPeakHeartRateByChartType ()
		{
			peakHeartRateItemByInterval = new List<HeartRateItem> ();

			var beginningOfDay = DateTimeUtils.BeginningOfDayLocal ( Date );
			var totalBars = GetTotalBarsPerChartType ();

			for ( int i = 0; i < totalBars; i++ )
			{
				// Times are integer seconds. The default chart makes 24 bars of 3600 s, Hour8
				// makes 72 of 1200 s and Hour12 makes 48 of 1800 s, each set spanning 86400 s from
				// midnight.
				int startOfBar = beginningOfDay + i * TimeBetweenBars ();
				int endOfBar = startOfBar + TimeBetweenBars ();

				// Bins by StartTime only and keeps the highest bpm. For ties, OrderBy is stable,
				// so LastOrDefault picks the later reading in array order.
				var peakReadingForInterval = heartRateItems.Where ( x => x.StartTime >= startOfBar && x.StartTime < endOfBar ).OrderBy ( x => x.HeartRateBpm ).LastOrDefault ();

				// Empty bars get a placeholder with only StartTime set, which keeps bars evenly
				// spaced for GetPeak24HeartRatesForTime.
				peakHeartRateItemByInterval.Add ( peakReadingForInterval ?? new HeartRateItem {StartTime = startOfBar} );
			}
		}

		private int GetTotalBarsPerChartType ()
		{
			if ( currentChartType == HeartRateChartType.Hour8 ) return 24 * 60 / 20;
			if ( currentChartType == HeartRateChartType.Hour12 ) return 12 * 60 / 15;
			return 24;
		}

		private int TimeBetweenBars ()
		{
			// Must stay paired with GetTotalBarsPerChartType so that bar count times bar width
			// equals one day.
			if ( currentChartType == HeartRateChartType.Hour8 ) return 60 * 20;
			if ( currentChartType == HeartRateChartType.Hour12 ) return 60 * 30;
			return 3600;
		}

		/// <summary>
		/// For each workout, if none of the active readings inside it is flagged FromBandWorkout
		/// yet, flags all of them. A workout that already has a flagged reading is left as it is.
		/// </summary>
		private void FakeFromBandWorkoutIfNecessary()
		{
			foreach(var workout in workoutItems)
			{				
				if(activeHeartRateItems.Any (x => x.FromBandWorkout && (x.StartTime >= workout.StartTime && x.EndTime <= workout.EndTime) ))
				{
					continue;
				}

				foreach ( var onRunHeartRate in activeHeartRateItems.Where ( x => ( x.StartTime >= workout.StartTime && x.EndTime <= workout.EndTime ) ) )
				{
					onRunHeartRate.FromBandWorkout = true;
				}				
			}
		}

		private void PopulateData ()
		{
			restingHeartRateItems = heartRateItems.Where ( x => x.Type == HeartRateType.Resting ).ToArray ();
			activeHeartRateItems = heartRateItems.Where ( x => x.Type == HeartRateType.Active ).ToArray ();
			sleepHeartRateItems = heartRateItems.Where ( x => x.Type == HeartRateType.Sleep ).ToArray ();
			// Must follow the split into activeHeartRateItems, which it reads and flags. The flags
			// then remove these readings from AverageHeartRate and make them the only input to the
			// zone percentages.
			FakeFromBandWorkoutIfNecessary ();

			LatestHeartRate = GetLastHeartRate ();

			// Resting and maximum must come before the reserve, which all zone minimums below
			// depend on.
			RestingHeartRate = GetRestingHeartRate ();
			MaxHeartRate = GetMaxHeartRate ();
			HeartRateReserve = GetHeartRateReserve ( MaxHeartRate, RestingHeartRate );
			PeakHeartRate = GetPeakHeartRate ( HeartRateType.None );
			// HeartRateType.None takes the default branch of GetArrayFromType, so this averages
			// every reading of the day.
			AverageHeartRate = GetWeightedAverage ( GetArrayFromType ( HeartRateType.None ).Where(x => !x.FromBandWorkout).ToArray() );

			WorkoutDuration = GetWorkoutDuration ();
			WorkoutPeakHeartRate = GetPeakHeartRate ( HeartRateType.Active );
			WorkoutAverageHeartRate = GetWeightedAverage ( GetArrayFromType ( HeartRateType.Active ) );

			SleepAverageHeartRate = GetWeightedAverage ( GetArrayFromType ( HeartRateType.Sleep ) );
			SleepPeakHeartRate = GetPeakHeartRate ( HeartRateType.Sleep );
			SleepLowHeartRate = GetLowHeartRate ( HeartRateType.Sleep );

			// Example: resting 60 and max 185 give reserve 125, so zones start at 100 (60 + 62.5 =
			// 122, capped), 135, 147, 160 and 172.
			ZoneOneMinimum = GetZoneOneMinimum ( RestingHeartRate, HeartRateReserve );
			ZoneTwoMinimum = GetZoneTwoMinimum ( RestingHeartRate, HeartRateReserve );
			ZoneThreeMinimum = GetZoneThreeMinimum ( RestingHeartRate, HeartRateReserve );
			ZoneFourMinimum = GetZoneFourMinimum ( RestingHeartRate, HeartRateReserve );
			ZoneFiveMinimum = GetZoneFiveMinimum ( RestingHeartRate, HeartRateReserve );

			PercentForBarOne = GetPercentOfWorkoutHeartRateInRange ( ZoneOneMinimum, ZoneTwoMinimum );
			PercentForBarTwo = GetPercentOfWorkoutHeartRateInRange ( ZoneTwoMinimum, ZoneThreeMinimum );
			PercentForBarThree = GetPercentOfWorkoutHeartRateInRange ( ZoneThreeMinimum, ZoneFourMinimum );
			PercentForBarFour = GetPercentOfWorkoutHeartRateInRange ( ZoneFourMinimum, ZoneFiveMinimum );
			// Zone five stops below MaxHeartRate, so readings at or above the computed maximum
			// fall in no bar.
			PercentForBarFive = GetPercentOfWorkoutHeartRateInRange ( ZoneFiveMinimum, MaxHeartRate );
		}

		/// <summary>
		/// Requires SetPeakHeartRateByChartType to have run; startTime picks the first bar whose
		/// StartTime is at or after it.
		/// </summary>
		public void PopulateChartDataByRange ( int startTime )
		{
			peak24HeartRatesAtInterval = GetPeak24HeartRatesForTime ( startTime );
			HeartRateChartDotData = peak24HeartRatesAtInterval.Select ( x => (float)x.HeartRateBpm ).ToList ();

			SleepHeartRateHours = new List<int> ();
			AwakeHeartRateHours = new List<int> ();
			for ( int i = 0; i < peak24HeartRatesAtInterval.Count (); i++ )
			{
				// Indices, not times, are stored, so both lists refer to the same points as
				// HeartRateChartDotData.
				if ( peak24HeartRatesAtInterval[i].Type == HeartRateType.Sleep )
				{
					SleepHeartRateHours.Add ( i );
				}
				else
				{
					AwakeHeartRateHours.Add ( i );
				}
			}
		}

		private HeartRateItem[] GetPeak24HeartRatesForTime(int startTime)
		{
			// Bars are in time order, so this keeps the bars from startTime onward. At least 24
			// must remain, or the indexer below throws ArgumentOutOfRangeException; with the
			// 24-bar default chart, startTime can be no later than the first bar.
			var filteredHeartList = peakHeartRateItemByInterval.Where(x => x.StartTime >= startTime).ToList();
			var result = new List<HeartRateItem>();

			for ( int i = 0; i < 24; i++ )
			{
				result.Add(filteredHeartList[i]);
			}

			return result.ToArray();
		}

		/// <summary>
		/// Returns the shared arrays, not copies; any type other than the three listed yields every
		/// reading.
		/// </summary>
		private HeartRateItem[] GetArrayFromType ( HeartRateType type )
		{
			switch ( type )
			{
				case HeartRateType.Resting:
					return restingHeartRateItems;
				case HeartRateType.Active:
					return activeHeartRateItems;
				case HeartRateType.Sleep:
					return sleepHeartRateItems;
				default:
					return heartRateItems;
			} 
		}

		public int GetLastHeartRate ()
		{
			// Latest by StartTime; 0 when the day has no readings.
			var lastHeartBeat = heartRateItems.OrderBy ( x => x.StartTime ).LastOrDefault ();
			return lastHeartBeat == null ? 0 : lastHeartBeat.HeartRateBpm;
		}

		public int GetRestingHeartRate ()
		{
			var array = GetArrayFromType ( HeartRateType.Resting );
			// DefaultIfEmpty makes an empty set yield 0 instead of Min throwing.
			return array.Select ( x => x.HeartRateBpm ).DefaultIfEmpty ().Min ();
		}

		int GetWorkoutDuration ()
		{
			// Sum of workout spans in the timestamps' units, which GetWorkoutDurationString treats
			// as seconds.
			return workoutItems.Select ( x => x.EndTime - x.StartTime ).DefaultIfEmpty ().Sum ();
		}

		public int GetPeakHeartRate ( HeartRateType type )
		{
			HeartRateItem [] array = GetArrayFromType ( type );
			// As with the minimum, an empty set gives 0.
			return array.Select ( x => x.HeartRateBpm ).DefaultIfEmpty ().Max ();
		}

		public int GetLowHeartRate ( HeartRateType type )
		{
			HeartRateItem [] array = GetArrayFromType ( type );
			return array.Select ( x => x.HeartRateBpm ).DefaultIfEmpty ().Min ();
		}

		/// <summary>
		/// Duration-weighted mean, truncated to an integer. Example: 60 bpm over 300 s and 90 bpm
		/// over 100 s gives (18000 + 9000) / 400 = 67.
		/// </summary>
		public int GetWeightedAverage ( HeartRateItem [] array )
		{
			var totalTime = array.Select(x => x.EndTime - x.StartTime).DefaultIfEmpty().Sum();

			// Avoids dividing by zero when the array is empty or every reading has zero length.
			if(totalTime == 0)
				return 0;

			var avgTimesTime = array.Select ( x => x.HeartRateBpm * (x.EndTime - x.StartTime) ).DefaultIfEmpty ().Sum ();
			return avgTimesTime / totalTime;
		}

		public int GetZoneOneMinimum ( int restingHeartRate, int reserve )
		{
			// Only zone one is capped at 100, so with a large reserve it can start well below the
			// 50% point while the higher zones keep their full values.
			var minForZone = (int)(restingHeartRate + reserve * .50f);
			return Math.Min ( minForZone, 100 );
		}

		public int GetZoneTwoMinimum ( int restingHeartRate, int reserve )
		{
			return (int)(restingHeartRate + reserve * .6f);
		}

		public int GetZoneThreeMinimum ( int restingHeartRate, int reserve )
		{
			// The cast truncates toward zero: 60 + 125 * .7f, about 147.5, becomes 147.
			return (int) (restingHeartRate + reserve*.7f);
		}

		public int GetZoneFourMinimum ( int restingHeartRate, int reserve )
		{
			return (int) (restingHeartRate + reserve*.8f);
		}

		public int GetZoneFiveMinimum ( int restingHeartRate, int reserve )
		{
			return (int) (restingHeartRate + reserve*.9f);
		}

		public int GetPercentOfWorkoutHeartRateInRange ( int min, int max )
		{
			// Counts only flagged workout readings with min <= bpm < max.
			var heartBeatInRange = activeHeartRateItems.Where ( x => ( x != null && x.HeartRateBpm >= min && x.HeartRateBpm < max && x.FromBandWorkout ) );

			var activeDuration = GetActiveHeartRateItemDuration ();
			if ( activeDuration == 0 )
				return 0;

			// Example: 600 s in range out of 1800 s of flagged time gives 33.3, rounded to 33.
			// Math.Round uses banker's rounding by default, so 12.5 becomes 12.
			var amountOfTime = heartBeatInRange.Select ( x => x.EndTime - x.StartTime ).DefaultIfEmpty ().Sum () / (double)activeDuration * 100;
			return (int)Math.Round ( amountOfTime );
		}

		private int GetActiveHeartRateItemDuration()
		{
			return activeHeartRateItems.Where(x => x.FromBandWorkout).Select(x => x.EndTime - x.StartTime).DefaultIfEmpty().Sum();
		}

		public int GetMaxHeartRate ()
		{
			// Age used when the stored birthday does not parse.
			int age = 35;
			DateTime birthday;

			if ( DateTime.TryParse ( businessLayer.UserSession.User.Birthday, out birthday ) )
			{
				DateTime today = DateTime.Today;
				age = today.Year - birthday.Year;
				// Takes one year off if this year's birthday has not come yet, for example for
				// someone born in June checked in March.
				if ( today < birthday.AddYears ( age ) )
				{
					age--;
				}
			}
			// 220 minus age; the default age gives 185.
			return 220 - age;
		}

		public int GetHeartRateReserve ( int maxHeartRate, int restingHeartRate )
		{
			return maxHeartRate - restingHeartRate;
		}

		public string GetWorkoutDurationString ()
		{
			// Example: 5430 s gives 1 hour and 30 minutes, formatted as "(1h 30m )", with the
			// trailing space carried over from the minutes part.
			int hours = WorkoutDuration / 3600;
			int mins = (WorkoutDuration % 3600) / 60;

			var hoursString = Catalog.Format ( "{0}h ", hours );
			var minsString = Catalog.Format ( "{0}m ", mins );

			return Catalog.Format ( "({0}{1})", hoursString, minsString );
		}
	}
}
