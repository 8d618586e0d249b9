/*
 * Wraps an Android ImageView for the cross-platform image interface and keeps the last CrossImage
 * assigned to it. Size and centre come from that CrossImage's dimensions, not from the view's
 * layout size, so Center and the width and height getters need Image to be set first. Both
 * UI-thread helpers queue their work on the main looper through a new Handler and return before it
 * runs.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using Object = Java.Lang.Object;

namespace bellalio
{
    public class CrossImageView : ICrossView, ICrossImageView
	{
		CrossImage _image;

		public CrossImageView (ImageView imageView)
		{
			ImageView = imageView;
		}

		public void RunOnUiThread(Action uiCode)
		{
			var h = new Handler (ImageView.Context.MainLooper);
			h.Post (uiCode);
		}

		public void RunImmediatelyOnUiThread(Action uiCode)
		{
			var h = new Handler (ImageView.Context.MainLooper);
			h.Post (uiCode);
		}

		public CrossImage Image {
			get { 
				return _image; 
			}
			set {
				_image = value;

				// Relies on CrossImage's conversion to BitmapDrawable, and the view shows the
				// image as soon as it is assigned.
				this.ImageView.SetImageDrawable ((BitmapDrawable)value);
			}
		}

		public ImageView ImageView {
			get;
			set;
		}

		public void ImageFromFile(string path)
		{
			// Loads the image by path, using the view's resources and package name.
			Image = new CrossImage (path, 
				ImageView.Context.Resources, 
				ImageView.Context.PackageName);

			ImageView.SetImageBitmap (Image.Image);
		}

		public void ImageFromFile(string path, int reqWidth, int reqHeight)
		{
			Image = new CrossImage (path, 
				ImageView.Context.Resources, 
				ImageView.Context.PackageName, 
				reqWidth, reqHeight);

			ImageView.SetImageBitmap (Image.Image);
		}

		public float GetCenterX()
		{
			// Adds half the image width to the left edge, so x 100 with a 40-wide image gives 120.
			return ImageView.GetX () + this.GetWidth () / 2;
		}

		public float GetCenterY()
		{
			return ImageView.GetY () + this.GetHeight () / 2 ;
		}

		void SetCenterX (float val)
		{
			// Inverse of GetCenterX: centre 120 with width 40 moves the left edge to 100.
			ImageView.SetX (val - this.GetWidth () / 2);
		}

		void SetCenterY (float val)
		{
			ImageView.SetY (val - this.GetHeight () / 2);
		}

		public float GetWidth()
		{
			return this.Image.GetWidth ();
		}

		public float GetHeight()
		{
			return this.Image.GetHeight ();
		}

		public void SetFrame(CrossRectF rect)
		{
		}

		public System.Drawing.PointF Center { 
			get { 
				return new System.Drawing.PointF (GetCenterX(), GetCenterY()); 
			} 
			set {
				SetCenterX(value.X);
				SetCenterY(value.Y);
			}
		}

		public bool Visibility {
			get { 
				return ImageView.Visibility == ViewStates.Visible; 
			}
			set {
				// False makes the view Invisible, so it keeps its layout space. Both Gone and
				// Invisible read as not visible.
				ImageView.Visibility = value ? ViewStates.Visible : ViewStates.Invisible;
			}
		}

		#region ICrossView implementation
		public View GetContainedView (int index = 0)
		{
			// The index is not used; the wrapped ImageView is always returned.
			return ImageView;
		}
		#endregion

		public static implicit operator CrossImageView (ImageView imageView)
		{
			return new CrossImageView (imageView);
		}
		public static implicit operator ImageView (CrossImageView imageView)
		{
			return imageView.ImageView;
		}
	}
}
