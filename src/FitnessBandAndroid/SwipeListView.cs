/*
 * The app's swipe list (FriendsScreen's friend list, and MessagesSwipeListView for the message
 * list): a ListView whose rows have a front view and a back view. Swiping a row to the left opens
 * it (its item's IsOpened, which the adapter turns into the front view's translation by
 * ViewWidth), swiping right closes it. A tap on a closed row goes to the adapter's
 * OnFrontViewPressed, a tap on an opened row closes it after OnBackViewPressed.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using FitnessBandCore;

namespace FitnessBandAndroid
{
	public class SwipeListView : ListView
	{
		/// <summary>
		/// How far, in pixels, a touch must move sideways to count as a swipe.
		/// </summary>
		const float SwipeThreshold = 40f;

		List<SwipeListViewItem> items = new List<SwipeListViewItem>();
		float downX;
		float downY;
		bool swiping;

		public SwipeListView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
			Init();
		}

		public SwipeListView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Init();
		}

		public SwipeListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Init();
		}

		public SwipeListView(Context context, int swipeBackView, int swipeFrontView) : base(context)
		{
			SwipeBackView = swipeBackView;
			SwipeFrontView = swipeFrontView;
			Init();
		}

		void Init()
		{
			ItemClick += OnRowClicked;
		}

		/// <summary>
		/// Id of the back view inside a row.
		/// </summary>
		public int SwipeBackView { get; set; }

		/// <summary>
		/// Id of the front view inside a row.
		/// </summary>
		public int SwipeFrontView { get; set; }

		/// <summary>
		/// How far an opened row's front view is moved to the left: the list's width.
		/// </summary>
		public float ViewWidth
		{
			get { return Width; }
		}

		/// <summary>
		/// The items of the rows, in the adapter's item order. Setting them redraws the rows.
		/// </summary>
		public List<SwipeListViewItem> Items
		{
			get { return items; }
			set
			{
				items = value ?? new List<SwipeListViewItem>();
				if (pendingAdapter != null)
				{
					var adapter = pendingAdapter;
					pendingAdapter = null;
					base.Adapter = adapter;
				}
				else
				{
					RefreshRows();
				}
			}
		}

		/// <summary>
		/// A swipe adapter set before its items: its rows are built when the items come.
		/// </summary>
		SwipeListViewBaseAdapter pendingAdapter;

		/// <summary>
		/// The rows' adapter. A swipe adapter's rows read Items, which the callers set right
		/// after the adapter, so its rows are built once Items is set.
		/// </summary>
		public new IListAdapter Adapter
		{
			get { return pendingAdapter ?? base.Adapter; }
			set
			{
				var swipeAdapter = value as SwipeListViewBaseAdapter;
				if (swipeAdapter != null)
				{
					swipeAdapter.ListView = this;
					pendingAdapter = swipeAdapter;
				}
				else
				{
					pendingAdapter = null;
					base.Adapter = value;
				}
			}
		}

		/// <summary>
		/// Closes every opened row but the given item.
		/// </summary>
		public void CloseOpenedItems(SwipeListViewItem except = null)
		{
			foreach (var item in items)
			{
				if (item != except)
					item.IsOpened = false;
			}
			RefreshRows();
		}

		/// <summary>
		/// Opens the row at an adapter position, closing the others.
		/// </summary>
		public void OpenItem(int position)
		{
			var item = ItemAt(position);
			if (item == null)
				return;
			CloseOpenedItems(item);
			item.IsOpened = true;
			RefreshRows();
		}

		/// <summary>
		/// Closes the row at an adapter position.
		/// </summary>
		public void CloseItem(int position)
		{
			var item = ItemAt(position);
			if (item == null)
				return;
			item.IsOpened = false;
			RefreshRows();
		}

		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			Follow(ev);
			return swiping || base.OnInterceptTouchEvent(ev);
		}

		/// <summary>
		/// Follows a touch: where it went down, and whether it moved far enough sideways to be a swipe.
		/// </summary>
		void Follow(MotionEvent ev)
		{
			switch (ev.Action)
			{
				case MotionEventActions.Down:
					downX = ev.GetX();
					downY = ev.GetY();
					swiping = false;
					break;
				case MotionEventActions.Move:
					// A sideways move takes the touch from the rows.
					if (Math.Abs(ev.GetX() - downX) > SwipeThreshold && Math.Abs(ev.GetX() - downX) > Math.Abs(ev.GetY() - downY))
						swiping = true;
					break;
			}
		}

		public override bool OnTouchEvent(MotionEvent ev)
		{
			// A touch that no row took comes here without passing OnInterceptTouchEvent.
			Follow(ev);
			if (ev.Action == MotionEventActions.Up && swiping)
			{
				swiping = false;
				int position = PositionAtY(downY);
				float dx = ev.GetX() - downX;
				if (dx < -SwipeThreshold)
					OpenItem(position);
				else if (dx > SwipeThreshold)
					CloseItem(position);
				return true;
			}
			return swiping || base.OnTouchEvent(ev);
		}

		void OnRowClicked(object sender, ItemClickEventArgs e)
		{
			var adapter = base.Adapter as SwipeListViewBaseAdapter;
			if (adapter == null)
				return;
			var item = ItemAt(e.Position);
			if (item != null && item.IsOpened)
			{
				adapter.OnBackViewPressed(e.View, ArrayIndex(e.Position));
				CloseItem(e.Position);
			}
			else
			{
				adapter.OnFrontViewPressed(ArrayIndex(e.Position));
			}
		}

		/// <summary>
		/// The item index of an adapter position: a sectional adapter skips its section headers.
		/// </summary>
		int ArrayIndex(int position)
		{
			var sectional = base.Adapter as SectionalSwipeListBaseAdapter;
			return sectional != null ? sectional.ConvertPositionToArrayIndex(position) : position;
		}

		SwipeListViewItem ItemAt(int position)
		{
			int index = ArrayIndex(position);
			return index >= 0 && index < items.Count ? items[index] : null;
		}

		/// <summary>
		/// The adapter position of the row under a y coordinate, or -1.
		/// </summary>
		int PositionAtY(float y)
		{
			for (int i = 0; i < ChildCount; i++)
			{
				var child = GetChildAt(i);
				if (y >= child.Top && y < child.Bottom)
					return i;
			}
			return -1;
		}

		void RefreshRows()
		{
			var adapter = base.Adapter as BaseAdapter;
			if (adapter != null)
				adapter.NotifyDataSetChanged();
		}
	}
}
