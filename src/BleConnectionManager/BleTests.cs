#if __ANDROID__
using System;
using Android.Bluetooth;

namespace BleConnectionManager
{
    public class BleTests : IWearableListener, IShoeListener
    {
        public static IBleTestListener testListener;

        public interface IBleTestListener
        {
            void HandleResponse (string output);
            void HandleResponse (string output, double delay, int numPacketsSent, int numPacketsReturned);
            void HandleResponse (string output, double delay, int numPacketsSent, int numPacketsReturned, WearableBaseData dataObj);
            void OnAccelerometerStream(byte[] bytes);
            void OnProgessUpdate(int packet, int runningTotal);
        }

        public enum ShoeListenType
        {
            None = 0,
            Accel = 1,
            Single = 2,
            Pair1 = 3,
            Pair2 = 4,
        }

        public static BleTests wearableListener = new BleTests();
        private static bool LinkedTest = false;
        private static BleConnectionWearable BleConnectionWearable = null;
        private static ShoeListenType shoeListenType = ShoeListenType.None;

        #region StateActions

        public static void TestReadIndex (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetIndex ();
        }

        public static void TestReadVersion (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetVersion ();
        }

        public static void TestReadWorkouts (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetWorkouts ();
        }

        public static void TestReadTime (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetTime();
        }

        public static void EnableAccelerometerStreaming (BleConnectionWearable connection)
        {
            BleConnectionWearable = connection;
            CleanupShoes();
            shoeListenType = ShoeListenType.Accel;
            (connection as BleConnectionShoe).AddListener(wearableListener);
            if (!connection.EnableAccelerometerStreaming(true)) {
                connection.DiscoverServices();
            }
        }

        public static void DisableAccelerometerStreaming (BleConnectionWearable connection)
        {
            BleConnectionWearable = connection;
            CleanupShoes();
        }

        public static void EnableSingleShoeStreaming (BleConnectionWearable connection)
        {
            BleConnectionWearable = connection;
            CleanupShoes();
            shoeListenType = ShoeListenType.Single;
            (connection as BleConnectionShoe).AddListener(wearableListener);
        }

        public static void EnableShoePair1Streaming (BleConnectionWearable connection)
        {
            BleConnectionWearable = connection;
            CleanupShoes();
            shoeListenType = ShoeListenType.Pair1;
            (connection as BleConnectionShoe).AddListener(wearableListener);
        }

        public static void EnableShoePair2Streaming (BleConnectionWearable connection)
        {
            BleConnectionWearable = connection;
            CleanupShoes();
            shoeListenType = ShoeListenType.Pair2;
            (connection as BleConnectionShoe).AddListener(wearableListener);
        }

        public static void DatePopupVersionTest (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            LinkedTest = true;
            BleConnectionWearable = connection;
            BleConnectionWearable.SetTime (WearableTime.FromDateTime (System.DateTime.Now));
        }

        public static void TestReadUser (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetUser();
        }

        public static void TestReadGoal (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetGoal();
        }

        public static void TestReadBatteryLevel (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetBatteryLevel();
        }

        public static void TestReadCurrentTotals (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetCurrentTotals();
        }

        public static void TestReadOffsetTotals (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetOffsetTotals();
        }

        public static void TestReadSleep (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetSleep ();
        }

        public static void TimeStressTest (BleConnectionWearable connection)
        {
            TimeStressTest test = new TimeStressTest (connection, testListener);
            test.DoTest ();
        }

        public static void EquipmentBasicInfoStressTest (BleConnectionWearable connection)
        {
            connection.ShowEquipmentInfo = true;
            EquipmentBasicInfoStressTest test = new EquipmentBasicInfoStressTest (connection, testListener);
            test.DoTest ();
        }

        public static void ConsoleWriteTest (BleConnectionWearable connection)
        {
            ConsoleWriteReadTests test = new ConsoleWriteReadTests(connection, testListener);
            test.DoTest ();
        }

        public static void TestWriteTime (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.SetTime (WearableTime.FromDateTime (System.DateTime.Now));
        }

        public static void TestWriteUser (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            WearableUser user = new WearableUser ();
            user.strideCm = new System.Random().Next(100) + 50;
            user.weightKgTenths = new System.Random().Next(800) + 400;
            user.heightCm = new System.Random().Next(80) + 150;
            user.isMale = new System.Random().Next(2) == 0 ? true : false;
            user.age = new System.Random().Next(60) + 10;
            connection.SetUser (user);
        }

