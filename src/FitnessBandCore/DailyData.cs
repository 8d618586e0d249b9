using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using bellalio;
using Android.Content;
using Android.App;

namespace FitnessBandCore
{
	public class DailyData
	{
		private bool IsInvalid;

		public DailyData ()
		{
			//These instances are replaced throughout construction.
			Hourlies = new List<HourlyData>(new HourlyData[24]);
		}

		public DailyData(DateTime date){
			//These instances are replaced throughout construction.
			Hourlies = new List<HourlyData>(new HourlyData[24]);
			Month = date.Month;
			Day = date.Day;
			Year = date.Year - 2000;
			UserId = SyncingLayer.Instance.UserSession.UserId;
		}
		[AutoIncrement, PrimaryKey]
		public int Id { get; set; }
		public string UserId { get; set; }
		public int Day { get; set; }
		public int Month { get; set; }
		public int Year { get; set; }
		public int Step { get; set; }
		public int RunStep { get; set; }
		public int WalkStep { get; set; }
		public int Distance { get; set; }
		public int DistanceRan { get; set; }
		public int DistanceWalked { get; set; }
		public int CaloriesBurned { get; set; }
		public int ActiveHours { get; set; }
		public int ActiveMinutes { get; set; }
		public int CaloriesConsumed { get; set; }
		public int HeartRateBpm { get; set; }

		[Ignore]
		public List<HourlyData> Hourlies { get; set; }

		/// <summary>
		/// Get the full day of hourlies from the database. For a hour that hasn't been recorded on the band, this will be a correctly filled-out
		///	HourlyData object but with Step/Distance/CaloriesBurned equal to -1. This differs with the Hourlies object, which, if an hour wasn't
		///	synced from the band, will be null.
		/// </summary>
		/// <value>The hourlies from database.</value>
		[Ignore]
		public List<HourlyData> DbHourlies{ get; private set; }

		[Ignore]
		public HRData HeartRateData { get; set; }

		/// <summary>
		/// Gets the date for this data because the data has separate day/month/year values.
		/// </summary>
		/// <returns>The date.</returns>
		public DateTime GetDate(){
			return new DateTime (2000 + Year, Month, Day, 0, 0, 0, DateTimeKind.Local);
		}

		/// <summary>
		/// Returns true if the data has been completely filled in and is valid.
		/// IsValid may become false if a new set of hourly data comes in that has (for example) high ActiveCalories
		/// on the first hour - a sign that there are additional ActiveCalories to add.
		/// </summary>
		/// <value><c>true</c> if is valid; otherwise, <c>false</c>.</value>
		[Ignore]
		public bool IsValid {
			get
			{
				//Date is valid?
				var isDateValid = this.Year <= 38 && this.Year > 0 &&
					this.Month > 0 && this.Month <= 12 &&
					this.Day > 0 && this.Day <= 31;

				//All the Hourly values are valid?
				var isHourlysValid = true;
				for (var i = 0; i < 24; i++) {
					if (this.Hourlies [i] == null) {
						isHourlysValid = false;
						break;
					}
				}

				return isDateValid && isHourlysValid && !IsInvalid;
			}
		}

		/// <summary>
		/// Sets IsValid to false. Used in CorrectingHourliesIfNeccessary when we've detected that the data is invalid,
		/// and needs to be correct later upon reconnection to the band.
		/// </summary>
		public void SetInvalid ()
		{
			IsInvalid = true;
		}

		/// <summary>
		/// Compares the totals on the DailyData object to the "web" totals from ifit's REST API.
		/// Returns false if we think the totals are near impossible.
		/// </summary>
		/// <returns><c>true</c>, if reasonable was ised, <c>false</c> otherwise.</returns>
		public bool IsReasonable(){
			var validator = new DailyDataValidator(SyncingLayer.Instance.UserSession.User, this);
			return validator.IsDataReasonable();
		}

		/// <summary>
		/// Returns true DailyData represents today.
		/// </summary>
		/// <returns><c>true</c>, if today was ised, <c>false</c> otherwise.</returns>
		public bool IsToday(){
			return GetDate() == DateTime.Today;
		}
			
