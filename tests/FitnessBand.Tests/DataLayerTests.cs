using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using alriNor;
using bellalio;
using FitnessBandCore;
using SQLiteNetExtensions.Extensions;
using Xunit;

namespace FitnessBand.Tests
{
	public class DataLayerTests : IDisposable
	{
		const string UserId = "data-user";
		readonly SyncingLayer layer;

		/// <summary>Signs a user in as the app keeps one: tokens in the session, the user in the database.</summary>
		public DataLayerTests ()
		{
			TestApp.Init ();
			TestApp.SignOutOnceIdle ();    // an earlier test's sync ends first: its chart refresh would run on the chart data these tests read
			layer = SyncingLayer.Instance;
			layer.UserSession.AccessToken = "token";
			layer.UserSession.UserId = UserId;
			layer.UserSession.User = new UserDetailsResponse.User { UserId = UserId, fitnessBand = new UserDetailsResponse.Fitnessband () };
			layer.FitnessBandDataManager.SaveUser (layer.UserSession.User);
		}

		public void Dispose ()
		{
			layer.UserSession.Reset ();
			layer.FitnessBandDataManager.DeleteUsers ();
		}

		/// <summary>A day as the band hands it: hour i holds steps + i, meters + i and calories + i.</summary>
		public static DailyData BandDay (DateTime date, int steps, int meters, int calories)
		{
			var day = new DailyData (date) { Step = 24 * steps + 276, Distance = 24 * meters + 276, CaloriesBurned = 24 * calories + 276 };
			for (int i = 0; i < 24; i++)
				day.Hourlies [i] = new DailyData.HourlyData { Hour = i, Step = steps + i, DistanceMeters = meters + i, CaloriesBurned = calories + i };
			return day;
		}

		DailyData Saved (DateTime date) { return layer.FitnessBandDataManager.GetDailyDataItem (UserId, date); }

		static SleepItem Sleep (DateTime start, double hours, string type)
		{
			return new SleepItem { StartTime = start.DateTimeToUnixTime (), EndTime = start.AddHours (hours).DateTimeToUnixTime (), Type = type };
		}

		static FitnessBandDbRepository OwnDatabase ()
		{
			return new FitnessBandDbRepository (Path.Combine (FilePathHelper.DbDirectoryPath, Guid.NewGuid ().ToString ("N") + ".db3"));
		}

		[Fact]
		public void ADaySyncedFromTheBandReadsBackAsTheDaysStepsDistanceAndCalories ()
		{
			var date = new DateTime (2024, 6, 3, 0, 0, 0, DateTimeKind.Local);
			var chart = layer.ChartDataManager;
			var types = new[] { ChartDataManager.STEPS, ChartDataManager.DISTANCE, ChartDataManager.CALORIES_BURNED };

			layer.DailyDataReceived (BandDay (date, 200, 150, 90), true);
			chart.Refresh (types);

			Assert.Equal (5076, Saved (date)?.Step);
			Assert.Equal (5076, chart.GetValueForDay (date, ChartDataManager.STEPS));
			Assert.Equal (3876, chart.GetValueForDay (date, ChartDataManager.DISTANCE));
			Assert.Equal (2436, chart.GetValueForDay (date, ChartDataManager.CALORIES_BURNED));
			Assert.Equal (205, chart.GetValueForHour (date, ChartDataManager.STEPS) [5]);

			// the band hands the same day again with more steps: its hours are updated, not added twice
			layer.DailyDataReceived (BandDay (date, 210, 150, 90), true);
			chart.Refresh (types);

			Assert.Equal (5316, Saved (date)?.Step);
			Assert.Equal (5316, chart.GetValueForDay (date, ChartDataManager.STEPS));

			// a web day whose logged food comes without the food is not saved, and the band's next day still is
			layer.FitnessBandDataManager.SaveCalorieConsumedItem (new CalorieConsumedItem { UserId = UserId, Time = date.DateTimeToUnixTime (), Calories = 100 });
			long noon = date.AddHours (12).DateTimeToUnixTime () * 1000L;
			TestApp.Server.Answer = r => (200, "{\"success\":true,\"caloriesConsumed\":[{\"_id\":\"w1\",\"userId\":\"" + UserId + "\",\"value\":90,\"startTime\":" + noon + ",\"endTime\":" + noon + ",\"related\":{\"foodId\":1001,\"servingId\":1,\"servings\":1}}]}");
			Assert.Null (TestApp.Wait<DailyActivitiesResponse> (cb => layer.SyncDataFromWeb (date, date.AddDays (1), cb)));
			Assert.True (Task.Run (() => layer.DailyDataReceived (BandDay (date.AddDays (1), 200, 150, 90), true)).Wait (10000));
			Assert.Equal (5076, Saved (date.AddDays (1))?.Step);
		}

