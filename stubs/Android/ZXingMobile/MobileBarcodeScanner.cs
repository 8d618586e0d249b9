// Stand-in for ZXing.Mobile's MobileBarcodeScanner (the camera barcode scanner). There is no
// camera here: a scan finds nothing and ends at once with no result (null), as a cancelled scan
// does, so there is never a scan under way to cancel.
using System.Threading.Tasks;
using Android.Content;

namespace ZXing.Mobile
{
	public class MobileBarcodeScanner
	{
		public MobileBarcodeScanner () { }

		public MobileBarcodeScanner (Context context) { }

		// The app's own view over the camera picture; kept, never shown (no camera).
		public bool UseCustomOverlay { get; set; }
		public Android.Views.View CustomOverlay { get; set; }

		public Task<ZXing.Result> Scan ()
		{
			return Task.FromResult<ZXing.Result> (null);
		}

		public void Cancel ()
		{
		}
	}
}
