/*
 * A RelativeLayout that also serves as a cross-platform view and container, so it can be placed
 * and filled through the shared interfaces. Children are added by asking each child for its
 * Android view. GetContainedView with the default index returns the layout itself, which lets one
 * container nest inside another.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace bellalio
{
	public class CrossContainer : RelativeLayout, ICrossView, ICrossContainer
	{
		public CrossContainer (Context context) : base (context)
		{}
		public CrossContainer (Context context, IAttributeSet attrs) : base (context, attrs)
		{}
		public CrossContainer (Context context, IAttributeSet attrs, int style) : base (context, attrs, style)
		{}
		//required for inheritance
		public CrossContainer(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{}

		#region ICrossViewImplementation
		public bool Hidden {
			// Only Invisible reads as hidden, so a Gone container reports false. Setting true uses
			// Invisible, which keeps the container's layout space.
			get { return this.Visibility == Android.Views.ViewStates.Invisible; }
			set { this.Visibility = value ? Android.Views.ViewStates.Invisible : Android.Views.ViewStates.Visible; }
		}

		public virtual float PositionX {
			// GetX is the layout position plus any translation applied to the view.
			get { return this.GetX(); }
		}

		public virtual float PositionY {
			get { return this.GetY(); }
		}

		public void AddChild (ICrossView child)
		{
			AddView (child.GetContainedView (-1));
		}

		int ICrossContainer.Width {
			get { return this.Width; }
		}

		int ICrossContainer.Height {
			get { return this.Height; }
		}

		public override int ChildCount {
			get { return base.ChildCount; }
		}

		#endregion

		public virtual Android.Views.View GetContainedView (int index = -1)
		{
			// An index of -1 returns the container itself; any other index returns that child, or
			// null when it is out of range.
			if (index == -1)
				return this;

			return this.GetChildAt (index);
		}

	}
}