		[Fact]
		public void ADayMissingAnHourIsDroppedAndUnreasonableTotalsAreHeldBackForTwoSyncs ()
		{
			var day = new DateTime (2024, 6, 5, 0, 0, 0, DateTimeKind.Local);
			var active = new DateTime (2024, 6, 6, 0, 0, 0, DateTimeKind.Local);
			var stepsOnly = new DateTime (2024, 6, 7, 0, 0, 0, DateTimeKind.Local);
			UserPrefs.PutInt (PrefConsts.CONSECUTIVE_UNREASONABLE_DATA_SYNCS, 0);
			layer.RegulateFitnessBandStride (70, 90);    // the band's stride, in cm
			try {
				var missingHour = BandDay (day, 200, 150, 90);
				missingHour.Hourlies [5] = null;
				layer.DailyDataReceived (missingHour, true);
				Assert.Null (Saved (day));

				// 14676 steps over 11 km: a long walk at that stride
				layer.DailyDataReceived (BandDay (active, 600, 450, 100), true);
				Assert.Equal (14676, Saved (active)?.Step);

				// the same steps with no distance: kept out twice, taken the third time the band says so
				for (int sync = 1; sync <= 2; sync++) {
					layer.DailyDataReceived (BandDay (stepsOnly, 600, 0, 100), true);
					Assert.Null (Saved (stepsOnly));
				}
				layer.DailyDataReceived (BandDay (stepsOnly, 600, 0, 100), true);
				Assert.Equal (14676, Saved (stepsOnly)?.Step);
			} finally {
				layer.RegulateFitnessBandStride (0, 0);
			}
		}

		/// <summary>Once after a sync, past hours with giant negative values are set to zero in their own hours; a day's first hour with data need not be midnight.</summary>
		[Fact]
		public void ThePastDataFixerZeroesAGiantNegativeHourWhereItStands ()
		{
			var day = new DateTime (2024, 6, 20, 0, 0, 0, DateTimeKind.Local);
			var data = layer.FitnessBandDataManager;
			foreach (var hour in new[] { 8, 9 }) {
				int start = day.AddHours (hour).DateTimeToUnixTime (), value = hour == 8 ? 500 : -60000;
				data.SaveStepItem (new StepItem { UserId = UserId, StartTime = start, EndTime = start + 3600, Steps = value });
				data.SaveDistanceItem (new DistanceItem { UserId = UserId, StartTime = start, EndTime = start + 3600, Meters = value });
				data.SaveCalorieBurnedItem (new CalorieBurnedItem { UserId = UserId, StartTime = start, EndTime = start + 3600, Calories = value });
			}
			UserPrefs.PutBool ("PAST_DATA_FIXER_HAS_BEEN_RUN", false);

			new GiantNegativeValuesPastDataFixer (data, UserId).FixPastData ();

			var steps = data.GetStepItems (UserId, day, day.AddDays (1)).OrderBy (x => x.StartTime);
			Assert.Equal (new[] { day.AddHours (8).DateTimeToUnixTime (), day.AddHours (9).DateTimeToUnixTime () }, steps.Select (x => x.StartTime));
			Assert.Equal (new[] { 500, 0 }, steps.Select (x => x.Steps));
		}

