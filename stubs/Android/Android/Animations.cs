// Stand-in for Android.Views.Animations: nothing is drawn, so an animation started on a view (or
// by Start) tells AnimationStart on the UI thread and, when its duration is up, AnimationEnd;
// clearing it from its view ends it at once. Animation resources are not in the tree: a loaded one
// runs for no time. Interpolators only name the curve.
using System;

namespace Android.Views.Animations
{
	public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }

	public interface IInterpolator : Android.Animation.ITimeInterpolator { }

	public class LinearInterpolator : Java.Lang.Object, IInterpolator
	{
		public float GetInterpolation (float input) { return input; }
	}

	public class Animation : Java.Lang.Object
	{
		int run;
		bool running;

		public long Duration { get; set; }
		public int RepeatCount { get; set; }
		public bool FillAfter { get; set; }

		public event EventHandler<AnimationStartEventArgs> AnimationStart;
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;

		/// <summary>Starts the animation (a running one goes on).</summary>
		public void Start () { Run (); }

		internal void Run ()
		{
			int mine;
			lock (this) {
				if (running)
					return;
				running = true;
				mine = ++run;
			}
			var handler = new Android.OS.Handler ();
			handler.Post (() => AnimationStart?.Invoke (this, new AnimationStartEventArgs (this)));
			handler.PostDelayed (() => End (mine), Duration);
		}

		/// <summary>Taken off its view: a running animation ends now.</summary>
		internal void Detach ()
		{
			int mine;
			lock (this)
				mine = run;
			End (mine);
		}

		void End (int which)
		{
			lock (this) {
				if (!running || which != run)
					return;
				running = false;
			}
			AnimationEnd?.Invoke (this, new AnimationEndEventArgs (this));
		}

		public class AnimationStartEventArgs : EventArgs
		{
			public AnimationStartEventArgs (Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}

		public class AnimationEndEventArgs : EventArgs
		{
			public AnimationEndEventArgs (Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}
	}

	/// <summary>Moves its view from one place to another (the values are kept; nothing moves on screen).</summary>
	public class TranslateAnimation : Animation
	{
		public TranslateAnimation (float fromXDelta, float toXDelta, float fromYDelta, float toYDelta)
			: this (Dimension.Absolute, fromXDelta, Dimension.Absolute, toXDelta, Dimension.Absolute, fromYDelta, Dimension.Absolute, toYDelta) { }

		public TranslateAnimation (Dimension fromXType, float fromXValue, Dimension toXType, float toXValue, Dimension fromYType, float fromYValue, Dimension toYType, float toYValue)
		{
			FromX = (fromXType, fromXValue);
			ToX = (toXType, toXValue);
			FromY = (fromYType, fromYValue);
			ToY = (toYType, toYValue);
		}

		public (Dimension type, float value) FromX { get; }
		public (Dimension type, float value) ToX { get; }
		public (Dimension type, float value) FromY { get; }
		public (Dimension type, float value) ToY { get; }
	}

	public static class AnimationUtils
	{
		/// <summary>The animation resource's file is not in the tree: an animation that runs for no time.</summary>
		public static Animation LoadAnimation (Android.Content.Context context, int id) { return new Animation (); }
	}
}
