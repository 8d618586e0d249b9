/*
 * The rows of one conversation (MessagesConversationScreen): each message as a bubble, on the left
 * for the other people and on the right for the user, with the sender's name above it in a group
 * conversation and the time under it where MessagesConversationListProvider says so.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

using FitnessBandAndroid;
using bellalio;

namespace FitnessBandCore
{
	/// <summary>
	/// Builds every row as a new view from the provider the callbacks return at that moment;
	/// convertView is never reused, so a changed provider shows on the next redraw.
	/// </summary>
	public class MessagesConversationListAdapter : BaseAdapter
	{
		Context context;
		MessagesConversationCallbacks Callbacks;

		public MessagesConversationListAdapter (Context context, MessagesConversationCallbacks callbacks)
		{
			this.context = context;
			this.Callbacks = callbacks;
		}

		public override int Count {
			// Zero rows while the callbacks have no provider yet. All rows come from section 0 of
			// the provider.
			get { return Callbacks.GetProvider () == null ? 0 : Callbacks.GetProvider ().GetRowCount (0); }
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return null;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		/// <summary>
		/// Returning false for every position makes no row clickable, so tapping a bubble does
		/// nothing.
		/// </summary>
		public override bool IsEnabled (int position)
		{
			return false;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var provider = Callbacks.GetProvider ();
			bool onLeft = provider.GetShouldShowOnLeft (0, position);
			var gravity = onLeft ? GravityFlags.Left : GravityFlags.Right;
			// 8 dp converted to pixels for the screen's density, e.g. 16 px at density 2.0. The
			// row gets half of it above and below, and the bubble gets all of it on every side.
			int padding = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 8, context.Resources.DisplayMetrics);

			var row = new LinearLayout (context);
			row.Orientation = Orientation.Vertical;
			row.SetPadding (padding, padding / 2, padding, padding / 2);

			if (provider.ShouldDisplayNameAboveBubble (0, position)) {
				var name = new ProximaTextView (context);
				name.Text = provider.GetNameForRow (0, position);
				name.SetTextColor (Color.ParseColor ("#7F7F7F"));
				name.Gravity = gravity;
				row.AddView (name);
			}

			var bubble = new ProximaTextView (context);
			bubble.Text = provider.GetTextForRow (0, position);
			bubble.SetPadding (padding, padding, padding, padding);
			// The other people's bubbles use dark text on light grey; the user's use white text on
			// blue.
			bubble.SetTextColor (onLeft ? Color.ParseColor ("#424242") : Color.White);
			bubble.SetBackgroundColor (onLeft ? Color.ParseColor ("#E5E5EA") : Color.ParseColor ("#0096D6"));
			bubble.Gravity = gravity;
			row.AddView (bubble);

			if (provider.ShouldDisplayTimeStamp (0, position)) {
				var time = new ProximaTextView (context);
				// Formatted with the "g" pattern: short date plus short time in the current
				// culture.
				time.Text = provider.GetDetailTextForRow (0, position).ToString ("g");
				time.SetTextColor (Color.ParseColor ("#7F7F7F"));
				time.Gravity = gravity;
				row.AddView (time);
			}

			return row;
		}
	}
}
