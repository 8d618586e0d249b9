// Stand-in for ZXing.Mobile's MobileBarcodeScanner (the camera barcode scanner) and its scanner
// screen, ZxingActivity. There is no camera, so nothing is ever scanned: Scan () shows the
// scanner's screen (the app's own overlay when it asks for one, else a blank one) and its task
// waits until Cancel () (or the back button) closes the screen, when the scan ends with no result
// (null), as a cancelled scan does.
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace ZXing.Mobile
{
	public class MobileBarcodeScanner
	{
		readonly Context context;

		public MobileBarcodeScanner () { }

		public MobileBarcodeScanner (Context context) { this.context = context; }

		// The app's own view over the camera picture.
		public bool UseCustomOverlay { get; set; }
		public View CustomOverlay { get; set; }

		public Task<ZXing.Result> Scan ()
		{
			var scan = new TaskCompletionSource<ZXing.Result> ();
			ZxingActivity.Overlay = UseCustomOverlay ? CustomOverlay : null;
			ZxingActivity.Pending = scan;
			var from = context ?? Application.Context;
			from.StartActivity (new Intent (from, typeof (ZxingActivity)));
			return scan.Task;
		}

		public void Cancel ()
		{
			ZxingActivity.Showing?.Finish ();
		}
	}

	/// <summary>The scanner's screen: the overlay alone, no title; closing it ends the pending scan with no result.</summary>
	public class ZxingActivity : Activity
	{
		internal static View Overlay;
		internal static TaskCompletionSource<ZXing.Result> Pending;
		internal static ZxingActivity Showing;
		TaskCompletionSource<ZXing.Result> scan;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			Showing = this;
			scan = Pending;
			ActionBar.Hide ();
			(Overlay?.Parent as ViewGroup)?.RemoveView (Overlay);
			SetContentView (Overlay ?? new FrameLayout (this));
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			if (Showing == this)
				Showing = null;
			scan?.TrySetResult (null);
		}
	}
}