		[Fact]
		public void SleepItemsFoldIntoTheNightAndTheAxisCountsSleepFromBeforeBedtime ()
		{
			var night = new DateTime (2024, 6, 12, 0, 0, 0, DateTimeKind.Local);
			var setting = layer.GetFitnessBandSetting ();
			setting.ToBedHour = 22;
			setting.WakeUpHour = 7;
			layer.FitnessBandDataManager.SaveFitnessBandSetting (setting);
			layer.SleepDataReceived (new List<SleepItem> {
				Sleep (night.AddHours (-3), 4, SleepItem.TYPE_LIGHT),    // 21:00 the evening before
				Sleep (night.AddHours (1), 2, SleepItem.TYPE_DEEP),
				Sleep (night.AddHours (3), 0.5, SleepItem.TYPE_AWAKE),
				Sleep (night.AddHours (3.5), 3, SleepItem.TYPE_LIGHT),    // up at 06:30
			});
			var chart = layer.ChartDataManager;
			chart.Refresh (new[] { ChartDataManager.SLEEP });
			var deviceType = CrossPrefs.getString (PrefConsts.CONNECTED_DEVICE_TYPE);
			try {
				// hours from midnight of the evening before: the night counts from the set bedtime, 22:00
				CrossPrefs.putString (PrefConsts.CONNECTED_DEVICE_TYPE, "act");
				var byBedtime = SleepDataByNight.GetNightData (chart, night);
				Assert.Equal (22f, byBedtime.sleepToBed);
				Assert.Equal (30.5f, byBedtime.sleepWakeUp);
				Assert.Equal (8f, byBedtime.sleepTotal, 2);
				Assert.Equal (2f, byBedtime.sleepDeepTotal, 2);
				Assert.Equal (6f, byBedtime.sleepLightTotal, 2);
				Assert.Equal (0.5f, byBedtime.sleepAwakeTotal, 2);
				Assert.Equal (1, byBedtime.timesWokenUp);

				// the Axis counts naps: the night starts when the sleep did, 21:00
				CrossPrefs.putString (PrefConsts.CONNECTED_DEVICE_TYPE, "axis");
				var withNaps = SleepDataByNight.GetNightData (chart, night);
				Assert.Equal (21f, withNaps.sleepToBed);
				Assert.Equal (30.5f, withNaps.sleepWakeUp, 2);
				Assert.Equal (7f, withNaps.sleepLightTotal, 2);
				Assert.Equal (2f, withNaps.sleepDeepTotal, 2);
			} finally {
				CrossPrefs.putString (PrefConsts.CONNECTED_DEVICE_TYPE, deviceType);
			}
		}

		/// <summary>The Axis's night starts after the last hour awake before bedtime: an evening nap before it is not the bedtime.</summary>
		[Fact]
		public void TheAxisNightStartsAfterAnHourAwakeBeforeBedtime ()
		{
			var night = new DateTime (2024, 6, 9, 0, 0, 0, DateTimeKind.Local);    // before the other night: only the latest sleep gets its closing awake mark
			var setting = layer.GetFitnessBandSetting ();
			setting.ToBedHour = 22;
			setting.WakeUpHour = 7;
			layer.FitnessBandDataManager.SaveFitnessBandSetting (setting);
			layer.SleepDataReceived (new List<SleepItem> {
				Sleep (night.AddHours (-5), 1, SleepItem.TYPE_LIGHT),    // a nap at 19:00 the evening before
				Sleep (night.AddHours (-4), 1, SleepItem.TYPE_AWAKE),
				Sleep (night.AddHours (-3), 9.5, SleepItem.TYPE_LIGHT),    // 21:00 to 06:30
			});
			var chart = layer.ChartDataManager;
			chart.Refresh (new[] { ChartDataManager.SLEEP });
			var deviceType = CrossPrefs.getString (PrefConsts.CONNECTED_DEVICE_TYPE);
			try {
				CrossPrefs.putString (PrefConsts.CONNECTED_DEVICE_TYPE, "axis");
				Assert.Equal (21f, SleepDataByNight.GetNightData (chart, night).sleepToBed);
			} finally {
				CrossPrefs.putString (PrefConsts.CONNECTED_DEVICE_TYPE, deviceType);
			}
		}

