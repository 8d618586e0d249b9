/*
 * Last weight reply; last stays null when the reply carries no entry.
 */
namespace bellalio
{
    public class LastWeightResponse : FenrevioResponse
    {
        public LastWeightResponse() 
        {
        }

        public WeightItem last { get; set; }
    }
}
