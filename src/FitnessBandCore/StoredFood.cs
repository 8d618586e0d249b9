/*
 * Plain record of one stored food: its user, name and ID, hours since the last server sync, the
 * last logged time, how many times it was logged, whether it exists on the server, and a model
 * version.
 */
using System;
using bellalio;

namespace FitnessBandCore
{
    public class StoredFood
    {
        public StoredFood ()
        {

        }

        public String FoodUserID { get; set; }

        public String FoodName { get; set; }

        public String FoodID { get; set; }

        public Double HoursSinceServerSync { get; set; }

        public Double LastLoggedInUTC { get; set; }

        public int NumberOfTimesLogged { get; set; }

        public Boolean existsOnServer { get; set; }

        public int ModelVersion { get; set; }
    }
}