		public bool IsFitPro(){
			return (SyncingLayer.Instance.FitnessBandConnection as FitnessBandService).ConnectedDeviceType == BleConnectionManager.BleDeviceType.IFitWearable;
		}

		/// <summary>
		/// This function checks for bad Hourly values and corrects them if there are problems. Bad Hourly values can be detected
		///	when new hourly values are synced from the band with higher data than was previously saved, or data was being synced from a band
		///	that is unexpectedly restarting itself.
		///	
		/// Hourlies are separate objects from DailyData, so DailyData's Calorie/Distance/Steps totals can be corrected from the detected correct
		///	hourly values. 
		/// </summary>
		/// <param name="logTag">Log tag we'll use so we can more easily filter logs for this code.</param>
		/// <returns><c>true</c>, if corrected, <c>false</c> otherwise.</returns>
		public bool CorrectHourlies(string logTag){
			Logger.L( logTag, String.Format("-------Checking/correcting hourlies for {0}-------", GetDate().ToString("MM/dd/yyyy")));
			Logger.L( logTag, String.Format("DailyData totals for: {0}. CalsBurned: {1}, Steps: {2}, Distance: {3}, HeartRateBpm: {4}",
				GetDate().ToString("MM/dd/yyyy"), CaloriesBurned, Step, Distance, HeartRateBpm ));

			CorrectHourliesSetup (logTag);

			LogInitialHourlyValues (logTag);

			AccountForWebDiff (logTag);

			CalculateCurrentHour (logTag);

			AddValuesMissingFromHourOnBand (logTag);

			var hardResetDetector = new HardResetDetector (this);
			hardResetDetector.ThrowIfHardResetDetected ();

			FakeHourliesIfNecessary (logTag);

			var hadFakeHourly = BackfillRestingMetabolicRate(logTag);

			Logger.L( logTag, String.Format("-------Finished checking/correcting hourlies for {0}-------", GetDate().ToString("MM/dd/yyyy")));

			return hadFakeHourly;
		}

		/// <summary>
		/// Simulates a sync for supplied date, which means getting hourlies from the database and running our checks.
		/// </summary>
		/// <param name="date">Date.</param>
		public static bool CheckDayForRmr(DateTime date, out DailyData data){
			data = new DailyData{ 
				Year = (date.Year - 2000),
				Month = date.Month, 
				Day = date.Day
			};
			data.Hourlies = data.GetHourliesFromDatabase ();
			return data.BackfillRestingMetabolicRate ("Bluetooth");
		}

		private void CorrectHourliesSetup(string logTag){
			DbHourlies = GetHourliesFromDatabase();

			//The Hourlies object may have null hourlies in spots where no data was saved.
			//If this is the case,create a new one that we can work with.
			for(int i = 0; i < Hourlies.Count; i++){
				if (Hourlies [i] == null) {
					Logger.L ( logTag, String.Format ("Hourly is null. Creating hourly {0}", i));
					Hourlies [i] = new HourlyData{ 
						Hour = i
					};
				}
			}
		}

		private void LogInitialHourlyValues(string logTag){
			//Log intital hourly values.
			for (var i = 0; i <= GetLastHourlyIndex (); i++) {
				var hourly = Hourlies [i];
				Logger.L ( logTag, String.Format("Hourly values before correcting: {0}, calories burned: {1}, distance: {2}, distanceRan: {3}, distanceWalked: {4}, steps: {5}, stepsRan: {6}, stepsWalked: {7}",
					hourly.Hour, hourly.CaloriesBurned, hourly.DistanceMeters, hourly.DistanceMetersRan, hourly.DistanceMetersWalked, hourly.Step, hourly.RunSteps, hourly.WalkSteps ));
			}
		}
			
