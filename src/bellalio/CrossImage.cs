/*
 * Wraps an Android Bitmap behind ICrossImage and loads it either from a drawable resource or from
 * a file, depending on whether the given path contains a slash. Constructors decode through
 * ImageHelper, some down-sampled to a requested size. Every load goes through the Image setter,
 * which recycles and disposes the bitmap held before. Static helpers turn a file-like name into a
 * drawable id and compute a sample factor from the bounds read by a first, bounds-only decode.
 * Implicit conversions move the bitmap to and from a BitmapDrawable.
 */
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace bellalio
{

	public class CrossImage : ICrossImage
	{
		/// <summary>
		/// Tag passed to each ImageHelper decode call made by this class.
		/// </summary>
		private const string logTag = "CrossImage";
		//A property should be used sparingly, to prevent memory leaks
		Bitmap _tmpImage;

		public CrossImage (string path, Resources res, string package)
		{
			bool isFile = path.Contains ("/");
			Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options ();
			// InScaled = false keeps the bitmap at its stored pixel size instead of scaling it to
			// the screen density.
			options.InScaled = false;
	            
			if (!isFile) {
				int id = DrawableIdFromName (path, res, package);
				Image = ImageHelper.DecodeResourceCarefully (res, id, options, logTag);
			} else {
				Image = ImageHelper.DecodeFileCarefully (path, options, logTag);
			}
		}

		public CrossImage (string path, Resources res, string package, int reqWidth, int reqHeight)
		{
			bool isFile = path.Contains ("/");
			if (!isFile) {
				int id = DrawableIdFromName (path, res, package);
				Image = ImageHelper.DecodeSampledBitmapFromResource (res, id, reqWidth, reqHeight);
			} else {
				Image = ImageHelper.DecodeSampledBitmapFromFile (path, reqWidth, reqHeight);
			}
		}
	
		public CrossImage (string fileName)
		{
			Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options ();
			options.InScaled = false;
			Image = ImageHelper.DecodeFileCarefully (fileName, options, logTag);
		}

		public CrossImage (int resId, Resources res)
		{
			Image = ImageHelper.DecodeResourceCarefully (res, resId, logTag);
		}

		public CrossImage (Bitmap bitmap)
		{
			Image = bitmap;
		}

		public CrossImage ()
		{
			Image = null;
		}

		/// <summary>
		/// Assigning recycles and disposes the previous bitmap first, so this object owns what it
		/// holds: after wrapping a bitmap from elsewhere, replacing or clearing Image frees it for
		/// every other holder too.
		/// </summary>
		public Bitmap Image {
			get { return _tmpImage; }
			set {
				if (_tmpImage != null) {
					_tmpImage.Recycle ();
					_tmpImage.Dispose ();
				}
				_tmpImage = value;
			}
		}

		#region Calculate image size

		/// <summary>
		/// Returns the whole factor by which to shrink the decode, read from the OutWidth/OutHeight
		/// that a bounds-only decode fills; e.g. 800x400 with a request of 200x100 gives 400 / 100
		/// = 4, a ratio of 4.5 truncates to 4, and an image no larger than the request gives 1.
		/// </summary>
		public static int CalculateInSampleSize (Android.Graphics.BitmapFactory.Options options, int reqWidth, int reqHeight)
		{
			// Raw height and width of image
			float height = options.OutHeight;
			float width = options.OutWidth;
			double inSampleSize = 1;
    
			if (height > reqHeight || width > reqWidth) {
				// A wider-than-tall image uses the height ratio, any other the width ratio.
				if (width > height) {
					inSampleSize = height / reqHeight;
				} else {
					inSampleSize = width / reqWidth;
				}
			}
	        
			return (int)inSampleSize;
		}

		public static Bitmap DecodeSampledBitmapFromResource (Resources res, int resId, int reqWidth, int reqHeight)
		{
			// First decode with inJustDecodeBounds=true to check dimensions
			Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options (){ InJustDecodeBounds = true };
			// The first pass has InJustDecodeBounds set, so only the dimensions land in options;
			// they must be read before the flag is cleared and the real, sub-sampled decode runs.
			using (var tempBitmap = ImageHelper.DecodeResourceCarefully (res, resId, options, logTag)) {
			}
			options.InSampleSize = CalculateInSampleSize (options, reqWidth, reqHeight);
			options.InJustDecodeBounds = false;
			return ImageHelper.DecodeResourceCarefully (res, resId, options, logTag);
		}
		#endregion

		public static int DrawableIdFromName (string path, Resources res, string packageName)
		{
			return res.GetIdentifier (path.Replace (".png", string.Empty).Replace (".jpg", string.Empty).Replace ("@2x", string.Empty), "drawable", packageName);
		}

		public static implicit operator BitmapDrawable (CrossImage bitmap)
		{
			return new BitmapDrawable (bitmap.Image);
		}

		//only needed to decode drawable
		public static implicit operator CrossImage (BitmapDrawable bitmap)
		{
			// Wraps the drawable's own bitmap, so both share it and the Image setter rule applies
			// to it.
			return new CrossImage (bitmap.Bitmap);
		}

		public float GetWidth ()
		{
			// GetWidth and GetImageWidth, like the two height getters, read the same bitmap and
			// throw when Image is null, as after the parameterless constructor.
			return Image.Width;
		}

		public float GetHeight ()
		{
			return Image.Height;
		}

		public float GetImageWidth ()
		{
			return Image.Width;
		}

		public float GetImageHeight ()
		{
			return Image.Height;
		}
	}

}
