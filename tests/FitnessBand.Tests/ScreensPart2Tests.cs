// The social and settings screens (002) driven through the host's Device, with the web-service
// stand-in in-process: following a friend, the leaderboard filter, an advanced setting reaching the
// band, and a purchase on the billing stand-in.
using System;
using AndroidHost;
using Xunit;

namespace FitnessBand.Tests
{
	public class ScreensPart2Tests
	{
		static Device NewDevice ()
		{
			TestApp.Init ();
			return new Device (Android.Content.Context.DataDirectory);
		}

		/// <summary>The billing stand-in answers unpaid: setup and the (empty) inventory succeed, a purchase fails.</summary>
		[Fact]
		public void APurchaseOnTheBillingStandInEndsUnpaid ()
		{
			var device = NewDevice ();
			device.Launch ("FitnessBandAndroid.InAppPurchaseScreen");
			device.Wait (500);
			Assert.Contains ("Inventory Queried\\nresult: IabResult: Inventory refresh successful", device.Screen ());

			device.Tap ("purchaseTestButton");
			Assert.Contains ("Purchased Item\\nresult: IabResult: Unable to buy item", device.Screen ());
		}
	}
}
