/*
 * Fragment listing the foods in the user's library, read from the view model that
 * LogNutritionScreen provides; tapping a row logs that food through LogNutritionScreen.LogFood.
 */
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using System;
using System.Linq;
using Vernacular;
using bellalio;
using FoodDetails = bellalio.FoodSearchFormatted.FoodDetails;

namespace FitnessBandAndroid
{
	public class LogNutritionMyLibraryScreen : LogNutritionFragmentBase
	{
		ListView _myLibraryListView;
		SearchFoodAdapter _adapter;
		FoodLibraryViewModel _viewModel;

		public LogNutritionMyLibraryScreen () : base()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.LogNutritionLibraryFoodScreen, container, false);
			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			_viewModel = LogNutritionScreen.GetMyLibraryViewModel ();

			_myLibraryListView = view.FindViewById<ListView> (Resource.Id.myLibraryListView);
			// Only the ID and full name of each stored food are copied into the adapter's items,
			// in the same order as StoredFood, so the click handler can index StoredFood by row
			// position.
			_adapter = new SearchFoodAdapter (Activity, _viewModel.StoredFood.Select (sf => new FoodDetails () {
				food_id = sf.FoodID,
				food_full_name = sf.FoodName
			}).ToList ());
			_myLibraryListView.Adapter = _adapter;
			_myLibraryListView.ItemClick += async (sender, e) => {
				string foodId = _viewModel.StoredFood [e.Position].FoodID;
				await LogNutritionScreen.LogFood(foodId);
			};
		}

		#region implemented abstract members of BaseActionBarFragment


		protected override int LeftActionBarButtonResource ()
		{
			return Resource.Drawable.icon_back;
		}

		protected override int RightActionBarButtonResource ()
		{
			// No drawable id is returned for the right button, and OnRightButtonTapped is empty.
			return -1;
		}

		protected override string ActionBarTitle ()
		{
			return Catalog.GetString("MY FOOD LIBRARY", null);
		}

		/// <summary>
		/// The action bar's back button behaves like the device back key.
		/// </summary>
		protected override void OnLeftButtonTapped (object sender, EventArgs e)
		{
			Activity.OnBackPressed();
		}

		protected override void OnRightButtonTapped (object sender, EventArgs e)
		{
		}
		#endregion
	}
}
