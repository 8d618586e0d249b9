// Food logging driven through the host's Device, with the web-service stand-in (and its food table)
// in-process: a searched food, logged for a meal, lands in the app's database and reaches the server.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using AndroidHost;
using bellalio;
using FitnessBandCore;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace FitnessBand.Tests
{
	public class FoodLoggingTests
	{
		[Fact]
		public void ASearchedFoodLoggedForBreakfastLandsInTheDatabaseAsBreakfast ()
		{
			TestApp.Init ();
			string url = TestApp.StartServer (Path.Combine (Path.GetTempPath (), "fenrevio-food-" + Guid.NewGuid ().ToString ("N") + ".db"));
			string loopback = CrossPrefs.getString ("api:baseUrl");
			CrossPrefs.putString ("api:baseUrl", url);
			var app = SyncingLayer.Instance;
			try {
				app.Logout ();
				Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => app.CreateAccount ("fay.eater", "fay@example.org", "s3cret!", "Fay", "Eater", cb), 30000).success);
				var device = new Device (Android.Content.Context.DataDirectory);
				void Log (string search, string food, string meal)
				{
					device.Launch ("FitnessBandAndroid.LogNutritionActivity");
					device.Tap ("SearchBarEditText");
					device.Type ("SearchBarEditText", search);
					device.Enter ("SearchBarEditText");
					Until (device, () => device.Screen ().Contains ("#foodNameLabel \"" + food + "\""));
					device.Row ("LogNutritionSearchListView", 0);
					Until (device, () => device.Screen ().Contains ("#logFoodDetailMealRow"));
					device.Tap ("logFoodDetailMealRow");
					device.Pick (0, meal);
					device.Tap ("btnDone");
					device.Tap ("searchFoodRightButton");
				}
				Log ("banana", "Banana", "breakfast");

				var logged = app.FitnessBandDataManager.GetFoodItems (app.UserSession.UserId, DateTime.Now).Single ();
				Assert.Equal (("Banana", "breakfast"), (logged.FoodName, logged.Meal));
				Until (device, () => app.FitnessBandDataManager.GetUnsyncedCalorieConsumeItems (app.UserSession.UserId).Count == 0);   // food/log took it

				// the food library lists the food logged most often first
				Log ("apple", "Apple", "lunch");
				Log ("apple", "Apple", "dinner");
				device.Launch ("FitnessBandAndroid.LogNutritionActivity");
				device.Row ("LogNutritionCategoryList", 0);
				Until (device, () => device.Screen ().Contains ("#foodNameLabel \"Banana\""));
				string library = device.Screen ();
				Assert.True (library.IndexOf ("#foodNameLabel \"Apple\"") < library.IndexOf ("#foodNameLabel \"Banana\""), library);
				Assert.Empty (device.UiErrors);
			} finally {
				TestApp.SignOutOnceIdle ();    // the server stays up: the app may still be talking to it
				CrossPrefs.putString ("api:baseUrl", loopback);
			}
		}

		static void Until (Device device, Func<bool> done)
		{
			for (int i = 0; i < 150 && !done (); i++)
				device.Wait (100);
			Assert.True (done ());
		}
	}
}
