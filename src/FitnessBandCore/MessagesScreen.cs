/*
 * Shows the user's message conversations and keeps them in step with the server. On view creation
 * it draws the locally stored messages at once, then fetches the user's conversation list.
 * GetConversations compares that list with the previous one held in currentModelBase: if nothing
 * changed it only redraws; otherwise it resets paging, adds missing conversation ids to the model
 * and fills their details page by page through GetNextMessagePage. GetNextMessagePage takes each
 * conversation from the local store when its updated stamp matches and from the server otherwise.
 * One CancellationTokenSource is replaced on each fetch and cancelled on disappear, so stale
 * results and error dialogs are dropped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using bellalio;
using Vernacular;
using FitnessBandAndroid;
using Android.Graphics;
using Android.Support.V4.Widget;
using System.Linq;
using Android.Support.V4.App;
using Android.App;
using static Android.Widget.AbsListView;

namespace FitnessBandCore
{
    public class MessagesScreen : FitnessBandFragment, ILoadingBarScreen, MessagesMainScreenListCallbacks
    {
        MessagesMainScreenListAdapter adapter;
        ImageButton newMessageButton;
        ProximaTextView actionBarTitle;
        MessagesSwipeListView messagesListView;
        ProgressBar progressIndicator;
        MessagesMainScreenModel model;
        MessagesMainScreenListProvider provider;
        ProfileImageCache profileImageCache;
        /// <summary>
        /// Set by LocallyDeleteConversationUntilUpdated so that the next GetConversations takes the
        /// rebuild path even when the server list is unchanged; that path clears it again.
        /// </summary>
        bool deletedItem;

        //flag to get next message page from api
        bool _canRequestNextSegment = true;

        /// <summary>
        /// Replaced by RenewCancellationToken on every fetch and cancelled in OnDisappear; a
        /// pending UpdateDataAsync checks its token and ignores the result once it has been
        /// cancelled.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Index into model.Messages where the next page of detail loading starts; reset to 0
        /// whenever the conversation list is rebuilt.
        /// </summary>
        int _currentPositionAcquired;
        /// <summary>
        /// Server discussion list from the last rebuild, minus locally deleted entries. It is
        /// compared with the next response and used to look up each conversation's updated stamp.
        /// </summary>
        List<Discussion> currentModelBase = new List<Discussion>();

        public SwipeRefreshLayout Refresher { get; set; }
        public LoadingBar LoadingBar { get; set; }
        public RelativeLayout ContentView { get; set; }
        public Android.Views.View ViewToTranslate { get; set; }

        public MessagesScreen() : base() { }

        /// <summary>
        /// Two discussions count as equal when their discussion, _id and updated values all match.
        /// The hash XORs the hashes of those same three values, so equal items hash alike, and a
        /// null item hashes to 0.
        /// </summary>
        public class DiscussionComparer : IEqualityComparer<Discussion>
        {
            public DiscussionComparer() { }
            public bool Equals(Discussion x, Discussion y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }
                if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                {
                    return false;
                }
                return x.discussion == y.discussion && x._id == y._id && x.updated == y.updated;
            }

            public int GetHashCode(Discussion discussion)
            {
                if (ReferenceEquals(discussion, null))
                {
                    return 0;
                }

                var comp3 = discussion._id.GetHashCode();
                var comp4 = discussion.discussion.GetHashCode();
                var comp5 = discussion.updated.GetHashCode();
                return comp3 ^ comp4 ^ comp5;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Built in OnCreate rather than with the view, so the cache lives as long as the
            // fragment instance even when its view is recreated.
            profileImageCache = new ProfileImageCache(new LRUCache<string, CrossImage>(15), 10, new CrossImage(Resource.Drawable.image_holder, Resources), BusinessLayer);
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.screen_messages, container, false);
        }

        public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Draws cached messages first, then starts the server fetch.
            RefreshPage();
        }

        protected override void SetupView(Android.Views.View view, Bundle savedInstanceState)
        {
            base.SetupView(view, savedInstanceState);

            // Creates an initial adapter, so RefreshCurrentView has one before any data arrives;
            // ReloadCurrentView replaces it on every redraw.
            adapter = new MessagesMainScreenListAdapter(Activity, View.Context, messagesListView, Resource.Layout.listitem_messages_main_screen, this);

            // The custom title bar must be set before AssignScreenObjects, which looks up the
            // new-message button and the title inside it.
            Activity.ActionBar.SetCustomView(Resource.Layout.screen_messages_titlebar);
            AssignScreenObjects();
            actionBarTitle.Text = Catalog.GetString("MESSAGES");

            this.AddLoadingBar();
            // Makes the swipe spinner invisible; OnRefresh also stops it at once.
            Refresher.SetColorScheme(Android.Resource.Color.Transparent, Android.Resource.Color.Transparent, Android.Resource.Color.Transparent, Android.Resource.Color.Transparent);
            Refresher.SetBackgroundColor(Color.Transparent);
        }

        protected override void OnAppear(bool animated)
        {
            base.OnAppear(animated);
            // Handlers are attached on appear and detached on disappear, so repeated appearances
            // never subscribe them twice.
            RegisterListeners();
            Activity.ActionBar.SetDisplayShowCustomEnabled(true);

        }

        protected override void OnDisappear(bool animated)
        {
            base.OnDisappear(animated);
            // Cancelling makes a pending UpdateDataAsync skip both GetConversations and the error
            // dialog.
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }
            UnregisterListeners();
            Activity.ActionBar.SetDisplayShowCustomEnabled(false);
            HideProgress();
        }

        void AssignScreenObjects()
        {
            messagesListView = View.FindViewById<MessagesSwipeListView>(Resource.Id.messages_list);
            progressIndicator = View.FindViewById<ProgressBar>(Resource.Id.messages_progress_indicator);
            newMessageButton = Activity.ActionBar.CustomView.FindViewById<ImageButton>(Resource.Id.new_message_button);
            actionBarTitle = Activity.ActionBar.CustomView.FindViewById<ProximaTextView>(Resource.Id.action_bar_title);
            Refresher = View.FindViewById<SwipeRefreshLayout>(Resource.Id.messages_refresher);
            ContentView = View.FindViewById<RelativeLayout>(Resource.Id.messages_content_view);
            ViewToTranslate = messagesListView;
            messagesListView.Callbacks = this;
        }

        void RegisterListeners()
        {
            newMessageButton.Click += NewMessageClicked;
            Refresher.Refresh += OnRefresh;
            messagesListView.Scroll += OnMessagesListScroll;
        }

        void UnregisterListeners()
        {
            newMessageButton.Click -= NewMessageClicked;
            Refresher.Refresh -= OnRefresh;
            messagesListView.Scroll -= OnMessagesListScroll;
        }

        private void OnMessagesListScroll(object sender, ScrollEventArgs e)
        {
            // Pull-to-refresh works only while the first row is at the top: with FirstVisibleItem
            // 3 the refresher is disabled and a downward swipe just scrolls the list.
            Refresher.Enabled = e.FirstVisibleItem == 0;
        }

        public void RefreshCurrentView()
        {
            // To refresh current view without resetting it
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Invalidates the old adapter before the null checks, so it is reset even when there is no
        /// view or model. It then builds a new provider and adapter and closes any rows that were
        /// swiped open. SetupTable calls it on the main thread.
        /// </summary>
        public void ReloadCurrentView(MessagesMainScreenModel model)
        {
            // To reset adapter completely and reset the current view
            adapter.NotifyDataSetInvalidated();
            if (View == null || model == null)
            {
                return;
            }

            provider = new MessagesMainScreenListProvider(model);
            adapter = new MessagesMainScreenListAdapter(Activity, View.Context, messagesListView, Resource.Layout.listitem_messages_main_screen, this);
            messagesListView.Adapter = adapter;
            // Each MessageModel must be a SwipeListViewItem for this cast to succeed.
            messagesListView.Items = model.Messages.Cast<SwipeListViewItem>().ToList();
            messagesListView.CloseOpenedItems();
        }

        /// <summary>
        /// Replaces this screen with the conversation and adds it to the back stack, so Back
        /// returns here.
        /// </summary>
        public void OpenMessagesWith(string id)
        {
            var conversationScreen = new MessagesConversationScreen(id);
            FragmentManager.BeginTransaction().AddStandardFragmentTransactionAnimations()
                .Replace(Resource.Id.content_frame, conversationScreen).AddToBackStack(null)
                .Commit();
        }

        void NewMessageClicked(object sender, EventArgs e)
        {
            var newMessageScreen = new MessagesNewMessageScreen();
            FragmentManager.BeginTransaction().AddStandardFragmentTransactionAnimations()
                .Replace(Resource.Id.content_frame, newMessageScreen).AddToBackStack(null)
                .Commit();
        }

        public void ShowUnobtrusiveProgressIndicator(bool show)
        {
            RunOnMainThread(() => progressIndicator.Visibility = show ? ViewStates.Visible : ViewStates.Gone);
        }

        /// <summary>
        /// Stops the spinner at once and skips the fetch while the loading bar is visible, so a
        /// second pull cannot start an overlapping load.
        /// </summary>
        public void OnRefresh(object sender, EventArgs e)
        {
            Refresher.Refreshing = false;
            if (LoadingBar.Visibility == ViewStates.Visible)
            {
                return;
            }
            UpdateDataAsync();
        }

        public bool GetCanRequestNextSegment()
        {
            return _canRequestNextSegment;
        }
        public int GetCurrentPositionAcquired()
        {
            return _currentPositionAcquired;
        }

        /// <summary>
        /// SequenceEqual is order-sensitive: the same discussions in a different order, or lists of
        /// different lengths, count as changed and trigger a rebuild.
        /// </summary>
        public bool CompareDiscussions(List<Discussion> oldList, List<Discussion> newList)
        {
            var comparer = new DiscussionComparer();
            return newList.SequenceEqual(oldList, comparer);
        }

        /// <summary>
        /// Returns false only when the response, its Discussions or currentModelBase is null;
        /// UpdateDataAsync then shows the connection error. The unchanged path just redraws the
        /// current model without fetching details.
        /// </summary>
        public async Task<bool> GetConversations(ConversationsForUserResponse response)
        {
            if (response != null && currentModelBase != null && response.Discussions != null)
            {
                if (!deletedItem && CompareDiscussions(currentModelBase, response.Discussions))
                {
                    SetupTable();
                }
                else
                {
                    deletedItem = false;
                    _currentPositionAcquired = 0;
                    _canRequestNextSegment = true;
                    // RemoveLocalDeletions changes response.Discussions in place and returns that
                    // same list, so the insertion loop below also skips locally deleted
                    // conversations.
                    currentModelBase = RemoveLocalDeletions(response.Discussions);
                    response.Discussions.ForEach(
                        (responseItem) =>
                        {
                            if (!model.Messages.Any((x) => x.ConversationId == responseItem._id))
                            {
                                // New ids go in with only ConversationId set; GetNextMessagePage
                                // fills in the rest, and SetupTable re-sorts the list by
                                // TimeStamp.
                                model.Messages.Insert(0, new MessageModel() { ConversationId = responseItem._id });
                            }
                        });
                    await RequestNextGroupOfMessages();
                    SetupTable();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A locally deleted conversation is hidden only while the server's updated stamp equals
        /// the stored one. If the conversation gets new activity, the stamps differ, it stays in
        /// the list and reappears.
        /// </summary>
        public List<Discussion> RemoveLocalDeletions(List<Discussion> response)
        {
            var messages = BusinessLayer.GetMessages();
            foreach (var item in messages)
            {
                if (item.TempDelete)
                {
                    var discussion = response.FirstOrDefault(x => x._id == item.DiscussionId && x.updated == item.Updated);
                    if (discussion != null)
                    {
                        response.Remove(discussion);
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Returns false and does nothing while a page is still loading or after paging has
        /// finished; after a page loads, the list is redrawn on the main thread.
        /// </summary>
        public async Task<bool> RequestNextGroupOfMessages()
        {
            //the flag is to prevent overloading of requests
            if (_canRequestNextSegment)
            {
                await GetNextMessagePage();
                RunOnMainThread(() => RefreshCurrentView());
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clearing the flag first makes concurrent calls return false. The loop covers indices
        /// from the start position through startingpoint + 10 inclusive, so with a start of 0 it
        /// handles items 0 to 10, up to eleven. Ids not found in currentModelBase advance the
        /// position and stay in the list. Others load from the database or the server; when a
        /// server fill fails, the item is marked invalid.
        /// </summary>
        public async Task<bool> GetNextMessagePage()
        {
            //the flag is to prevent overloading of requests
            //add ten to the current index since each call is only going to get 10
            if (_canRequestNextSegment)
            {
                _canRequestNextSegment = false;

                await Task.Delay(2);
                // Keeps the model this page started with, even if GetLocalMessages swaps in a new
                // model during an await.
                var model = this.model;
                var startingpoint = _currentPositionAcquired;

                for (int i = _currentPositionAcquired; i <= startingpoint + 10 && i < model.Messages.Count; i++)
                {
                    var localMessage = BusinessLayer.GetMessage(model.Messages[i].ConversationId).FirstOrDefault();
                    var currentResponse = currentModelBase.FirstOrDefault(x => x._id == model.Messages[i].ConversationId);
                    if (currentResponse == null)
                    {
                        _currentPositionAcquired += 1;
                        continue;
                    }

                    if (localMessage != null)
                    {
                        if (currentResponse.updated == localMessage.Updated)
                        {
                            model.SetMessageInfoFromDatabase(localMessage);
                        }
                        else
                        {
                            var response = await GetConversationAsync(model.Messages[i].ConversationId);
                            if (response == null)
                            {
                                model.Messages[i].Name = Catalog.GetString("Unknown User", "Unable to load from server");
                            }
                            else if (await model.SetMessageInfoFromResponse(response))
                            {
                                // Refreshes the stored row and clears TempDelete, so a
                                // conversation deleted locally is shown again once it has new
                                // activity.
                                localMessage.LatestUserID = model.Messages[i].UserId;
                                localMessage.LatestUserName = model.Messages[i].Name;
                                localMessage.Message = model.Messages[i].Message;
                                localMessage.Updated = currentResponse.updated;
                                localMessage.TimeStamp = model.Messages[i].TimeStamp;
                                localMessage.TempDelete = false;
                                BusinessLayer.SaveMessage(localMessage);
                            }
                            else
                            {
                                model.Messages[i].Valid = false;
                            }
                        }
                    }
                    else
                    {
                        var response = await GetConversationAsync(model.Messages[i].ConversationId);
                        if (response == null)
                        {
                            model.Messages[i].Name = Catalog.GetString("Unknown User", "Unable to load from server");
                        }
                        else if (await model.SetMessageInfoFromResponse(response))
                        {
                            MessagesItem item = new MessagesItem()
                            {
                                DiscussionId = model.Messages[i].ConversationId,
                                LatestUserID = model.Messages[i].UserId,
                                LatestUserName = model.Messages[i].Name,
                                Message = model.Messages[i].Message,
                                TimeStamp = model.Messages[i].TimeStamp,
                                Updated = currentResponse.updated,
                                TempDelete = false
                            };
                            BusinessLayer.SaveMessage(item);
                        }
                        else
                        {
                            model.Messages[i].Valid = false;
                        }
                    }
                    // The position advances only for items that stay valid. After invalid items
                    // are removed below, it therefore points at the first unprocessed item. For
                    // example: item 0 valid (position 1), item 1 invalid, item 2 valid (position
                    // 2), and after removal index 2 is the old item 3.
                    if (model.Messages[i].Valid)
                    {
                        _currentPositionAcquired += 1;
                    }
                }
                //Clear all exceptions
                model.Messages = model.Messages.Where(m => m.Valid == true).ToList();
                //Resolve updates if there was still more to request
                if (startingpoint < model.Messages.Count)
                {
                    // Paging stays open while the page start was inside the list. Example: start 0
                    // with 5 items gives true; the next call starts at 5, the loop does not run, 5
                    // < 5 is false, and paging ends.
                    _canRequestNextSegment = true;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Turns the callback call into a task. The task completes only when BusinessLayer invokes
        /// the callback, and a null result passes through to the callers' "Unknown User" branch.
        /// </summary>
        public async Task<NewConversationResponse> GetConversationAsync(string Conversationid)
        {
            var tcs = new TaskCompletionSource<NewConversationResponse>();
            BusinessLayer.GetConversation(Conversationid, tcs.SetResult);
            return await tcs.Task;
        }

        public ProfileImageCache GetProfileImageCache()
        {
            return profileImageCache;
        }

        /// <summary>
        /// With a stored message present, the flag is saved and deletedItem forces a rebuild.
        /// RefreshPage then reloads without the message, because GetLocalMessages filters
        /// TempDelete. Without a stored message it only refreshes.
        /// </summary>
        public void LocallyDeleteConversationUntilUpdated(string id)
        {
            var message = BusinessLayer.GetMessage(id).FirstOrDefault();
            if (message != null)
            {
                deletedItem = true;
                message.TempDelete = true;
                BusinessLayer.SaveMessage(message);
            }
            RefreshPage();
        }

        public void RefreshPage()
        {
            GetLocalMessages();
            UpdateDataAsync();
        }

        /// <summary>
        /// Replaces the whole model with the stored messages not marked as deleted, then redraws.
        /// </summary>
        public void GetLocalMessages()
        {
            List<MessagesItem> savedMessages = BusinessLayer.GetMessages().ToList().Where(x => x.TempDelete == false).ToList();
            model = new MessagesMainScreenModel(BusinessLayer.UserSession.UserId, savedMessages);
            SetupTable();
        }

        /// <summary>
        /// Uses the cached member's id when it is available and otherwise loads the profile first.
        /// Each path renews the token before the conversation request and discards the result if
        /// another fetch or OnDisappear cancelled that token meanwhile.
        /// </summary>
        public async void UpdateDataAsync()
        {
            UserDetailsResponse.User member = this.BusinessLayer.GetCachedMemberUserDetails();
            if (member != null)
            {
                var token = RenewCancellationToken();
                var conversationsResponse = await this.BusinessLayer.GetConversationsForUser(null, member.UserId, 0);
                if (!token.IsCancellationRequested)
                {
                    if (!(await GetConversations(conversationsResponse)))
                    {
                        OnSearchFailed(token);
                    }
                }
            }
            else
            {
                var memberResponse = await this.BusinessLayer.GetMemberProfile();
                if (memberResponse != null && memberResponse.user != null)
                {
                    UserDetailsResponse.User currentMember = memberResponse.user;
                    var token = RenewCancellationToken();
                    var conversationsResponse = await this.BusinessLayer.GetConversationsForUser(null, currentMember.UserId, 0);
                    if (!token.IsCancellationRequested)
                    {
                        if (!(await GetConversations(conversationsResponse)))
                        {
                            OnSearchFailed(token);
                        }
                    }
                }
                else
                {
                    // A fresh token is used here, which also cancels any fetch still pending, so
                    // the dialog is shown.
                    OnSearchFailed(RenewCancellationToken());
                }
            }
        }

        public void OnSearchFailed(CancellationToken token)
        {
            // A cancelled token means a newer fetch or the screen leaving took over, so no error
            // dialog is shown.
            if (token.IsCancellationRequested)
            {
                return;
            }
            RunOnMainThread(() =>
            {
                ShowDialog(Catalog.GetString("Connection Error"), Catalog.GetString("Unable to load messages from server. Please check your internet connection."), new string[] { Catalog.GetString("OK") }, null);
                this.HideLoadingBar();
            });
        }

        public void SetupTable()
        {
            RunOnMainThread(() =>
            {
                // Sorts newest first by TimeStamp before rebuilding the list view.
                model.Messages = model.Messages.OrderByDescending(x => x.TimeStamp).ToList();
                ReloadCurrentView(model);
            });
        }

        public CancellationToken RenewCancellationToken()
        {
            // Cancels the previous fetch's token, so only the latest fetch's token stays
            // uncancelled.
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }
            cancellationTokenSource = new CancellationTokenSource();
            return cancellationTokenSource.Token;
        }

        public MessagesMainScreenListProvider GetProvider()
        {
            return provider;
        }
    }
}