		private void AccountForWebDiff(string logTag){
			//Fix/account for any calories, distance and step values saved that correspond
			//to a manual correction.

			//We don't need to do this for fitpro, as Android is doing this correctly already.
			if (IsFitPro ()){
				return;
			} else {
				Logger.L( logTag, "Account for web diffs.");
			}

			for (var i = 0; i <= GetLastHourlyIndex (); i++) {
				var hourly = Hourlies [i];
				var dbHourly = DbHourlies[i];
				if (dbHourly !=  null) {
					if (dbHourly.WebDiffCalsBurned > 0 || dbHourly.WebDiffDistance > 0 || dbHourly.WebDiffSteps > 0) {
						//Save web diff to new hourly as well.
						hourly.WebDiffCalsBurned = dbHourly.WebDiffCalsBurned;
						hourly.WebDiffSteps = dbHourly.WebDiffSteps;
						hourly.WebDiffDistance = dbHourly.WebDiffDistance;

						hourly.CaloriesBurned -= dbHourly.WebDiffCalsBurned;
						hourly.DistanceMeters -= dbHourly.WebDiffDistance;
						hourly.Step -= dbHourly.WebDiffSteps;
						Logger.L ( logTag, String.Format("Accounting for web diff value. Hour: {0}, cals burned webdiff: {1}, distance web diff: {2}, steps web diff: {3}, new cals burned: {4}, new distance: {5}, new steps: {6}",
							hourly.Hour, dbHourly.WebDiffCalsBurned, dbHourly.WebDiffDistance, dbHourly.WebDiffSteps, hourly.CaloriesBurned, hourly.DistanceMeters, hourly.Step ));
					}
				}
		
			}
		}

		private void CalculateCurrentHour(string logTag){
			//Set the last hour for just today's daily, based on actual web totals/current totals.
			if (!IsToday() || !IsFitPro ())
				return;

			//Note: Last hourly index is the current hr, since the band does not record the 59th minute of each hr.
			Logger.L (logTag, "Calculating current hour.");

			var currHour = GetLastHourlyIndex();
			var newDailyLastHourly = Hourlies[currHour];
			var dbLastHourly = DbHourlies[GetLastHourlyIndex()];


			//This is the helpful part: It's also modifying the Hourlies we get from Hourlies, and it's grabbing the correct
			//totals.
			var lastHours = Hourlies.Where(x=> x.Hour < GetLastHourlyIndex()).ToArray();
			newDailyLastHourly.CaloriesBurned = ((BleConnectionManager.WearableTotals)GetCurrentCalorieCommunication.CurrentTotals).caloriesBurned - lastHours.Sum(x => x.CaloriesBurned);
			newDailyLastHourly.DistanceMeters = ((BleConnectionManager.WearableTotals)GetCurrentCalorieCommunication.CurrentTotals).distanceMetersTotal - lastHours.Sum(x => x.DistanceMeters);
			newDailyLastHourly.DistanceMetersRan = ((BleConnectionManager.WearableTotals)GetCurrentCalorieCommunication.CurrentTotals).distanceMetersRun - lastHours.Sum(x => x.DistanceMetersRan);
			newDailyLastHourly.DistanceMetersWalked = ((BleConnectionManager.WearableTotals)GetCurrentCalorieCommunication.CurrentTotals).distanceMetersWalk - lastHours.Sum(x => x.DistanceMetersWalked);
			newDailyLastHourly.Step = ((BleConnectionManager.WearableTotals)GetCurrentCalorieCommunication.CurrentTotals).stepsRun + ((BleConnectionManager.WearableTotals)GetCurrentCalorieCommunication.CurrentTotals).stepsWalk - lastHours.Sum(x => x.Step);
			newDailyLastHourly.RunSteps = ((BleConnectionManager.WearableTotals)GetCurrentCalorieCommunication.CurrentTotals).stepsRun - lastHours.Sum(x => x.RunSteps);
			newDailyLastHourly.WalkSteps = ((BleConnectionManager.WearableTotals)GetCurrentCalorieCommunication.CurrentTotals).stepsWalk - lastHours.Sum(x => x.WalkSteps);
			Logger.L(logTag, String.Format("Current hour: {0}, calories burned: {1}, distance: {2}, distanceRan: {3}, distanceWalked: {4}, steps: {5}, stepsRan: {6}, stepsWalked: {7}",
				newDailyLastHourly.Hour, newDailyLastHourly.CaloriesBurned, newDailyLastHourly.DistanceMeters, newDailyLastHourly.DistanceMetersRan, newDailyLastHourly.DistanceMetersWalked, newDailyLastHourly.Step, newDailyLastHourly.RunSteps, newDailyLastHourly.WalkSteps ));

		}

