// The "Change Pic" prototype page of MainMenuScreenModel (MainMenuScreen.cs): takes a picture with the
// camera or picks one from the gallery and shows it in the page (layout ChangeProfilePicScreen).
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;

namespace FitnessBandAndroid
{
	internal class ChangeProfilePic : Android.Support.V4.App.Fragment
	{
		const int PicFromCameraRequest = 1;
		const int PicFromGalleryRequest = 2;

		ImageView imgProfilePic;

		// The menu hands over its context; the page works from its own activity once attached.
		public ChangeProfilePic (Context context)
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View v = inflater.Inflate(Resource.Layout.ChangeProfilePicScreen, container, false);

			imgProfilePic = v.FindViewById<ImageView>(Resource.Id.imgViewProfilePic);

			v.FindViewById<Button>(Resource.Id.btnPicFromCam).Click += (sender, e) => {
				var intent = new Intent(MediaStore.ActionImageCapture);
				StartActivityForResult(intent, PicFromCameraRequest);
			};

			v.FindViewById<Button>(Resource.Id.btnPicFromGallery).Click += (sender, e) => {
				var intent = new Intent(Intent.ActionPick);
				intent.SetType("image/*");
				StartActivityForResult(intent, PicFromGalleryRequest);
			};

			return v;
		}

		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (resultCode != (int)Result.Ok || data == null)
				return;

			if (requestCode == PicFromCameraRequest) {
				// The camera hands back a thumbnail of the picture in the "data" extra.
				var bitmap = data.Extras == null ? null : data.Extras.Get("data") as Bitmap;
				if (bitmap != null)
					imgProfilePic.SetImageBitmap(bitmap);
			} else if (requestCode == PicFromGalleryRequest && data.Data != null) {
				imgProfilePic.SetImageURI(data.Data);
			}
		}
	}
}
