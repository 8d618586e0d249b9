/*
 * Handles the network side of the friends screen. UpdateData fetches the followed users, fills in
 * each one's details in parallel, and shows them. GetMutualFriends then fetches those details
 * again and stores each friend on the device. FriendSearch throttles typing to one server lookup
 * per delay window, and it numbers searches so an older result never replaces a newer one. Follow,
 * unfollow, accept and decline all go through UserFollowRequestWithTimeout: progress shows first
 * and a result dialog after. Every network wait is bounded by TIMEOUT, and work stops when the
 * token from ResetCancellation is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Android.Locations;

using Newtonsoft.Json;

using bellalio;
using System.Collections.Concurrent;
using PopupMenu = Android.Widget.PopupMenu;
using Vernacular;
using Android.Content.PM;
using Xamarin.Social;
using Xamarin.Auth;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using FitnessBandAndroid;

namespace FitnessBandCore
{
	public partial class FriendsScreen
	{
		/// <summary>
		/// Rebuilt by ReloadCurrentView for each model shown; GetProvider returns it.
		/// </summary>
		public FriendsListProvider friendProvider { get; set; }

		protected override void OnLoad()
		{
			// A fresh model and a fresh token are created before DefaultSetup loads stored friends
			// into that model.
			fModel = new FriendsModel();
			CancellationToken token = ResetCancellation ();
			DefaultSetup(token);
		}

		/// <summary>
		/// Ask fitness band sdk for local friends.
		/// </summary>
		public void GetLocalFriendInfo(CancellationToken token)
		{
			// Runs synchronously on the caller's thread and appends each stored friend to fModel.
			List<FriendsItem> listOfFriendsInDb = SyncingLayer.Instance.GetLocalFriends();
			listOfFriendsInDb.ForEach((friendItem) => {
				fModel.Friends.Add(new FriendModel(friendItem));
			});

			FriendsAqcuired (fModel, token);
		}

		/// <summary>
		/// Results for a cancelled token are dropped. Otherwise the model is sorted in place and
		/// the view is rebuilt from it on the main thread.
		/// </summary>
		public void FriendsAqcuired(FriendsModel model, CancellationToken ct)
		{
			if (ct.IsCancellationRequested)
				return;

			model.SortAlphabetically();
			RunOnMainThread(delegate {
				ReloadCurrentView(model);
			});

		}

		/// <summary>
		/// Downloads the list of followed users and their details.
		/// </summary>
		private async void UpdateData()
		{	
			// A null response is treated like a timeout: a dialog is shown and the current list
			// stays.
			UserFollowingResponse response = null;
			try {
				response = await TaskExtensions.TimeoutAfter(APIRequest.GetUserFollowingAsync(), TIMEOUT);
			} catch (TimeoutException e) {
				APIRequest.LogTimeout ("FriendsScreen GetUserFollowingAsync", TIMEOUT);
			}
			if (response == null)
			{
				OnSearchTimedOut ();
				return;
			}

			if (response != null && response.success)
			{
				// A separate model is filled so that the list on screen changes only once, after
				// all details are in.
				FriendsModel tmpModel = new FriendsModel ();
				foreach (var user in response.following)
				{
					FriendModel newFriend = new FriendModel(user);
					tmpModel.Friends.Add(newFriend);
				}

				// One details task runs per user. Each writes into tmpModel through
				// AsyncGetFriendData, and WhenAll waits for every task, including those that
				// returned null.
				List<Task> detailsTasks = new List<Task> ();
				foreach (var user in response.following)
				{
					detailsTasks.Add (Task.Run (async () =>
						{
							var detailsResponse1 = await AsyncGetFriendData (user.id, tmpModel, cts.Token);
							return detailsResponse1;
						}));
				}
				// A cancelled token (a search, the other mode or leaving the screen) drops the list, as
				// FriendSearch does.
				try {
					await Task.WhenAll(detailsTasks);
				} catch (OperationCanceledException) {
					return;
				}

				RunOnMainThread (delegate {
					FriendsAqcuired (tmpModel, cts.Token);
				});
				// Not awaited. It fetches details again for every friend and saves them on the
				// device.
				GetMutualFriends (tmpModel, cts.Token);
			}
		}

		/// <summary>
		/// Builds a lookup entry from the user's details, with the name as "First Last". It returns
		/// null if the request times out or returns no user.
		/// </summary>
		public async Task<UserLookupResponse.Users> GetPendingUserInfoAsync(string id)
		{
			UserLookupResponse.Users pendingUser = null;

			UserDetailsResponse response = null;
			try {
				response = await UserDetailsResponseWithTimeout (id);
			} catch (TimeoutException e) {
				APIRequest.LogTimeout ("User Details Response for pending friend", TIMEOUT);
			}

			if (response != null && response.user != null)
			{
				pendingUser = new UserLookupResponse.Users();
				pendingUser.id = response.user.UserId;
				pendingUser.name = string.Format("{0} {1}", response.user.FirstName, response.user.LastName);
				pendingUser.username = response.user.UserName;
			}

			return pendingUser;
		}

		public void OnSearchTimedOut()
		{
			// Runs on the main thread because callers may be on a background thread after an
			// await.
			RunOnMainThread (delegate {
				ShowDialog(string.Empty, Catalog.GetString("The request timed out while trying to update Friends. Please check your internet connection and try again"), new[] { Catalog.GetString("OK") }, null);
				this.HideLoadingBar();
			});
		}

		/// <summary>
		/// The cancellation source shared by the loading paths. Only ResetCancellation replaces it.
		/// </summary>
		CancellationTokenSource cts;
		/// <summary>
		/// Searches are numbered in start order from totalSearchCount; lastFinishedSearchNumber
		/// records the newest one that reached the table.
		/// </summary>
		int lastFinishedSearchNumber = 0;
		int totalSearchCount = 0;
		/// <summary>
		/// Lets a finishing search wait until the previous search has posted its table update.
		/// </summary>
		TaskCompletionSource<bool> isSettingUpTable = null;
		/// <summary>
		/// Holds the newest search text; _searchIsPending is true during the throttle delay.
		/// </summary>
		string _currentSearchQuery = null;
		bool _searchIsPending = false;
		int throttleDelayMillis = 1000;
		/// <summary>
		/// Cancels the previous token before handing out a new one, so only the newest caller's
		/// work continues.
		/// </summary>
		private CancellationToken ResetCancellation()
		{
			if (cts != null)
				cts.Cancel ();
			cts = new CancellationTokenSource ();

			return cts.Token;

		}

		/// <summary>
		/// Example with 1000 ms: typing "a" at 0 s starts the delay, and "ab" at 0.3 s and "abc" at
		/// 0.6 s only update _currentSearchQuery and return. At 1 s the first call reads "abc" and
		/// runs a single lookup. The indicator shows on every keystroke.
		/// </summary>
		private async void FriendSearch(string query)
		{
			ShowUnobtrusiveProgressIndicator (true);
			_currentSearchQuery = query;
			if (_searchIsPending)
				return;

			_searchIsPending = true;
			await Task.Delay(throttleDelayMillis);
			_searchIsPending = false;
			query = _currentSearchQuery;

			bool serverIssues = false;
			FriendsModel tmpModel = new FriendsModel ();
			// The number is taken after the delay. The new token cancels any older search still
			// waiting on the network.
			int searchNumber = totalSearchCount++;
			CancellationToken token = ResetCancellation ();
			// An empty query skips the server, so the empty tmpModel clears the list.
			if (query.Length > 0) {

				UserLookupResponse response = null;
				try {
					response = await TaskExtensions.TimeoutAfter (APIRequest.GetUserLookupAsync (query), TIMEOUT);
				} catch (TimeoutException e) {
					APIRequest.LogTimeout ("FriendsScreen GetUserLookupAsync", TIMEOUT);
					serverIssues = true;
				}

				// The token was cancelled by a newer search or by leaving the screen.
				if (token.IsCancellationRequested)
					return;
				
				if (response != null)
				{
					try {
						tmpModel = await TaskExtensions.TimeoutAfter (UpdatedSearchResults (response, token), TIMEOUT);
					} catch (OperationCanceledException e) {
						return;
					} catch (TimeoutException e) {
						APIRequest.LogTimeout ("FriendsScreen UpdateSearchResults", TIMEOUT);
						serverIssues = true;
					}
				}
			}

			// prevents set after more recent search, concurrency shennenigans
			if (lastFinishedSearchNumber > searchNumber)
				return;
			// Example: if search 4 finished first, search 3 stopped above at 4 > 3; otherwise this
			// search becomes the newest finished one.
			lastFinishedSearchNumber = searchNumber;



			if (isSettingUpTable != null)
				await isSettingUpTable.Task;
			isSettingUpTable = new TaskCompletionSource<bool> ();
			RunOnMainThread (delegate {
				if (serverIssues)
					ShowDialog(string.Empty, Catalog.GetString("Unable to load Friends"), new[] { Catalog.GetString("OK") }, null);
				fModel = tmpModel;
				FriendsAqcuired(tmpModel, token);
				GetMutualFriends(tmpModel, token);
			});
			isSettingUpTable.SetResult (true);
			isSettingUpTable = null;

			// The indicator is hidden only if no newer search has finished since, so it stays up
			// while later results are pending.
			if (searchNumber == lastFinishedSearchNumber)
				ShowUnobtrusiveProgressIndicator (false);
		}

		/// <summary>
		/// Marks each result as followed if its id is in the session user's following list. It
		/// fetches all details in parallel into one shared model. On cancellation it throws
		/// OperationCanceledException, which FriendSearch catches and returns on.
		/// </summary>
		public async Task<FriendsModel> UpdatedSearchResults(UserLookupResponse response, CancellationToken ct)
		{
			List<Task> innerTaskList = new List<Task> ();
			FriendsModel tmpModel = new FriendsModel();
			foreach (var user in response.users)
			{
				bool isFollowing = BusinessLayer.UserSession.User.following.Contains (user.id);
				tmpModel.Friends.Add(new FriendModel(user, isFollowing));

				innerTaskList.Add(Task.Run(async () => {
					var detailsResponse1 = await AsyncGetFriendData(user.id, tmpModel, ct);
					return detailsResponse1;
				}));
			}

			await Task.WhenAll(innerTaskList);

			if (ct.IsCancellationRequested)
			{
				ct.ThrowIfCancellationRequested();
				return null;
			}
			return tmpModel;
		}

		/// <summary>
		/// Checks the token before and after the network call. A timeout becomes a null result. On
		/// success the details are written into the shared model, and the response is returned; any
		/// failure returns null.
		/// </summary>
		public async Task<UserDetailsResponse> AsyncGetFriendData (string id, FriendsModel model, CancellationToken ct)
		{
			var taskCompletionSource = new TaskCompletionSource<UserDetailsResponse>();
			UserDetailsResponse detailsResponse = new UserDetailsResponse();

			if (ct.IsCancellationRequested)
			{
				ct.ThrowIfCancellationRequested();
				return null;
			}
			try {
				detailsResponse = await UserDetailsResponseWithTimeout(id);
			} catch (TimeoutException e) {
				APIRequest.LogTimeout ("FriendsScreen UserDetailsResponseWithTimeout", TIMEOUT);
				detailsResponse = null;
			}

			if (ct.IsCancellationRequested)
			{
				ct.ThrowIfCancellationRequested();
				return null;
			}

			if (detailsResponse != null && detailsResponse.success)
			{
				model.SetFriendInfoFromResponse(detailsResponse.user, 
					BusinessLayer.UserSession.User);
				taskCompletionSource.SetResult(detailsResponse);
			}
			else
				taskCompletionSource.SetResult(null);

			return await taskCompletionSource.Task;	
		}

		public async Task<UserDetailsResponse> UserDetailsResponseWithTimeout(string id)
		{
			var tcsWithTimeout = new TaskCompletionSource<UserDetailsResponse>();

			// Adapts the callback-based request to a task. The request's callback completes it,
			// and TimeoutAfter bounds the wait.
			new UserDetailsRequest (id).Execute (tcsWithTimeout.SetResult);
			return await TaskExtensions.TimeoutAfter(tcsWithTimeout.Task, TIMEOUT);
		}

		/// <summary>
		/// Re-fetches details for every friend and waits for all of them. It then copies each model
		/// into a FriendsItem and stores it through SyncingLayer, which is the data
		/// GetLocalFriendInfo reads on the next load.
		/// </summary>
		public async void GetMutualFriends(FriendsModel model, CancellationToken ct)
		{
			SemaphoreSlim shady = new SemaphoreSlim(model.Friends.Count);
			List<FriendsItem> friendItems = new List<FriendsItem>();
			List<Task> friendTasks = new List<Task>();
			foreach (FriendModel friend in model.Friends)
			{
				friendTasks.Add (Task.Run (async () => {
					shady.Wait();

					await AsyncGetFriendData (friend.Id, model, ct);

					shady.Release();
				}));
			}
			try {
				await Task.WhenAll(friendTasks);
			} catch (OperationCanceledException) {
				return;
			}

			// Snapshot taken after all detail tasks finish, so stored items include the fetched
			// names and mutual friends.
			model.Friends.ForEach ((friendModel) => {
				friendItems.Add (new FriendsItem {
					UserId = friendModel.Id,
					FirstName = friendModel.FirstName,
					LastName = friendModel.LastName,
					UserName = friendModel.UserName,
					MutualFriends = friendModel.MutualFriends
				});
			});

			friendItems.ForEach ((friendItem) => {
				SyncingLayer.Instance.FitnessBandDataManager.SaveFriend (friendItem);
			});
		}

		public async Task<FenrevioResponse> UserFollowRequestWithTimeout (string id, UserFollowActionTypes actionType)
		{
			// A null response from the request completes the task with null; every caller treats
			// null as failure.
			var tcsWithTimeout = new TaskCompletionSource<FenrevioResponse>();

			new UserFollowRequest (BusinessLayer.UserSession.AccessToken, id, actionType).Execute(delegate(FenrevioResponse response)
				{
					if (response != null)
					{
						tcsWithTimeout.SetResult(response);
					}
					else
						tcsWithTimeout.SetResult(null);
				});
			
			return await TaskExtensions.TimeoutAfter(tcsWithTimeout.Task, TIMEOUT);
		}

		/// <summary>
		/// Accepts the pending follow request.
		/// </summary>
		/// <param name="id">User id.</param>
		public async Task AcceptFollowRequest(string id)
		{
			// Progress shows first. On success it stays up through the follow-back dialog, and
			// that dialog's choice later hides it; on failure it is hidden here.
			FenrevioResponse response = null;
			RunOnMainThread (delegate {
				ShowProgress ();
			});

			try {
				response = await UserFollowRequestWithTimeout (id, UserFollowActionTypes.APPROVE);
			} catch (TimeoutException e) {
				APIRequest.LogTimeout ("Approve user follow request", TIMEOUT);
			}

			if (response != null && response.success) {
				AcceptFollowRequestSuccess (id);
			} else {
				RunOnMainThread (delegate {
					ShowDialog (Catalog.GetString ("Unsuccessful"), Catalog.GetString ("Could not approve this follow request."), new[] { Catalog.GetString ("OK") }, null);
					this.HideProgress ();
				});
			}
		}

		/// <summary>
		/// Declines the follow request.
		/// </summary>
		/// <param name="id">User id.</param>
		public async Task DeclineFollowRequest(string id)
		{
			// Success re-downloads the list in followed mode, hides progress and confirms; failure
			// shows an error and hides progress.
			FenrevioResponse response = null;

			RunOnMainThread (delegate {
				ShowProgress ();
			});

			try {
				response = await UserFollowRequestWithTimeout (id, UserFollowActionTypes.IGNORE);
			} catch (TimeoutException e) {
				APIRequest.LogTimeout ("Decline user follow request", TIMEOUT);
			}

			if (response != null && response.success) {
				DeclineFollowRequestSuccess (id);
				ShowDialog (Catalog.GetString ("Successful"), Catalog.GetString ("You have successfully declined this follow request"), new[] { Catalog.GetString ("OK") }, null);
			} else {
				RunOnMainThread (delegate {
					ShowDialog (Catalog.GetString ("Unsuccessful"), Catalog.GetString ("Could not ignore that user"), new[] { Catalog.GetString ("OK") }, null);
					this.HideProgress ();
				});
			}

		}

		private void DeclineFollowRequestSuccess(string id)
		{
			// Only the followed list is re-downloaded; in find mode the search results are just
			// redrawn.
			if (mainFriendScreen)
				UpdateData ();
			RunOnMainThread(delegate {
				RefreshCurrentView();
				this.HideProgress ();
			});
		}

		/// <summary>
		/// Follows the user.
		/// </summary>
		/// <param name="id">User id.</param>
		public async void FollowUser(string id)
		{
			// async void, so it returns before the request completes. Progress shows until the
			// success or failure branch hides it.
			FenrevioResponse response = null;

			RunOnMainThread (delegate {
				ShowProgress ();
			});
			try {
				response = await UserFollowRequestWithTimeout (id, UserFollowActionTypes.FOLLOW);
			} catch (TimeoutException e) {
				APIRequest.LogTimeout ("FriendsScreen FollowUserWithTimeout", TIMEOUT);
				response = null;
			}

			if (response != null && response.success)
			{
				FollowedUserSuccess (response, id);
				ShowDialog(Catalog.GetString("Successful"), Catalog.GetString("You have successfully followed this user"), new[] { Catalog.GetString("OK") }, null);
			}
			else
			{
				RunOnMainThread (delegate {
					ShowDialog(Catalog.GetString("Unsuccessful"), Catalog.GetString("Could not follow that user"), new[] { Catalog.GetString("OK") }, null);
					this.HideProgress ();
				});
			}
		}

		private void FollowedUserSuccess(FenrevioResponse response, string id)
		{
			// Marks the user as followed in fModel, so the current rows show the change without a
			// new search.
			FriendModel friendModel = fModel.FindUser(id);
			if (friendModel != null)
				friendModel.IsFriend = true;
			if (mainFriendScreen)
				UpdateData ();
			
			RunOnMainThread(delegate {
				RefreshCurrentView();
				this.HideProgress ();
			});
		}

		/// <summary>
		/// Unfollow the user.
		/// </summary>
		/// <param name="id">User id.</param>
		public async void UnfollowUser(string id)
		{
			// Mirrors FollowUser with the Unfollow action.
			FenrevioResponse response = null;

			RunOnMainThread (delegate {
				ShowProgress ();
			});
			try {
				response = await UserFollowRequestWithTimeout (id, UserFollowActionTypes.UNFOLLOW);
			} catch (TimeoutException e) {
				APIRequest.LogTimeout ("FriendsScreen UnfollowUserWithTimeout", TIMEOUT);
				response = null;
			}

			if (response != null && response.success)
			{
				UnfollowedUserSuccess(response, id);
				ShowDialog(Catalog.GetString("Successful"), Catalog.GetString("You have successfully unfollowed this user"), new[] { Catalog.GetString("OK") }, null);
			}
			else
			{
				RunOnMainThread (delegate {
					ShowDialog(Catalog.GetString("Unsuccessful"), Catalog.GetString("Could not unfollow that user"), new[] { Catalog.GetString("OK") }, null);
					this.HideProgress ();
				});
			}
		}

		private void UnfollowedUserSuccess(FenrevioResponse response, string id)
		{
			// Clears the followed flag in fModel. It re-downloads the list in followed mode, and
			// in every mode rebuilds the view from fModel.
			FriendModel friendModel = fModel.FindUser(id);
			if (friendModel != null)
				friendModel.IsFriend = false;
			if (mainFriendScreen)
				UpdateData ();
			
			RunOnMainThread(delegate {
				ReloadCurrentView(fModel);
				this.HideProgress();
			});
		}
			
		public void HandleSearchBarEdited(string accessToken)
		{
			// Followed mode filters fModel locally and restores the full list when the text is
			// empty. Find mode passes the text to the throttled FriendSearch.
			if (mainFriendScreen)
			{
				if (friendSearchBarTextField.TextField.Text.Length == 0)
					ReloadCurrentView(fModel);
				else
					ReloadCurrentView(fModel.FilterFriends(friendSearchBarTextField.TextField.Text));

				RefreshCurrentView();
			}
			else
			{
				FriendSearch(friendSearchBarTextField.TextField.Text);
			}


		}

		#pragma warning restore 414

		public void MessageUser (string id)
		{
			// Replaces this screen with a new-message screen for the user. The back stack lets
			// Back return here, and progress shows until this screen appears again.
			var fragment = new MessagesNewMessageScreen (id);
			this.FragmentManager.BeginTransaction ()
				.AddStandardFragmentTransactionAnimations ()
				.Replace (Resource.Id.fragment_container, fragment)
				.AddToBackStack (null)
				.Commit ();
			ShowProgress ();
		}

		public FriendsListProvider GetProvider ()
		{
			return friendProvider;
		}

		public bool IsEnabled ()
		{
			// Reports whether list rows should accept touches; it is false while a search
			// indicator shows.
			return _tableEnabled;
		}
	}
}
