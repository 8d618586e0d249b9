/*
 * Turns vertical drags on a view into a pull-to-refresh gesture, with positions measured as
 * fractions of the view's measured height. A press counts only strictly between the start and goal
 * fractions. Moves then translate the view to follow the accumulated drag, report progress, and
 * raise TargetReachedEvent once the drag passes the goal. Release animates the view back to the
 * start, and the end of that animation clears the notified flag and raises SlideFinishedEvent.
 */
using System;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace FitnessBandAndroid
{
	public class RefreshControl
	{
		private readonly float StartPosition;
		private readonly float GoalPosition;
		private readonly int progressSegment;
		private readonly bool notifyOnce;

		private View view;
		private bool isValidSlideArea;
		private bool isAnimating;
		private float prevY;
		private float startY;
		private float prevStartY;
		private bool hasNotified;

		/// <summary>
		/// minScroll and maxScroll are fractions of the view's height. The constructor subscribes
		/// to the view's Touch event and gives three callbacks empty delegates, leaving
		/// SlideFinishedEvent null until assigned.
		/// </summary>
		public RefreshControl (View view, float maxScroll, float minScroll = 0, int progressSegment = 1, bool notifiyTargetOnce = true)
		{
			this.StartPosition = minScroll;
			this.GoalPosition = maxScroll;
			this.progressSegment = progressSegment;
			this.view = view;
			this.view.Touch += this.SlideToRefresh;
			this.notifyOnce = notifiyTargetOnce;

			this.SlideStartedEvent += delegate {
			
			};
			
			this.ProgressUpdatedEvent += delegate {
			
			};

			this.SlideReleaseEvent += delegate {
			
			};
		}

		
		public event EventHandler TargetReachedEvent;
		
		public delegate void SlideStateChangeDelegate();

		/// <summary>
		/// A settable delegate property, so assigning replaces every earlier handler rather than
		/// adding one.
		/// </summary>
		public SlideStateChangeDelegate SlideStartedEvent { get; set; }



		public delegate void ProgressUpdateDelegate(float progress);

		public ProgressUpdateDelegate ProgressUpdatedEvent { get; set; }



		public SlideStateChangeDelegate SlideReleaseEvent { get; set; }



		public SlideStateChangeDelegate SlideFinishedEvent { get; set; }
		
		public void SlideToRefresh (object sender, View.TouchEventArgs touchEventArgs)
		{
			var layout = view.LayoutParameters;
			
			// Divides by the view's height: a touch 150 px down a 600 px view gives 0.25.
			float currentY = touchEventArgs.Event.GetY() / view.MeasuredHeight;
			
			switch (touchEventArgs.Event.Action & MotionEventActions.Mask) {
				case MotionEventActions.Down:
					prevY = 0;
					startY = prevStartY = currentY;
					isValidSlideArea = (currentY > this.StartPosition) && (currentY < this.GoalPosition);
				  
					if (isValidSlideArea) {
						view.DrawingCacheEnabled = true;
						if (SlideStartedEvent != null) {
							SlideStartedEvent ();
						}
					}
					break;
				case MotionEventActions.Move:
					if (isValidSlideArea) {
						// The offset before this move, clamped into the start-to-goal range.
						var prev = prevY <= this.StartPosition ? this.StartPosition : prevY >= this.GoalPosition ? this.GoalPosition : prevY;
						// prevY accumulates drag distance since the press, starting from 0 rather
						// than from the touch position.
						prevY += (currentY - startY);
						startY = currentY;
		
						if (prevY >= this.StartPosition && prevY <= this.GoalPosition) {
							view.ClearAnimation ();
							
							isAnimating = false;
							var animation = new TranslateAnimation (Dimension.RelativeToParent, 
							                                        0.0f, Dimension.RelativeToParent, 
							                                        0.0f, Dimension.RelativeToParent, 
							                                        prev, 
							                                        Dimension.RelativeToParent, 
							                                        prevY);
							animation.Duration = 100;
							animation.RepeatCount = 0;
							animation.FillAfter = true;
							view.StartAnimation (animation);
							// Example: start 0, goal 0.5 and prevY 0.2 give progress 0.4, or 40
							// percent. With progressSegment 10 it is reported; with 3 it is
							// skipped, since 40 mod 3 is 1.
							var progress = ((prevY - this.StartPosition) / (this.GoalPosition - this.StartPosition));

							if (this.ProgressUpdatedEvent != null) {
								if (this.progressSegment < 1 || (int)(progress * 100) % this.progressSegment == 0) {
									this.ProgressUpdatedEvent (progress);
								}

							}
						} else if (prev == this.GoalPosition) {
							if ((this.notifyOnce && !this.hasNotified) || !notifyOnce) {
								if (TargetReachedEvent != null) {
									this.hasNotified = true;
									TargetReachedEvent (this, EventArgs.Empty);
								}
							}
						}
					}
					break;
				case MotionEventActions.Up:
					if (isValidSlideArea) {
						// While a return animation is running, a new release does not start
						// another.
						if (!this.isAnimating) {
							prevY = prevY < this.StartPosition ? this.StartPosition : prevY > this.GoalPosition ? this.GoalPosition : prevY;
							var animation = new TranslateAnimation (Dimension.RelativeToParent, 
							                                        0.0f, Dimension.RelativeToParent, 
							                                        0.0f, Dimension.RelativeToParent, 
							                                        prevY, 
							                                        Dimension.RelativeToParent, 
							                                        this.StartPosition);
							// Duration grows with the offset: prevY 0.3 returns over 600 ms.
							animation.Duration = (int)(1000 * (prevY * 2));
							animation.RepeatCount = 0;
							animation.FillAfter = true;
							animation.AnimationEnd += OnAnimationEnd;
							animation.AnimationStart += OnAnimationStart;
							animation.Start();
							view.ClearAnimation ();
							view.StartAnimation (animation);
						}
						
						if (SlideReleaseEvent != null) {
							SlideReleaseEvent ();
						}
					}
					
					break;
			}
		}

		private void OnAnimationStart (object sender, Animation.AnimationStartEventArgs e)
		{
			this.isAnimating = true;
		}
		
		private void OnAnimationEnd (object sender, Animation.AnimationEndEventArgs e)
		{
			this.isAnimating = false;
			this.hasNotified = false;
			
			if (this.SlideFinishedEvent != null) {
				this.SlideFinishedEvent();
			}
			view.ClearAnimation();
			view.DrawingCacheEnabled = false;
		}
	}
}
