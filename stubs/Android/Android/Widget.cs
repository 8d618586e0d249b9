// Stand-in for Android.Widget: plain widgets that hold their values (a TextView its text, a
// CompoundButton its checked state) and raise their events when the host acts on them. List views,
// grids and spinners show a view per item of their adapter and read it again when the adapter
// tells it changed; a spinner's selection raises ItemSelected.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
		public FrameLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public FrameLayout (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams () { return new MarginLayoutParams (LayoutParams.MatchParent, LayoutParams.MatchParent); }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context) { }
		public LinearLayout (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public LinearLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public LinearLayout (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public Orientation Orientation { get; set; }
		public float WeightSum { get; set; }

		/// <summary>A horizontal row is as wide as its children side by side.</summary>
		internal override int ChildrenWidth ()
		{
			if (Orientation != Orientation.Horizontal)
				return base.ChildrenWidth ();
			int width = 0;
			foreach (var child in ShownChildren ())
				width += Margins (child) + child.MeasuredWidth;
			return PaddingLeft + width + PaddingRight;
		}
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams ()
		{
			return Orientation == Orientation.Vertical ? new LayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent) : new LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
		}

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (int width, int height, float weight) : base (width, height) { Weight = weight; }
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
		}
	}

	/// <summary>
	/// Unlike Android's HeaderViewListAdapter, which is built from lists of header and footer views
	/// plus the adapter and counts those views among its rows, this stub takes only the wrapped
	/// adapter and passes each call straight to it, so Count and positions are the wrapped
	/// adapter's own.
	/// </summary>
	public class HeaderViewListAdapter : Java.Lang.Object, IListAdapter
	{
		public HeaderViewListAdapter (IListAdapter adapter) { WrappedAdapter = adapter; }
		public IListAdapter WrappedAdapter { get; }
		public int Count { get { return WrappedAdapter.Count; } }
		public Java.Lang.Object GetItem (int position) { return WrappedAdapter.GetItem (position); }
		public long GetItemId (int position) { return WrappedAdapter.GetItemId (position); }
		public View GetView (int position, View convertView, ViewGroup parent) { return WrappedAdapter.GetView (position, convertView, parent); }
	}

	public enum Orientation { Horizontal = 0, Vertical = 1 }

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context) { }
		public RelativeLayout (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public RelativeLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public RelativeLayout (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams () { return new LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent); }

		/// <summary>Holds its rules (to a sibling's id, or true) and margins; nothing is laid out.</summary>
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public Dictionary<LayoutRules, int> Rules { get; } = new Dictionary<LayoutRules, int> ();
			public void AddRule (LayoutRules verb) { Rules [verb] = -1; }
			public void AddRule (LayoutRules verb, int anchor) { Rules [verb] = anchor; }
		}
	}

	public enum LayoutRules { LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7, AlignBottom = 8, AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15 }

	public class TextView : View
	{
		string text = "";
		public TextView (Context context) : base (context) { }
		public TextView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public TextView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public TextView (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		public virtual string Text {
			get { return text; }
			set {
				var before = text;
				text = value ?? "";
				// Setting the same text again raises no events here, whereas Android's setText
				// tells its text watchers on every call, even when the text is unchanged.
				if (before != text)
					OnTextChanged (text, 0, before.Length, text.Length);
			}
		}
		public Java.Lang.ICharSequence TextFormatted { get { return new Java.Lang.String (text); } set { Text = value?.ToString (); } }
		public void SetText (int resId) { Text = Context.GetString (resId); }
		public void SetText (string value, BufferType type) { Text = value; }
		public void SetText (Java.Lang.ICharSequence value, BufferType type) { Text = value?.ToString (); }
		public virtual float TextSize { get; set; } = 14f;
		/// <summary>
		/// The unit is ignored and the size is stored as given. On Android the size is converted to
		/// pixels by the unit, and TextSize then reads back pixels.
		/// </summary>
		public virtual void SetTextSize (ComplexUnitType unit, float size) { TextSize = size; }
		public Android.Graphics.Typeface Typeface { get; set; }
		/// <summary>
		/// The style argument is dropped and only the typeface is kept. Android applies the style
		/// to the typeface it sets.
		/// </summary>
		public virtual void SetTypeface (Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style) { Typeface = tf; }
		public Android.Graphics.Color CurrentTextColor { get; private set; }
		public Android.Content.Res.ColorStateList TextColors { get { return new Android.Content.Res.ColorStateList (CurrentTextColor); } }
		public virtual void SetTextColor (Android.Graphics.Color color) { CurrentTextColor = color; }
		/// <summary>
		/// On Android this draws a shadow behind the text; here nothing is kept.
		/// </summary>
		public void SetShadowLayer (float radius, float dx, float dy, Android.Graphics.Color color) { }
		public Android.Text.Layout Layout { get { return new Android.Text.StaticLayout (text, Paint, Math.Max (1, Width - PaddingLeft - PaddingRight), Android.Text.Layout.Alignment.AlignNormal, 1, 0, true); } }
		public GravityFlags Gravity { get; set; }
		public string Hint { get; set; }
		public string Error { get; set; }
		public int MaxHeight { get; private set; } = int.MaxValue;
		public int MaxWidth { get; private set; } = int.MaxValue;
		public void SetMaxWidth (int maxpixels) { MaxWidth = maxpixels; }
		/// <summary>A fixed width in pixels.</summary>
		public void SetWidth (int pixels) { Width = pixels; }
		public int Length () { return text.Length; }
		public Android.Text.Method.IKeyListener KeyListener { get; set; }
		public void SetMaxHeight (int maxHeight) { MaxHeight = maxHeight; }
		public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
		public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
		public Android.Text.InputTypes InputType { get; set; }
		public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
		public Android.Text.TextPaint Paint { get; } = new Android.Text.TextPaint ();
		/// <summary>
		/// This is always 1, however long the text is. On Android it is the number of lines in the
		/// laid-out text.
		/// </summary>
		public int LineCount { get { return 1; } }
		/// <summary>
		/// Android limits the view to one line when this is true; here the call changes nothing,
		/// and MaxLines keeps its value.
		/// </summary>
		public void SetSingleLine (bool singleLine) { }
		public virtual int MaxLines { get; private set; } = int.MaxValue;
		public virtual void SetMaxLines (int maxlines) { MaxLines = maxlines; }
		public virtual void SetLines (int lines) { MaxLines = lines; }
		public void SetLineSpacing (float add, float mult) { }
		public void SetIncludeFontPadding (bool includepad) { }
		public Android.Text.TextUtils.TruncateAt Ellipsize { get; set; }
		public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
		public event EventHandler<Android.Text.AfterTextChangedEventArgs> AfterTextChanged;
		public event EventHandler<EditorActionEventArgs> EditorAction;
		protected virtual void OnTextChanged (Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter) { }
		void OnTextChanged (string value, int start, int before, int after)
		{
			OnTextChanged (new Java.Lang.String (value), start, before, after);
			TextChanged?.Invoke (this, new Android.Text.TextChangedEventArgs (new Java.Lang.String (value), start, before, after));
			// Android passes the editable text to after-text-changed listeners; here they get
			// null.
			AfterTextChanged?.Invoke (this, new Android.Text.AfterTextChangedEventArgs (null));
		}
		public void OnEditorAction (Android.Views.InputMethods.ImeAction action) { EditorAction?.Invoke (this, new EditorActionEventArgs (true, action)); }
		/// <summary>A key pressed in the field: its key listener first, then the Enter key is an editor action with its key event.</summary>
		public override bool DispatchKeyEvent (KeyEvent e)
		{
			if (base.DispatchKeyEvent (e))
				return true;
			if (e.KeyCode != Keycode.Enter || EditorAction == null)
				return false;
			var args = new EditorActionEventArgs (true, Android.Views.InputMethods.ImeAction.Unspecified, e);
			EditorAction (this, args);
			return args.Handled;
		}

		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs (bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e = null) { Handled = handled; ActionId = actionId; Event = e; }
			public bool Handled { get; set; }
			public Android.Views.InputMethods.ImeAction ActionId { get; }
			/// <summary>The key that made the action; none for the keyboard's action button.</summary>
			public KeyEvent Event { get; }
		}
	}

	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { }
		public EditText (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public EditText (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		/// <summary>
		/// Android moves the cursor to the index; here the call does nothing.
		/// </summary>
		public void SetSelection (int index) { }
		/// <summary>A finger lifted on the field focuses it, then clicks it.</summary>
		public override bool OnTouchEvent (MotionEvent e) { if (e.Action == MotionEventActions.Up) { RequestFocus (); PerformClick (); } return true; }
	}

	public class Button : TextView
	{
		public Button (Context context) : base (context) { }
		public Button (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public Button (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public Button (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	/// <summary>A two-state button: Checked holds the state and tells CheckedChange; a tap toggles it.</summary>
	public class CompoundButton : Button
	{
		bool isChecked;
		public CompoundButton (Context context) : base (context) { }
		public CompoundButton (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public CompoundButton (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public CompoundButton (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		public virtual bool Checked {
			get { return isChecked; }
			set {
				if (isChecked == value)
					return;
				isChecked = value;
				CheckedChange?.Invoke (this, new CheckedChangeEventArgs (value));
			}
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public virtual void Toggle () { Checked = !Checked; }
		public override bool PerformClick () { Toggle (); base.PerformClick (); return true; }

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}
	}

	public class Switch : CompoundButton
	{
		public Switch (Context context) : base (context) { }
		public Switch (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public Switch (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public Switch (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public string TextOn { get; set; } = "";
		public string TextOff { get; set; } = "";
	}

	public class ImageButton : ImageView
	{
		public ImageButton (Context context) : base (context) { }
		public ImageButton (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class ImageView : View
	{
		public ImageView (Context context) : base (context) { }
		public ImageView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ImageView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public Android.Graphics.Drawables.Drawable Drawable { get; private set; }
		public virtual void SetImageBitmap (Android.Graphics.Bitmap bm) { Drawable = bm == null ? null : new Android.Graphics.Drawables.BitmapDrawable (bm); }
		public virtual void SetImageResource (int resId) { Drawable = new Android.Graphics.Drawables.ResourceDrawable (resId); }
		public virtual void SetImageDrawable (Android.Graphics.Drawables.Drawable drawable) { Drawable = drawable; }
		/// <summary>A picture file (a file: URI) is read; any other address shows nothing.</summary>
		public virtual void SetImageURI (Android.Net.Uri uri)
		{
			if (uri != null && System.Uri.TryCreate (uri.ToString (), UriKind.Absolute, out var u) && u.IsFile)
				SetImageBitmap (Android.Graphics.BitmapFactory.DecodeFile (u.LocalPath));
			else
				Drawable = null;
		}
		/// <summary>
		/// The scale type is not kept, so the image is never scaled as Android would scale it.
		/// </summary>
		public void SetScaleType (ScaleType scaleType) { }
		public enum ScaleType { Center, CenterCrop, CenterInside, FitCenter, FitXy, Matrix }
	}

	public class ProgressBar : View
	{
		public ProgressBar (Context context) : base (context) { }
		public ProgressBar (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ProgressBar (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		/// <summary>
		/// Android clamps a progress value to the bar's range; this property stores any value as
		/// given, while SeekBar below clamps its own.
		/// </summary>
		public virtual int Progress { get; set; }
		public virtual int Max { get; set; } = 100;
		public bool Indeterminate { get; set; }
		public Android.Graphics.Drawables.Drawable ProgressDrawable { get; set; }
	}

	public class SeekBar : ProgressBar
	{
		public SeekBar (Context context) : base (context) { }
		public SeekBar (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public SeekBar (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public override int Progress {
			get { return base.Progress; }
			// ProgressChanged is raised on every set, even when the clamped value did not change,
			// and FromUser is always false. Android tells its listener only when the progress
			// actually changes.
			set { base.Progress = Math.Max (0, Math.Min (Max, value)); ProgressChanged?.Invoke (this, new ProgressChangedEventArgs (this, base.Progress, false)); }
		}
		public Android.Graphics.Drawables.Drawable Thumb { get; set; }
		public void SetThumb (Android.Graphics.Drawables.Drawable thumb) { Thumb = thumb; }
		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;
		public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

		public class ProgressChangedEventArgs : EventArgs
		{
			public ProgressChangedEventArgs (SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
			public SeekBar SeekBar { get; }
			public int Progress { get; }
			public bool FromUser { get; }
		}

		public class StartTrackingTouchEventArgs : EventArgs
		{
			public StartTrackingTouchEventArgs (SeekBar seekBar) { SeekBar = seekBar; }
			public SeekBar SeekBar { get; }
		}

		public class StopTrackingTouchEventArgs : EventArgs
		{
			public StopTrackingTouchEventArgs (SeekBar seekBar) { SeekBar = seekBar; }
			public SeekBar SeekBar { get; }
		}
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView (Context context) : base (context) { }
		public HorizontalScrollView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public HorizontalScrollView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		/// <summary>
		/// This jumps to the position at once; Android scrolls there in an animation.
		/// </summary>
		public void SmoothScrollTo (int x, int y) { ScrollTo (x, y); }
		/// <summary>Its child is measured with no bound on its width: as wide as its content.</summary>
		internal override bool ChildWidthIsItsContent { get { return true; } }
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView (Context context) : base (context) { }
		public ScrollView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ScrollView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public void SmoothScrollTo (int x, int y) { ScrollTo (x, y); }
	}

	public class NumberPicker : LinearLayout
	{
		int value;
		public NumberPicker (Context context) : base (context) { }
		public NumberPicker (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public int MinValue { get; set; }
		public int MaxValue { get; set; }
		public int Value {
			get { return value; }
			// Unlike Android, where setting Value from code does not call the value-change
			// listener, this stub raises ValueChanged whenever the clamped value differs.
			// Out-of-range values are always clamped here, even when WrapSelectorWheel is set,
			// where Android wraps them around. For example, with range 0 to 9, setting 12 gives 9
			// here.
			set { var old = this.value; this.value = Math.Max (MinValue, Math.Min (MaxValue, value)); if (old != this.value) ValueChanged?.Invoke (this, new ValueChangeEventArgs (old, this.value)); }
		}
		public bool WrapSelectorWheel { get; set; }
		public string[] GetDisplayedValues () { return displayed; }
		public void SetDisplayedValues (string[] values) { displayed = values; }
		string[] displayed;
		public event EventHandler<ValueChangeEventArgs> ValueChanged;

		public class ValueChangeEventArgs : EventArgs
		{
			public ValueChangeEventArgs (int oldVal, int newVal) { OldVal = oldVal; NewVal = newVal; }
			public int OldVal { get; }
			public int NewVal { get; }
		}
	}


	public interface IAdapter
	{
		int Count { get; }
		Java.Lang.Object GetItem (int position);
		long GetItemId (int position);
		View GetView (int position, View convertView, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter { }

	public interface ISpinnerAdapter : IAdapter { }

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		public event EventHandler DataSetChanged;
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem (int position);
		public abstract long GetItemId (int position);
		public abstract View GetView (int position, View convertView, ViewGroup parent);
		public virtual int ViewTypeCount { get { return 1; } }
		public virtual int GetItemViewType (int position) { return 0; }
		public virtual bool IsEnabled (int position) { return true; }
		public virtual void NotifyDataSetChanged () { DataSetChanged?.Invoke (this, EventArgs.Empty); }
		/// <summary>
		/// Android tells observers of an invalidated adapter something different from a change;
		/// this stub raises the same DataSetChanged for both.
		/// </summary>
		public virtual void NotifyDataSetInvalidated () { DataSetChanged?.Invoke (this, EventArgs.Empty); }
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this [int position] { get; }
		public override Java.Lang.Object GetItem (int position) { return null; }
	}

	public class AdapterView : ViewGroup
	{
		public AdapterView (Context context) : base (context) { }
		public AdapterView (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public AdapterView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public AdapterView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;
		public IOnItemClickListener OnItemClickListener { get; set; }

		/// <summary>The adapter whose items this view shows.</summary>
		protected IAdapter RawAdapter { get; private set; }
		public int Count { get { return RawAdapter?.Count ?? 0; } }

		/// <summary>Shows the adapter's items, and again after it tells that they changed (a new adapter gets no old views back, as on Android).</summary>
		protected void SetRawAdapter (IAdapter value)
		{
			if (RawAdapter is BaseAdapter old)
				old.DataSetChanged -= Refresh;
			RemoveAllViews ();
			RawAdapter = value;
			if (RawAdapter is BaseAdapter now)
				now.DataSetChanged += Refresh;
			refreshPosted = false;    // the rows made now answer what was told before
			OnDataChanged ();
		}

		bool refreshPosted;

		/// <summary>The adapter told its items changed: as Android does, the rows are made again on the UI thread's next turn (once for several tellings, and not when a new adapter's rows were made since), not inside the telling.</summary>
		void Refresh (object sender, EventArgs e)
		{
			if (refreshPosted)
				return;
			refreshPosted = true;
			Post (() => {
				if (!refreshPosted)
					return;
				refreshPosted = false;
				OnDataChanged ();
			});
		}

		/// <summary>A view per item (views no longer shown are offered back to the adapter).</summary>
		protected virtual void OnDataChanged ()
		{
			var old = new List<View> ();
			for (int i = 0; i < ChildCount; i++)
				old.Add (GetChildAt (i));
			RemoveAllViews ();
			if (RawAdapter == null)
				return;
			for (int i = 0; i < RawAdapter.Count; i++)
				AddView (RawAdapter.GetView (i, i < old.Count ? old [i] : null, this));
		}

		protected void OnItemSelected (View view, int position, long id) { ItemSelected?.Invoke (this, new ItemSelectedEventArgs (this, view, position, id)); }

		public interface IOnItemClickListener
		{
			void OnItemClick (AdapterView parent, View view, int position, long id);
		}
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

		/// <summary>The host's "row N": clicks row N as a person would.</summary>
		public virtual bool PerformItemClick (View view, int position, long id)
		{
			if (ItemClick == null && OnItemClickListener == null)
				return false;
			ItemClick?.Invoke (this, new ItemClickEventArgs (this, view, position, id));
			OnItemClickListener?.OnItemClick (this, view, position, id);
			return true;
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs (AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs (AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemLongClickEventArgs : EventArgs
		{
			public ItemLongClickEventArgs (bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
			public bool Handled { get; set; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	/// <summary>A list or grid: GetView is called for each row whenever the adapter is set or changes.</summary>
	public class AbsListView : AdapterView
	{
		public AbsListView (Context context) : base (context) { }
		public AbsListView (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public AbsListView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public AbsListView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public event EventHandler<ScrollEventArgs> Scroll;
		public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

		public virtual IListAdapter Adapter {
			get { return RawAdapter as IListAdapter; }
			set { SetRawAdapter (value); }
		}

		/// <summary>Nothing scrolls on screen: the rows stay as they are.</summary>
		public void SmoothScrollToPosition (int position) { }

		/// <summary>A list takes a finger put on it that no row took (to follow it); a row's click comes from the host's row and tap.</summary>
		public override bool OnTouchEvent (MotionEvent e) { return e.Action == MotionEventActions.Down; }

		public override bool PerformItemClick (View view, int position, long id)
		{
			if (Adapter is BaseAdapter b && !b.IsEnabled (position))
				return false;
			return base.PerformItemClick (view ?? GetChildAt (position), position, id);
		}

		public class ScrollEventArgs : EventArgs
		{
			public ScrollEventArgs (AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) { View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount; }
			public AbsListView View { get; }
			public int FirstVisibleItem { get; }
			public int VisibleItemCount { get; }
			public int TotalItemCount { get; }
		}

		public class ScrollStateChangedEventArgs : EventArgs
		{
			public ScrollStateChangedEventArgs (AbsListView view, ScrollState scrollState) { View = view; ScrollState = scrollState; }
			public AbsListView View { get; }
			public ScrollState ScrollState { get; }
		}
	}

	public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }

	public class ListView : AbsListView
	{
		public ListView (Context context) : base (context) { }
		public ListView (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public ListView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ListView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }

		public Android.Graphics.Drawables.Drawable Divider { get; set; }
		/// <summary>
		/// Android scrolls the item to the given distance from the top; here nothing moves.
		/// </summary>
		public void SmoothScrollToPositionFromTop (int position, int offset) { }
		public int DividerHeight { get; set; }
	}

	public class GridView : AbsListView
	{
		public GridView (Context context) : base (context) { }
		public GridView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public GridView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
	}

	/// <summary>
	/// A drop-down of its adapter's items that shows the selected one. The selection goes to the
	/// first item when the adapter is set; ItemSelected is told of each new selection (of the first
	/// one too, on the UI thread after the adapter is set, as Android does on its first layout).
	/// </summary>
	public class Spinner : AdapterView
	{
		int selected = -1;
		int told = -1;

		public Spinner (Context context) : base (context) { }
		public Spinner (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public Spinner (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }

		public ISpinnerAdapter Adapter {
			get { return RawAdapter as ISpinnerAdapter; }
			set {
				selected = value != null && value.Count > 0 ? 0 : -1;
				told = -1;
				SetRawAdapter (value);
				Post (Tell);
			}
		}

		public int SelectedItemPosition { get { return selected; } }

		public void SetSelection (int position)
		{
			if (RawAdapter == null || position < 0 || position >= RawAdapter.Count)
				return;
			selected = position;
			OnDataChanged ();
			Tell ();
		}

		/// <summary>The host's "row N" on a spinner: the user picks item N from its drop-down.</summary>
		public override bool PerformItemClick (View view, int position, long id)
		{
			if (RawAdapter == null || position < 0 || position >= RawAdapter.Count)
				return false;
			SetSelection (position);
			return true;
		}

		void Tell ()
		{
			if (selected == told || selected < 0 || RawAdapter == null)
				return;
			told = selected;
			OnItemSelected (GetChildAt (0), selected, RawAdapter.GetItemId (selected));
		}

		protected override void OnDataChanged ()
		{
			var old = GetChildAt (0);
			RemoveAllViews ();
			if (RawAdapter == null || RawAdapter.Count == 0) {
				selected = -1;
				return;
			}
			if (selected < 0 || selected >= RawAdapter.Count)
				selected = 0;
			AddView (RawAdapter.GetView (selected, old, this));
		}
	}

	/// <summary>
	/// An adapter over a list of objects (kept, not copied): each row is a text view with the
	/// object's text; the platform's simple item layouts are plain text views, the app's own layout
	/// is inflated and its text view (Android.Resource.Id.Text1, else the root) gets the text.
	/// </summary>
	public class ArrayAdapter : BaseAdapter, ISpinnerAdapter
	{
		readonly int resource;
		readonly System.Collections.IList objects;

		public ArrayAdapter (Context context, int textViewResourceId, System.Collections.IList objects)
		{
			Context = context;
			resource = textViewResourceId;
			this.objects = objects;
		}

		public Context Context { get; }
		public override int Count { get { return objects.Count; } }
		public override long GetItemId (int position) { return position; }
		internal object ItemAt (int position) { return objects [position]; }

		public override Java.Lang.Object GetItem (int position)
		{
			var item = objects [position];
			return item as Java.Lang.Object ?? (item == null ? null : new Java.Lang.String (item.ToString ()));
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var text = objects [position]?.ToString () ?? "";
			var view = convertView;
			if (view == null) {
				if (Android.Resource.Layout.IsPlatform (resource))
					view = new TextView (Context) { Id = Android.Resource.Id.Text1 };
				else
					view = LayoutInflater.From (Context).Inflate (resource, parent, false);
			}
			var label = view as TextView ?? view.FindViewById<TextView> (Android.Resource.Id.Text1);
			if (label != null)
				label.Text = text;
			return view;
		}
	}

	public class ArrayAdapter<T> : ArrayAdapter
	{
		public ArrayAdapter (Context context, int textViewResourceId, IList<T> objects) : base (context, textViewResourceId, objects as System.Collections.IList ?? new List<T> (objects)) { }
		public ArrayAdapter (Context context, int textViewResourceId, T[] objects) : base (context, textViewResourceId, objects) { }

		public new T GetItem (int position) { return (T)ItemAt (position); }
	}

	/// <summary>A pop-up menu anchored to a view (the app only names it).</summary>
	public class PopupMenu : Java.Lang.Object
	{
	}

	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast : Java.Lang.Object
	{
		/// <summary>The latest toast shown; the host prints it.</summary>
		public static string LastShown { get; private set; }
		readonly string text;
		Toast (string text) { this.text = text; }
		/// <summary>
		/// The duration is not kept, and Show only records the text in LastShown; Android shows the
		/// toast on screen for a short or long time.
		/// </summary>
		public static Toast MakeText (Context context, string text, ToastLength duration) { return new Toast (text); }
		public static Toast MakeText (Context context, int resId, ToastLength duration) { return new Toast (context.GetString (resId)); }
		public void Show () { LastShown = text; }
	}
}
