/*
 * Two fixed sets of starting values for band settings, TrackFitnessBandSettingDefaults and
 * CoreFitnessBandSettingDefaults, both implementing IFitnessBandSettingDefaults. Every property
 * returns a constant except DefaultMotorSetting. In both classes that property asks
 * FitnessBandService.IsFenrevioAct on each read and is on only when the answer is false. The two
 * sets differ only in height and weight (175 cm and 80 kg against 165 cm and 54.4123456789 kg) and
 * in bed and wake times (23:00 and 6:00 against 22:30 and 6:30). Neither class holds state, so any
 * instance gives the same answers at any time.
 */
namespace FitnessBandCore
{
    public class TrackFitnessBandSettingDefaults : IFitnessBandSettingDefaults
    {

        public TrackFitnessBandSettingDefaults()
        {      
        }

        public bool ClockTwelveHourSetting
        {
            get
            {
                return true;
            }
        }

        public int DefaultAge
        {
            get
            {
                return 35;
            }
        }

        public FitnessBandSetting.SensorLocation DefaultBandLocation
        {
            get
            {
                return FitnessBandSetting.SensorLocation.LeftHand;//trackdefault
            }
        }

        /// <summary>
        /// Typed as byte, so a timeout here can only be 0 to 255.
        /// </summary>
        public byte DefaultDisplayTimeout
        {
            get
            {
                return 10;
            }
        }

        public bool DefaultDoubleTapToWakeScreen
        {
            get
            {
                return false; //trackdefault
            }
        }

        public bool DefaultGenderMale
        {
            get
            {
                return true;
            }
        }

        public int DefaultHeartRateInterval
        {
            get
            {
                return 5; //trackdefaults
            }
        }

        public bool DefaultHeartRateSetting
        {
            get
            {
                return true; //trackdefault
            }
        }

        /// <summary>
        /// Height in centimetres; the Core set below uses 165.
        /// </summary>
        public int DefaultHeightCm
        {
            get
            {
                return 175; //5'9"
            }
        }

        /// <summary>
        /// Not a constant: the value follows whatever IsFenrevioAct returns at the moment of the
        /// read, so two reads can differ.
        /// </summary>
        public bool DefaultMotorSetting
        {
            get
            {
                return !FitnessBandService.IsFenrevioAct();            
            }
        }

        public bool DefaultSleepingHeartRateSetting
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Weight in kilograms, against 54.4123456789 in the Core set.
        /// </summary>
        public double DefaultWeightKg
        {
            get
            {
                return  80;
            }
        }

        public bool DontShowMessagesOnBand
        {
            get
            {
                return false;
            }
        }

        public int IdleTimeMinutes
        {
            get
            {
                return 30;
            }
        }

        /// <summary>
        /// The 30-minute idle time above is given even though this switch defaults to off.
        /// </summary>
        public bool IsIdleTimeSettingOn
        {
            get
            {
                return false;
            }
        }

        public bool IsMetricSetting
        {
            get
            {
                return false;
            }
        }

        public bool ManualSleepSetting
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The hour and minute pairs form 24-hour times. ToBedHour 23 with ToBedMinute 0 is 23:00,
        /// and WakeUpHour 6 with WakeUpMinute 0 is 6:00.
        /// </summary>
        public int ToBedHour
        {
            get
            {
                return 23;
            }
        }

        public int ToBedMinute
        {
            get
            {
                return 0;
            }
        }

        public int WakeUpHour
        {
            get
            {
                return 6;
            }
        }

        public int WakeUpMinute
        {
            get
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// The same contract with the same values as the Track set, except height, weight, bed time and
    /// wake time.
    /// </summary>
    public class CoreFitnessBandSettingDefaults : IFitnessBandSettingDefaults
    {

        public CoreFitnessBandSettingDefaults()
        {
        }

        public bool ClockTwelveHourSetting
        {
            get
            {
                return true;
            }
        }

        public int DefaultAge
        {
            get
            {
                return 35;
            }
        }

        public FitnessBandSetting.SensorLocation DefaultBandLocation
        {
            get
            {
                return FitnessBandSetting.SensorLocation.LeftHand; //core default
            }
        }

        public byte DefaultDisplayTimeout
        {
            get
            {
                return 10; //core default
            }
        }

        public bool DefaultDoubleTapToWakeScreen
        {
            get
            {
                return false; //core default
            }
        }

        public bool DefaultGenderMale
        {
            get
            {
                return true;
            }
        }

        public int DefaultHeartRateInterval
        {
            get
            {
                return 5; //core default
            }
        }

        public bool DefaultHeartRateSetting
        {
            get
            {
                return true; //core default
            }
        }

        public int DefaultHeightCm
        {
            get
            {
                return 165;
            }
        }

        public bool DefaultMotorSetting
        {
            get
            {
                // Same rule as the Track set: checked again on every read.
                return !FitnessBandService.IsFenrevioAct();
            }
        }

        public bool DefaultSleepingHeartRateSetting
        {
            get
            {
                return true;
            }
        }

        public double DefaultWeightKg
        {
            get
            {
                // Returned unrounded, so a caller sees every decimal place unless it rounds the
                // value itself.
                return 54.4123456789;
            }
        }

        public bool DontShowMessagesOnBand
        {
            get
            {
                return false; //core default
            }
        }

        public int IdleTimeMinutes
        {
            get
            {
                return 30; //core default
            }
        }

        public bool IsIdleTimeSettingOn
        {
            get
            {
                return false; //core default
            }
        }

        public bool IsMetricSetting
        {
            get
            {
                return false;
            }
        }

        public bool ManualSleepSetting
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// With ToBedMinute 30 this gives 22:30, half an hour before the Track set's 23:00.
        /// </summary>
        public int ToBedHour
        {
            get
            {
                return 22; //core default
            }
        }

        public int ToBedMinute
        {
            get
            {
                return 30; //core default
            }
        }

        public int WakeUpHour
        {
            get
            {
                return 6;
            }
        }

        /// <summary>
        /// With WakeUpHour 6 this gives 6:30, half an hour after the Track set's 6:00.
        /// </summary>
        public int WakeUpMinute
        {
            get
            {
                return 30;
            }
        }
    }
    
}
