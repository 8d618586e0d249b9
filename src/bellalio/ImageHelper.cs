using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.IO;
using FitnessBandCore;

using Android.Content;
using Android.Graphics;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using IO = System.IO;
using Java.Lang;
using Java.IO;
using System.Runtime;
using System.Threading.Tasks;

namespace bellalio
{
	/// <summary>
	/// Android specific functions for image processing and downloading
	/// </summary>
	public class ImageHelper
    {
		#region private member variables

        private const string TAG = "ImageHelper";
		private static Paint _maskPaint;
		private static Paint _xferPaint;
        #endregion

        public static readonly int MAX_FILE_NAME_LENGTH = 200;

        #region private properties
        private static Paint maskPaint
        {
            get
            {
                if (_maskPaint == null)
                {
                    _maskPaint = new Paint(PaintFlags.AntiAlias);
                    _maskPaint.Color = Color.Black;
                }
                return _maskPaint;
            }
        }

        private static Paint xferPaint
        {
            get
            {
                if (_xferPaint == null)
                {
                    _xferPaint = new Paint (PaintFlags.AntiAlias);
                    _xferPaint.SetXfermode (new PorterDuffXfermode (PorterDuff.Mode.DstIn));
                }
                return _xferPaint;
            }
        }
        #endregion

        #region protected functions
        protected static string UrlToFileName(Uri url)
        {
            string ret_val = url.Host.Replace(".", "_") + url.AbsolutePath.Replace("/", "_") + Uri.EscapeDataString(url.Query);
            // Limit size of file name due to compatibility issues
            if (ret_val.Length > MAX_FILE_NAME_LENGTH)
            {
                ret_val = ret_val.Substring(ret_val.Length - MAX_FILE_NAME_LENGTH);
            }
            return ret_val;
        }

        protected static bool ImageFileExists(string imageFilePath)
        {
            return IO.File.Exists(imageFilePath);
        }
        #endregion
        #region private functions
        /// <summary>
        /// Asynchronously downloads a file from the web and gets an android Bitmap object
        /// </summary>
        /// <returns>The image at URI async.</returns>
        /// <param name="uri">URI.</param>
        public async static Task<Bitmap> GetImageAtUrlAsync(Uri uri)
        {
            Bitmap result;
            byte[] data = await DownloadHelper.LoadBytesAsync(uri);
			if (data != null) {
				result = ImageHelper.DecodeByteArrayCarefully (data, 0, data.Length, null);
			} else {
				result = null;
			}
            return result;
        }

