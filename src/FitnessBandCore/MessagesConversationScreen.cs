/*
 * Shows one conversation's messages with a reply box and a character counter, and keeps the list
 * in step with the server. SetupView binds the views and handlers, then DefaultSetup draws any
 * locally stored messages before fetching the conversation; HandleResponse loads the reply into
 * the model and either rebuilds the list through FinishSetup or reports failure through OnFail.
 * While the screen is shown, a background thread polls every 30 seconds and NewMessageRecieved
 * swaps in a fresh provider. The list adapter reads rows through GetProvider, so the provider
 * field is the state shared with it and must be replaced before the adapter is refreshed.
 */
using System;
using System.Runtime.CompilerServices;
using FitnessBandAndroid;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Android.Text.Style;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using bellalio;

namespace FitnessBandCore
{
	public class MessagesConversationScreen : FitnessBandFragment , MessagesConversationCallbacks, ILoadingBarScreen
	{
		ProximaTextView actionBarTitle;

		string ContactString = Vernacular.Catalog.GetString ("CONTACT");
		string HelpString = Vernacular.Catalog.GetString ("Help");
		string HelpText = Vernacular.Catalog.GetString ("Messages up to 28 characters will be displayed on your friend's iFit Device. Longer messages will be sent directly to their phone.");
		string OkString = Vernacular.Catalog.GetString ("OK");

		public SwipeRefreshLayout Refresher {get; set;}
		public LoadingBar LoadingBar {get; set;}
		public RelativeLayout ContentView{get;set;}
		public View ViewToTranslate{get;set;}

		/// <summary>
		/// Token source for the current polling thread; a new one is created on each OnAppear and
		/// cancelled in OnDisappear.
		/// </summary>
		CancellationTokenSource updateChecker;
		MessagesConversationListAdapter adapter;

		#region UI Objects
		ListView 		conversationListView;
		TextView 		txtMessage;
		TextView 		lblCharCounter;
		ImageView		help;
		Button 			btnSend;

		#endregion


		/// <summary>
		/// The conversation id keys every local lookup, server fetch and reply made by this screen.
		/// </summary>
		public MessagesConversationScreen(string id)
		{
			conversationId = id;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			return inflater.Inflate (Resource.Layout.MessagesConversationScreenView, container, false);
		}
		/// <summary>
		/// AssignScreenObjects must run first because every later step uses the fields it fills;
		/// AddLoadingBar comes before DefaultSetup, which shows the loading bar.
		/// </summary>
		protected override void SetupView (View view,Bundle savedInstanceState)
		{
			base.SetupView (view, savedInstanceState);

            Activity.ActionBar.SetCustomView(Resource.Layout.seaside_action_bar_back_only);

            AssignScreenObjects ();

			actionBarTitle.Text = Vernacular.Catalog.GetString (ContactString);

			ResetBottomToDefault ();
			btnSend.Text = Vernacular.Catalog.GetString ("Send");
			btnSend.Click += SendButtonTouched;
			help.Click += HelpButtonTouched;
			txtMessage.TextChanged += HandleTextChanged;

			this.AddLoadingBar();
			// The refresh spinner is made invisible, so a pull gesture only reaches OnRefresh,
			// which shows the loading bar instead.
			Refresher.SetColorScheme (Android.Resource.Color.Transparent, Android.Resource.Color.Transparent, Android.Resource.Color.Transparent, Android.Resource.Color.Transparent);
			Refresher.SetBackgroundColor (Color.Transparent);
			Refresher.Refresh += OnRefresh;

			conversationListView.Scroll += (object sender, AbsListView.ScrollEventArgs e) =>
			{
				// Pull-to-refresh is allowed only while the first row is visible, so pulling down
				// mid-list scrolls instead of reloading.
				Refresher.Enabled = e.FirstVisibleItem == 0;
			};

			DefaultSetup ();
		}

		private void HelpButtonTouched(object sender, EventArgs e)
		{
			ShowDialog (HelpString, HelpText, new string[] { OkString }, null);
		}

		/// <summary>
		/// The counter shows the characters left and can go negative: 10 characters shows 18 in the
		/// first color, 30 shows -2 in the second. Length never blocks sending; only empty text
		/// disables the button.
		/// </summary>
		private void HandleTextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			SetSendButtonEnabled (!String.IsNullOrEmpty (txtMessage.Text));
			if (txtMessage.Text.Length <= MaxMessageLength)
			{
				lblCharCounter.Text = String.Format("{0}", MaxMessageLength - txtMessage.Text.Length);
				lblCharCounter.SetTextColor(Color.ParseColor("#0096D6"));
			}
			else
			{
				lblCharCounter.Text = String.Format("{0}", MaxMessageLength - txtMessage.Text.Length);
				lblCharCounter.SetTextColor(Color.ParseColor("#7F7F7F"));

			}
		}
		private string currentMessageText;
		/// <summary>
		/// The text is kept before sending, and MessageSent is passed as the completion callback.
		/// The progress shown here is hidden later by FinishSetup or OnFail once the follow-up
		/// fetch finishes.
		/// </summary>
		private void SendButtonTouched(object sender, EventArgs e)
		{
			currentMessageText = txtMessage.Text;
			BusinessLayer.ReplyToConversation (conversationId, currentMessageText, MessageSent);
			RunOnMainThread (() => {
				InputMethodManager inputManager = (InputMethodManager)Activity.GetSystemService (Context.InputMethodService);
				inputManager.HideSoftInputFromWindow(txtMessage.WindowToken, 0);

						ShowProgress(null,null,false);
			});
		}