		[Fact]
		public void AnActivityLogRoundTripsWithItsStatsAndEventAndARecursiveDeleteTakesThemAll ()
		{
			using (var db = OwnDatabase ()) {
				var log = new ActivityLog {
					ActivityId = "run-1",
					Meters = 5000,
					Event = new Event { Id = "ev-1", Title = "Morning run" },
					Stats = new Stats { StatCollections = new List<StatsCollection> {
						new StatsCollection { Type = "bpm", Summary = new StatsCollectionSummary { Max = 150 },
							Values = new List<StatValue> { new StatValue { Offset = 0, Value = 120 }, new StatValue { Offset = 60, Value = 140 } } },
					} },
				};
				Assert.True (db.SaveActivity (log));

				var read = new FitnessBandDataManager (db).GetActivityLogs (UserId).Single ();
				Assert.Equal ("run-1", read.ActivityId);
				Assert.Equal ("Morning run", read.Event.Title);
				Assert.Equal (150, read.Stats.StatCollections.Single ().Summary.Max);
				Assert.Equal (140, read.GetCurrentHeartRate ());

				// saved again from the server: the same row, its children still linked
				read.Meters = 5100;
				Assert.True (db.SaveActivity (read));
				var again = new FitnessBandDataManager (db).GetActivityLogs (UserId).Single ();
				Assert.Equal (5100, again.Meters);
				Assert.Equal (2, again.Stats.StatCollections.Single ().Values.Count);

				db.Delete (again, true);
				Assert.Equal (0, db.Table<ActivityLog> ().Count () + db.Table<Event> ().Count () + db.Table<Stats> ().Count ()
					+ db.Table<StatsCollection> ().Count () + db.Table<StatsCollectionSummary> ().Count () + db.Table<StatValue> ().Count ());
			}
		}

		[Fact]
		public void AFitnessPlanAndTheStatGoalsRoundTripAndASecondSaveUpdatesThem ()
		{
			using (var db = OwnDatabase ()) {
				var manager = new FitnessBandDataManager (db);
				var plan = new FitnessPlan { UserId = UserId, UserPrefDiet = UserPreferenceDiet.vegan, GoalWeight = 70.5 };
				plan.UserPrefEquipment.Add (UserPreferenceEquipment.dumbbells);
				plan.UserPrefEquipment.Add (UserPreferenceEquipment.jumprope);
				plan.WorkoutDays.AddRange (new[] { "mon", "thu" });
				plan.UserPrefMeat.Add (UserPreferenceMeat.fish);
				Assert.True (manager.SaveFitnessPlan (plan));

				var read = manager.GetFitnessPlan (UserId);
				Assert.Equal (new[] { UserPreferenceEquipment.dumbbells, UserPreferenceEquipment.jumprope }, read.UserPrefEquipment);
				Assert.Equal (new[] { "mon", "thu" }, read.WorkoutDays);
				Assert.Equal (new[] { UserPreferenceMeat.fish }, read.UserPrefMeat);
				Assert.Empty (read.UserPrefAllergies);
				Assert.Equal (UserPreferenceDiet.vegan, read.UserPrefDiet);

				read.WorkoutDays.Add ("sat");
				manager.SaveFitnessPlan (read);
				Assert.Equal (new[] { "mon", "thu", "sat" }, manager.GetFitnessPlan (UserId).WorkoutDays);
				Assert.Single (db.Table<FitnessPlan> ());

				Assert.True (manager.SaveStatGoals (new List<GoalData> {
					new GoalData { UserId = UserId, UserTarget = 8000, MinimumValue = 1000 },
					new GoalData { UserId = UserId, UserTarget = 8 },
				}));
				var goals = manager.GetStatGoals ();
				goals [0].UserTarget = 10000;
				Assert.True (manager.SaveStatGoals (goals));
				Assert.Equal (new[] { 10000f, 8f }, manager.GetStatGoals ().Select (g => g.UserTarget));
			}
		}

		/// <summary>The web's calories for an item logged here differ: the local calories stay and go to the web as an update.</summary>
		[Fact]
		public void TheWebsCaloriesForAnItemLoggedHereDoNotReplaceTheLocalOnes ()
		{
			using (var db = OwnDatabase ()) {
				db.SaveCalorieConsumedItem (new CalorieConsumedItem { UserId = UserId, Time = 3600, Calories = 300 });
				db.SaveCalorieConsumedItem (new CalorieConsumedItem { UserId = UserId, Time = 3600, Calories = 500, UniqueId = "web-1", SyncedFromWeb = true, SyncedToWeb = true });
				var item = db.GetCalorieConsumedItem ("web-1");
				Assert.Equal ((300, true), (item.Calories, item.UpdateWeb));
			}
		}

		/// <summary>Achievements are kept, each user's apart.</summary>
		[Fact]
		public void AchievementsAreKeptForEachUserApart ()
		{
			using (var db = OwnDatabase ()) {
				Assert.Equal (1, db.SaveAchievement (new Achievement { UserId = UserId, Name = "First 10k" }));
				db.SaveAchievement (new Achievement { UserId = "someone-else", Name = "Marathon" });
				Assert.Equal ("First 10k", db.GetAchievements (UserId).Single ().Name);
			}
		}
	}
}
