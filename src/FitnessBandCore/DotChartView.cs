using System;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using bellalio;

namespace FitnessBandCore
{
	/// <summary>
	/// view for drawing stats dot charts
	/// </summary>
	public class DotChartView : CrossView, IDotChartView
	{
		List<float> dataPoints = new List<float>();
		float maxDataValue = 1;
		string mainImage;
		List<string> sideImages;
		Dictionary<string,CrossImage> images;
		string topStartImg;
		string topEndImg;

		public int topImageHeight;

		/// <summary>
		/// Whether to apply specific formatting for the view it is in
		/// </summary>
		bool statsScreen = false;

		bool upsideDown = false;

        float startX;
        float offsetX;
        float minDots;
        float maxDots;

		bool useViewHeight = false;


        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandCore.DotChartView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
		public DotChartView(Context context) : base(context) 
		{
			ResetValues ();
			Init ();
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandCore.DotChartView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attrs.</param>
		public DotChartView(Context context, IAttributeSet attrs): base(context, attrs)
		{
			ResetValues ();
			Init ();
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandCore.DotChartView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attrs.</param>
        /// <param name="style">Style.</param>
		public DotChartView(Context context, IAttributeSet attrs, int style): base(context, attrs, style)
		{
			ResetValues ();
			Init ();
		}

		void Init ()
		{
			Touch += (sender, e) => OnTouch(e.Event);
		}

        /// <summary>
        /// Raises the touch event.
        /// </summary>
        /// <param name="e">Motion Event</param>
		public void OnTouch (MotionEvent e)
		{
			bool _ = base.OnTouchEvent (e);
			switch(e.Action)
			{
			case MotionEventActions.Up:
			case MotionEventActions.Cancel:
				if (ScrubberDelegate != null)
				{
					ScrubberDelegate.UserStoppedTouchingChart(this);
				}
				break;
			case MotionEventActions.Down:
			case MotionEventActions.Move:
				if (ScrubberDelegate != null)
				{
					ScrubberDelegate.UserTouchedChart(this, new System.Drawing.PointF(e.GetX(), e.GetY()));
				}
				break;
			}
		}

        /// <summary>
        /// Draw the specified canvas.
        /// </summary>
        /// <param name="canvas">Canvas.</param>
		public override void Draw (Canvas canvas)
		{
			base.Draw (canvas);
			CrossCanvas canvasWrapper = new CrossCanvas (canvas);
			canvasWrapper.Paint.AntiAlias = true;
			Draw (canvasWrapper);
		}

        /// <summary>
        /// Gets an image from the specified file path, wrapped in a CrossImage object
        /// </summary>
        /// <returns>CrossImage</returns>
        /// <param name="path">Path of the image file</param>
		public CrossImage FromFile(string path)
		{
			return new bellalio.CrossImage (path, Resources, Context.PackageName);
		}

        /// <summary>
        /// Redraw this instance.
        /// </summary>
		public void Redraw () 
		{
			RequestLayout ();
			Invalidate ();
		}

        /// <summary>
        /// Creates an inverted image of the specified image.
        /// </summary>
        /// <returns>Inverted CrossImage</returns>
        /// <param name="img">Image</param>
		public CrossImage CreateFlippedImage(CrossImage img)
		{
			Matrix matrix = new Matrix();
			matrix.PostRotate(180);
			var btm = Bitmap.CreateBitmap(img.Image, 0, 0, (int)img.GetWidth(), (int)img.GetHeight(), matrix, true);
			return new CrossImage(btm);
		}

        /// <summary>
        /// Fires events as notifications to whether the user has paused on an index in the scrubber
        /// </summary>
        /// <value>The scrubber delegate.</value>
		public DotChartScrubberDelegate ScrubberDelegate{ get; set; }

		private void ResetValues()
		{
			upsideDown = false;
			images = new Dictionary<string, CrossImage>();
			sideImages = new List<string>();
			mainImage = string.Empty;
			dataPoints = new List<float>();
			maxDataValue = 1;
			startX = 0;
			offsetX = 50;
			useViewHeight = false;
			topStartImg = string.Empty;
			topEndImg = string.Empty;
		}

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="maxValue">Max value.</param>
        /// <param name="minDots">Minimum number of dots to draw.</param>
        /// <param name="maxDots">Max number of dots to draw.</param>
        /// <param name="statsScreen">If set to <c>true</c>, will apply special formatting for specific views in specific screens.</param>
		public void SetData(List<float> data, float maxValue, float minDots, float maxDots, bool statsScreen = false)
        {
            this.minDots = minDots;
            this.maxDots = maxDots;
            this.statsScreen = statsScreen;
			for (int i = 0; i < data.Count; i++)
			{
				if (data[i] > maxValue)
				{
					data[i] = maxValue;
				}
			}
			dataPoints = data;
			maxDataValue = maxValue;
            sideImages = new List<string>();
			foreach ( var d in this.dataPoints)
			{
				sideImages.Add(string.Empty);
			}
        }

        /// <summary>
        /// Sets the main image, which is added to the dictionary of images
        /// </summary> 
        /// <param name="img">Image_</param>
		public void SetMainImage(string img)
        {
            this.mainImage = img;
			AddImage(img);

        }
			
        /// <summary>
        /// Sets the side image, which is added to the dictionary of images
        /// </summary>
        /// <param name="img">Image.</param>
        /// <param name="indexes">the indexes on which to place the image</param>
		public void SetSideImage(string img, List<int> indexes)
		{
			AddImage(img);
			foreach (var i in indexes) 
			{
				this.sideImages[i] = img;
			}
		}

        /// <summary>
        /// Sets the top start image.
        /// </summary>
        /// <param name="Img">Image</param>
		public void SetTopStartImg(string Img)
        {
			topStartImg = Img;
        }

        /// <summary>
        /// Sets the top end image.
        /// </summary>
        /// <param name="Img">Image</param>
		public void SetTopEndImg(string Img)
        {
			topEndImg = Img;
        }

        /// <summary>
        /// Loads the image from the specified file path and adds it to the dictionary
        /// </summary>
        /// <param name="img">Path of the image file</param>
		public void AddImage(string img)
		{
			if (!string.IsNullOrEmpty(img) && !images.ContainsKey(img))
			{
				images.Add(img, FromFile (img));
			}
		}

        /// <summary>
        /// Add the image to the dictionary
        /// </summary>
        /// <param name="img">The key to associate with the image</param>
        /// <param name="resource">The image</param>
		public void AddImage(string img, CrossImage resource)
		{
			if (!string.IsNullOrEmpty(img) && !images.ContainsKey(img))
			{
				images.Add(img, resource);
			}
		}

        /// <summary>
        /// Sets whether the canvas should draw itself upside down; typically because of a flipped parent view
        /// </summary>
        /// <param name="shouldBeUpsideDown">If set to <c>true</c>, should be upside down.</param>
		public void SetUpsideDown(bool shouldBeUpsideDown)
        {
            this.upsideDown = shouldBeUpsideDown;
        }

        /// <summary>
        /// Sets whether to use a percentage of the view's height, instead of the calculated percentage based on value/minimum value/etc.
        /// </summary>
        /// <param name="shouldUseViewHeight">If set to <c>true</c>, should use view height.</param>
		public void SetUseViewHeight(bool shouldUseViewHeight)
		{
			this.useViewHeight = shouldUseViewHeight;
		}

        /// <summary>
        /// Sets the starting X and horizontal offset for the dots
        /// </summary>
        /// <param name="x">The x start</param>
        /// <param name="offX">Horizontal offset between each dot</param>
		public void SetStartAndOffsetX(float x, float offX)
        {
            this.startX = x;
            this.offsetX = offX;
        }

        /// <summary>
        /// Draws this instance.
        /// </summary>
        /// <param name="canvas">Canvas</param>
        /// <param name="rect">Rect</param>
		public void Draw (CrossCanvas canvas, object rect = null)
		{
			float scale = 1;
			scale = 2;

			canvas.Clear(rect);

			if (!upsideDown)
			{
				canvas.FlipImage(false, true);
				canvas.Translate(0, -(canvas.GetHeight ()));
			}

			bool hasBeforeNonActive = false;
			bool hasAfterNonActive = false;
			
			for (int i = 0; i < dataPoints.Count; i++)
			{
				var data = dataPoints[i];
				var percent = data/maxDataValue;
				float imageFactor = (float)(statsScreen ? 2 : 2.3);
				var img = sideImages[i].Length == 0 ? mainImage : sideImages[i];
				hasBeforeNonActive = i > 0 ? sideImages[i-1].Length == 0 : false;
				hasAfterNonActive = i < dataPoints.Count - 1 ? sideImages[i + 1].Length == 0 : false;

				if (img == null || img.Length == 0)
				{
					continue;
				}
				
				string flippedImg = img + "_flipped";
				if (!images.ContainsKey (flippedImg))
				{
					AddImage(flippedImg, CreateFlippedImage(images[img]));
				}
				CrossImage image = images[flippedImg];
				float vRatio = canvas.GetHeight() / image.GetHeight();

				float imgWidth = image.GetWidth() / imageFactor * scale * vRatio;

				float numberRange = maxDots - minDots;
				float flooredRangeRatio = (float)(Math.Round((double)percent * numberRange))/ (float)maxDots + (float)minDots / (float)maxDots;

				float height = (float)Math.Round(image.GetHeight() / imageFactor * flooredRangeRatio * scale * vRatio);
				if (useViewHeight) height = (float)Math.Round(canvas.GetHeight() * flooredRangeRatio);

				float y = 0;

				if (dataPoints.Count > 1)
					offsetX = (canvas.GetWidth() - 2 * startX - dataPoints.Count * imgWidth) / (dataPoints.Count - 1) + imgWidth ;
				float x = startX + i * offsetX;

				canvas.Save();

				canvas.ClipRect(x, y, imgWidth, height);

				canvas.DrawImage (image, x, 0, vRatio * scale * image.GetWidth() / imageFactor, vRatio * scale * image.GetHeight() / imageFactor);

				canvas.Restore();
				CrossImage startEndFlippedImage = null;
				if(hasBeforeNonActive && !string.IsNullOrEmpty(topStartImg))
				{
					startEndFlippedImage = CreateFlippedImage (FromFile (topStartImg));
					topImageHeight = (int) startEndFlippedImage.GetHeight ();
				}	
				else if(hasAfterNonActive && !string.IsNullOrEmpty(topEndImg))
				{
					startEndFlippedImage = CreateFlippedImage(FromFile(topEndImg));
					topImageHeight = (int) startEndFlippedImage.GetHeight();
				}
				//Pivot of start/end dash
				float startEndY = startEndFlippedImage != null ? canvas.GetHeight() - startEndFlippedImage.GetHeight() * 1.6f : 0;

				if (!string.IsNullOrEmpty(topStartImg) && hasBeforeNonActive && startEndFlippedImage != null)
				{
					canvas.DrawImage(startEndFlippedImage, x, startEndY, vRatio * scale * startEndFlippedImage.GetWidth() / 2, vRatio * scale * startEndFlippedImage.GetHeight() / 2);
					hasBeforeNonActive = false;
				}
				else if (!string.IsNullOrEmpty(topEndImg) && hasAfterNonActive && startEndFlippedImage != null)
				{
					canvas.DrawImage(startEndFlippedImage, x, startEndY, vRatio * scale * startEndFlippedImage.GetWidth() / 2, vRatio * scale * startEndFlippedImage.GetHeight() / 2);
					hasAfterNonActive = false;
				}
			}
		}

        /// <summary>
        /// Gets a start x
        /// </summary>
        /// <returns>Start x</returns>
		public float GetStartX()
		{
			return startX;
		}

        /// <summary>
        /// Gets offset x
        /// </summary>
        /// <returns>Offset x</returns>
		public float GetOffsetX()
		{
			return offsetX;
		}
	}
}
