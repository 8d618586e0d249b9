/*
 * Judges whether a day's band totals for steps, distance and calories burned are plausible for the
 * user. Each metric passes at or below a low threshold and fails at or above a hard ceiling. In
 * between, it is cross-checked against what the other metrics predict from stride, body weight and
 * the hours elapsed today, and must reach modifier times those predictions. IsDataReasonable sets
 * the stride first, then requires all three checks to pass.
 */
using System;
using System.Linq;
using bellalio;

namespace FitnessBandCore
{
    public class DailyDataValidator
    {
        /// <summary>
        /// Fraction of each predicted value that the recorded value must reach; 0.5 means half.
        /// </summary>
        private const double modifier = 0.5;

        private readonly bellalio.UserDetailsResponse.User user;
        private readonly DailyData dailyData;

        /// <summary>
        /// Stride in meters, set by IsDataReasonable before any check reads it.
        /// </summary>
        private double stride;

        public DailyDataValidator(bellalio.UserDetailsResponse.User user, DailyData dailyData)
        {
            this.user = user;
            this.dailyData = dailyData;
        }

        public bool IsDataReasonable()
        {
            // With no user, a height under 1 m or a weight under 1 kg there is nothing to compare
            // against, so the data is accepted.
            if (user == null || user.HeightMeters < 1 || user.WeightKg < 1)
            {
                return true;
            }

            stride = GetStride();

            // The && short-circuits, so a failing steps check skips the distance and calories
            // checks.
            var result = IsStepsReasonable() && IsDistanceReasonable() && IsCaloriesBurnedReasonable();

            Logger.L("FitnessBandSyncer", "Checking to see whether daily data is reasonable. Result: " + result);

            return result;
        }

        private bool IsStepsReasonable()
        {
            // Max steps in a day that is reasonably observed
            if (dailyData.Step <= 10000)
            {
                return true;
            }

            // Anything more than this is not good.
            if (dailyData.Step >= 500000)
            {
                return false;
            }

            var distance = ActiveCalorieCalculations.GetDistance(stride, dailyData.Step);

            var calorieBurnFromDistance = GetTotalExpectedCaloriesBurnedFromDistance(distance);

            // Both distance and calories must reach half of what the step count predicts.
            var isGreaterThanHalfExpectedDistance = dailyData.Distance >= distance * modifier;
            var isGreaterThanHalfExpectedCaloriesBurned = dailyData.CaloriesBurned >= calorieBurnFromDistance * modifier;

            var result = isGreaterThanHalfExpectedDistance && isGreaterThanHalfExpectedCaloriesBurned;

            Logger.L("FitnessBandSyncer", "Checking to see whether steps is reasonable. Result: " + result);

            return result;
        }

        private bool IsDistanceReasonable()
        {
            // Max distance in a day that is reasonably observed
            if (dailyData.Distance <= 10000)
            {
                return true;
            }

            // Should not be anything more than this.
            if (dailyData.Distance >= 500000)
            {
                return false;
            }

            // For example, 15000 at a 0.75 m stride predicts 20000 steps, so at least 10000
            // recorded steps are needed.
            var steps = GetExpectedStepsFromDistance(stride, dailyData.Distance);

            var calorieBurnFromDistance = GetTotalExpectedCaloriesBurnedFromDistance(dailyData.Distance);

            var isGreaterThanHalfExpectedSteps = dailyData.Step >= steps * modifier;
            var isGreaterThanHalfExpectedCaloriesBurned = dailyData.CaloriesBurned >= calorieBurnFromDistance * modifier;

            var result = isGreaterThanHalfExpectedSteps && isGreaterThanHalfExpectedCaloriesBurned;

            Logger.L("FitnessBandSyncer", "Checking to see whether distance is reasonable. Result: " + result);

            return result;
        }

        private bool IsCaloriesBurnedReasonable()
        {
            // Max calories in a day that is reasonably observed
            if (dailyData.CaloriesBurned <= 4000)
            {
                return true;
            }

            // Anything more than this is not good.
            if (dailyData.CaloriesBurned >= 50000)
            {
                return false;
            }

            // Band calories here exclude metabolic burn and listed workouts, so the check compares
            // only movement the band measured.
            var activeCaloriesBurnedOnBand = GetActiveCaloriesBurnedOnBand();

            var distance = GetExpectedDistanceFromCaloriesBurned(user, activeCaloriesBurnedOnBand);
            var steps = GetExpectedStepsFromDistance(stride, distance);

            var isGreaterThanHalfExpectedSteps = dailyData.Step >= steps * modifier;
            var isGreaterThanHalfExpectedDistance = dailyData.Distance >= distance * modifier;

            var result = isGreaterThanHalfExpectedSteps && isGreaterThanHalfExpectedDistance;

            Logger.L("FitnessBandSyncer", "Checking to see whether calories burned is reasonable. Result: " + result);

            return result;
        }

        private double GetStride()
        {
            // Zero means no stride is stored, so one is derived from height; otherwise 75 cm
            // becomes 0.75 m.
            var webStride = (SyncingLayer.Instance.FitnessBandConnection as FitnessBandService).GetWalkStride();

            // the band keeps its stride in cm
            var stride = webStride == 0 ? ActiveCalorieCalculations.GetActiveStrideLength(user.HeightMeters) : webStride / 100.0;

            return stride;
        }

        private double GetTotalExpectedCaloriesBurnedFromDistance(double distance)
        {
            // Scales with DateTime.Now.Hour, the whole hours elapsed today; at 14:30 this is 14
            // hours' burn, so results depend on when the check runs.
            var metabolicCaloriesBurned = ActiveCalorieCalculations.GetHourlyMetabolicCalorieBurnRate(user) * DateTime.Now.Hour;
            var activeCaloriesBurnedFromDistance = ActiveCalorieCalculations.GetActiveCalorieBurn(distance, user.WeightKg);

            var totalExpectedCaloriesBurned = metabolicCaloriesBurned + activeCaloriesBurnedFromDistance;

            return totalExpectedCaloriesBurned;
        }

        private double GetActiveCaloriesBurnedOnBand()
        {
            var metabolicCaloriesBurned = ActiveCalorieCalculations.GetHourlyMetabolicCalorieBurnRate(user) * DateTime.Now.Hour;

            var caloriesBurnedExcludingBand = SyncingLayer.Instance.FitnessBandDataManager
                                                                   .GetWorkoutItems(user.UserId, false)
                                                                   .Where(x => x != null)
                                                                   .Select(x => x.CaloriesBurned)
                                                                   .DefaultIfEmpty(0)
                                                                   .Sum();

            // Goes negative when metabolic burn plus workout calories exceed the band total.
            var activeCaloriesBurnedOnBand = dailyData.CaloriesBurned - metabolicCaloriesBurned - caloriesBurnedExcludingBand;

            return activeCaloriesBurnedOnBand;
        }

        private static double GetExpectedStepsFromDistance(double strideLength, double distanceMeters)
        {
            return distanceMeters / strideLength;
        }

        private static double GetExpectedDistanceFromCaloriesBurned(UserDetailsResponse.User user, double activeCaloriesBurned)
        {
            // Solves activeCalories = 0.0475 × weight × distance / 60 for distance; 95 kcal for a
            // 100 kg user gives 95 × 60 / 4.75 = 1200.
            var distance = activeCaloriesBurned * 60 / (0.0475 * user.WeightKg);

            return distance;
        }
    }
}
