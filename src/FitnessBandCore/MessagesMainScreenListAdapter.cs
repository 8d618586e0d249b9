/*
 * Feeds the swipeable list of conversations, taking its row count and row data from the provider
 * exposed by the callbacks. GetView reuses row views with a holder kept in the view's Tag, asks
 * for the next page when close to the end of the fetched rows, binds the row and then starts an
 * async per-row update. Two counters track those updates so the progress indicator is hidden after
 * the last one finishes. Opening and deleting a conversation are ignored while the provider is
 * updating.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Views;
using Android.Widget;
using Android.Util;
using System;
using System.Threading.Tasks;
using bellalio;
using Android.Graphics;

using FitnessBandAndroid;
namespace FitnessBandCore
{
	public class MessagesMainScreenListAdapter : SwipeListViewBaseAdapter
	{
		public int LayoutId { get; set; }

		/// <summary>
		/// Rows come only from section 0 of the provider.
		/// </summary>
		public override int Count { get { return Callbacks.GetProvider().GetRowCount(0);}}

		MessagesMainScreenListCallbacks Callbacks;

		MessagesSwipeListView SwipeListView;
		public MessagesMainScreenListAdapter(Activity activity, Context context, MessagesSwipeListView swipeListView, int layoutResourceId, MessagesMainScreenListCallbacks callbacks) : base(activity ,layoutResourceId)
		{
			this.Callbacks = callbacks;
			this.SwipeListView = swipeListView;
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return null;
		}

		public override long GetItemId (int position)
		{
			return 0;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			// Rows whose item is not a MessageModel produce no view.
			var item = this[position] as MessageModel;
			if (item == null) return null;

			var view = convertView;
			var holder = view == null ? null : view.Tag as MessageModelItemView;

			if (view == null) {
				view = context.LayoutInflater.Inflate(layoutResourceId, parent, false);
				holder = new MessageModelItemView {
					FrontLayout = view.FindViewById<RelativeLayout>(Resource.Id.conversationsFrontCell),
					BackLayout = view.FindViewById<RelativeLayout>(Resource.Id.conversationsRearView),

					profileImage = view.FindViewById<ImageView>(Resource.Id.conversation_row_imgAvatar),
					name = view.FindViewById<ProximaTextView>(Resource.Id.conversation_row_txtName),
					message = view.FindViewById<ProximaTextView>(Resource.Id.conversation_list_message),
					timestamp = view.FindViewById<ProximaTextView>(Resource.Id.conversation_row_txtTime)
				};

				var deleteImageView = view.FindViewById<ImageView> (Resource.Id.conversation_row_deleteIcon);
				// The handler is attached once per inflated view and reads holder.bindingItem when
				// clicked, so it acts on whatever row the recycled view currently shows.
				deleteImageView.Click += (sender, e) => {
					if(!Callbacks.GetProvider().IsUpdating){
						Callbacks.LocallyDeleteConversationUntilUpdated(holder.bindingItem.ConversationId);
					}
				};

				view.Tag = holder;
			}
			if (holder == null) return view;

			if (Callbacks.GetCanRequestNextSegment())
			{
					//Request data	
				if (position + 10 >= Callbacks.GetCurrentPositionAcquired())
				{
					Callbacks.RequestNextGroupOfMessages();
				}
			}
				
				// An opened row's front layout is shifted left by the list's full width to expose
				// the back view.
				holder.FrontLayout.TranslationX = item.IsOpened? -this.SwipeListView.ViewWidth : 0;
				holder.BindData(Callbacks.GetProvider().Model.Messages[position],context, position, Callbacks);

				//fetch more data in the BG


			UpdateCellAsync(holder, Callbacks.GetProvider().Model.Messages[position].UserId, Callbacks);

			return view;
		}

		/// <summary>
		/// A timeout is logged and still counts as finished. Example: three cells start (started
		/// 3); the first to finish gets 1 and does nothing after its 500 ms wait, while the last
		/// gets 3 and hides the indicator unless another cell started during that wait.
		/// </summary>
		async void UpdateCellAsync(MessageModelItemView holder, string userId,MessagesMainScreenListCallbacks Callbacks)
		{
			_numCellsStarted++;
			try{
				var didUpdate = await holder.UpdateDataAsync(userId,Callbacks).TimeoutAfter(10000);
			}
			catch(TimeoutException e){
				APIRequest.LogTimeout("MessagesMainScreenListAdapter UpdateDataAsync",10000);
			}

			var numCellsFinished = ++_numCellsFinished;

			await Task.Delay(500);

			if(numCellsFinished == _numCellsStarted)
			{
				Callbacks.ShowUnobtrusiveProgressIndicator(false);
			}
		}

		int _numCellsStarted = 0;
		int _numCellsFinished = 0;


		public void UpdateAdapterView(){
			NotifyDataSetChanged();
		}

		public override bool IsEnabled (int position)
		{
			return true;
		}

		public override void OnBackViewPressed (View frontView, int position)
		{
		}

		/// <summary>
		/// The position is used as the row index in section 0 to find the conversation id.
		/// </summary>
		public override void OnFrontViewPressed (int position)
		{
			if (!Callbacks.GetProvider().IsUpdating) {
				Callbacks.OpenMessagesWith(Callbacks.GetProvider().GetIdForRow(0,position));
			}
		}
	}
}
