/*
 * Runs Bluetooth diagnostics on the band: a few calls pass straight to BluetoothTestUtil, and a
 * fake-workout test checks that syncing keeps locally stored activity consistent. FakeWorkoutTest
 * saves one fake step, distance and calorie item, snapshots today's items and daily totals, and
 * then syncs. The first "UPDATE_VIEW_DATA" message runs SyncAgain, which syncs once more and swaps
 * in CheckFakeWorkoutTotals for the next message. That check compares the stored items and totals
 * with the snapshot, counts mismatches and passes the count to the callback saved by
 * FakeWorkoutTest.
 */
using bellalio;
using System;
using System.Collections.Generic;

namespace FitnessBandCore
{
	public class BluetoothTestWorker
	{
		private readonly BusinessLayer businessLayer;
		/// <summary>
		/// Created in the constructor and settable, so another instance can replace it.
		/// </summary>
		public BluetoothTestUtil TestUtil {
			get;
			set;
		}
		/// <summary>
		/// Set by CreateFakeWorkout and read by FakeWorkoutDeleteTest, which does nothing until all
		/// three are set.
		/// </summary>
		public StepItem lastFakeStepItem;
		public DistanceItem lastFakeDistanceItem;
		public CalorieBurnedItem lastFakeCalsBurnedItem;

		/// <summary>
		/// Snapshots taken by GetFakeWorkoutTotals. CheckFakeWorkoutTotals matches current items to
		/// them by start and end time.
		/// </summary>
		private List<StepItem> fakeSteps;
		private List<DistanceItem> fakeDistance;
		private List<CalorieBurnedItem> fakeCalsBurned;

		/// <summary>
		/// Sums of each item type's value over today's items not yet synced to the device. The
		/// check expects today's totals and the current-hour web diff values to grow by exactly
		/// these amounts.
		/// </summary>
		private int diffValSteps;
		private int diffValDistance;
		private int diffValCalsBurned;
		/// <summary>
		/// Today's rounded daily totals taken before the syncs, compared against fresh totals in
		/// CheckFakeWorkoutTotals.
		/// </summary>
		private DailyData prevDailyData;

		/// <summary>
		/// Stored by FakeWorkoutTest and invoked with the issue count when CheckFakeWorkoutTotals
		/// finishes. It may be null.
		/// </summary>
		private Action<int> testCompletionCallback; 

		public BluetoothTestWorker (BusinessLayer businessLayer)
		{
			this.businessLayer = businessLayer;
			TestUtil = new BluetoothTestUtil ();
		}

		public void SendMessage(string message) {
			// Forwards the text to the band through the syncing layer singleton, passing the fixed
			// value 101.
			SyncingLayer.Instance.PushMessageToFitnessBand(message, 101);
		}

		#region TEST_OPERATIONS
		public void TestSetGet(Action<string> callback) {
			TestUtil.TestSetGet (callback);
		}

		public void TestDisplayedValues(Action<int, int, int, int, int> callback) {
			TestUtil.TestDisplayedValues (callback);
		}

		public string GetDeviceLinkCommandData() {
			return TestUtil.GetDeviceLinkCommandData ();
		}

		public string GetBleVersionData(){
			return TestUtil.GetBleVersionData ();
		}
		#endregion

		/// <summary>
		/// Order matters here. The fake items are saved before the snapshot, so they are unsynced
		/// items counted in the diff sums. The listener is added before the sync, so the resulting
		/// update message reaches SyncAgain.
		/// </summary>
		public void FakeWorkoutTest(Action<int> testCompletionCallback) {
			this.testCompletionCallback = testCompletionCallback;

			Logger.L ("Bluetooth", "FAKE WORKOUT TEST ==== Started");
			CreateFakeWorkout ();
			GetFakeWorkoutTotals ();

			MessageManager.AddListener (this, SyncAgain, "UPDATE_VIEW_DATA");
			businessLayer.SyncDeviceData();
		}

