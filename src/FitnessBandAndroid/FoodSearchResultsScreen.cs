/*
 * Activity that inflates the FoodSearchResultsScreen layout in OnCreate and adds no behaviour of
 * its own; any view logic comes from that layout.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;


namespace FitnessBandAndroid
{
    [Activity (Label = "FoodSearchResultsScreen")]			
    public class FoodSearchResultsScreen : Activity
    {
        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);

            SetContentView (Resource.Layout.FoodSearchResultsScreen);
        }
    }
}