        public static void TestReadSystem (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetSystem ();
        }

        public static void TestWriteGoal (BleConnectionWearable connection)
        {
            System.Random random = new System.Random();
            connection.AddListener (wearableListener);
            WearableGoal goal = new WearableGoal ();
            goal.goalSteps = new System.Random().Next(3000) * 3 + 5000;
            goal.goalStepsWalk = goal.goalStepsRun = goal.goalStepsCycle = goal.goalSteps / 3;
            goal.goalDistanceMeters = new System.Random().Next(9000) + 1000;
            goal.goalCaloriesConsumed = new System.Random().Next(1000) + 1500;
            goal.goalCaloriesBurned = new System.Random().Next(1000) + 1500;
            goal.moveTimeMinutes = new System.Random().Next(50) + 5;
            goal.moveAlertStartHour = random.Next(15);
            goal.moveAlertStartMinute = random.Next(60);
            goal.moveAlertEndHour = goal.moveAlertStartHour + random.Next(8) + 1;
            goal.moveAlertEndMinute = random.Next(60);
            connection.SetGoal (goal);
        }

        public static void TestWriteSystem (BleConnectionWearable connection)
        {
            System.Random random = new System.Random();
            connection.AddListener (wearableListener);
            WearableSystem system = new WearableSystem ();
            system.UiMode = random.Next(0x10000);
            system.Is12Hour = random.Next() % 2 == 0;
            system.Language = (byte) random.Next(0x100);
            system.IsBuzzerEnabled = random.Next() % 2 == 0;
            system.IsVibratorEnabled = random.Next() % 2 == 0;
            system.IsMetric = random.Next(2) == 0;
            connection.SetSystem (system);
        }

        public static void TestWriteOffsetTotals (BleConnectionWearable connection)
        {
            System.Random random = new System.Random();
            connection.AddListener (wearableListener);
            WearableOffsetTotals offsetTotals = new WearableOffsetTotals ();
            offsetTotals.caloriesConsumed = random.Next(1000) - 100;
            offsetTotals.caloriesBurned = random.Next(1000) - 100;
            offsetTotals.stepsTotal = random.Next(2500) * 4 - 1000;
            offsetTotals.stepsRun = offsetTotals.stepsWalk = (offsetTotals.stepsTotal / 4);
            offsetTotals.stepsCycle = offsetTotals.stepsOther = offsetTotals.stepsRun;
            offsetTotals.distanceMetersTotal = random.Next(5000) * 2 - 1000;
            offsetTotals.distanceMetersWalk = offsetTotals.distanceMetersRun = offsetTotals.distanceMetersTotal / 2;
            offsetTotals.heartRateBpm = random.Next(150) + 50;
            connection.SetOffsetTotals (offsetTotals);
        }

        private static string RandomString(int length)
        {
            System.Random random = new System.Random ();
            string testString = string.Empty;
            for (int i = 0; i < length; i++) {
                char oneChar = (char)((int)97 + random.Next(26));
                testString += oneChar;
            }
            return testString;
        }

        public static void TestPopupMessage (BleConnectionWearable connection)
        {
            System.Random random = new System.Random();
            WearablePopup popup = new WearablePopup ();
            popup.Message = RandomString(5 + random.Next(30));
            connection.SetPopup (popup);
        }

        public static void TestReadMessages (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetMessages ();
        }

        private static void TestWriteMessages (BleConnectionWearable connection)
        {
            System.Random random = new System.Random();
            WearableMessages messages = new WearableMessages ();
            int numMessages = random.Next(5);
            for (int i = 0; i < numMessages; i++) {
                WearableMessages.Message message = new WearableMessages.Message ();
                message.DayMask = (byte) random.Next(129);
                message.Hour = random.Next(24);
                message.Minute = random.Next(60);
                message.Text = RandomString(5 + random.Next(30));
                messages.AddMessage (message);
            }
            connection.SetMessages (messages);
        }

        public static void TestReadSunday (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetDailyOneDay (0);
        }

        public static void TestReadMonday (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetDailyOneDay (1);
        }

        public static void TestReadTuesday (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetDailyOneDay (2);
        }

