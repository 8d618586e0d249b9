// Stand-in for Android.Animation.ObjectAnimator: nothing is drawn, so when the animation's time is
// up (on the UI thread) the property takes its last value (translationX/Y, alpha) and AnimationEnd
// is told.
namespace Android.Animation
{
	public class ObjectAnimator : Java.Lang.Object
	{
		readonly Android.Views.View target;
		readonly string property;
		readonly float[] values;

		ObjectAnimator (Android.Views.View target, string property, float[] values) { this.target = target; this.property = property; this.values = values; }

		public static ObjectAnimator OfFloat (Java.Lang.Object target, string propertyName, params float[] values)
		{
			return new ObjectAnimator (target as Android.Views.View, propertyName, values);
		}

		public long Duration { get; private set; }
		public ObjectAnimator SetDuration (long duration) { Duration = duration; return this; }

		public event System.EventHandler AnimationEnd;

		public void Start ()
		{
			new Android.OS.Handler ().PostDelayed (() => {
				if (target != null && values.Length > 0) {
					float end = values [values.Length - 1];
					switch (property) {
					case "translationX": target.TranslationX = end; break;
					case "translationY": target.TranslationY = end; break;
					case "alpha": target.Alpha = end; break;
					}
				}
				AnimationEnd?.Invoke (this, System.EventArgs.Empty);
			}, Duration);
		}
	}
}
