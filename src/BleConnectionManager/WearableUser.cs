/*
 * Holds the user profile values exchanged with the wearable and renders them as a log line or
 * Markdown.
 */
using System;

namespace BleConnectionManager
{
    public class WearableUser : WearableBaseData
    {
        public int strideCm;
        /// <summary>
        /// Weight in tenths of a kilogram, so 725 stands for 72.5 kg; Markdown divides by 10 and
        /// shows one decimal.
        /// </summary>
        public int weightKgTenths;
        public int heightCm;
        public bool isMale;
        public int age;
        public int restingRmr;
        public WearableUser() : base()
        {

        }

        /// <summary>
        /// Leaves out restingRmr, which only Markdown shows.
        /// </summary>
        public string FormattedString()
        {
            //strideCm is unused and should always be zero
            return String.Format("strideCm(unused):{0} weightKgTenths:{1} heightCm:{2} isMale:{3} age:{4}", strideCm, weightKgTenths, heightCm, isMale, age);
        }

        public override string Markdown()
        {
            String resultsString = "## User Results\n\n" +
                                    "* Stride cm: " + strideCm + "\n" +
                                    "* Weight Kg: " + string.Format("{0:N1}", (weightKgTenths / 10.0)) + "\n" +
                                    "* Height cm: " + heightCm + "\n" +
                                    "* Is Male: " + isMale + "\n" +
                                    "* Age: " + age + "\n" +
                                    "* RMR: " + restingRmr;
            return resultsString;
        }
    }
}