        public static void TestReadWednesday (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetDailyOneDay (3);
        }

        public static void TestReadThursday (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetDailyOneDay (4);
        }

        public static void TestReadFriday (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetDailyOneDay (5);
        }

        public static void TestReadSaturday (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetDailyOneDay (6);
        }

        public static void TestReadAllDaily (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetDailyAll ();
        }

        public static void TestGetConsole (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetConsole (null);
        }

        public static void TestReadAllHours (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHourAll ();
        }

        public static void TestReadSundayHours (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHourForDay (0);
        }

        public static void TestReadMondayHours (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHourForDay (1);
        }

        public static void TestReadTuesdayHours (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHourForDay (2);
        }

        public static void TestReadWednesdayHours (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHourForDay (3);
        }

        public static void TestReadThursdayHours (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHourForDay (4);
        }

        public static void TestReadFridayHours (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHourForDay (5);
        }

        public static void TestReadSaturdayHours (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHourForDay (6);
        }

        public static void TestReadAllHeartRate (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHeartRateAll ();
        }

        public static void TestReadSundayHeartRate (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHeartRateForDay (0);
        }

        public static void TestReadMondayHeartRate (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHeartRateForDay (1);
        }

        public static void TestReadTuesdayHeartRate (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHeartRateForDay (2);
        }

        public static void TestReadWednesdayHeartRate (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHeartRateForDay (3);
        }

        public static void TestReadThursdayHeartRate (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHeartRateForDay (4);
        }

        public static void TestReadFridayHeartRate (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHeartRateForDay (5);
        }

        public static void TestReadSaturdayHeartRate (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetHeartRateForDay (6);
        }

        public static void GetDebugData (BleConnectionWearable connection)
        {
            connection.AddListener (wearableListener);
            connection.GetDebugFile ();
        }

        public class BleTest
        {
            public string name;
            public Action<BleConnectionWearable> testMethod;
            public BleTest(string name, Action<BleConnectionWearable> testMethod) { this.name = name; this.testMethod = testMethod; }
            public override string ToString() { return this.name; }
        }

        public static BleTest[] tests = {
            new BleTest("Read Index", TestReadIndex),
            new BleTest("Read Version", TestReadVersion),
            new BleTest("Read Time", TestReadTime),
            new BleTest("Time Stress Test", TimeStressTest),
            new BleTest("Write Time", TestWriteTime),
            new BleTest("Read User", TestReadUser),
            new BleTest("Write User", TestWriteUser),
            new BleTest("Read Goal", TestReadGoal),
            new BleTest("Write Goal", TestWriteGoal),
            new BleTest("Read System", TestReadSystem),
            new BleTest("Write System", TestWriteSystem),
            new BleTest("Read CurrentTotals", TestReadCurrentTotals),
            new BleTest("Read OffsetTotals", TestReadOffsetTotals),
            new BleTest("Write OffsetTotals", TestWriteOffsetTotals),
            new BleTest("Test Popup Message", TestPopupMessage),
            new BleTest("Read Messages", TestReadMessages),
            new BleTest("WriteMessages", TestWriteMessages),
            new BleTest("Read Sunday", TestReadSunday),
            new BleTest("Read Monday", TestReadMonday),
            new BleTest("Read Tuesday", TestReadTuesday),
            new BleTest("Read Wednesday", TestReadWednesday),
            new BleTest("Read Thursday", TestReadThursday),
            new BleTest("Read Friday", TestReadFriday),
            new BleTest("Read Saturday", TestReadSaturday),
            new BleTest("Read ALL Daily", TestReadAllDaily),
            new BleTest("Read ALL Hours", TestReadAllHours),
        };

        #endregion

        #region BleMethods

        public void OnIndexReceived (WearableIndex index)
        {
            if (testListener != null)
                testListener.HandleResponse (index.FormattedString(), index.delay, index.numPacketsSent, index.numPacketsReturned, index);
        }

        public virtual void OnTimeReceived (WearableTime time)
        {
            if (!LinkedTest) {
                testListener.HandleResponse ("Time is " + time.FormattedString (), time.delay, time.numPacketsSent, time.numPacketsReturned, time);
            } else {
                if (BleConnectionWearable != null) {
                    WearablePopup popup = new WearablePopup ();
                    popup.Type = 0x64;
                    popup.Message = "Test";
                    BleConnectionWearable.SetPopup(popup);
                } else {
                    LinkedTest = false;
                    testListener.HandleResponse ("Time is " + time.FormattedString(), time.delay, time.numPacketsSent, time.numPacketsReturned, time);
                }
            }
        }