		/// <summary>
		/// Add any values back in if we are syncing hourly data from the band while it is in the same hour that it was during our last sync.
		/// The database contains the values we were missing at the time: Add these values back to the new totals.
		/// </summary>
		/// <param name="logTag">Log tag.</param>
		private void AddValuesMissingFromHourOnBand(string logTag){
			Logger.L(logTag, "Checking saved database values.");

			for (var i = 0; i <= GetLastHourlyIndex (); i++) {
				var hourly = Hourlies [i];
				var dbHourly = DbHourlies[i];
				if (dbHourly !=  null) {
					if (dbHourly.CaloriesBurnedMissingFromHourOnBand > 0 || dbHourly.StepsMissingFromHourOnBand > 0 || dbHourly.DistanceMetersMissingFromHourOnBand > 0) {
						hourly.CaloriesBurnedMissingFromHourOnBand = dbHourly.CaloriesBurnedMissingFromHourOnBand;
						hourly.DistanceMetersMissingFromHourOnBand = dbHourly.DistanceMetersMissingFromHourOnBand;
						hourly.DistanceMetersRanMissingFromHourOnBand = dbHourly.DistanceMetersRanMissingFromHourOnBand;
						hourly.DistanceMetersWalkedMissingFromHourOnBand = dbHourly.DistanceMetersWalkedMissingFromHourOnBand;
						hourly.StepsMissingFromHourOnBand = dbHourly.StepsMissingFromHourOnBand;
						hourly.RunStepsMissingFromHourOnBand = dbHourly.RunStepsMissingFromHourOnBand;
						hourly.WalkStepsMissingFromHourOnBand = dbHourly.WalkStepsMissingFromHourOnBand;

						hourly.CaloriesBurned += dbHourly.CaloriesBurnedMissingFromHourOnBand;
						hourly.DistanceMeters += dbHourly.DistanceMetersMissingFromHourOnBand;
						hourly.DistanceMetersRan += dbHourly.DistanceMetersRanMissingFromHourOnBand;
						hourly.DistanceMetersWalked += dbHourly.DistanceMetersWalkedMissingFromHourOnBand;
						hourly.Step += dbHourly.StepsMissingFromHourOnBand;
						hourly.RunSteps += dbHourly.RunStepsMissingFromHourOnBand;
						hourly.WalkSteps += dbHourly.WalkStepsMissingFromHourOnBand;

						Logger.L ( logTag, String.Format("Accounting for saved values missing from hour on band. New hourly values: {0}, calories burned: {1}, distance: {2}, distanceRan: {3}, distanceWalked: {4}, steps: {5}, stepsRan: {6}, stepsWalked: {7}",
							hourly.Hour, hourly.CaloriesBurned, hourly.DistanceMeters, hourly.DistanceMetersRan, hourly.DistanceMetersWalked, hourly.Step, hourly.RunSteps, hourly.WalkSteps ));
						continue;
					}			
				}

				Logger.L ( logTag, String.Format("Hour {0} had no extra saved values, no need to modify.",i));
	
			}
		}


		private bool FakeHourliesIfNecessary(string logTag){
			var isFake = false;

			//Fake values for "unknown" hourlies if they are all 0 burned
			var unknownHourlies = Hourlies.Where(x=> x.Hour < GetLastHourlyIndex()).ToArray();
			var allHourliesZero = Hourlies.Sum (x => x.CaloriesBurned) == 0;
			if (allHourliesZero) {
				isFake = true;

				Logger.L (logTag, "Faking hourlies...");
				var minutesInDay = GetDate ().Date == DateTime.Today ? (DateTime.Now - DateTime.Today).TotalMinutes : 1440d;
				var hourShare = 60d / minutesInDay;
				foreach (var hour in unknownHourlies) {
					hour.CaloriesBurned = (int)(CaloriesBurned * hourShare);
					hour.DistanceMeters = (int)(Distance * hourShare);
					hour.DistanceMetersRan = (int)(DistanceRan * hourShare);
					hour.DistanceMetersWalked = (int)(DistanceWalked * hourShare);
					hour.Step = (int)(Step * hourShare);
					hour.RunSteps = (int)(RunStep * hourShare);
					hour.WalkSteps = (int)(WalkStep * hourShare);
					Logger.L ( logTag, String.Format("Faking hourly: {0}, calories burned: {1}, distance: {2}, distanceRan: {3}, distanceWalked: {4}, steps: {5}, stepsRan: {6}, stepsWalked: {7}",
						hour.Hour, hour.CaloriesBurned, hour.DistanceMeters, hour.DistanceMetersRan, hour.DistanceMetersWalked, hour.Step, hour.RunSteps, hour.WalkSteps ));
				}	
			}

			return isFake;
		}

