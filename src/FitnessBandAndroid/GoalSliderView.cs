/*
 * A composite view that inflates the goalSliderView layout into itself and exposes its three text
 * labels, seek bar and icon as properties. When it is created from XML, the custom GoalSliderView
 * attributes set the label texts and the image. When it is built in code, the child views keep the
 * values from the layout.
 */
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using bellalio;

namespace FitnessBandAndroid
{
	public class GoalSliderView : RelativeLayout
	{
		public GoalSliderView (Context context)
			: base (context)
		{
			Initialize (context, null);
		}

		public GoalSliderView (Context context, IAttributeSet attrs)
			: base (context, attrs)
		{
			Initialize (context, attrs);
		}

		public GoalSliderView (Context context, IAttributeSet attrs, int defStyle)
			: base (context, attrs, defStyle)
		{
			Initialize (context, attrs);
		}

		public ProximaTextView Label {get;set;}
		public ProximaTextView Value{get;set;}
		public ProximaTextView Recommendation{get;set;}
		public SeekBar Slider {get;set;}
		public ImageView Image { get; set; }

		void Initialize (Context context, IAttributeSet attrs)
		{
			LayoutInflater inflater = (LayoutInflater)LayoutInflater.FromContext (context);
			// attachToRoot is true, so the inflated views become children of this RelativeLayout,
			// and the FindViewById calls below search them.
			inflater.Inflate (Resource.Layout.goalSliderView, this, true);

			Label = FindViewById<ProximaTextView> (Resource.Id.lblLabel);
			Value = FindViewById<ProximaTextView> (Resource.Id.lblValue);
			Recommendation = FindViewById<ProximaTextView> (Resource.Id.lblRecommendation);
			Slider = FindViewById<SeekBar> (Resource.Id.Slider);
			// The icon is found by the platform id Android.Resource.Id.Icon, not by an app id, so
			// the layout's image must carry that id.
			Image = FindViewById<ImageView> (Android.Resource.Id.Icon);

			if (attrs != null) 
			{
				TypedArray a = context.ObtainStyledAttributes (attrs, Resource.Styleable.GoalSliderView, 0, 0);
				try 
				{
					Label.Text = a.GetString (Resource.Styleable.GoalSliderView_goal_left_label);
					Value.Text = a.GetString (Resource.Styleable.GoalSliderView_goal_right_label);
					Recommendation.Text = a.GetString (Resource.Styleable.GoalSliderView_goal_extra_label);
					// If goal_image is not set, the transparentcolor drawable is used instead.
					Image.SetImageResource (a.GetResourceId (Resource.Styleable.GoalSliderView_goal_image, Resource.Drawable.transparentcolor));
					
				} finally 
				{
					// Recycle runs in finally, so the TypedArray is returned even when reading an
					// attribute throws. It must not be read after this.
					a.Recycle ();
				}
			}
		}
	}
}
