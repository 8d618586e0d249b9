/*
 * Drives an Android ListView from a sectioned data source in which rows are addressed by section
 * and row. Those addresses are flattened into list positions, with an optional header slot at the
 * start of each section. The constructor installs the nested CrossListAdapter on the ListView. For
 * each position, that adapter converts to an IndexPath and either builds a section header itself
 * or calls back into GetView for a row. Row views come from static Create methods found by
 * reflection: either one RowType, or several RowTypes picked by a key that ListSource returns.
 * Clicks go through OnItemClick and ForceClick to ListCallback.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;


namespace bellalio
{
	public class CrossListView : Java.Lang.Object, AdapterView.IOnItemClickListener 
	{

    /// <summary>
    /// Tag set on section header containers so that the single-row-type path of GetView does not
    /// recycle one as a data row.
    /// </summary>
    const string SECTION_HEADER_TAG = "sectionheadertag";
		
		ListView listView;

		public CrossListView (ListView listView) : base ()
		{
			this.listView = listView;
			// The adapter keeps a reference back to this object and reads every count and view
			// through it, so ListSource can be assigned after construction.
			listView.Adapter = new CrossListAdapter (this);
		}

		public ICrossListViewSource ListSource { get; set; }

        public Type RowType { get; set; }

        List<Type> rowTypes;
        List<string> Keys;

        Func<Context, ViewGroup> Create;
        List<Func<Context, ViewGroup>> Creates;

        /// <summary>
        /// When true, each visible section header gets a 1-pixel horizontal divider below it.
        /// </summary>
        public bool HeadersHaveSeparators = true;
		/// <summary>
		/// Counts reused row views; on every 60th reuse a full garbage collection runs and the
		/// count starts again from zero.
		/// </summary>
		int scrollCollect = 0;

		ICrossListViewCallback listCallback;
		public ICrossListViewCallback ListCallback
		{
			get { return listCallback; }
			set
				{
					// Assigning any value, even null, registers this object as the ListView's
					// click listener; ForceClick later checks for null before forwarding.
					listView.OnItemClickListener = this;
					listCallback = value;
				}
		}



		/// <summary>
		/// Each listed type must expose a public static string field Key and a public static
		/// Create(Context) method returning ViewGroup, or the setter throws while reflecting over
		/// it.
		/// </summary>
		public List<Type> RowTypes
		{
			get { return rowTypes; }
			set
				{
					// Setting rebuilds three parallel lists so that index i in rowTypes, Keys and
					// Creates refers to the same type; GetView relies on this alignment when it
					// maps a key to a Create delegate.
					rowTypes = new List<Type> ();
					Keys = new List<string> ();
                    Creates = new List<Func<Context, ViewGroup>>();

					foreach (Type t in value)
				    {
					    var keyfield = t.GetField("Key", System.Reflection.BindingFlags.Public| System.Reflection.BindingFlags.Static);
						var key = (string)keyfield.GetValue(null);
					    var method = t.GetMethod("Create", System.Reflection.BindingFlags.Public| System.Reflection.BindingFlags.Static);
                        var create = (Func<Context, ViewGroup>)method.CreateDelegate(typeof(Func<Context, ViewGroup>));
						rowTypes.Add (t);
                        Keys.Add (key);
                        Creates.Add(create);
						}
				}
		}



		public void Redraw ()
		{
      // ListView wraps its adapter in a HeaderViewListAdapter once header or footer views are
      // added, so in that case the notification has to go to the wrapped BaseAdapter.
      if(listView.Adapter is HeaderViewListAdapter) (((HeaderViewListAdapter)listView.Adapter).WrappedAdapter as BaseAdapter).NotifyDataSetChanged();
      else (listView.Adapter as BaseAdapter).NotifyDataSetChanged();
    }

        /// <summary>
        /// The section, row and count arguments are ignored; this method and the two below it all
        /// fall back to a full Redraw.
        /// </summary>
        public void RedrawDeleteAnimated(int section, int row, int count)
        {
            Redraw();
        }

        public void RedrawInsertAnimated(int section, int row, int count)
        {
            Redraw();
        }

        public void RedrawCells(int section, int row, int count)
        {
            Redraw();
        }

		public void ScrollTo (int section, int row)
		{
			
			// The position is computed without list header views, as ConvertIndexPathToPosition
			// does.
			var pos = ConvertIndexPathToPosition (new IndexPath (section, row));
			System.Console.WriteLine ("ScrollTo: " + pos);
      // Scrolls smoothly until the item sits flush with the top of the list, at offset 0.
      listView.SmoothScrollToPositionFromTop(pos,0);		
		}


		#region CrossListViewProtocol implementation

		public Context Context { 
			get {
				return listView.Context;
			}
		}



        public int RowsInSection(int section)
        {

			if (ListSource == null)
				return 0;
            return ListSource.NumberOfRowsInSection(section);
		}

		public int NumberOfSections()
		{

			if (ListSource == null)
				return 0;
			return ListSource.NumberOfSectionsInList();
		}

		public int Count
		{
			get
			{

				if (ListSource == null)
					return 0;
				
				// Each section contributes its rows plus one slot when section headers are on; for
				// sections of 2 and 3 rows with headers, that is 3 + 4 = 7.
				int h = ListSource.HasSectionHeader()?1:0;

				int total = 0;

				for (int i = 0; i < NumberOfSections(); i++)
				{
					
					total += RowsInSection(i) + h;
				}

				return total;
			}
		}

        public CrossContainer GetSectionHeader(int section)
        {
			return ListSource.SectionHeader (section);

		}

        /// <summary>
        /// Builds or recycles the view for one row and lets ListSource fill it; the adapter handles
        /// section header slots (Row -1) before calling this.
        /// </summary>
        public View GetView(IndexPath path, View convertView, ViewGroup parent)
        {

			if (ListSource == null)
            {
				return null;
        }

			Context c = listView.Context;
            ViewGroup view;

          if (RowTypes != null && RowTypes.Count > 0)
          {
            // With several row types, ListSource names the type for this cell by key, and the
            // key's index in Keys selects the matching Create delegate.
            var key = ListSource.GetKeyForCell(path.Section, path.Row);
						var idx = Keys.FindIndex (x => x.ToString ().Equals (key));

						// A key that no registered type declares yields a bare View, which is
						// returned before population and so is never cast to ICrossListViewCell.
						if (idx == -1)
							return new View (c);
						// A recycled view is reused only if it was created for the same key, which
						// its Tag holds; otherwise a fresh view is created and tagged with the
						// key.
						if ((convertView != null) && (convertView.Tag!=null) &&  convertView.Tag.Equals(key))
                {
							view = (ViewGroup)convertView;
							scrollCollect++;
							if (scrollCollect % 60 == 0)
                {
								scrollCollect = 0;
								System.GC.Collect ();
                }
            }
                    else
            {
							view = Creates [idx].Invoke (c);
							view.Tag = key;
            }

          }
          else
          {

						// With a single row type, any recycled view is reused unless its tag marks
						// it as a section header container.
						if (convertView != null && (convertView.Tag==null || !convertView.Tag.Equals (SECTION_HEADER_TAG)))
                   	{
							view = (ViewGroup)convertView;
                   		scrollCollect++;
							if (scrollCollect % 60 == 0)
                    		{
								scrollCollect = 0;
								System.GC.Collect ();
                    }

                }
                else
                {

							// The Create method of RowType is looked up once and cached in Create,
							// so RowType is read only when the first view is created here.
							if (Create == null)
                {
                      var m = RowType.GetMethod("Create", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                      Create = (Func<Context, ViewGroup>)m.CreateDelegate(typeof(Func<Context, ViewGroup>));
                }
							view = Create.Invoke (c);
                }

          }
			// Every view that reaches this line must implement ICrossListViewCell, or the cast
			// throws.
			ListSource.PopulateListRow (path.Section, path.Row, (ICrossListViewCell)view);

			return view;
        }

		#endregion



        #region IOnItemClickListener implementation

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {

            ForceClick(position);

        }

        /// <summary>
        /// Click positions from ListView include any header views added to the list, so the
        /// conversion passes true so that the table header is discounted when ListSource reports
        /// one.
        /// </summary>
        public void ForceClick(int position)
        {
          var pos = ConvertPositionToIndexPath(position,true);

          if (ListCallback != null)
				ListCallback.ListRowSelected (pos.Section, pos.Row);
        }

		#endregion

		#region conversions

		/// <summary>
		/// Maps a flat list position to a section and row, returning Row -1 for a section header
		/// slot and (-1, -1) past the end. Example with headers on and sections of 2 and 3 rows:
		/// position 0 gives (0, -1), 2 gives (0, 1), 3 gives (1, -1) and 6 gives (1, 2).
		/// </summary>
		public IndexPath ConvertPositionToIndexPath(int position, bool useCountTableHeaderView=false)
        {

			int headerCount = ListSource.HasSectionHeader() ? 1 : 0;
            int positionCollect = 0;
            // When counted, the table header takes one slot before the first section: position 0
            // then maps to row -2 of section 0, and every later position shifts by one.
            int headerView = ListSource.CountTableHeaderView() && useCountTableHeaderView ? 1 : 0;

            for (int i =0; i<NumberOfSections(); i++)
            {
                int rowTotal = RowsInSection(i);

                var groupTotal = positionCollect + rowTotal + headerCount + headerView;

                if (position < groupTotal)
					return new IndexPath (i,position - (positionCollect + headerCount + headerView));

                // positionCollect leaves out headerView, which is added again to each section's
                // bound and offset, so the one table header slot is counted only once.
                positionCollect += (rowTotal + headerCount);
            }

			return new IndexPath (-1, -1);
        }

		/// <summary>
		/// Inverse of ConvertPositionToIndexPath without table header views: it sums each earlier
		/// section's header and rows, then adds this section's header and the row. Example with
		/// headers on and a first section of 2 rows: (1, 2) gives 3 + 1 + 2 = 6.
		/// </summary>
		public int ConvertIndexPathToPosition(IndexPath path)
        {

			int y = 0;
			int b = ListSource.HasSectionHeader() ? 1 : 0;

			for (int i = 0; i < path.Section; i++)
            {
				y += b;
				y += RowsInSection(i);
            }
			y += b; //last header, as we want to scroll to the header of the target section

			y += (path.Row);

			return y;
        }

        #endregion

		#region CrossListAdapter

		/// <summary>
		/// The adapter that ListView calls; it holds no data of its own and forwards counts and
		/// views to the owning CrossListView.
		/// </summary>
		public class CrossListAdapter : BaseAdapter
		{
			CrossListView crossListView;

			public CrossListAdapter (CrossListView crossListView) : base ()
			{
				this.crossListView = crossListView;
			}

			#region implemented abstract members of BaseAdapter

			/// <summary>
			/// Item ids and items are not exposed; rows are identified only by their section and
			/// row.
			/// </summary>
			public override long GetItemId (int position)
			{
				return 0;
			}

			public override Java.Lang.Object GetItem (int position)
			{
				return null;
			}

			public override int Count {
				get {
					return crossListView.Count;
				}
			}

			public virtual View GetHeaderView(int section)
			{
				return crossListView.GetSectionHeader (section);
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				// Adapter positions exclude list header views, so the default, which does not
				// count the table header, is used here.
				var pos = crossListView.ConvertPositionToIndexPath (position);

				View v = null;

				if (pos.Row == -1)
				{
					
					// A new header container is built on every call and tagged so that
					// CrossListView.GetView does not recycle it as a row.
					LinearLayout l = new LinearLayout (crossListView.Context);
					l.Tag = CrossListView.SECTION_HEADER_TAG;
					l.Orientation = Android.Widget.Orientation.Vertical;

					v = GetHeaderView (pos.Section);

					if (v != null)
					{
						l.AddView (v);

						if (crossListView.HeadersHaveSeparators) {
						var sep = new View (crossListView.Context);
						sep.SetBackgroundResource (Android.Resource.Drawable.DividerHorizontalDark);
						// The divider is added only under a visible header; its height is set
						// after AddView because the view receives layout parameters when it is
						// added.
						if ( v.Visibility != ViewStates.Gone)
						{
							l.AddView (sep);
							sep.LayoutParameters.Height = 1;
						}
						}

					}


					// If ListSource supplies no header, the empty container is still returned to
					// fill the slot.
					return l;
				}
					
				return GetCellView (pos, convertView, parent);

			}

			public View GetCellView(CrossListView.IndexPath path, View convertView, ViewGroup parent)
			{

				return crossListView.GetView (path, convertView, parent);

			}

			/// <summary>
			/// Section header slots are disabled so they cannot be selected or clicked.
			/// </summary>
			public override bool IsEnabled (int position)
			{
				var pos = crossListView.ConvertPositionToIndexPath (position);
				if (pos.Row == -1)
					return false;
				
				return true;
			}

			#endregion
		}

		/// <summary>
		/// Mutable pair of section and row; Row -1 marks a section header and (-1, -1) a position
		/// past the end.
		/// </summary>
		public class IndexPath
		{
			public IndexPath()
            {
            }

			public IndexPath(int section, int row)
            {
                Section = section;
                Row = row;
            }
			public int Section { get; set; }
			public int Row { get; set; }
		}

		#endregion
	}
}