        /// <summary>
        /// Resize the bitmap optionally. Need to call bitmap.recycle when you are done with this
        /// </summary>
        public static Bitmap CropToAspectRatio(Bitmap bm, float desiredWidth, float desiredHeight)
        {
            if (desiredHeight == 0 || desiredWidth == 0)
            {
                return bm;
            }
            if (bm == null)
            {
                return bm;
            }

            Matrix matrix = new Matrix();
            int cropX = 0;
            int cropY = 0;

            float bitmapRatio = ((float)bm.Width / bm.Height);
            float scaleFactor;

            if (bitmapRatio > desiredWidth / desiredHeight)//wider than the target ratio
            {
                scaleFactor = desiredHeight / bm.Height;
                cropX = System.Math.Max(0, (int)((bm.Width - (desiredWidth / scaleFactor)) / 2));
                cropY = 0;
            }
            else
            {
                scaleFactor = desiredWidth / bm.Width;
                cropY = System.Math.Max(0, (int)((bm.Height - (desiredHeight / scaleFactor)) / 2));
                cropX = 0;
            }

            matrix.PostScale(scaleFactor, scaleFactor);

           
            // re-draw bitmap:
            Bitmap result = Bitmap.CreateBitmap(bm, cropX, cropY, bm.Width - 2 * cropX, bm.Height - 2 * cropY, matrix, false);
			return result;
        }
        /// <summary>
        /// Crop the bitmap into a circle shape
        /// </summary>
        public static Bitmap CropBitmapToCircle(Bitmap bm, int outputSize, float borderWidth = 0)
        {
			
            if (bm == null || outputSize == 0)
            {
                return null;
            }

			//first, from whatever bounds we have here, crop out a square in the center we can work with.
            Rect sourceRect = new Rect(0, 0, bm.Width, bm.Width);
            if (bm.Width > bm.Height)
            {
                int left = bm.Width / 2 - bm.Height / 2;
                int top = 0;
                int right = bm.Width / 2 + bm.Height / 2;
                int bottom = bm.Height;
                sourceRect = new Rect(left, top, right, bottom);
            }
            else if (bm.Height > bm.Width)
            {
                int left = 0;
                int top = bm.Height / 2 - bm.Width / 2;
                int right = bm.Width;
                int bottom = bm.Height / 2 + bm.Width / 2;
                sourceRect = new Rect(left, top, right, bottom);
            }

            Bitmap output = null;
            try
            {
                output = Bitmap.CreateBitmap(outputSize, outputSize, Bitmap.Config.Argb8888);
            }
            catch (Java.Lang.OutOfMemoryError err)
            {
				System.GC.Collect();
                // Not immediately sure this is the best way to handle an error like this.
                // but it's not like we're getting thrown a bone here.
                // Garabge collected. Let's try again.
                try
                {
                    output = Bitmap.CreateBitmap(outputSize, outputSize, Bitmap.Config.Argb8888);
                }
                catch (Java.Lang.OutOfMemoryError err2)
                {
                    return null;
                }
            }

            Canvas canvas = new Canvas(output);

			Paint paint = new Paint();
			Rect destRect = new Rect(0, 0, outputSize, outputSize);

			paint.AntiAlias = true;
            canvas.DrawARGB(0, 0, 0, 0);
			paint.Color = new Color (42, 42, 42, 255);
			canvas.DrawCircle (outputSize / 2, outputSize / 2, (outputSize / 2), paint);

			paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
			if (bm == null || bm.IsRecycled)
            {
                return null;
            }
            canvas.DrawBitmap(bm, sourceRect, destRect, paint);

			//add a white border
			if(borderWidth > 0)
			{
				Paint borderPaint = new Paint(PaintFlags.AntiAlias);
				borderPaint.SetStyle(Paint.Style.Stroke);
				borderPaint.StrokeWidth = borderWidth;
				borderPaint.Color = new Color (255, 255, 255, 255);

				float radius2 = outputSize / 2f - borderWidth / 2f;

				canvas.DrawCircle(outputSize / 2, outputSize / 2, radius2, borderPaint);
			}

            return output;
        }

        /// <summary>
        /// Crops an ImageView to make its content a circle
        /// </summary>
        /// <param name="imgView">Image</param>
        public static void CropImageViewToCircle(CrossImageView imgView)
        {
			int diameter = 0;
            if (imgView.ImageView.Width > 0)
            {
                diameter = imgView.ImageView.Width;
            } else
            {
                imgView.ImageView.Measure(0, 0);
                diameter = imgView.ImageView.MeasuredWidth;
            }
			Bitmap output = CropBitmapToCircle(((Android.Graphics.Drawables.BitmapDrawable)imgView.ImageView.Drawable).Bitmap, diameter);
            imgView.ImageView.SetImageBitmap(output);
        }

        /// <summary>
        /// Returns a bitmap with a circle inside
        /// </summary>
        /// <param name="bitmap">Bitmap to crop.</param>
        /// <param name="diameter">Diameter in pixels. Where the bitmap .Width and .Height is not equal, the shortest side is used</param>
		/// <param name="borderWidth">Width of the border to draw around the circle</param>
        public static Bitmap GetCircularProfileBitmap(Bitmap bitmap, int diameter, float borderWidth = 0)
        {
			return CropBitmapToCircle (bitmap, diameter, borderWidth);
        }