        public void OnUserReceived (WearableUser user)
        {
            string message = "User stride (cm) is " + user.strideCm + ", weight (kg 0.1) is " + user.weightKgTenths
                + ", height cm is " + user.heightCm + ", gender is " + (user.isMale ? "male" : "female") + ", age is " + user.age;
            testListener.HandleResponse (message, user.delay, user.numPacketsSent, user.numPacketsReturned, user);
        }

        public void OnGoalReceived (WearableGoal goal)
        {
            string message = "Goal steps is " + goal.goalSteps + ", goal distance (m) is " + goal.goalDistanceMeters +
                ", goal calories is " + goal.goalCaloriesBurned;
            testListener.HandleResponse (message, goal.delay, goal.numPacketsSent, goal.numPacketsReturned, goal);
        }

        public virtual void OnSystemReceived (WearableSystem system)
        {
            testListener.HandleResponse (system.FormattedString (), system.delay, system.numPacketsSent, system.numPacketsReturned, system);
        }

        public virtual void OnWatchCalibrationReceived(WearableWatchCalibrate calibration)
        {
            testListener.HandleResponse (calibration.FormattedString (), calibration.delay, calibration.numPacketsSent, calibration.numPacketsReturned, calibration);
        }

        public void OnCurrentTotalsReceived (WearableCurrentTotals currentTotals)
        {
            string testResult = "Current totals: " + TotalsOutput (currentTotals);
            testListener.HandleResponse (testResult, currentTotals.delay, currentTotals.numPacketsSent, currentTotals.numPacketsReturned, currentTotals);
        }

        public void OnOffsetTotalsReceived (WearableOffsetTotals offsetTotals)
        {
            string testResult = "Offset totals: " + TotalsOutput (offsetTotals);
            testListener.HandleResponse (testResult, offsetTotals.delay, offsetTotals.numPacketsSent, offsetTotals.numPacketsReturned, offsetTotals);
        }

        private string TotalsOutput (WearableTotals totals)
        {
            return string.Format("{0} cals in, {1} cals out, {2} steps total, {3} steps walk, {4} steps run, {5} steps cycle, {6} steps other, {7} dist m total, {8} dist m walk, {9} dist m run, {10} heart rate",
                totals.caloriesConsumed,
                totals.caloriesBurned,
                totals.stepsTotal,
                totals.stepsWalk,
                totals.stepsRun,
                totals.stepsCycle,
                totals.stepsOther,
                totals.distanceMetersTotal,
                totals.distanceMetersWalk,
                totals.distanceMetersRun,
                totals.heartRateBpm);
        }

        public void OnVersionReceived (WearableVersion version)
        {
            string message = string.Format("CSEM {0}, ICON {1}, ACT2 {2}, PAIRKEY: {3}",
                                           version.csemLibraryVersion, version.iconLibraryVersion, version.act2ReleaseVersion, version.iconCreatedPairKey);

            testListener.HandleResponse (message, version.delay, version.numPacketsSent, version.numPacketsReturned, version);
            LinkedTest = false;
            BleConnectionWearable = null;
        }

        public void OnDailyOneDayReceived (WearableDay day)
        {
            string testResult = "Day " + day.weekday + "mm/dd" + day.month + "/" + day.day + TotalsOutput (day);
            testListener.HandleResponse (testResult, day.delay, day.numPacketsSent, day.numPacketsReturned, day);
        }

        public void OnDailyAllReceived (WearableDailyDays dailyDays)
        {
            WearableDay day = dailyDays.days [0];
            string testResult = "Day " + day.weekday + "mm/dd" + day.month + "/" + day.day + TotalsOutput (day);
            testListener.HandleResponse ("ALL " + testResult, day.delay, day.numPacketsSent, day.numPacketsReturned, dailyDays);
        }

