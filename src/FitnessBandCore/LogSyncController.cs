/*
 * String constants naming categories. Every value equals its field name except ApiDebug, whose
 * value is ApiDebugLog. Because they are const, the values are compiled into any assembly that
 * uses them, so changing one requires rebuilding those assemblies.
 */
namespace FitnessBandCore
{
	public static class LogSyncController
	{
		public const string AppInitialization = "AppInitialization";
		/// <summary>
		/// Code matching on the text must use ApiDebugLog, not ApiDebug.
		/// </summary>
		public const string ApiDebug = "ApiDebugLog";
		public const string Bluetooth = "Bluetooth";
		public const string FitnessBandService = "FitnessBandService";
		public const string ChartDataManager = "ChartDataManager";
		public const string FitnessBandDataManager = "FitnessBandDataManager";
		public const string Database = "Database";
		public const string FitnessBandSyncer = "FitnessBandSyncer";
		public const string DeviceSetterTestLog = "DeviceSetterTestLog";
		public const string DeviceCommLog = "DeviceCommLog";
		public const string BandCommAnalytics = "BandCommAnalytics";
		public const string DatabaseTag = "DatabaseTag";
		public const string BluetoothBenchmarks = "BluetoothBenchmarks";
		public const string ItemsSentToBand = "ItemsSentToBand";
		public const string DuplicateStepItems = "DuplicateStepItems";
		public const string UpdateItemDetails = "UpdateItemDetails";
		public const string FitnessBand = "FitnessBand";
		public const string SyncingLayer = "SyncingLayer";
		public const string SyncSettings = "SyncSettings";
	}

}