        public static Bitmap GetBitmapFromResource(int id)
        {
            return BitmapFactory.DecodeResource(Application.Context.Resources, id);
        }



        public static Bitmap DecodeResourceCarefully(Resources res, int id, string logTag)
        {
            BitmapFactory.Options opts = new BitmapFactory.Options();
            opts.InSampleSize = 1;
            return DecodeResourceCarefully(res, id, opts, logTag);
        }

        public static Bitmap DecodeResourceCarefully(Resources res, int id, BitmapFactory.Options opts, string logTag)
        {
            Bitmap bm = null;

            // make sure we don't get out of memory exception. If we do, scale down and try again.
            bool try_again = false;
            do
            {
                try
                {
                    try_again = false;
                    bm = BitmapFactory.DecodeResource(res, id, opts);
                }
                catch (Java.Lang.OutOfMemoryError oomex)
                {
                    Logger.L(logTag, oomex.Message);
                    Logger.L(logTag, string.Format("Failed to load background at 1/{0} scale, performing garbage collection.", opts.InSampleSize));
                    opts.InSampleSize = opts.InSampleSize * 2;
                    try_again = opts.InSampleSize <= 64 && opts.InSampleSize > 0;
                    GC.Collect();
                }
            }
            while (try_again);

            return bm;
        }

        public static Bitmap DecodeStreamCarefully(IO.Stream stream, Rect rect, BitmapFactory.Options options, string logTag)
        {
            Bitmap bm = null;

            options.InSampleSize = 1;
            long startPosition = stream?.CanSeek == true ? stream.Position : 0;
            bool try_again = false;
            do
            {
                try
                {
                    try_again = false;
                    if (stream?.CanSeek == true)
                        stream.Position = startPosition;
                    bm = BitmapFactory.DecodeStream(stream, rect, options);
                }
                catch (Java.Lang.OutOfMemoryError oomex)
                {
                    Logger.L(logTag, oomex.Message);
                    Logger.L(logTag, string.Format("Failed to load background at 1/{0} scale, performing garbage collection.", options.InSampleSize));
                    options.InSampleSize = options.InSampleSize * 2;
                    try_again = options.InSampleSize <= 64 && options.InSampleSize > 0;
                    GC.Collect();
                }
            }
            while (try_again);

            return bm;
        }

        public static Bitmap DecodeByteArrayCarefully(byte[] data, int offset, int length, string logTag)
        {
            BitmapFactory.Options opts = new BitmapFactory.Options();
            opts.InSampleSize = 1;
            return DecodeByteArrayCarefully(data, offset, length, opts, logTag);
        }

        public static Bitmap DecodeByteArrayCarefully(byte[] data, int offset, int length, BitmapFactory.Options opts, string logTag)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }


            Bitmap bm = null;

            bool try_again = false;
            do
            {
                try
                {
                    try_again = false;
                    bm = BitmapFactory.DecodeByteArray(data, offset, length, opts);
                }
                catch (Java.Lang.OutOfMemoryError oomex)
                {
                    Logger.L(logTag, oomex.Message);
                    Logger.L(logTag, string.Format("Failed to load background at 1/{0} scale, performing garbage collection.", opts.InSampleSize));
                    opts.InSampleSize = opts.InSampleSize * 2;
                    try_again = opts.InSampleSize <= 64 && opts.InSampleSize > 0;
                    GC.Collect();
                }
            }
            while (try_again);