		/// <summary>
		/// Detect and backfill the resting metabolic rate where hourly totals are less than the expected rmr.
		/// </summary>
		private bool BackfillRestingMetabolicRate(string logTag){
			Logger.L ( logTag, String.Format("Backfilling RMR for {0}...",GetDate().ToString("MM/dd/yyyy")));

			if (SyncingLayer.Instance.UserSession.User == null) {
				Logger.L ( logTag, "User is null, can't backfill.");
				return false;
			}

			var totalCalsAdded = 0;
			var rmr = ActiveCalorieCalculations.GetHourlyMetabolicBurnRateUsedByBand (SyncingLayer.Instance.UserSession.User);
			Logger.L ( logTag, String.Format ("Expected hourly RMR: {0}", rmr));
			var lastHourIndex = GetLastHourlyIndex ();
			var hourliesThatNeedRmr = IsToday () ? Hourlies.Where (x => x.Hour < lastHourIndex) : Hourlies;
			foreach (var hourly in hourliesThatNeedRmr.Where(x=>x.CaloriesBurned < (rmr-5))) {
				Logger.L ( logTag, String.Format ("Modifying hourly {0}. Rmr: {1}, previous value: {2}",hourly.Hour, rmr, hourly.CaloriesBurned));
				this.CaloriesBurned += (rmr - hourly.CaloriesBurned);
				totalCalsAdded += (rmr - hourly.CaloriesBurned);
				hourly.CaloriesBurnedMissingFromHourOnBand += (rmr - hourly.CaloriesBurned);
				hourly.CaloriesBurned = rmr;
			}

			if (!IsFitPro () && totalCalsAdded > 0 && IsToday ()) {
				//Need to account for this as webdiff.
				var currHourly = Hourlies[lastHourIndex];
				Logger.L(logTag, String.Format("Setting web diff for current hour, BEFORE. Hour: {0}, webDiff cals burned: {1}, web diff steps: {2}, web diff distance: {3}",
					currHourly.Hour, currHourly.WebDiffCalsBurned, currHourly.WebDiffSteps, currHourly.WebDiffDistance));
				currHourly.WebDiffCalsBurned += totalCalsAdded;
				Logger.L(logTag, String.Format("Setting web diff for current hour, AFTER. Hour: {0}, webDiff cals burned: {1}, web diff steps: {2}, web diff distance: {3}",
					currHourly.Hour, currHourly.WebDiffCalsBurned, currHourly.WebDiffSteps, currHourly.WebDiffDistance));
			}

			Logger.L (logTag, "Finished backfilling RMR");

			Logger.L( logTag, String.Format("Final totals for: {0}. CalsBurned: {1}, Steps: {2}, Distance: {3}, HeartRateBpm: {4}",
				GetDate().ToString("MM/dd/yyyy"), CaloriesBurned, Step, Distance, HeartRateBpm ));

			return totalCalsAdded > 0;
		}
			