		public void CreateFakeWorkout() {
			string userId = businessLayer.UserSession.UserId;
			Random rnd = new Random ();
			// The start falls within the first twelve hours of the local day: Random.Next excludes
			// its upper bound, so the offset is 1 to 43199 seconds. The end lies 5 to 58 seconds
			// later, and all three items share these times.
			int startTime = DateTimeUtils.BeginningOfDayLocal(DateTime.Now) + rnd.Next(1, 12*60*60);
			int endTime = startTime + rnd.Next (5, 59);

			StepItem stepItem = new StepItem();
			stepItem.UserId = userId;
			// The item is marked synced to web but not to the device, so GetFakeWorkoutTotals adds
			// its steps (100 to 1999) to diffValSteps.
			stepItem.SyncedToWeb = true;
			stepItem.SyncedFromWeb = false;
			stepItem.SyncedToDevice = false;
			stepItem.HasMixedValues = false;
			stepItem.IsCurrentHour = false;
			stepItem.UpdateWeb = false;
			stepItem.Steps = new Random().Next(100, 2000);
			stepItem.StartTime = startTime;
			stepItem.EndTime = endTime;
			stepItem.WebDiffValue = 0;
			lastFakeStepItem = stepItem;
			businessLayer.FitnessBandDataManager.SaveStepItem (stepItem);

			DistanceItem distanceItem = new DistanceItem();
			distanceItem.UserId = userId;
			distanceItem.SyncedToWeb = true;
			distanceItem.SyncedFromWeb = false;
			distanceItem.SyncedToDevice = false;
			distanceItem.HasMixedValues = false;
			distanceItem.IsCurrentHour = false;
			distanceItem.UpdateWeb = false;
			// Meters range from 1200 to 2199, and the same unsynced flags put them into
			// diffValDistance.
			distanceItem.Meters = new Random().Next(1200, 2200);
			distanceItem.StartTime = startTime;
			distanceItem.EndTime = endTime;
			distanceItem.WebDiffValue = 0;
			lastFakeDistanceItem = distanceItem;
			businessLayer.FitnessBandDataManager.SaveDistanceItem (distanceItem);

			CalorieBurnedItem calorieBurnedItem = new CalorieBurnedItem();
			calorieBurnedItem.UserId = userId;
			calorieBurnedItem.SyncedToWeb = true;
			calorieBurnedItem.SyncedFromWeb = false;
			calorieBurnedItem.SyncedToDevice = false;
			calorieBurnedItem.HasMixedValues = false;
			calorieBurnedItem.IsCurrentHour = false;
			calorieBurnedItem.UpdateWeb = false;
			// Calories range from 100 to 649 and are counted in diffValCalsBurned.
			calorieBurnedItem.Calories = new Random().Next(100, 650);
			calorieBurnedItem.BurnType = CalorieBurnedItem.TYPE_ACTIVE;
			calorieBurnedItem.StartTime = startTime;
			calorieBurnedItem.EndTime = endTime;
			calorieBurnedItem.WebDiffValue = 0;
			lastFakeCalsBurnedItem = calorieBurnedItem;
			businessLayer.FitnessBandDataManager.SaveCalorieBurnedItem (calorieBurnedItem);
		}

		public void FakeWorkoutDeleteTest() {
			Logger.L ("Bluetooth", "FAKE WORKOUT TEST ==== Delete, NOT IMPLEMENTED YET");
			// Resaves each last fake item with SyncedFromWeb set and the extra true argument.
			// Nothing happens unless CreateFakeWorkout ran first.
			if( lastFakeStepItem != null && lastFakeDistanceItem != null && lastFakeCalsBurnedItem != null ) {
				lastFakeStepItem.SyncedFromWeb = true;
				businessLayer.FitnessBandDataManager.SaveStepItem(lastFakeStepItem, true);
				lastFakeDistanceItem.SyncedFromWeb = true;
				businessLayer.FitnessBandDataManager.SaveDistanceItem(lastFakeDistanceItem, true);
				lastFakeCalsBurnedItem.SyncedFromWeb = true;
				businessLayer.FitnessBandDataManager.SaveCalorieBurnedItem(lastFakeCalsBurnedItem, true);
			}
		}

		public void SyncAgain(object msg) {
			// Removing this handler first keeps it from running again. The next update message is
			// then handled by CheckFakeWorkoutTotals.
			MessageManager.RemoveListener (this, "UPDATE_VIEW_DATA");
			businessLayer.SyncDeviceData ();
			MessageManager.AddListener (this, CheckFakeWorkoutTotals, "UPDATE_VIEW_DATA");
		}