            return bm;
        }
		/// <summary>
		/// Asynchronously decode an image byte array to an Android Bitmap
		/// </summary>
		/// <param name="data">The image byte array</param>
		/// <param name="offset">Offset to read at</param>
		/// <param name="length">Number of bytes to read starting at offset</param>
		/// <param name="logTag">A log tag to use with Logger</param>
		/// <returns>The image as a Bitmap object</returns>
		public async static Task<Bitmap> DecodeByteArrayAsyncCarefully(byte[] data, int offset, int length, string logTag)
		{
			BitmapFactory.Options opts = new BitmapFactory.Options();
			opts.InSampleSize = 1;
			return await DecodeByteArrayAsyncCarefully(data, offset, length, opts, logTag);
		}

		/// <summary>
		/// Asynchronously decode an image byte array to an Android Bitmap,
		/// automatically handling the outofmemory exception that might arise
		/// by reducing the resolution of the image by 2 and trying
		/// again (a maximum of 6 times).
		/// </summary>
		/// <param name="data">The image byte array</param>
		/// <param name="offset">Offset to read at</param>
		/// <param name="length">Number of bytes to read starting at offset</param>
		/// <param name="logTag">A log tag to use with Logger</param>
		/// <returns>The image as a Bitmap object</returns>
		public async static Task<Bitmap> DecodeByteArrayAsyncCarefully(byte[] data, int offset, int length, BitmapFactory.Options opts, string logTag)
		{
			Bitmap bitmap = null;

			bool tryAgain = false;
			do
			{
				try
				{
					tryAgain = false;
					bitmap = await BitmapFactory.DecodeByteArrayAsync(data, offset, length, opts);
				}
				catch (Java.Lang.OutOfMemoryError oomex)
				{
					Logger.L(logTag, oomex.Message);
					Logger.L(logTag, string.Format("Failed to load background at 1/{0} scale, performing garbage collection.", opts.InSampleSize));
					opts.InSampleSize = opts.InSampleSize * 2;
					tryAgain = opts.InSampleSize <= 64 && opts.InSampleSize > 0;
					GC.Collect();
				}
			}
			while (tryAgain);

			return bitmap;
		}
        public static Bitmap DecodeSampledBitmapFromResource(Resources res, int resId,
                int reqWidth, int reqHeight)
        {
            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            BitmapFactory.DecodeResource(res, resId, options);

            // Calculate inSampleSize
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;
            return BitmapFactory.DecodeResource(res, resId, options);
        }

        public static Bitmap DecodeSampledBitmapFromFile(string path,
                int reqWidth, int reqHeight)
        {
            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            BitmapFactory.DecodeFile(path, options);

            // Calculate inSampleSize
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;
            return BitmapFactory.DecodeFile(path, options);
        }

        public static Bitmap DecodeSampledBitmapFromByteArray(byte[] imageData,
               int reqWidth, int reqHeight)
        {
            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);

            // Calculate inSampleSize
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;
            return BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);
        }

        public static Bitmap DecodeSampledBitmapFromByteArray(byte[] data, int offset, int length,
                       int reqWidth, int reqHeight)
        {
            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            BitmapFactory.DecodeByteArray(data, offset, length, options);

            // Calculate inSampleSize
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;
            return BitmapFactory.DecodeByteArray(data, offset, length, options);
        }

        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            if (height > reqHeight || width > reqWidth)
            {

                int halfHeight = height / 2;
                int halfWidth = width / 2;

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize) > reqHeight
                        && (halfWidth / inSampleSize) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }

        public static Bitmap BitmapFromAssets(string assetPath, Context context)
        {
            AssetManager assets = context.Assets;
            System.IO.Stream stream = null;
            Bitmap bitmap = null;
            try
            {
                stream = assets.Open(assetPath);
                bitmap = BitmapFactory.DecodeStream(stream);
            }
            catch (System.IO.IOException ex)
            {
                Logger.L(ex.Message, "BitmapFromAssets", 64);
            }
            catch (Java.IO.FileNotFoundException ex2)
            {
                Logger.L(ex2.Message, "BitmapFromAssets", 66);
            }
            finally
            {
                if (stream != null)
                    stream.Dispose();
            }

            return bitmap;
        }

        public static Bitmap BitmapFromAssetsCarefully(string assetPath, Context context, string logTag)
        {
            BitmapFactory.Options opts = new BitmapFactory.Options();
            opts.InSampleSize = 1;
            return BitmapFromAssetsCarefully(assetPath, context, opts, logTag);
        }

        public static Bitmap BitmapFromAssetsCarefully(string assetPath, Context context, BitmapFactory.Options opts, string logTag)
        {
            AssetManager assets = context.Assets;
            System.IO.Stream stream = null;
            Bitmap bitmap = null;

            bool try_again = false;
            do
            {
                try
                {
                    try_again = false;
                    stream = assets.Open(assetPath);
                    bitmap = BitmapFactory.DecodeStream(stream, null, opts);
                }
                catch (System.IO.IOException ex)
                {
                    Logger.L(ex.Message, "BitmapFromAssetsCarefully", 422);
                }
                catch (Java.IO.FileNotFoundException ex2)
                {
                    Logger.L(ex2.Message, "BitmapFromAssetsCarefully", 424);
                }
                catch (Java.Lang.OutOfMemoryError oomex)
                {
                    Logger.L(logTag, oomex.Message);
                    Logger.L(logTag, string.Format("Failed to load background at 1/{0} scale, performing garbage collection.", opts.InSampleSize));
                    opts.InSampleSize = opts.InSampleSize * 2;
                    try_again = opts.InSampleSize <= 64 && opts.InSampleSize > 0;
                    GC.Collect();
                }
                finally
                {
                    if (stream != null)
                        stream.Dispose();
                    stream = null;
                }
            }
            while (try_again);

            return bitmap;
        }

        public static Bitmap DecodeFileCarefully(string path, string logTag)
        {
            BitmapFactory.Options opts = new BitmapFactory.Options();
            opts.InSampleSize = 1;
            return DecodeFileCarefully(path, opts, logTag);
        }

        public static Bitmap DecodeFileCarefully(string path, BitmapFactory.Options opts, string logTag)
        {
            Bitmap bitmap = null;

            bool try_again = false;
            do
            {
                try
                {
                    try_again = false;
                    bitmap = BitmapFactory.DecodeFile(path, opts);
                }
                catch (Java.IO.FileNotFoundException fex)
                {
                    Logger.L(fex.Message, "DecodeFileCarefully", 386);
                }
                catch (Java.Lang.OutOfMemoryError oomex)
                {
                    Logger.L(logTag, oomex.Message);
                    Logger.L(logTag, string.Format("Failed to load background at 1/{0} scale, performing garbage collection.", opts.InSampleSize));
                    opts.InSampleSize = opts.InSampleSize * 2;
                    try_again = opts.InSampleSize <= 64 && opts.InSampleSize > 0;
                    GC.Collect();
                }
            }
            while (try_again);

            return bitmap;
        }

		#endregion
		#region public methods
		
		/// <summary>
		/// Download an image from a URL. Save the file to temporary storage first if the
		/// file does not exist. Otherwise, send it to the callback function.
		/// </summary>
		/// <param name="url">Uri to pull the image from</param>
		/// <param name="callback">Communications callback. Will receive the result of the file pulled from the URL.</param>
		public static void GetImageAtUrl(Uri url, Action<Bitmap> callback)
		{
			Context context = Android.App.Application.Context;

			GetImageAtUrl(context, url, callback);
		}

		/// <summary>
		/// Download an image from a URL. Save the file to temporary storage first if the
		/// file does not exist. Otherwise, send it to the callback function.
		/// </summary>
		/// <param name="context">Android Context object pointing to the current app</param>
		/// <param name="url">Uri to pull the image from</param>
		/// <param name="callback">Communications callback. Will receive the result of the file pulled from the URL.</param>
		public static void GetImageAtUrl(Context context, Uri url, Action<Bitmap> callback)
		{
			Java.IO.File file = GetFile(context, UrlToFileName(url));

			if (file.Exists())
			{
				Logger.L(TAG, "Retreived from the storage: " + url.AbsoluteUri);
				var bitmap = BitmapFactory.DecodeFile(file.AbsolutePath);
				callback(bitmap);
			}
			else
			{
				WebClient client = new WebClient();

				// when the download is successful we save the data as a byte array and send it back to our callback.
				client.DownloadDataCompleted += (s, e) =>
				{
                    client.Dispose();
                    if (e.Error != null)
                    {
                        Logger.L(TAG, $"Received an error downloading image from url. Url: {url.AbsoluteUri}. Exception: {e.Error.Message}");
                        callback(null);
                    }
				    else if (e.Result != null)
				    {
					    byte[] result = e.Result;

					    // cache the data in the file system so we don't have to go to the website again this session/next time the activity  displays.
					    IO.File.WriteAllBytes(file.AbsolutePath, result);
					    Logger.L(TAG, "Retreived from the interwebs: " + url.AbsoluteUri);
					    var bitmap = BitmapFactory.DecodeByteArray(result, 0, result.Length);
					    callback(bitmap);
				    }
					else
					{
						Logger.L(TAG, $"Failed to retreive from the interwebs: " + url.AbsoluteUri);
						callback(null);
					}
				};

				client.DownloadDataAsync(url);
			}
		}

		/// <summary>
		/// Download an image from a URL. Save the file to temporary storage first if the
		/// file does not exist. Otherwise, send it to the callback function.
		/// </summary>
		/// <param name="url">Uri to pull the image from</param>
		/// <param name="callback">Communications callback. Will receive the result of the file pulled from the URL. null if there is any issue</param>
		public static void GetImageAtUrlByte(Uri url, Action<byte[]> callback)
		{
            Context context = Android.App.Application.Context;

		    GetImageAtUrl(context, url, callback);
		}

		/// <summary>
		/// Download an image from a URL. Save the file to temporary storage first if the
		/// file does not exist. Otherwise, send it to the callback function.
		/// </summary>
		/// <param name="url">Uri to pull the image from</param>
		/// <param name="callback">Communications callback. Will receive the result of the file pulled from the URL. null if there is any issue</param>
		public static void GetImageAtUrl(Context context, Uri url, Action<byte[]> callback)
		{
			if (url == null || url.Host == null || url.AbsolutePath == null)
			{
				if (callback != null)
					callback(null);
				return;
			}

			Java.IO.File file = GetFile(context, UrlToFileName(url));

			if (file.Exists())
			{
				Logger.L(TAG, "Retreived from the storage: " + url.AbsoluteUri);
				FileInputStream fis = new FileInputStream(file);
				byte[] buffer = new byte[file.Length()];
				try
				{
					fis.Read(buffer);
				}
				finally
				{
					fis.Close();
				}
				callback(buffer);
			}
			else
			{
				WebClient client = new WebClient();

				// when the download is successful we save the data as a byte array and send it back to our callback.
				client.DownloadDataCompleted += (s, e) =>
                {
                    client.Dispose();
                    if (e.Error != null)
                    {
                        Logger.L(TAG, $"Received an error downloading image from url. Url: {url.AbsoluteUri}. Exception: {e.Error.Message}");
                        callback(null);
                    }
                    else if (e.Result != null)
				    {
					    byte[] result = e.Result;

					    // cache the data in the file system so we don't have to go to the website again this session/next time the activity  displays.
						IO.File.WriteAllBytes(file.AbsolutePath, result);
						Logger.L(TAG, "Retreived from the interwebs: " + url.AbsoluteUri);
						callback(e.Result);
					} else
					{
						Logger.L(TAG, "Failed to retreive from the interwebs: " + url.AbsoluteUri);
						callback(null);
					}
				};

				client.DownloadDataAsync(url);
			}
		}
		#endregion

		private static Java.IO.File GetFile(Context context, string imgFileName)
		{
			Java.IO.File file = new Java.IO.File(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), imgFileName);

			return file;
		}
    }
}
