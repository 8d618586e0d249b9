using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Util;
using bellalio;

namespace FitnessBandCore
{
	/// <summary>
	/// Graphical dashboard distance chart view
	/// </summary>
	public class DashboardChartView : RelativeLayout
	{
		Context context;
		ImageView chartImageView;

		/// <summary>
		/// Maximum number of dots to appear in the chart view
		/// </summary>
		readonly int MAX_DOTS = 32;

		/// <summary>
		/// Amount of degrees used to draw each dot in the chart
		/// </summary>
		readonly float DEGREES_PER_DOT = 5.005f;

		/// <summary>
		/// Ratios used to draw chart
		/// </summary>
		readonly float X_RATIO = 0.49619773f;
		readonly float Y_RATIO = 0.48100016f;
		readonly float RADIUS_RATIO = 0.37528518f;
		readonly float DOT_RATIO = 0.014057035f;

		/// <summary>
		/// Dot radius in the chart
		/// </summary>
		float dotRadius;

		/// <summary>
		/// Center x and y coordinates of the chart
		/// </summary>
		float chartCenterX;
		float chartCenterY;

		/// <summary>
		/// Current dot's width and height
		/// </summary>
		float dotSize;

		CrossColor greenDotColor = CrossColor.Named99CCFF;

		CrossColor blueDotColor = CrossColor.Named33CCFF;

		public DashboardChartView(Context context)
			: base(context)
		{
			Initialize(context);
		}

		public DashboardChartView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Initialize(context);
		}

		public DashboardChartView(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
			Initialize(context);
		}

		void Initialize(Context context)
		{
			View.Inflate(context, Resource.Layout.DashboardChartView, this);
			chartImageView = FindViewById<ImageView>(Resource.Id.chartImageView);
			this.context = context;
			SetBackgroundColor(CrossColor.White);
			CurrentNumOfDots = 0;
			DesignatedAmountofDots = 0;
			SetCirclePoints(new CrossRectF(GetX(), GetY(), Width, Height));
		}

		protected override void OnDraw(Canvas canvas)
		{
			CrossCanvas xCanvas = new CrossCanvas(canvas);
			xCanvas.Canvas.DrawColor(CrossColor.White);
			Draw(xCanvas);
		}

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);
			SetCirclePoints(new CrossRectF(GetX(), GetY(), Width, Height));
		}

		void DrawImage(CrossCanvas canvas)
		{
			chartImageView.Draw(canvas.Canvas);
			canvas.FlipImage(false, true);
			canvas.Translate(0, -canvas.Canvas.ClipBounds.Height());
			canvas.Paint.AntiAlias = true;
		}

		/// <summary>
		/// Get/Set the current number of dots to render
		/// </summary>
		public int CurrentNumOfDots
		{
			get;
			set;
		}

		/// <summary>
		/// Amount of dots to be rendered on the chart
		/// </summary>
		public int DesignatedAmountofDots
		{
			get;
			set;
		}

		/// <summary>
		/// Draw the dashboard's distance chart
		/// </summary>
		/// <param name="canvas">CrossCanvas to draw on</param>
		public void Draw(CrossCanvas canvas)
		{
			// Draw chart image
			DrawImage(canvas);

			// Draw chart content
			canvas.SetDrawingMode(PathDrawingMode.FILL_STROKE);
			canvas.SetLineWidth(1);

			if (CurrentNumOfDots >= 0)
			{
				for (int i = 0; i < CurrentNumOfDots && i <= MAX_DOTS; i++)
				{
					canvas.SetCrossFillColor(blueDotColor);
					canvas.SetStrokeColor(blueDotColor);
					DrawDot(i, canvas);
				}
			}
			else
			{
				for (int i = 0; i > CurrentNumOfDots && i >= -MAX_DOTS; i--)
				{
					canvas.SetCrossFillColor(greenDotColor);
					canvas.SetStrokeColor(greenDotColor);
					DrawDot(i, canvas);
				}
			}

			canvas.DrawPath(PathDrawingMode.FILL_STROKE);

			DrawWhiteDot(canvas);
		}

		void DrawDot(int i, CrossCanvas canvas)
		{
			float degreesRadians = (float)(Math.PI / 2) - DEGREES_PER_DOT * i * (float)(Math.PI / 180);
			float dotCenterX = chartCenterX + (float)Math.Cos((double)degreesRadians) * dotRadius;
			float dotCenterY = chartCenterY + (float)Math.Sin((double)degreesRadians) * dotRadius;
			int x = (int)dotCenterX;
			int y = (int)dotCenterY;
			int radius = (int)dotSize;

			canvas.DrawCircle(x - radius, y - radius, x + radius, y + radius);
		}

		void DrawWhiteDot(CrossCanvas canvas)
		{
			CrossColor whiteDotColor = CrossColor.White;
			canvas.SetCrossFillColor(whiteDotColor);
			canvas.SetStrokeColor(whiteDotColor);
			DrawDot(CurrentNumOfDots, canvas);
			canvas.DrawPath(PathDrawingMode.FILL_STROKE);
		}

		void SetCirclePoints(CrossRectF rect)
		{
			dotRadius = rect.GetWidth() * RADIUS_RATIO;
			chartCenterX = rect.GetWidth() * X_RATIO;
			chartCenterY = rect.GetHeight() * Y_RATIO;
			dotSize = rect.GetWidth() * DOT_RATIO;
		}
	}
}