		public void GetFakeWorkoutTotals() {
			// Chart data is refreshed first, so the daily totals read below reflect what is stored
			// now.
			businessLayer.ChartDataManager.Refresh(new string[]{"CALORIES_BURNED", "CALORIES_CONSUMED", "DISTANCE", "STEPS"});
			string userId = businessLayer.UserSession.UserId;
			int startTime = DateTimeUtils.BeginningOfDayLocal(DateTime.Now);
			int endTime = DateTimeUtils.EndOfDayLocal(DateTime.Now);

			prevDailyData = new DailyData ();
			prevDailyData.CaloriesBurned = (int) Math.Round (businessLayer.ChartDataManager.GetDailyTotalForToday (0f, DateTime.Now, "CALORIES_BURNED"));
			prevDailyData.Distance = (int) Math.Round (businessLayer.ChartDataManager.GetDailyTotalForToday (0f, DateTime.Now, "DISTANCE"));
			prevDailyData.Step = (int) Math.Round (businessLayer.ChartDataManager.GetDailyTotalForToday (0f, DateTime.Now, "STEPS"));

			diffValSteps = 0;
			fakeSteps = new List<StepItem> ();
			IList<StepItem> stepItems = businessLayer.FitnessBandDataManager.GetStepItems (userId, startTime, endTime);
			// Only times, web diff value and step count are copied into new objects, so the
			// snapshot holds its own values for the later comparison. For example, an item of 300
			// steps not on the device and one of 500 steps on the device give diffValSteps 300.
			foreach (StepItem stepItem in stepItems) {
				StepItem fakeStep = new StepItem ();
				fakeStep.StartTime = stepItem.StartTime;
				fakeStep.EndTime = stepItem.EndTime;
				fakeStep.WebDiffValue = stepItem.WebDiffValue;
				fakeStep.Steps = stepItem.Steps;
				if (!stepItem.SyncedToDevice) {
					diffValSteps += stepItem.Steps;
				}
				fakeSteps.Add (fakeStep);
			}

			diffValDistance = 0;
			fakeDistance = new List<DistanceItem> ();
			IList<DistanceItem> distanceItems = businessLayer.FitnessBandDataManager.GetDistanceItems (userId, startTime, endTime);
			foreach (DistanceItem distanceItem in distanceItems) {
				DistanceItem fakeDistanceItem = new DistanceItem ();
				fakeDistanceItem.StartTime = distanceItem.StartTime;
				fakeDistanceItem.EndTime = distanceItem.EndTime;
				fakeDistanceItem.WebDiffValue = distanceItem.WebDiffValue;
				fakeDistanceItem.Meters = distanceItem.Meters;
				if (!distanceItem.SyncedToDevice) {
					diffValDistance += distanceItem.Meters;
				}
				fakeDistance.Add (fakeDistanceItem);
			}

			diffValCalsBurned = 0;
			fakeCalsBurned = new List<CalorieBurnedItem> ();
			IList<CalorieBurnedItem> calsBurned = businessLayer.FitnessBandDataManager.GetCalorieBurnedItems (userId, startTime, endTime);
			foreach (CalorieBurnedItem calorieBurnedItem in calsBurned) {
				CalorieBurnedItem fakeCalorieBurnedItem = new CalorieBurnedItem ();
				fakeCalorieBurnedItem.StartTime = calorieBurnedItem.StartTime;
				fakeCalorieBurnedItem.EndTime = calorieBurnedItem.EndTime;
				fakeCalorieBurnedItem.WebDiffValue = calorieBurnedItem.WebDiffValue;
				fakeCalorieBurnedItem.Calories = calorieBurnedItem.Calories;
				if (!calorieBurnedItem.SyncedToDevice) {
					diffValCalsBurned += calorieBurnedItem.Calories;
				}
				fakeCalsBurned.Add (fakeCalorieBurnedItem);
			}
		}

