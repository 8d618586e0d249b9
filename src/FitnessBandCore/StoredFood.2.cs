using System;
using bellalio;

namespace FitnessBandCore
{
    public class StoredFood
    {
        public StoredFood ()
        {

        }

        public String FoodName { get; set; }

        public String FoodID { get; set; }

        public int NumberOfTimesLogged { get; set; }

        public int ModelVersion { get; set; }
    }
}
