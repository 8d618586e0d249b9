// The right drawer: the signed-in user's notifications from the database, newest first, each row
// its title and message. UnviewedCount is how many are not yet viewed; tapping a row marks it viewed,
// on the web service too for one that came from there. It reloads when the app hears of new
// notifications or of a refresh of them, and asks the web for them as it appears.
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using bellalio;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	public class NotificationsDrawerScreen : FitnessBandFragment
	{
		ListView list;
		NotificationsAdapter adapter;

		public int UnviewedCount { get; private set; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			list = new ListView(Activity);
			adapter = new NotificationsAdapter();
			list.Adapter = adapter;
			list.ItemClick += (sender, e) => MarkViewed(adapter.Items[e.Position]);
			return list;
		}

		protected override void OnAppear(bool animated)
		{
			MessageManager.AddListener(this, count => RunOnMainThread(Reload), SyncMessageManagerConsts.FENREVIO_NEW_NOTIFICATION_MESSAGE);
			MessageManager.AddListener(this, msg => RunOnMainThread(Reload), SyncMessageManagerConsts.REFRESH_FENREVIO_NOTIFICATIONS);
			Reload();
			if (BusinessLayer.IsAuthenticated())
				BusinessLayer.RefreshNotifications();
		}

		protected override void OnDisappear(bool animated)
		{
			MessageManager.RemoveListener(this, SyncMessageManagerConsts.FENREVIO_NEW_NOTIFICATION_MESSAGE);
			MessageManager.RemoveListener(this, SyncMessageManagerConsts.REFRESH_FENREVIO_NOTIFICATIONS);
		}

		void Reload()
		{
			var items = BusinessLayer.IsAuthenticated() ? BusinessLayer.GetNotificationsNotDeleted() : new List<NotificationListItemModel>();
			adapter.Items = items.OrderByDescending(n => n.TimeStamp).ToList();
			adapter.NotifyDataSetChanged();
			UnviewedCount = items.Count(n => !n.HasBeenViewed);
		}

		void MarkViewed(NotificationListItemModel item)
		{
			if (item.HasBeenViewed)
				return;
			item.HasBeenViewed = true;
			BusinessLayer.SaveNotification(item);
			if (item.WebId != null)
				new NotificationsViewedRequest(BusinessLayer.UserSession.AccessToken, new List<string> { item.WebId }).Execute(null);
			BusinessLayer.UpdateNoteCount(adapter.Items);
			Reload();
		}

		class NotificationsAdapter : BaseAdapter
		{
			public List<NotificationListItemModel> Items = new List<NotificationListItemModel>();

			public override int Count { get { return Items.Count; } }
			public override Java.Lang.Object GetItem(int position) { return null; }
			public override long GetItemId(int position) { return Items[position].Id; }

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				var item = Items[position];
				var row = new LinearLayout(parent.Context) { Orientation = Orientation.Vertical };
				row.AddView(new ProximaTextView(parent.Context) { Text = item.Title });
				row.AddView(new ProximaTextView(parent.Context) { Text = item.Msg });
				row.Selected = !item.HasBeenViewed;
				return row;
			}
		}
	}
}