        public void OnHoursReceived (WearableHours hours)
        {
            // just get the very first hour
            WearableHour hour = hours.hours [0];
            string testResult = "mm/dd/yyyy" + hours.month + "/" + hours.day + "/" + hours.year + TotalsOutput (hour);
            testListener.HandleResponse ("ALL HOURS " + testResult, hour.delay, hour.numPacketsSent, hour.numPacketsReturned, hours);
        }

        public void OnMessagesReceived (WearableMessages messages)
        {
            testListener.HandleResponse (string.Empty, messages.delay, messages.numPacketsSent, messages.numPacketsReturned, messages);
        }

        public void OnSleepsReceived (WearableSleeps sleeps)
        {
            testListener.HandleResponse (string.Empty, sleeps.delay, sleeps.numPacketsSent, sleeps.numPacketsReturned, sleeps);
        }

        public void OnWorkoutReceived (WearableWorkout workout)
        {
            testListener.HandleResponse ("Workout received", workout.delay, workout.numPacketsSent, workout.numPacketsReturned, workout);
        }

        public void OnPopupReceived (WearablePopup popup)
        {
            if (!LinkedTest) {
                testListener.HandleResponse (string.Empty, popup.delay, popup.numPacketsSent, popup.numPacketsReturned, popup);
            } else {
                if (BleConnectionWearable != null) {
                    BleConnectionWearable.GetVersion ();
                } else {
                    LinkedTest = false;
                    testListener.HandleResponse (string.Empty, popup.delay, popup.numPacketsSent, popup.numPacketsReturned, popup);
                }
            }
        }

        public void OnError (string error)
        {
            testListener.HandleResponse (error, 0, 0, 0);
        }

        public void OnBatteryLevelReceived (WearableBatteryLevel batteryLevel)
        {
            testListener.HandleResponse (string.Empty, batteryLevel.delay, batteryLevel.numPacketsSent, batteryLevel.numPacketsReturned, batteryLevel);
        }

        public virtual void OnEquipmentInfoReceived (EquipmentInfo info)
        {
            testListener.HandleResponse ("Equipment is " + info.FormattedString (), info.delay, info.numPacketsSent, info.numPacketsReturned, info);
        }

        public void OnDebugDataReceived(WearableDebugData data)
        {
            testListener.HandleResponse (string.Empty, data.delay, data.numPacketsSent, data.numPacketsReturned, data);
        }

        public void OnAccelerometerStream(byte[] bytes)
        {
            testListener.OnAccelerometerStream (bytes);
        }

        public void OnHeartRateReceived (WearableHeartRate heartRate)
        {
            testListener.HandleResponse (string.Empty, heartRate.delay, heartRate.numPacketsSent, heartRate.numPacketsReturned, heartRate);
        }

        public void OnProgressUpdate (int packetNumber, int runningTotal)
        {
            testListener.OnProgessUpdate (packetNumber, runningTotal);
        }

        public void OnAccelerometerDataReceived(BleConnectionShoe connection, ShoeAccelerometer shoeAccelerometer)
        {
            if (shoeListenType == ShoeListenType.Accel) {
                System.Console.WriteLine (shoeAccelerometer.PrettyString ());
                testListener.HandleResponse (shoeAccelerometer.PrettyString ());
            }
        }

        public void OnSingleShoeDataReceived(BleConnectionShoe connection, ShoeSingleProcessedData shoeData)
        {
            if (shoeListenType == ShoeListenType.Single) {
                testListener.HandleResponse (shoeData.PrettyString ());
            }
        }

        public void OnPairedShoeDataReceived(BleConnectionShoe connection, ShoePairedShoePt1 shoeDataPt1)
        {
            if (shoeListenType == ShoeListenType.Pair1) {
                testListener.HandleResponse (shoeDataPt1.PrettyString ());
            }
        }

        public void OnPairedShoeDataReceived(BleConnectionShoe connection, ShoePairedShoePt2 shoeDataPt2)
        {
            if (shoeListenType == ShoeListenType.Pair2) {
                testListener.HandleResponse (shoeDataPt2.PrettyString ());
            }
        }

        public static void CleanupShoes()
        {
            shoeListenType = ShoeListenType.None;
            BleConnectionShoe shoe = BleConnectionWearable as BleConnectionShoe;
            if (shoe != null) {
                shoe.RemoveListener(wearableListener);
                shoe.EnableAccelerometerStreaming(false);
            }
        }

        #endregion
    }
}
#endif