		private List<HourlyData> GetHourliesFromDatabase(){
			var newList = new List<HourlyData> ();
			var beginningOfDay = DateTimeUtils.BeginningOfDayLocal (GetDate ());
			for (var i = 0; i < 24; i++) {
				//Get the start date, in UTC time, and the end date for this hour.
				var start = beginningOfDay + i * 3600;
				var end = start + 3600;
				var startDate = DateTimeUtils.UnixTimeToDateTime (start);
				var endDate = DateTimeUtils.UnixTimeToDateTime (end);

				var dbCal = SyncingLayer.Instance.FitnessBandDataManager.GetCalorieBurnedItem (SyncingLayer.Instance.UserSession.UserId, startDate, endDate);
				var dbDistance = SyncingLayer.Instance.FitnessBandDataManager.GetDistanceItem (SyncingLayer.Instance.UserSession.UserId, startDate, endDate);
				var dbStep = SyncingLayer.Instance.FitnessBandDataManager.GetStepItem (SyncingLayer.Instance.UserSession.UserId, startDate, endDate);

				newList.Add (new HourlyData { 
					Hour = i, 
					CaloriesBurned = (dbCal == null ? 0 : dbCal.Calories),
					DistanceMeters = (dbDistance == null ? 0 : dbDistance.Meters),
					DistanceMetersRan = (dbDistance == null ? 0 : dbDistance.RunMeters),
					DistanceMetersWalked = (dbDistance == null ? 0 : dbDistance.WalkMeters),
					Step = (dbStep == null ? 0 : dbStep.Steps),
					RunSteps = (dbStep == null ? 0 : dbStep.RunSteps),
					WalkSteps = (dbStep == null ? 0 : dbStep.WalkSteps),
					WebDiffCalsBurned = (dbCal == null ? 0 : dbCal.WebDiffValue),
					WebDiffDistance = (dbDistance == null ? 0 : dbDistance.WebDiffValue),
					WebDiffSteps = (dbStep == null ? 0 : dbStep.WebDiffValue),
					CaloriesBurnedMissingFromHourOnBand = (dbCal == null ? 0 : dbCal.CaloriesMissingFromHourOnBand),
					DistanceMetersMissingFromHourOnBand = (dbDistance == null  ? 0 : dbDistance.MetersMissingFromHourOnBand),
					DistanceMetersRanMissingFromHourOnBand = (dbDistance == null  ? 0 : dbDistance.RunMetersMissingFromHourOnBand),
					DistanceMetersWalkedMissingFromHourOnBand = (dbDistance == null  ? 0 : dbDistance.WalkMetersMissingFromHourOnBand),
					StepsMissingFromHourOnBand = (dbStep == null ? 0 : dbStep.StepsMissingFromHourOnBand),
					RunStepsMissingFromHourOnBand = (dbStep == null ? 0 : dbStep.RunStepsMissingFromHourOnBand),
					WalkStepsMissingFromHourOnBand = (dbStep == null ? 0 : dbStep.WalkStepsMissingFromHourOnBand),
				});
			}

			return newList;
		}

		private int GetLastHourlyIndex (){
			return (GetDate ().Date == DateTime.Today ? DateTime.Now.Hour : 23);
		}



		public class HourlyData
		{
			public HourlyData(){}
			public int Step { get; set; }
			public int DistanceMeters { get; set; }
			public int CaloriesBurned { get; set; }
			public int HeartRateBpm { get; set; }
			public int Hour { get; set; }
			public int RunSteps { get; set; }
			public int WalkSteps { get; set; }
			public int DistanceMetersRan { get; set; }
			public int DistanceMetersWalked { get; set; }
			public int WebDiffCalsBurned { get; set; }
			public int WebDiffDistance { get; set; }
			public int WebDiffSteps { get; set; }

			//These values are being saved for every hourly sync to recalculate missing values on the same hour if a UI sync
			//of hourlies happens when the total steps,distance,calories do not match the expected steps,distance,calories.
			public int CaloriesBurnedMissingFromHourOnBand { get; set; }
			public int StepsMissingFromHourOnBand { get; set; }
			public int RunStepsMissingFromHourOnBand { get; set; }
			public int WalkStepsMissingFromHourOnBand { get; set; }
			public int DistanceMetersMissingFromHourOnBand { get; set; }
			public int DistanceMetersRanMissingFromHourOnBand { get; set; }
			public int DistanceMetersWalkedMissingFromHourOnBand { get; set; }
		}
	}
}
