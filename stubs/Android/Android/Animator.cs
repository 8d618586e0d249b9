// Stand-in for Android.Animation.ObjectAnimator: nothing is drawn, so when the animation's time is
// up (on the UI thread) the property (translationX, alpha, Progress…: the target's property of that
// name) takes its last value and AnimationEnd is told; End jumps there at once.
using System;

namespace Android.Animation
{
	public interface ITimeInterpolator
	{
		float GetInterpolation (float input);
	}

	public class ObjectAnimator : Java.Lang.Object
	{
		readonly object target;
		readonly string property;
		readonly object end;
		int run;
		bool running;

		ObjectAnimator (object target, string property, object end) { this.target = target; this.property = property; this.end = end; }

		public static ObjectAnimator OfFloat (Java.Lang.Object target, string propertyName, params float[] values)
		{
			return new ObjectAnimator (target, propertyName, values.Length > 0 ? (object)values [values.Length - 1] : null);
		}

		public static ObjectAnimator OfInt (Java.Lang.Object target, string propertyName, params int[] values)
		{
			return new ObjectAnimator (target, propertyName, values.Length > 0 ? (object)values [values.Length - 1] : null);
		}

		public long Duration { get; private set; }
		public ObjectAnimator SetDuration (long duration) { Duration = duration; return this; }
		ITimeInterpolator interpolator;
		/// <summary>The curve the value would follow; only the end value is ever set here.</summary>
		public void SetInterpolator (ITimeInterpolator value) { interpolator = value; }

		public event EventHandler AnimationEnd;
		public bool IsRunning { get { lock (this) return running; } }

		public void Start ()
		{
			int mine;
			lock (this) {
				running = true;
				mine = ++run;
			}
			new Android.OS.Handler ().PostDelayed (() => Finish (mine), Duration);
		}

		/// <summary>Ends a running animation now: the property takes its last value.</summary>
		public void End ()
		{
			int mine;
			lock (this)
				mine = run;
			Finish (mine);
		}

		void Finish (int which)
		{
			lock (this) {
				if (!running || which != run)
					return;
				running = false;
			}
			if (target != null && end != null && !string.IsNullOrEmpty (property)) {
				var p = target.GetType ().GetProperty (char.ToUpperInvariant (property [0]) + property.Substring (1));
				if (p != null && p.CanWrite)
					p.SetValue (target, Convert.ChangeType (end, p.PropertyType));
			}
			AnimationEnd?.Invoke (this, EventArgs.Empty);
		}
	}
}