		private void AssignScreenObjects()
		{
			actionBarTitle = Activity.ActionBar.CustomView.FindViewById<ProximaTextView>(Resource.Id.seaside_action_bar_back_only_title);
			conversationListView = this.View.FindViewById<ListView>(Resource.Id.messagesConversationScreenView_listView);
			txtMessage = this.View.FindViewById<TextView>(Resource.Id.txtMessage);
			btnSend = this.View.FindViewById<Button>(Resource.Id.btnSendMessage);
			lblCharCounter = this.View.FindViewById<TextView>(Resource.Id.lblCharCounter);
			help = this.View.FindViewById<ImageView>(Resource.Id.lblHelp);
			Refresher = this.View.FindViewById<SwipeRefreshLayout> (Resource.Id.MessagesConversationScreenView_swipeRefreshLayout);
			ContentView = this.View.FindViewById<RelativeLayout> (Resource.Id.messagesConversationScreenView_relativeLayout);
			ViewToTranslate = conversationListView;

			//hide back button
			Activity.ActionBar.CustomView.FindViewById<ImageButton>(Resource.Id.seaside_action_bar_back_only_back_button).Visibility
					= ViewStates.Invisible;
		}

		/// <summary>
		/// The flag and the token together end the loop. The thread captures its own token source
		/// in a local, so replacing updateChecker on a later OnAppear leaves this thread's token
		/// unchanged.
		/// </summary>
		protected override void OnAppear (bool animated)
		{
			base.OnAppear (animated);
			checkForMessagesUpdates = true;
			// .NET cannot abort a thread: the checker waits on a token that OnDisappear cancels.
			CancellationTokenSource cancel = updateChecker = new CancellationTokenSource ();
			new Thread (() => {
				while(checkForMessagesUpdates)
				{
					// WaitOne returns true as soon as the token is cancelled, so the thread exits
					// without waiting out the full 30000 ms.
					if (cancel.Token.WaitHandle.WaitOne (30000))
						return;
					BusinessLayer.GetConversation(conversationId, NewMessageRecieved);
				}
			}).Start ();
		}

		/// <summary>
		/// Needs a prior OnAppear, because updateChecker is only created there.
		/// </summary>
		protected override void OnDisappear (bool animated)
		{
			base.OnDisappear (animated);
			checkForMessagesUpdates = false;
			updateChecker.Cancel ();
		}

		/// <summary>
		/// The same limit is quoted in HelpText and drives the counter.
		/// </summary>
		const int MaxMessageLength = 28;
		string conversationId;

		MessagesConversationScreenModel messages;

		public void SetTitleFromContactName()
		{
			// The cast throws unless the hosting activity is a BaseFitnessBandActivityWithDrawers;
			// tapping the title opens the participants dialog.
			var activity = ((BaseFitnessBandActivityWithDrawers)this.Activity);
			activity.SetProximaTitle(messages.ContactName.ToUpper(), ()=> 
			{
				ShowListOfParticipants();
			});
		}


		public void RefreshCurrentView()
		{
			adapter.NotifyDataSetChanged();
		}


		bool checkForMessagesUpdates;

		/// <summary>
		/// A new provider and adapter are built on each call; the adapter fetches rows through
		/// GetProvider, so the provider is assigned first.
		/// </summary>
		public void UpdateTable()
		{
			provider = new MessagesConversationListProvider(messages.Messages, messages.IsGroupMessage);
			adapter = new MessagesConversationListAdapter (this.View.Context, this);
			conversationListView.Adapter = adapter;

		}

		#region Screen Logic
		public void ResetBottomToDefault()
		{
			txtMessage.Text = string.Empty;
			lblCharCounter.Text = String.Format("{0}", MaxMessageLength);
			lblCharCounter.SetTextColor (Color.ParseColor("#0096D6"));
			SetSendButtonEnabled (false);
		}

		private void SetSendButtonEnabled(bool enabled)
		{
			btnSend.Enabled = enabled;
			if (enabled)
			{
				btnSend.SetTextColor(Android.Graphics.Color.ParseColor("#0096D6"));
			}
			else
			{
				btnSend.SetTextColor(Android.Graphics.Color.ParseColor("#7F7F7F"));
			}
		}
			
