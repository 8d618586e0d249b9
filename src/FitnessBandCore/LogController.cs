using System;
using bellalio;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Cryptography;

namespace FitnessBandCore
{
    public class LogController
    {
        public LogController() { }

        #region Logging Tag Types

        // UI Logs
        public const String UILogs = "UILogs";

        // Assets Logs
        public const String AssetRequests = "AssetRequests";

        // Screen Logs
        public const String MapViewScreen = "MapViewScreen";

        // Payment Manager Logs
        public const String IABHelper = "IabHelper";

        // Media Logs
        public const String MusicPlaylistScreen = "MusicPlaylist";

        // Task Manager Logs
        public const String Memory = "Memory";

        // Base Screen
        public const String BaseScreen = "BaseScreen";

        // Settings Screen
        public const String Settings = "Settings";

        // Business Layer Logs
        public const string BusinessLayer = "BusinessLayer";

        // Application Model Logs
        public const String ApplicationModel = "ApplicationModel";

        // Authentication Logs
        public const String Authentication = "FacebookLoginHelper";

        // Food Logs
        public const String Food = "Food";

        // File I/O Logs
        public const String FileIO = "FileIO";

        // App Initialization
        public const String AppInitialization = "AppInitialization";

        // In-app Purchases
        public const String InAppPurchases = "InAppPurchases";

        // App Welcome Startup
        public const String AppWelcomeStartup = "WelcomStartup";

        // Help Logs
        public const String Help = "Help";

        // User History Screen Logs
        public const String UserHistoryScreen = "UserHistoryScreen";

        // Barcode Scanner Logs
        public const String Barcodes = "Barcodes";

        // Network Connection Logs
        public const String Network = "Network";

        // User History Charts Fragment
        public const string BaseHistoryFeed = "BaseHistoryFeed";

        // News Feed Logs
        public const String NewsFeed = "NewsFeed";

        // Message Logs
        public const String Messages = "Messages";

        // Notifications Logs
        public const String Notifications = "Notifications";

        // App Crash Logs
        public const String CrashLogs = "TrackAppCrashLogs";

        // Workout Uploading Logs
        public const String UploadWorkoutTag = "UploadWorkout";

        // User Controller Logs
        public const String UserLogControlTag = "UserLogControl";

        // Workout Controller / Exercise Mode Logs
        public const String WorkoutControllerTag = "WorkoutController";

        // Workout Controller / GPS activity Logs
        public const String WorkoutControllerGPSTag = "WorkoutControllerGPS";

        // Stat CSV Logger Tag
        public const String CSVStatLoggingTag = "StatCSVLogging";

        // Snap To Road service Tag
        public const String SnapToRoadServiceTag = "SnapToRoadService";

        public const String MessagingCenterTag = "MessagingCenter";

        // Wearable device sensor logs
        public const String WearableTag = "Wearable";

        // Android Voice prompts
        public const String VoicePromptsTag = "VoicePrompts";

        // Android Voice prompts Echo
        public const String VoicePromptsEchoTag = "VoicePromptsEcho";

        public const String WearableMessageTag = "WearableMessage";

        public const String BluetoothLETag = "BluetoothLE";

        public const String HeartRateTag = "HeartRate";

        public const String ElevationServiceTag = "ElevationService";

        public const String CaloriesServiceTag = "CaloriesService";

        public const String GeolocatorServiceTag = "GeolocatorServiceTag";

        public const String CustomRenderers = "CustomRenderers";

        #endregion

        public static void InitLogging()
        {
            var enabledLogs = new[] 
            {
                "Bluetooth", "FitnessBandService", BusinessLayer

            };

            // enable logs on the core business logic
            foreach (var objString in typeof(LogController).GetFields().Where(x => x.IsLiteral && x.FieldType.Name.ToUpper() == "STRING"))
            {
                var stringValue = objString.GetRawConstantValue().ToString();

                var shouldLog = enabledLogs.Contains(stringValue);
                Logger.EnableLogs(stringValue, shouldLog, shouldLogToFile: true);
            }
            foreach (var objString in typeof(LogSyncController).GetFields().Where(x => x.IsLiteral && x.FieldType.Name.ToUpper() == "STRING"))
            {
                var stringValue = objString.GetRawConstantValue().ToString();

                var shouldLog = enabledLogs.Contains(stringValue);
                Logger.EnableLogs(stringValue, shouldLog, shouldLogToFile: true);
            }
        }

        #region Log Clean Up

        private static int GetMinutesSinceEpoch()
        {
            DateTime startDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            Int32 nowMinutes = (Int32)(DateTime.Now.ToUniversalTime() - startDate).TotalMinutes;
            return nowMinutes;
        }

        private static SemaphoreSlim _cleanupSemaphore = new SemaphoreSlim(1);
        private const string lastcleanedlogs = "last_cleaned_logs";
        /// <summary>
        /// Moves old logs
        /// </summary>
        /// <param name="force">If set to <c>true</c> force a clean up.</param>
        /// <returns></returns>
        public static async Task CleanUpOldLogsAsync(bool force = false)
        {
            await _cleanupSemaphore.WaitAsync();

            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            int nowMinutes = (Int32)(DateTime.Now.ToUniversalTime() - epoch).TotalMinutes;
            int cleanFrequencyHours = 24;
            int cleanFrequencyMinutes = cleanFrequencyHours * 60;
            int lastCleanUpMinutes = bellalio.CrossPrefs.getInt(lastcleanedlogs);
            if ((nowMinutes - lastCleanUpMinutes) < cleanFrequencyMinutes && !force)
            {
                _cleanupSemaphore.Release();
                return;
            }
            try
            {
                await Task.Run(() =>
                {
                    //Remove the old logs folder in the personal folder
                    String oldLogFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    string markerFile = Path.Combine(oldLogFolder, "logs_migrated");
                    if (!File.Exists(markerFile))
                    {
                        var logPath = Logger.BaseLogPath;
                        //move all the logs to the new location
                        foreach (var oldLog in System.IO.Directory.GetFiles(oldLogFolder, "*.txt"))
                        {
                            //move the logs if there are no duplicates log
                            string newLogPath = Path.Combine(logPath, Path.GetFileName(oldLog));
                            if (!File.Exists(newLogPath))
                            {
                                File.Move(oldLog, newLogPath);
                            }
                            //remove the old log file if a duplicate is found in new File Path
                            else
                            {
                                File.Delete(oldLog);
                            }
                        }
                        File.Create(markerFile).Close();
                    }

                    //keep the 10 most recent log file
                    var top10Files = Logger.GetLogFiles(9);

                    var allLogs = Logger.GetLogFiles(-1);

                    for (int i = 0; i < allLogs.Count; i++)
                    {
                        var builtMetric = allLogs[i];
                        // avoid deleting the 10 most recent metrics
                        if (top10Files.Contains(builtMetric)) { continue; }

                        File.Delete(builtMetric);
                    }
                });
                lastCleanUpMinutes = GetMinutesSinceEpoch();
                bellalio.CrossPrefs.putInt(lastcleanedlogs, lastCleanUpMinutes);
            }
            catch (Exception)
            {
                _cleanupSemaphore.Release();
                throw;
            }
            _cleanupSemaphore.Release();
        }

        #endregion
    }
}
