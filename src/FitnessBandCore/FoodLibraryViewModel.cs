/*
 * Gives the nutrition screen the saved food library, sorted by how often each food is logged,
 * computed on first read.
 */
using System.Collections.Generic;
using System.Linq;
using FitnessBandCore;

namespace FitnessBandCore
{
  public class FoodLibraryViewModel : LogNutritionViewModel
  {
    public FoodLibraryViewModel(BusinessLayer businessLayer, FoodsToLog foodLog) : base(businessLayer, foodLog)
    {
    }


    List<StoredFood> _storedFood;
    public List<StoredFood> StoredFood
    {
      get
      {
        if (_storedFood == null)
        {
          // OrderByDescending is stable, so foods with equal log counts keep their library order,
          // and later reads return this list without sorting again.
          _storedFood = GetFoodLibrary().StoredFoods.OrderByDescending(sf => sf.NumberOfTimesLogged).ToList();
        }

        return _storedFood;
      }
    }
  }
}