		public void CheckFakeWorkoutTotals(object msg) {
			// Refreshing again lets the daily totals below include whatever the two syncs stored.
			businessLayer.ChartDataManager.Refresh(new string[]{"CALORIES_BURNED", "CALORIES_CONSUMED", "DISTANCE", "STEPS"});
			int numIssues = 0;

			Logger.L ("Bluetooth", "FAKE WORKOUT TEST ==== Starting check");
			Logger.L ("Bluetooth", "FAKE WORKOUT TEST diffs = cb "+diffValCalsBurned+", d "+diffValDistance+", s "+diffValSteps);

			string userId = businessLayer.UserSession.UserId;
			int startTime = DateTimeUtils.BeginningOfDayLocal(DateTime.Now);
			int endTime = DateTimeUtils.EndOfDayLocal(DateTime.Now);

			DailyData currDailyData = new DailyData ();
			currDailyData.CaloriesBurned = (int) Math.Round (businessLayer.ChartDataManager.GetDailyTotalForToday (0f, DateTime.Now, "CALORIES_BURNED"));
			currDailyData.Distance = (int) Math.Round (businessLayer.ChartDataManager.GetDailyTotalForToday (0f, DateTime.Now, "DISTANCE"));
			currDailyData.Step = (int) Math.Round (businessLayer.ChartDataManager.GetDailyTotalForToday (0f, DateTime.Now, "STEPS"));

			IList<StepItem> stepItems = businessLayer.FitnessBandDataManager.GetStepItems (userId, startTime, endTime);
			foreach (StepItem stepItem in stepItems) {
				StepItem prevStepItem = null;
				// A linear search finds the snapshot item with the same start and end. Items with
				// no match, such as ones added during the syncs, are skipped.
				foreach (StepItem step in fakeSteps) {
					if (step.StartTime == stepItem.StartTime && step.EndTime == stepItem.EndTime) {
						prevStepItem = step;
						break;
					}
				}
				if (prevStepItem != null) {
					int nowUnixTime = DateTimeUtils.UnixTimeNow();
					// An item counts as the current hour only if it spans the present moment and
					// both bounds are whole hours (multiples of 3600 seconds). Past items must
					// keep their web diff value, while the current-hour item must gain exactly
					// diffValSteps. Step counts must match in both cases.
					bool isCurrentHour = stepItem.StartTime < nowUnixTime && stepItem.EndTime > nowUnixTime && stepItem.StartTime%(60*60) == 0 && stepItem.EndTime%(60*60) == 0;
					if (!isCurrentHour && prevStepItem.WebDiffValue != stepItem.WebDiffValue) {
						numIssues++;
						Logger.L ("Bluetooth", "step item web diff value wrong -- "+stepItem.StartTime+" was "+prevStepItem.WebDiffValue+" is "+stepItem.WebDiffValue);
					}
					if (prevStepItem.Steps != stepItem.Steps) {
						numIssues++;
						Logger.L ("Bluetooth", "step item value wrong -- "+stepItem.StartTime+" was "+prevStepItem.Steps+" is "+stepItem.Steps);
					}
					if (isCurrentHour) {
						Logger.L ("Bluetooth", "step check current hour");
						if (stepItem.WebDiffValue != (prevStepItem.WebDiffValue + diffValSteps)) {
							numIssues++;
							Logger.L ("Bluetooth", "step item current hour web diff value wrong -- "+stepItem.StartTime+" was "+prevStepItem.WebDiffValue+" is "+stepItem.WebDiffValue);
						}
					}
				}
			}

			IList<DistanceItem> distanceItems = businessLayer.FitnessBandDataManager.GetDistanceItems (userId, startTime, endTime);
			foreach (DistanceItem distanceItem in distanceItems) {
				DistanceItem prevDistanceItem = null;
				foreach (DistanceItem distance in fakeDistance) {
					if (distance.StartTime == distanceItem.StartTime && distance.EndTime == distanceItem.EndTime) {
						prevDistanceItem = distance;
						break;
					}
				}

				if (prevDistanceItem != null) {
					int nowUnixTime = DateTimeUtils.UnixTimeNow();
					// The same rules as for steps apply, using meters and diffValDistance.
					bool isCurrentHour = distanceItem.StartTime < nowUnixTime && distanceItem.EndTime > nowUnixTime && distanceItem.StartTime%(60*60) == 0 && distanceItem.EndTime%(60*60) == 0;
					if (!isCurrentHour && prevDistanceItem.WebDiffValue != distanceItem.WebDiffValue) {
						numIssues++;
						Logger.L ("Bluetooth", "distance item web diff value wrong -- "+distanceItem.StartTime+" was "+prevDistanceItem.WebDiffValue+" is "+distanceItem.WebDiffValue);
					}
					if (prevDistanceItem.Meters != distanceItem.Meters) {
						numIssues++;
						Logger.L ("Bluetooth", "distance item value wrong -- "+distanceItem.StartTime+" was "+prevDistanceItem.Meters+" is "+distanceItem.Meters);
					}
					if (isCurrentHour) {
						Logger.L ("Bluetooth", "distance check current hour");
						if (distanceItem.WebDiffValue != (prevDistanceItem.WebDiffValue + diffValDistance)) {
							numIssues++;
							Logger.L ("Bluetooth", "distance item current hour web diff value wrong -- "+distanceItem.StartTime+" was "+prevDistanceItem.WebDiffValue+" is "+distanceItem.WebDiffValue);
						}
					}
				}
			}

			IList<CalorieBurnedItem> calorieBurnedItems = businessLayer.FitnessBandDataManager.GetCalorieBurnedItems (userId, startTime, endTime);
			foreach (CalorieBurnedItem calorieBurnedItem in calorieBurnedItems) {
				CalorieBurnedItem prevCalorieBurnedItem = null;
				foreach (CalorieBurnedItem calsBurned in fakeCalsBurned) {
					if (calsBurned.StartTime == calorieBurnedItem.StartTime && calsBurned.EndTime == calorieBurnedItem.EndTime) {
						prevCalorieBurnedItem = calsBurned;
						break;
					}
				}

				if (prevCalorieBurnedItem != null) {
					int nowUnixTime = DateTimeUtils.UnixTimeNow();
					bool isCurrentHour = calorieBurnedItem.StartTime < nowUnixTime && calorieBurnedItem.EndTime > nowUnixTime && calorieBurnedItem.StartTime%(60*60) == 0 && calorieBurnedItem.EndTime%(60*60) == 0;
					if (!isCurrentHour && prevCalorieBurnedItem.WebDiffValue != calorieBurnedItem.WebDiffValue) {
						numIssues++;
						Logger.L ("Bluetooth", "cals burned item web diff value wrong -- "+calorieBurnedItem.StartTime+" was "+prevCalorieBurnedItem.WebDiffValue+" is "+calorieBurnedItem.WebDiffValue);
					}
					// Calories must match exactly for past items, but the current hour may drift
					// by up to 15. A snapshot of 200 passes at 212 and fails at 220.
					if ((!isCurrentHour && prevCalorieBurnedItem.Calories != calorieBurnedItem.Calories) || (isCurrentHour && Math.Abs(calorieBurnedItem.Calories - prevCalorieBurnedItem.Calories) > 15)) {
						numIssues++;
						Logger.L ("Bluetooth", "cals burned item value wrong -- "+calorieBurnedItem.StartTime+" was "+prevCalorieBurnedItem.Calories+" is "+calorieBurnedItem.Calories);
					}
					if (isCurrentHour) {
						Logger.L ("Bluetooth", "cals burned check current hour");
						if (calorieBurnedItem.WebDiffValue != (prevCalorieBurnedItem.WebDiffValue + diffValCalsBurned)) {
							numIssues++;
							Logger.L ("Bluetooth", "cals burned item current hour web diff value wrong -- "+calorieBurnedItem.StartTime+" was "+prevCalorieBurnedItem.WebDiffValue+" is "+calorieBurnedItem.WebDiffValue);
						}
					}
				}
			}

			Logger.L ("Bluetooth", "FAKE WORKOUT TEST old daily = cb "+prevDailyData.CaloriesBurned+", d "+prevDailyData.Distance+", s "+prevDailyData.Step);
			Logger.L ("Bluetooth", "FAKE WORKOUT TEST new daily = cb "+currDailyData.CaloriesBurned+", d "+currDailyData.Distance+", s "+currDailyData.Step);
			// Calories burned may differ from the snapshot plus the unsynced sum by up to 25,
			// while distance and steps must match exactly. For example, 4000 steps before and 1500
			// unsynced expect 5500.
			if (Math.Abs (currDailyData.CaloriesBurned - (prevDailyData.CaloriesBurned + diffValCalsBurned)) > 25) {
				numIssues++;
				Logger.L ("Bluetooth", "daily total value wrong for calories burned");
			}
			if (currDailyData.Distance != (prevDailyData.Distance + diffValDistance)) {
				numIssues++;
				Logger.L ("Bluetooth", "daily total value wrong for distance");
			}
			if (currDailyData.Step != (prevDailyData.Step + diffValSteps)) {
				numIssues++;
				Logger.L ("Bluetooth", "daily total value wrong for step");
			}

			Logger.L ("Bluetooth", "FAKE WORKOUT TEST num issues = "+numIssues);
			// The listener is removed before the callback, so further update messages do not rerun
			// the check.
			MessageManager.RemoveListener (this, "UPDATE_VIEW_DATA");
			Logger.L ("Bluetooth", "FAKE WORKOUT TEST ==== Ended");

			if( testCompletionCallback != null ) {
				testCompletionCallback (numIssues);
			}
		}
	}
}
