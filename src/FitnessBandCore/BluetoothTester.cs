using bellalio;

namespace FitnessBandCore
{
	public class BluetoothTester : BluetoothTranslationClient
	{
		public BluetoothTester ()
		{
		}
		
		public void Start()
		{
			byte[] data = { 0x07, 0x1e, 0x00, 0x64, 0x6f, 0x00, 0x00, 0x00, 0x01, 0x00 };
			Bluetooth.Bluetooth.TranslateBluetoothData(Uuids.CHAR_RSC_MEASUREMENT, data, this);
			
			data = new byte[] { 0x02, 0x71, 0x01, 0xb4, 0x01, 0x02, 0x03, 0x04};
			Bluetooth.Bluetooth.TranslateBluetoothData(Uuids.CHAR_RSC_MEASUREMENT, data, this);

			data = new byte[] { 0x05, 0x00, 0x00, 0x00, 0x00, 0x6f};
			Bluetooth.Bluetooth.TranslateBluetoothData(Uuids.CHAR_RSC_MEASUREMENT, data, this);

			data = new byte[] { 0x00, 0x11, 0x00, 0x9f};
			Bluetooth.Bluetooth.TranslateBluetoothData(Uuids.CHAR_RSC_MEASUREMENT, data, this);
		}
			
		public void NotifyLinkCommand(string modelNo, int customer, int product, int year, string date, string serialNo)
		{
		}
		
		/// <summary>
		/// Receive the battery level 0 - 100
		/// </summary>
		/// <param name="newLevel">The new battery level</param>
		public void NotifyBatteryLevel(int newLevel)
		{
            Logger.L(LOG_TAG, "Battery level: " + newLevel);
		}

		/// <summary>
		/// Receives the alert level from characteristic ALERT_LEVEL
		/// </summary>
		/// <param name="alertLevel">The alert level from characteristic ALERT_LEVEL</param>
		public void NotifyAlertLevel(int alertLevel)
		{
            Logger.L(LOG_TAG, "Alert level: " + alertLevel);
	    }
            
        /// <summary>
        /// Receives the Running Speed and Cadence features of the watch
        /// </summary>
        /// <param name="features">The features passed as a RscFeatures object</param>
        public void NotifyRscFeatures(Bluetooth.RscFeatures features)
        {
        	Logger.L(LOG_TAG, "NotifyRscFeatures");
        }

        /// <summary>
        /// Receives the sensor location from the Running Speed and Cadence service
        /// </summary>
        /// <param name="location">The location of the sensor packaged as SensorLocation</param>
        public void NotifySensorLocation(Bluetooth.SensorLocation location)
        {
        	Logger.L(LOG_TAG, "NotifySensorLocation");
        }
		
		/// <summary>
		/// Receives the tx power level from characteristic TX_POWER_LEVEL
		/// </summary>
		/// <param name="level">The tx power level from characteristic TX_POWER_LEVEL</param>
		public void NotifyTxPowerLevel(int level)
		{
			Logger.L(LOG_TAG, "Tx power level: " + level);
		}
		
		public void NotifyRscMeasurement(Bluetooth.RscMeasurement measurement)
		{
			string output = "measurement:";
			
			output += "\nStrideLengthPresent: " + measurement.StrideLengthPresent;
			output += "\nTotalDistancePresent: " + measurement.TotalDistancePresent;
			output += "\nWalkRunStatus: " + measurement.WalkRunStatus;
			
			output += "\nSpeed: " + measurement.Speed + " m/s";
			output += "\nCadence: " + measurement.Cadence + " rpm";
			output += "\nStrideLength: " + measurement.StrideLength + " cm";
			output += "\nTotalDistance: " + measurement.TotalDistance + " dm";
			
			Logger.L(LOG_TAG, output);
		}
		
		public void NotifyFirmwareRevision(VersionData versionData)
		{
		}
		
		public void NotifySerialNumber(string serial)
		{
		}

		public void NotifyManufacturerName(string name)
		{
		}
		
		public void NotifyWatchSetting(FitnessBandSetting settting)
        {
        }
        
        /// <summary>
        /// This method is unused in this client since we do not need to handle new run data
        /// </summary>
        public void NotifyNewRunData(RunData runData)
        {            
        }

        /// <summary>
        /// This method is unused in this client since we do not need to handle daily data
        /// </summary>
        public void NotifyNewDailyData(DailyData dailyData)
        {
        }

        /// <summary>
        ///  This method is unused in this client since we do not need to handle new sleep data
        /// </summary>
        public void NotifyNewSleepData(SleepData sleepData)
        {
        }

        public void NotifyNewRunDataPacket()
        {
        }

        public void NotifyNewDailyDataPacket()
        {
        }

        public void NotifyNewSleepDataPacket()
        {
        }

        public void NotifyNewCalorieData(CalorieData calorieData)
        {
        }

        public void NotifyNewCurrentCalorieData(int caloriesIn, int caloriesOut, int distance, int steps, int heartRateBpm)
        {
        }

        public void NotifyNewCalibration(int walkStride, int runStride)
        {
        }
        
        public void NotifyBadRunData()
		{
		}

        public void NotifyBadSleepData()
        {
        }

        private const string LOG_TAG = "Bluetooth";
	}
}
