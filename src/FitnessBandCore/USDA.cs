/*
 * Holds fixed integer nutrient amounts as static readonly fields; the class has no methods, and
 * the values carry no stated units.
 */
namespace FitnessBandCore
{
    public class USDA
    {
        public static readonly int FIBER = 25;
        public static readonly int UNSATURATED_FAT = 45;
        public static readonly int PROTEIN = 50;
        public static readonly int SATURATED_FAT = 20;
        public static readonly int SODIUM = 2400;
        public static readonly int CHOLESTEROL = 300;
        public static readonly int SUGAR = 20;
        public static readonly int OTHER_CARBS = 280;
    }
}
