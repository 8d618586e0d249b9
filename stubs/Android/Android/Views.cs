// Stand-in for Android.Views: a real view tree with no renderer. Properties hold their values
// and events fire when the host taps or types (or presses a key: DispatchKeyEvent); Layout tells
// LayoutChange; a started view animation ends by itself after its duration. A view never laid out
// is measured as wide as a phone would make it (MeasuredWidth: its layout params, its parent's and
// its children's widths; no text metrics).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
	public enum TextAlignment { Inherit = 0, Gravity = 1, TextStart = 2, TextEnd = 3, Center = 4, ViewStart = 5, ViewEnd = 6 }

	public enum DescendantFocusability { BeforeDescendants = 0x20000, AfterDescendants = 0x40000, BlockDescendants = 0x60000 }

	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	[Flags]
	public enum GravityFlags { NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterVertical = 16, CenterHorizontal = 1, Center = 17, Start = 8388611, End = 8388613, FillVertical = 112, FillHorizontal = 7 }

	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, Mask = 255 }

	public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }

	public enum Keycode { Back = 4, Del = 67, Enter = 66, Menu = 82, Search = 84 }

	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent (KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
	}

	public class MotionEvent : Java.Lang.Object
	{
		public MotionEvent (MotionEventActions action, float x = 0, float y = 0) { Action = action; X = x; Y = y; }
		public MotionEventActions Action { get; }
		public float X { get; }
		public float Y { get; }
		public float GetX () { return X; }
		public float GetY () { return Y; }
		public float RawX { get { return X; } }
		public float RawY { get { return Y; } }
	}

	public class View : Java.Lang.Object
	{
		public View (Context context) { Context = context; }
		public View (Context context, IAttributeSet attrs) : this (context) { }
		public View (Context context, IAttributeSet attrs, int defStyle) : this (context) { }
		public View (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

		public Context Context { get; }
		public int Id { get; set; } = -1;
		public object Tag { get; set; }
		public virtual ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;
		public virtual bool Clickable { get; set; }
		public bool Focusable { get; set; }
		public bool FocusableInTouchMode { get; set; }
		public bool Selected { get; set; }
		public virtual float Alpha { get; set; } = 1f;
		public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
		public bool LongClickable { get; set; }
		public bool DrawingCacheEnabled { get; set; }
		static int nextGeneratedId = 1;
		/// <summary>A fresh id for a view made in code (below the range of the Resource ids).</summary>
		public static int GenerateViewId () { return System.Threading.Interlocked.Increment (ref nextGeneratedId); }
		public IViewParent Parent { get; internal set; }
		public Android.Content.Res.Resources Resources { get { return Context?.Resources ?? Android.Content.Res.Resources.Instance; } }
		public int Width { get; protected set; }
		public int Height { get; protected set; }
		/// <summary>The width the view was laid out or measured to, else the plain measure of PlainWidth.</summary>
		public int MeasuredWidth { get { return Width != 0 ? Width : PlainWidth (); } }
		public int MeasuredHeight { get { return Height; } }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public float TranslationX { get; set; }
		public TextAlignment TextAlignment { get; set; }
		float x, y;
		public float GetX () { return x; }
		public float GetY () { return y; }
		public void SetX (float value) { x = value; }
		public void SetY (float value) { y = value; }
		public float TranslationY { get; set; }
		public int ScrollX { get; protected set; }
		public int ScrollY { get; protected set; }
		public virtual Android.Graphics.Drawables.Drawable Background { get; set; }

		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<FocusChangeEventArgs> FocusChange;
		public event EventHandler<LayoutChangeEventArgs> LayoutChange;
		IOnKeyListener keyListener;

		public void SetOnKeyListener (IOnKeyListener listener) { keyListener = listener; }

		/// <summary>A key pressed while this view has the focus: its key listener is told.</summary>
		public virtual bool DispatchKeyEvent (KeyEvent e) { return keyListener != null && keyListener.OnKey (this, e.KeyCode, e); }

		/// <summary>The animation running on this view, if any.</summary>
		public Android.Views.Animations.Animation Animation { get; set; }

		public void StartAnimation (Android.Views.Animations.Animation animation)
		{
			Animation?.Detach ();
			Animation = animation;
			animation?.Run ();
		}

		public void ClearAnimation ()
		{
			Animation?.Detach ();
			Animation = null;
		}

		public virtual bool PerformClick ()
		{
			if (Click == null)
				return false;
			Click (this, EventArgs.Empty);
			return true;
		}

		public bool PerformLongClick ()
		{
			if (LongClick == null)
				return false;
			LongClick (this, new LongClickEventArgs (true));
			return true;
		}

		public virtual bool DispatchTouchEvent (MotionEvent e)
		{
			if (Touch != null) {
				var args = new TouchEventArgs (true, e);
				Touch (this, args);
				if (args.Handled)
					return true;
			}
			return OnTouchEvent (e);
		}

		/// <summary>
		/// Always false, unlike Android, where a clickable or long-clickable view handles the touch
		/// and performs the click when the finger lifts.
		/// </summary>
		public virtual bool OnTouchEvent (MotionEvent e) { return false; }
		public bool IsInEditMode { get { return false; } }
		protected virtual void OnDraw (Android.Graphics.Canvas canvas) { }
		/// <summary>
		/// Calls only OnDraw, whereas Android also draws the background, the children and the
		/// scroll bars.
		/// </summary>
		public virtual void Draw (Android.Graphics.Canvas canvas) { OnDraw (canvas); }
		/// <summary>
		/// Empty, unlike Android, where the default sets the measured size from the measure spec
		/// and the view's minimum size.
		/// </summary>
		protected virtual void OnMeasure (int widthMeasureSpec, int heightMeasureSpec) { }
		protected virtual void OnSizeChanged (int w, int h, int oldw, int oldh) { }
		protected virtual void OnLayout (bool changed, int left, int top, int right, int bottom) { }
		protected virtual void OnScrollChanged (int l, int t, int oldl, int oldt) { }
		protected virtual void OnAttachedToWindow () { }
		protected virtual void OnDetachedFromWindow () { }
		/// <summary>
		/// Sets Width and Height themselves, whereas Android keeps the measured size apart from the
		/// laid-out one.
		/// </summary>
		protected void SetMeasuredDimension (int measuredWidth, int measuredHeight) { Width = measuredWidth; Height = measuredHeight; }
		public void Measure (int widthMeasureSpec, int heightMeasureSpec) { OnMeasure (widthMeasureSpec, heightMeasureSpec); }
		/// <summary>
		/// Here changed is always true and OnSizeChanged is never called, whereas Android passes
		/// whether the bounds moved and calls OnSizeChanged when the size changes.
		/// </summary>
		public void Layout (int l, int t, int r, int b)
		{
			int ol = Left, ot = Top, or = Right, ob = Bottom;
			Left = l; Top = t; Right = r; Bottom = b; Width = r - l; Height = b - t;
			OnLayout (true, l, t, r, b);
			LayoutChange?.Invoke (this, new LayoutChangeEventArgs (this, l, t, r, b, ol, ot, or, ob));
		}
		public virtual void Invalidate () { }
		public virtual void PostInvalidate () { }
		public virtual void RequestLayout () { }
		bool focused;
		/// <summary>Takes the focus; the view is told (FocusChange) when it gains it, and when it loses it by ClearFocus.</summary>
		public bool RequestFocus () { if (!focused) { focused = true; FocusChange?.Invoke (this, new FocusChangeEventArgs (true)); } return true; }
		public Android.OS.IBinder WindowToken { get { return null; } }
		public static View Inflate (Context context, int resource, ViewGroup root) { return LayoutInflater.From (context).Inflate (resource, root); }
		public void ClearFocus () { if (focused) { focused = false; FocusChange?.Invoke (this, new FocusChangeEventArgs (false)); } }
		public bool Post (Action action) { new Android.OS.Handler ().Post (action); return true; }
		public bool PostDelayed (Action action, long delayMillis) { new Android.OS.Handler ().PostDelayed (action, delayMillis); return true; }
		public void SetPadding (int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
		public virtual void SetBackgroundColor (Android.Graphics.Color color) { Background = new Android.Graphics.Drawables.ColorDrawable (color); }
		public virtual void SetBackgroundResource (int resid) { Background = new Android.Graphics.Drawables.ResourceDrawable (resid); }
		public void SetBackgroundDrawable (Android.Graphics.Drawables.Drawable d) { Background = d; }
		/// <summary>
		/// Each call adds one more handler here, whereas in Android a new listener replaces the old
		/// one.
		/// </summary>
		public void SetOnTouchListener (IOnTouchListener listener) { Touch += (s, e) => e.Handled = listener.OnTouch (this, e.Event); }
		/// <summary>
		/// Adds a handler rather than replacing the listener, and unlike Android does not make the
		/// view clickable.
		/// </summary>
		public void SetOnClickListener (IOnClickListener listener) { Click += (s, e) => listener.OnClick (this); }
		/// <summary>
		/// OnScrollChanged is called even when the position does not change, whereas Android skips
		/// it then.
		/// </summary>
		public virtual void ScrollTo (int x, int y) { var ox = ScrollX; var oy = ScrollY; ScrollX = x; ScrollY = y; OnScrollChanged (x, y, ox, oy); }

		public T FindViewById<T> (int id) where T : View { return FindViewById (id) as T; }
		public virtual View FindViewById (int id) { return Id == id ? this : null; }
		public View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }

		public static int MeasureSpecMode (int spec) { return spec & unchecked((int)0xC0000000); }

		/// <summary>
		/// The width a phone's layout pass would give the view (there is none here): its fixed width;
		/// when it matches its parent, the parent's (the display's at the top), unless the parent lets
		/// it be as wide as its content (a horizontal scroll view); else as far as its children reach.
		/// Text is not measured: a leaf that wraps its content is 0 wide.
		/// </summary>
		int PlainWidth ()
		{
			int width = LayoutParameters?.Width ?? ViewGroup.LayoutParams.MatchParent;
			if (width >= 0)
				return width;
			var parent = Parent as ViewGroup;
			if (width == ViewGroup.LayoutParams.MatchParent && !(parent?.ChildWidthIsItsContent ?? false))
				return parent != null ? parent.MeasuredWidth - parent.PaddingLeft - parent.PaddingRight : Android.Util.DisplayMetrics.Default.WidthPixels;
			return (this as ViewGroup)?.ChildrenWidth () ?? 0;
		}

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs (bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs (bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public class LayoutChangeEventArgs : EventArgs
		{
			public LayoutChangeEventArgs (View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
			{
				V = v; Left = left; Top = top; Right = right; Bottom = bottom; OldLeft = oldLeft; OldTop = oldTop; OldRight = oldRight; OldBottom = oldBottom;
			}
			public View V { get; }
			public int Left { get; }
			public int Top { get; }
			public int Right { get; }
			public int Bottom { get; }
			public int OldLeft { get; }
			public int OldTop { get; }
			public int OldRight { get; }
			public int OldBottom { get; }
		}

		public interface IOnKeyListener
		{
			bool OnKey (View v, Keycode keyCode, KeyEvent e);
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs (bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; }
		}

		public interface IOnTouchListener
		{
			bool OnTouch (View v, MotionEvent e);
		}

		public interface IOnClickListener
		{
			void OnClick (View v);
		}

		public static class MeasureSpec
		{
			public static int GetSize (int measureSpec) { return measureSpec & 0x3FFFFFFF; }
			public static MeasureSpecMode GetMode (int measureSpec) { return (MeasureSpecMode)(measureSpec & unchecked((int)0xC0000000)); }
			public static int MakeMeasureSpec (int size, MeasureSpecMode mode) { return (size & 0x3FFFFFFF) | (int)mode; }
		}
	}

	public enum MeasureSpecMode { Unspecified = 0, Exactly = 0x40000000, AtMost = unchecked((int)0x80000000) }

	public interface IViewParent { }

	public class ViewGroup : View, IViewParent
	{
		readonly List<View> children = new List<View> ();
		public ViewGroup (Context context) : base (context) { }
		public ViewGroup (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public DescendantFocusability DescendantFocusability { get; set; }
		public bool ClipChildren { get; private set; } = true;
		public void SetClipChildren (bool clipChildren) { ClipChildren = clipChildren; }
		public ViewGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ViewGroup (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }

		public virtual int ChildCount { get { return children.Count; } }
		public View GetChildAt (int index) { return index >= 0 && index < children.Count ? children [index] : null; }
		public virtual void AddView (View child) { AddView (child, -1); }
		public virtual void AddView (View child, LayoutParams layoutParams) { child.LayoutParameters = layoutParams; AddView (child, -1); }
		public virtual void AddView (View child, int index, LayoutParams layoutParams) { child.LayoutParameters = layoutParams; AddView (child, index); }
		public virtual void AddView (View child, int width, int height) { AddView (child, new LayoutParams (width, height)); }
		public virtual void AddView (View child, int index)
		{
			// A child that already has a parent is moved here, whereas Android throws.
			if (child.Parent is ViewGroup old)
				old.RemoveView (child);
			if (child.LayoutParameters == null)
				child.LayoutParameters = GenerateDefaultLayoutParams ();
			if (index < 0 || index > children.Count)
				children.Add (child);
			else
				children.Insert (index, child);
			child.Parent = this;
		}
		public virtual void RemoveView (View child) { if (children.Remove (child)) child.Parent = null; }
		public virtual void RemoveAllViews () { foreach (var c in children) c.Parent = null; children.Clear (); }
		public void RemoveViewAt (int index) { RemoveView (children [index]); }
		public int IndexOfChild (View child) { return children.IndexOf (child); }

		public override View FindViewById (int id)
		{
			if (Id == id)
				return this;
			foreach (var child in children.ToArray ()) {
				var found = child.FindViewById (id);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// DispatchTouchEvent is not overridden, so touches never reach the children as they would
		/// in Android.
		/// </summary>
		public virtual bool OnInterceptTouchEvent (MotionEvent ev) { return false; }

		/// <summary>True where a child that matches this view's width is as wide as its content instead.</summary>
		internal virtual bool ChildWidthIsItsContent { get { return false; } }

		/// <summary>How far the children reach (with their margins, and this view's padding); children that match this view's width are left out.</summary>
		internal virtual int ChildrenWidth ()
		{
			int width = 0;
			foreach (var child in ShownChildren ())
				width = Math.Max (width, Margins (child) + child.MeasuredWidth);
			return PaddingLeft + width + PaddingRight;
		}

		internal IEnumerable<View> ShownChildren ()
		{
			foreach (var child in children)
				if (child.Visibility != ViewStates.Gone && child.LayoutParameters?.Width != LayoutParams.MatchParent)
					yield return child;
		}

		internal static int Margins (View child)
		{
			var margins = child.LayoutParameters as MarginLayoutParams;
			return margins == null ? 0 : margins.LeftMargin + margins.RightMargin;
		}
		/// <summary>The layout parameters a child added without any gets (each layout its own kind).</summary>
		protected virtual LayoutParams GenerateDefaultLayoutParams () { return new LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent); }

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;
			public LayoutParams (int width, int height) { Width = width; Height = height; }
			public LayoutParams (LayoutParams source) : this (source.Width, source.Height) { }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams (int width, int height) : base (width, height) { }
			public MarginLayoutParams (LayoutParams source) : base (source) { }
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			public void SetMargins (int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
		}
	}

	/// <summary>Reads Resources/menu/&lt;name&gt;.xml and adds its items (id, title) to the menu.</summary>
	public class MenuInflater : Java.Lang.Object
	{
		const string AndroidNs = "http://schemas.android.com/apk/res/android";
		readonly Context context;

		public MenuInflater (Context context) { this.context = context; }

		public void Inflate (int menuRes, IMenu menu)
		{
			var name = LayoutInflater.ResourceName ("menu", menuRes) ?? throw new Android.Content.Res.Resources.NotFoundException ("Menu resource ID #0x" + menuRes.ToString ("x"));
			var file = System.IO.Path.Combine (LayoutInflater.ResourceRoot, "menu", name + ".xml");
			int order = 0;
			// Descendants flattens nested items into this one menu, all in group 0, and only id
			// and title are read, whereas Android puts submenu items in their submenus and reads
			// icons, groups and other attributes.
			foreach (var item in System.Xml.Linq.XDocument.Load (file).Root.Descendants ("item")) {
				var id = (string)item.Attribute (System.Xml.Linq.XName.Get ("id", AndroidNs));
				var title = (string)item.Attribute (System.Xml.Linq.XName.Get ("title", AndroidNs)) ?? "";
				if (title.StartsWith ("@string/"))
					title = context.GetString (LayoutInflater.ResourceId ("string", title.Substring (8)));
				menu.Add (0, id == null ? 0 : LayoutInflater.ResourceId ("id", id.Substring (id.IndexOf ('/') + 1)), order++, title);
			}
		}
	}
}
