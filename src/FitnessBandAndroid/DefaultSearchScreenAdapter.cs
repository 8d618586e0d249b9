/*
 * Supplies a list with exactly one row showing a fixed, localized prompt to search for items to
 * find nutritional info. GetView reuses or inflates the row layout and writes the prompt into its
 * text view.
 */
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using bellalio;

namespace FitnessBandAndroid {
	public class DefaultSearchScreenAdapter : BaseAdapter<string> {
		Activity context;
		
		public DefaultSearchScreenAdapter (Activity context) {
			this.context = context;
		}
		
		public override long GetItemId (int position) {
			return position;
		}
		
		public  override string this [int position] {
			get {
				// The position is ignored, so every index returns the same prompt. The second
				// argument is a translator note saying the \n must stay a line break.
				return Vernacular.Catalog.GetString("Search for items\nto find nutritional info.", "\\n is a line return, do not translate it. Put it where the line return should be");
			}
		}
		
		public override int Count {
			get {
                // Because the count is fixed at 1, the list only ever requests position 0.
                return 1;
			}
		}
		
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			// A recycled view is reused as is, and the text is reassigned on every call either
			// way.
			if (view == null) {
				view = context.LayoutInflater.Inflate (Resource.Layout.DefaultSearchScreenText, null);
			}

            view.FindViewById<ProximaTextView>(Resource.Id.defautSearchScreen).Text = Vernacular.Catalog.GetString("Search for items\nto find nutritional info.", "\\n is a line return, do not translate it. Put it where the line return should be");
					
			return view;
		}
	}
}
