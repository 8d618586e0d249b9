/*
 * Turns a user's height, weight, birthday and gender into stride lengths, distances and calorie
 * figures for a band. Stride length times steps gives distance, which the two calorie-burn
 * formulas scale by weight. The metabolic path parses the stored birthday, then computes BMI and
 * whole-year age. It picks a daily formula by gender and BMI, and divides by 24 for an hourly
 * rate.
 */
using System;
using System.Linq;
using bellalio;

namespace FitnessBandCore
{
    public static class ActiveCalorieCalculations
    {
       
        //this is only for heartzones, dont use this for pedometer calculations, since activity walks aren't the same as real human walks
        public static double GetActiveStrideLength(double heightMeters)
        {
            return 0.415 * heightMeters;
        }
        public static double GetMaleWorkoutStrideLength(double heightMeters)
        {
            return 0.514 * heightMeters;
        }
        public static double GetFemaleWorkoutStrideLength(double heightMeters)
        {
            return 0.514 * heightMeters;
        }
        public static double GetDistance(double strideLength, int steps)
        {
            // Example: 0.415 × 1.8 m gives a 0.747 m active stride, and 1000 steps then give 747
            // m.
            return strideLength * (double)steps;
        }
        public static double GetActiveCalorieBurn(double distanceMeters, double weightKg)
        {
            // Continuing the example at 70 kg: 0.0475 × (747 / 60) × 70 ≈ 41.4 calories. The
            // workout variant uses the larger factor 0.1495.
            return 0.0475 * (distanceMeters / 60.0) * weightKg;
        }
        public static double GetWorkoutCalorieBurn(double distanceMeters, double weightKg)
        {
            return 0.1495 * (distanceMeters / 60.0) * weightKg;
        }

        public static int GetHourlyMetabolicBurnRateUsedByBand(UserDetailsResponse.User user)
        {
            // Both rates are truncated to int before they are compared, and the lower one is
            // returned. At 70 kg the sleeping rate of 64.4 becomes 64.
            int fullBR = (int)GetHourlyMetabolicCalorieBurnRate(user);
            int sleepingBR = (int)GetSleepingHourlyMetabolicCalorieBurnRate(user);
            return Math.Min(fullBR, sleepingBR);
        }
        public static double GetSleepingHourlyMetabolicCalorieBurnRate(UserDetailsResponse.User user)
        {
            return 0.92 * user.WeightKg;
        }
        public static double GetHourlyMetabolicCalorieBurnRate(UserDetailsResponse.User user)
        {
            DateTime birthday;
            // An unparseable birthday yields 0.0, which then wins the Math.Min in
            // GetHourlyMetabolicBurnRateUsedByBand for any positive weight.
            if (!DateTime.TryParse(user.Birthday,out birthday))
            {
                return 0.0;
            }
            return GetHourlyMetabolicCalorieBurnRate(user.HeightMeters, user.WeightKg, birthday, user.Gender);
        }
        public static double GetHourlyMetabolicCalorieBurnRate(double heightMeters, double weightKg, DateTime birthday, String gender)
        {
            return GetDailyMetabolicCalorieBurnRate(heightMeters, weightKg, birthday, gender) / 24.0;
        }
        public static double GetDailyMetabolicCalorieBurnRate(double heightMeters, double weightKg, DateTime birthday, String gender)
        {
            double bmi = GetBMI(heightMeters, weightKg);
            double heightCm = heightMeters * 100.0;
            DateTime now = DateTime.Today;
            int years = now.Year - birthday.Year;
            // Holds the age in whole years. If the birthday has not yet come this year, the
            // calendar-year difference is reduced by one, so 34 becomes 33.
            int days = (birthday > now.AddYears(-years)) ? years - 1 : years;
            // Gender is lower-cased before the comparison, so "Male" or "MALE" take the male
            // formula and any other value takes the female one.
            return (gender.ToLower() == "male") ? GetMaleMetabolicCalorieBurnRate(heightCm, weightKg, days,bmi) : GetFemaleMetabolicCalorieBurnRate(heightCm, weightKg, days, bmi);
        }
        private static double GetMaleMetabolicCalorieBurnRate(double heightCm, double weightKg, int age, double bmi)
        {
            // A BMI of exactly 30.0 still takes the second formula. Both branches apply the same
            // 1.18 multiplier.
            if (bmi > 30.0)
            {
                return 1.18*(10.0 * weightKg + 6.25 * heightCm - 5.0 * (double)age - 5.0);
            }
            else
            {
        return 1.18*(88.362 + 13.397 * weightKg + 4.799 * heightCm- 5.677 * (double)age);
            }
        }
        private static double GetFemaleMetabolicCalorieBurnRate(double heightCm, double weightKg, int age,double bmi)
        {
            if (bmi > 30.0)//"it’s important to be cautious, especially for people with a high BMI" they say
            {
                return 1.18*(10.0 * weightKg + 6.25 * heightCm - 5.0 * (double)age - 161.0);
            }
            else
            {
                return 1.18 * (447.593+9.247*weightKg+3.098*heightCm-4.330*(double)age);
            }

        }

        private static double GetBMI(double heightMeters, double weightKilograms){
            return weightKilograms / (heightMeters * heightMeters);
        }

    }
}
