/*
 * A real Android View subclass that also implements the shared view interface, so it returns
 * itself as its contained view and hides by changing its own visibility. RunOnMainThread lets
 * callers on other threads post work to the UI thread through the view's Activity context.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Util;
using Android.Widget;
using Android.OS;

namespace bellalio
{
	/// <summary>
	/// Cross view.
	/// </summary>
	public class CrossView : View, ICrossView
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="bellalio.CrossView"/> class.
		/// </summary>
		/// <param name="context">Context.</param>
		public CrossView(Context context) : base(context)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="bellalio.CrossView"/> class.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="attrs">Attributes.</param>
		public CrossView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="bellalio.CrossView"/> class.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="attrs">Attributes.</param>
		/// <param name="style">Style.</param>
		public CrossView(Context context, IAttributeSet attrs, int style) : base(context, attrs, style)
		{
		}

		/// <summary>
		/// Gets the contained view.
		/// </summary>
		/// <returns>The contained view.</returns>
		/// <param name="index">Index.</param>
		public View GetContainedView(int index=0)
		{
			// The index is ignored, since this view contains only itself.
			return this as View ;
		}

		/// <summary>
		/// Gets or sets if view is hidden.
		/// </summary>
		/// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
		public bool Hidden { 
			get { 
				// Any state other than Visible, including Gone, counts as hidden, while the setter
				// only uses Invisible so the view keeps its layout space.
				return Visibility != ViewStates.Visible; } 
			set { 
				this.Visibility = value ? ViewStates.Invisible : ViewStates.Visible; } 
		}


		public virtual void RunOnMainThread(Action action)
		{
			// A null context or a null action makes the call do nothing.
			if (this.Context != null && action != null)
				(this.Context as Activity).RunOnUiThread(action);
		}
	}
}