		/// <summary>
		/// Called when a reply has been sent; the input is reset on the main thread, then the
		/// conversation is fetched again with a 10 second limit. On timeout the response stays null
		/// and HandleResponse routes to OnFail.
		/// </summary>
		public async void MessageSent(CommentResponse resp)
		{
				RunOnMainThread (ResetBottomToDefault);

				var response = null as NewConversationResponse;
				try{
				response = await APIRequest.GetConversationAsync(conversationId).TimeoutAfter(10000);
				}
				catch(TimeoutException e){
					APIRequest.LogTimeout ("GetConversationAsync", 10000);
				}
			await HandleResponse(response);


		}

		/// <summary>
		/// A null conversation leaves the model as it is, but the provider is still rebuilt from
		/// the existing messages. The adapter is refreshed only once UpdateTable has created it.
		/// </summary>
		public async void NewMessageRecieved(NewConversationResponse conversation)
		{	
			if(conversation != null) {
				await messages.SetMessages(conversation, BusinessLayer);
			}
			RunOnMainThread (() => {
				provider = new MessagesConversationListProvider (messages.Messages, messages.IsGroupMessage);
				if (adapter != null)
					RefreshCurrentView ();
			});
		}
		#endregion
		public void OnRefresh(object sender, EventArgs e)
		{
			// The swipe spinner is cleared at once; a visible loading bar marks a reload in
			// progress and stops a second one from starting.
			Refresher.Refreshing = false;
			if(LoadingBar.Visibility == ViewStates.Visible) return;
			this.ShowLoadingBar();
			UpdateData();
		}

		public MessagesConversationListProvider GetProvider(){
			return provider;
		}

		public void ShowListOfParticipants()
		{
			// Each participant name goes on its own line of the dialog text.
			var names = messages.ParticipantsNames.Values.ToList();
			StringBuilder message = new StringBuilder ();

			foreach (var name in names) {
				message.AppendLine (name);
			}

			RunOnMainThread (() => {
				ShowDialog (Vernacular.Catalog.GetString ("Participants"), message.ToString (), new string[]{ Vernacular.Catalog.GetString ("OK") }, null);
			});

		}


		#region Network Logic

		public void DefaultSetup()
		{
			GetLocalConversationInfo();
			UpdateData();
		}

		/// <summary>
		/// The loading bar stays up through the server fetch; when cached messages exist they are
		/// drawn now with FinishSetup(false), which leaves the bar showing.
		/// </summary>
		public void GetLocalConversationInfo()
		{
			var simpleMessageItems = BusinessLayer.GetLocalSimpleMessageItems(conversationId);
			messages = new MessagesConversationScreenModel(conversationId, BusinessLayer.UserSession.UserId, simpleMessageItems);
			this.ShowLoadingBar();
			if(messages.Messages.Count > 0)
			{
				FinishSetup(false);
			}
		}
			MessagesConversationListProvider provider;

		/// <summary>
		/// Reloads the conversation from the server.
		/// </summary>
        public async void UpdateData()
        {
            // The model is rebuilt without local items, so what is shown after this call comes
            // only from the server response.
            this.messages = new MessagesConversationScreenModel(conversationId, BusinessLayer.UserSession.UserId);
			NewConversationResponse response = null;
			try{
				response = await APIRequest.GetConversationAsync(conversationId).TimeoutAfter(10000);
			}
			catch(TimeoutException e)
			{
				APIRequest.LogTimeout ("GetConversationAsync", 10000);	
			}
			await HandleResponse (response);

        }

		public async Task HandleResponse(NewConversationResponse response){
			// The && skips SetMessages on a null response; loaded is true only when a response
			// arrived and SetMessages reported success.
			var loaded = response != null && await messages.SetMessages (response, BusinessLayer);
			if (loaded)
                FinishSetup();

			else{
				OnFail ();
			}
		}

		public void FinishSetup(bool shouldHideLoadingBar = true)
		{
            RunOnMainThread(() =>
            {
                // The callback can run after the fragment's view is gone; nothing is touched then,
                // and the loading bar and progress stay as they are.
                if (this.View == null) return;
				if(shouldHideLoadingBar)
					this.HideLoadingBar();    
                SetTitleFromContactName();
                UpdateTable();
                RefreshCurrentView();
                HideProgress();
            });
		}

		public void OnFail()
		{
			// Hides both the loading bar and the progress and points the user to pull-to-refresh,
			// which calls UpdateData again.
			RunOnMainThread (() => {
				this.HideLoadingBar ();
				ShowDialog (string.Empty, Vernacular.Catalog.GetString ("Unable to update messages. Pull down to try again."), new string[] {
					Vernacular.Catalog.GetString ("OK") 
				} , null);
				HideProgress ();
			});
		}
		#endregion
	}
}
