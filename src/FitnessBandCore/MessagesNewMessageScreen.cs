/*
 * A new message to chosen recipients (opened by MessagesScreen's new message button, and by
 * FriendsScreen's message action with that friend already chosen). Typing in the search field
 * looks users up; the list shows the chosen recipients (checked) and then the users found, and
 * tapping a row chooses or drops that user. Send starts the conversation through BusinessLayer and
 * goes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using FitnessBandAndroid;
using bellalio;
using Vernacular;

namespace FitnessBandCore
{
	/// <summary>
	/// Shares its state across the handlers. _recipients holds the chosen users and _searchResults
	/// holds the latest search. ReloadList turns both into a new _provider, which RecipientsAdapter
	/// reads through GetProvider. _cts is shared by the search and the link-status lookups so that
	/// late replies can be dropped.
	/// </summary>
	public class MessagesNewMessageScreen : FitnessBandFragment, MessagesNewMessageCallbacks
	{
		/// <summary>
		/// Debounce: a search runs only after 500 ms pass with no further change to the text.
		/// </summary>
		const int SearchDelayMilliseconds = 500;

		/// <summary>
		/// Null or empty when the parameterless constructor is used; SetupView then adds no one.
		/// </summary>
		readonly string _initialRecipientId;

		/// <summary>
		/// The chosen recipients.
		/// </summary>
		MessageRecipientsModel _recipients = new MessageRecipientsModel ();

		/// <summary>
		/// The users found by the latest search.
		/// </summary>
		MessageRecipientsModel _searchResults = new MessageRecipientsModel ();

		/// <summary>
		/// Null until the first ReloadList; the adapter shows an empty list in the meantime.
		/// </summary>
		MessagesNewMessageListProvider _provider;
		/// <summary>
		/// Cancelled and replaced on every change to the search text, and cancelled when the screen
		/// disappears. A tap on a row passes the token current at that moment, so a later keystroke
		/// or leaving the screen drops that tap's pending link-status update.
		/// </summary>
		CancellationTokenSource _cts = new CancellationTokenSource ();

		EditText _searchField;
		EditText _messageField;
		Button _sendButton;
		ListView _recipientsList;
		RecipientsAdapter _adapter;

		public MessagesNewMessageScreen ()
		{
		}

		/// <summary>
		/// A new message with the user of this id already chosen.
		/// </summary>
		public MessagesNewMessageScreen (string recipientId)
		{
			_initialRecipientId = recipientId;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var context = Activity;
			// 10 dp converted to pixels for the screen's density, used on all four sides of the
			// layout.
			int padding = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 10, context.Resources.DisplayMetrics);

			var layout = new LinearLayout (context);
			layout.Orientation = Orientation.Vertical;
			layout.SetPadding (padding, padding, padding, padding);

			_searchField = new EditText (context);
			_searchField.Hint = Catalog.GetString ("To:");
			layout.AddView (_searchField);

			_recipientsList = new ListView (context);
			layout.AddView (_recipientsList);

			_messageField = new EditText (context);
			_messageField.Hint = Catalog.GetString ("Message");
			layout.AddView (_messageField);

			_sendButton = new Button (context);
			_sendButton.Text = Catalog.GetString ("Send");
			layout.AddView (_sendButton);

			return layout;
		}

		protected override void SetupView (View view, Bundle savedInstanceState)
		{
			base.SetupView (view, savedInstanceState);
			SetProximaTitleView (Catalog.GetString ("NEW MESSAGE"));

			// The adapter is attached before ReloadList runs, so ReloadList's NotifyDataSetChanged
			// reaches it.
			_adapter = new RecipientsAdapter (this);
			_recipientsList.Adapter = _adapter;
			_recipientsList.ItemClick += RecipientClicked;
			_searchField.TextChanged += SearchTextChanged;
			_sendButton.Click += SendClicked;
			ReloadList ();

			// The preset recipient is fetched only after the list is wired up, because
			// AddRecipientById reloads that list.
			if (!string.IsNullOrEmpty (_initialRecipientId))
				AddRecipientById (_initialRecipientId);
		}

		protected override void OnAppear (bool animated)
		{
			base.OnAppear (animated);
			// The friends screen shows progress while this screen opens.
			HideProgress ();
		}

		protected override void OnDisappear (bool animated)
		{
			base.OnDisappear (animated);
			// Stops a debounced search and any link-status lookups still pending; any replies that
			// come back later are ignored.
			_cts.Cancel ();
		}

		public MessagesNewMessageListProvider GetProvider ()
		{
			return _provider;
		}

		/// <summary>
		/// Chooses a user, then reads whether the user has a linked device (the message then shows
		/// on it), unless the token is cancelled first.
		/// </summary>
		public async void AddPersonToRecipients (Recipient user, CancellationToken token)
		{
			// If AddRecipient reports false, nothing is reloaded or looked up.
			if (!_recipients.AddRecipient (user))
				return;
			// The recipient shows as chosen at once, before the details call returns.
			RunOnMainThread (ReloadList);

			UserDetailsResponse details = null;
			try {
				// A timeout is logged and leaves details null, so only the link status is skipped.
				details = await APIRequest.UserDetailsResponseWithTimeout (user.id);
			} catch (TimeoutException) {
				APIRequest.LogTimeout ("MessagesNewMessageScreen UserDetailsResponseWithTimeout", APIRequest.DEFAULT_TIMEOUT);
			}
			// The recipient stays chosen whether or not the details arrive. Only the link-status
			// update is dropped on cancellation or missing data.
			if (token.IsCancellationRequested || details == null || details.user == null)
				return;
			// The list is redrawn only when SetLinkStatusFromDetailResponse reports true.
			if (details.user.equipment != null && _recipients.SetLinkStatusFromDetailResponse (details.user))
				RunOnMainThread (ReloadList);
		}

		async void AddRecipientById (string id)
		{
			// Progress stays up until the lookup ends, whether it succeeds, fails or times out.
			ShowProgress ();
			UserDetailsResponse details = null;
			try {
				details = await APIRequest.UserDetailsResponseWithTimeout (id);
			} catch (TimeoutException) {
				APIRequest.LogTimeout ("MessagesNewMessageScreen UserDetailsResponseWithTimeout", APIRequest.DEFAULT_TIMEOUT);
			}
			RunOnMainThread (HideProgress);
			if (details == null || details.user == null) {
				RunOnMainThread (() => ShowDialog (Catalog.GetString ("Connection Error"), Catalog.GetString ("Unable to load the recipient."), new[] { Catalog.GetString ("OK") }, null));
				return;
			}
			// Marks the last entry of the chosen list as selected. GetSelectedStatusForRow then
			// gives it a check mark and lets a tap drop it.
			if (_recipients.AddRecipientFromUserDetailResponse (details)) {
				_recipients.recipients.Last ().selected = true;
				if (details.user.equipment != null)
					_recipients.SetLinkStatusFromDetailResponse (details.user);
			}
			RunOnMainThread (ReloadList);
		}

		async void SearchTextChanged (object sender, Android.Text.TextChangedEventArgs e)
		{
			// The previous search's token is cancelled before a new source is made. The local
			// token keeps this call's checks tied to its own source, even after _cts is replaced.
			_cts.Cancel ();
			_cts = new CancellationTokenSource ();
			var token = _cts.Token;
			string query = _searchField.Text;

			// An empty field clears the results at once, with no delay and no request. This
			// handler runs on the UI thread, so ReloadList is called directly.
			if (string.IsNullOrEmpty (query)) {
				_searchResults = new MessageRecipientsModel ();
				ReloadList ();
				return;
			}

			// Waits for the typing to pause before asking the service.
			await Task.Delay (SearchDelayMilliseconds);
			// If another change arrived within the delay, that change cancelled this token. For
			// example, typing "a" and then "b" quickly searches only "ab". The lookup is also
			// skipped when BusinessLayer reports no signed-in user.
			if (token.IsCancellationRequested || !BusinessLayer.IsAuthenticated ())
				return;

			var response = await APIRequest.GetUserLookupAsync (query);
			// A reply to a query that was superseded while in flight is discarded, so older
			// results never overwrite newer ones.
			if (token.IsCancellationRequested)
				return;
			// A null response or a null user list gives empty results.
			_searchResults = response != null && response.users != null ? new MessageRecipientsModel (response) : new MessageRecipientsModel ();
			RunOnMainThread (ReloadList);
		}

		void RecipientClicked (object sender, AdapterView.ItemClickEventArgs e)
		{
			// A selected row is unchosen and removed from the chosen list. Any other row is chosen
			// through AddPersonToRecipients.
			var recipient = _provider.GetModelForRow (0, e.Position);
			if (_provider.GetSelectedStatusForRow (0, e.Position)) {
				recipient.selected = false;
				_recipients.recipients.Remove (recipient);
				ReloadList ();
			} else {
				AddPersonToRecipients (recipient, _cts.Token);
			}
		}

		void SendClicked (object sender, EventArgs e)
		{
			string text = _messageField.Text;
			// Needs both non-empty text and at least one recipient.
			if (string.IsNullOrEmpty (text) || _recipients.recipients.Count == 0) {
				ShowDialog (string.Empty, Catalog.GetString ("Choose a recipient and write a message."), new[] { Catalog.GetString ("OK") }, null);
				return;
			}

			ShowProgress ();
			// The reply is handled on the main thread. On success the keyboard is closed and the
			// screen pops back. A null or unsuccessful reply shows an error and keeps the typed
			// text and recipients.
			BusinessLayer.StartNewConversationMessage (text, _recipients.GetRecipientIds (), response => RunOnMainThread (() => {
				HideProgress ();
				if (response != null && response.success) {
					Activity.DismissKeyboardFromAllViews ();
					FragmentManager.PopBackStack ();
				} else {
					ShowDialog (Catalog.GetString ("Connection Error"), Catalog.GetString ("Unable to send the message. Please check your internet connection."), new[] { Catalog.GetString ("OK") }, null);
				}
			}));
		}

		/// <summary>
		/// Shows the chosen recipients, then the users found that are not chosen.
		/// </summary>
		void ReloadList ()
		{
			var shown = new MessageRecipientsModel ();
			// Search results whose id is already chosen are left out, so a chosen user found again
			// by the search appears only once.
			shown.recipients.AddRange (_searchResults.recipients.Where (x => !_recipients.recipients.Any (r => r.id == x.id)));
			shown.MergeRecipientList (_recipients);
			// A new provider is built each time rather than updating the old one in place.
			_provider = new MessagesNewMessageListProvider (shown);
			if (_adapter != null)
				_adapter.NotifyDataSetChanged ();
		}

		/// <summary>
		/// One row per recipient: name, user name, and a check mark when chosen.
		/// </summary>
		class RecipientsAdapter : BaseAdapter
		{
			readonly MessagesNewMessageScreen _screen;

			public RecipientsAdapter (MessagesNewMessageScreen screen)
			{
				_screen = screen;
			}

			public override int Count {
				get { return _screen.GetProvider () == null ? 0 : _screen.GetProvider ().GetRowCount (0); }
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
			/// Each row is built as a new view; convertView is not reused.
			/// </summary>
			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				var provider = _screen.GetProvider ();
				var context = parent.Context;

				var row = new LinearLayout (context);
				row.Orientation = Orientation.Horizontal;

				var texts = new LinearLayout (context);
				texts.Orientation = Orientation.Vertical;
				var name = new ProximaTextView (context);
				name.Text = provider.GetTextForRow (0, position);
				name.SetTextColor (CrossColor.TableTextColor.Color);
				texts.AddView (name);
				var userName = new ProximaTextView (context);
				userName.Text = provider.GetDetailTextForRow (0, position);
				userName.SetTextColor (CrossColor.TableSubTextColor.Color);
				texts.AddView (userName);
				row.AddView (texts);

				// Only chosen rows get the check mark image.
				if (provider.GetSelectedStatusForRow (0, position)) {
					var check = new ImageView (context);
					check.SetImageResource (Resource.Drawable.CheckMarkImage);
					row.AddView (check);
				}

				return row;
			}
		}
	}
}
