// What users do with each other, driven through the host's Device with the web-service stand-in
// in-process: a message sent and read by the other user, a follow request accepted, a friend's day
// and food in the news feed, a notification opened staying viewed.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AndroidHost;
using bellalio;
using FitnessBandCore;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace FitnessBand.Tests
{
	public class BetweenUsersTests : IDisposable
	{
		readonly SyncingLayer app;
		readonly string loopback;

		/// <summary>A fresh web-service stand-in in-process, the app pointed at it and signed out, no screen up.</summary>
		public BetweenUsersTests ()
		{
			TestApp.Init ();
			app = SyncingLayer.Instance;
			TestApp.CloseScreens ();
			string url = TestApp.StartServer (Path.Combine (Path.GetTempPath (), "fenrevio-between-" + Guid.NewGuid ().ToString ("N") + ".db"));
			loopback = CrossPrefs.getString ("api:baseUrl");
			CrossPrefs.putString ("api:baseUrl", url);
			CrossPrefs.putString ("workoutImages:baseUrl", url);
			TestApp.SignOutOnceIdle ();
		}

		public void Dispose ()
		{
			TestApp.SignOutOnceIdle ();    // the server stays up: the app may still be talking to it
			CrossPrefs.putString ("api:baseUrl", loopback);
		}

		/// <summary>Signs up through the app, signed out after, and gives the user's id.</summary>
		string SignUp (string first)
		{
			var name = first.ToLowerInvariant () + ".runner";
			var registered = TestApp.Wait<UserRegistrationResponse> (cb => app.CreateAccount (name, name + "@example.org", "s3cret!", first, "Runner", cb), 30000);
			Assert.True (registered.success);
			TestApp.SignOutOnceIdle ();
			return registered.user._id;
		}

		/// <summary>Signs in as the app does, the user's details read.</summary>
		void SignIn (string first)
		{
			TestApp.SignOutOnceIdle ();
			Assert.True (TestApp.Wait<AuthResponse> (cb => app.LoginUser (first.ToLowerInvariant () + ".runner", "s3cret!", cb), 30000).success);
			Assert.NotNull (TestApp.Wait<UserDetailsResponse> (cb => app.GetUserDetails (cb), 30000));
		}

		static Device Open (string activity)
		{
			var device = new Device (Android.Content.Context.DataDirectory);
			device.Launch (activity);
			return device;
		}

		static string Until (Device device, Func<string, bool> shown)
		{
			string screen = null;
			for (int i = 0; i < 150 && !shown (screen = device.Screen ()); i++)
				device.Wait (100);
			Assert.True (shown (screen), screen + string.Join ("\n", device.UiErrors));
			return screen;
		}

		/// <summary>Ann writes to Bob from Messages and, pulling her list, finds it there; Bob finds the conversation in his list and reads it.</summary>
		[Fact]
		public void AMessageSentIsReadByTheOtherUser ()
		{
			SignUp ("Bob");
			SignUp ("Ann");
			SignIn ("Ann");
			var device = Open ("MessagesScreenActivity");
			device.Tap ("new_message_button");
			device.Type ("To:", "bob");
			Until (device, s => s.Contains ("Bob Runner"));
			device.Tap ("Bob Runner");
			device.Type ("Message", "Lunch at noon?");
			device.Tap ("Send");
			Until (device, s => !s.Contains ("hint=\"Message\"") && !s.Contains ("dialog:"));
			device.Pull ("messages_list");    // her list, pulled down, refreshes with the conversation
			Until (device, s => s.Contains ("#conversation_list_message \"Lunch at noon?\""));
			Assert.Empty (device.UiErrors);

			SignIn ("Bob");
			device = Open ("MessagesScreenActivity");
			Until (device, s => s.Contains ("#conversation_row_txtName \"Ann Runner\"") && s.Contains ("\"Lunch at noon?\""));
			device.Tap ("Ann Runner");
			Until (device, s => s.Contains ("#messagesConversationScreenView_listView") && s.Contains ("\"ANN RUNNER\""));
			Assert.Empty (device.UiErrors);
		}

		/// <summary>Cy approves followers: Ann's follow waits until Cy, finding her, accepts it and follows her back; then each follows the other.</summary>
		[Fact]
		public void AFollowRequestAcceptedMakesTheFollow ()
		{
			string cy = SignUp ("Cy");
			string ann = SignUp ("Ann");
			SignIn ("Cy");
			var user = app.UserSession.User;
			user.ApproveFollowers = true;
			Assert.NotNull (TestApp.Wait<UserDetailsResponse> (cb => app.UpdateUserDetails (user, cb), 30000));
			SignIn ("Ann");
			Assert.True (TestApp.Wait<FenrevioResponse> (cb => new UserFollowRequest (app.UserSession.AccessToken, cy, UserFollowActionTypes.FOLLOW).Execute (cb)).success);
			Assert.Empty (TestApp.Wait<UserFollowingResponse> (cb => app.GetUserFollowing (cb)).following);

			SignIn ("Cy");
			var device = Open ("FriendsScreenActivity");
			device.Tap ("addFriendButton");
			device.Type ("friendSearchBar", "ann");
			Until (device, s => s.Contains ("Ann Runner"));
			device.Tap ("AddFriendIcon");
			Until (device, s => s.Contains ("Accept pending follow request?"));
			device.Tap ("Accept");
			Until (device, s => s.Contains ("Would you also like to follow this user?"));
			device.Tap ("Yes");
			Until (device, s => s.Contains ("You have successfully followed this user"));
			device.Tap ("OK");
			Until (device, s => s.Contains ("#AddFriendIcon @settings_deleteled"));    // the found row shows her followed

			var details = TestApp.Wait<UserDetailsResponse> (cb => new UserDetailsRequest (cy).Execute (cb)).user;
			Assert.Equal (new[] { ann }, details.followers);
			Assert.Equal (new[] { ann }, details.following);
			Assert.Empty (details.followRequests);
			Assert.Equal (new[] { cy }, TestApp.Wait<UserDetailsResponse> (cb => new UserDetailsRequest (ann).Execute (cb)).user.following);
			Assert.Empty (device.UiErrors);
		}

		/// <summary>Cy's reported day and logged food show in the news feed of Ann, who follows him; a food's detail takes her comment, and a workout's lists her comments newest first.</summary>
		[Fact]
		public void TheNewsFeedShowsAFriendsDayAndFoodAndTakesAComment ()
		{
			string cy = SignUp ("Cy");
			SignIn ("Cy");
			long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();
			var day = new DailyActivitiesLogBody (app.UserSession.AccessToken, "sw");
			day.distance.Add (new DailyActivitiesLogBody.Distance { amount = 3200, startTime = now, endTime = now });
			Assert.True (TestApp.Wait<FenrevioResponse> (cb => new DailyActivityLogRequest (day).Execute (cb)).success);
			string stamp = DateTime.UtcNow.ToString ("yyyy-MM-dd HH:mm:ss") + " +0000";
			Assert.True (TestApp.Wait<FenrevioResponse> (cb => new LogFoodItemRequest (app.UserSession.AccessToken, cy, "2004", 1, "breakfast", "1002", stamp, stamp).Execute (cb)).success);
			SignUp ("Ann");
			SignIn ("Ann");
			Assert.True (TestApp.Wait<FenrevioResponse> (cb => new UserFollowRequest (app.UserSession.AccessToken, cy, UserFollowActionTypes.FOLLOW).Execute (cb)).success);

			var device = Open ("CommunityScreenActivity");
			var feed = Until (device, s => s.Contains ("\"Cy Runner had\"") && s.Contains ("\"Cy Runner completed a workout\""));
			Assert.Contains ("\"Banana\"", feed);
			device.Tap ("Banana");
			Until (device, s => s.Contains ("#CommunityDetailItemCell_DetailTitleLabel \"Banana\""));
			device.Type ("CommentTextField", "Nice breakfast!");
			device.Tap ("SendCommentButton");
			Until (device, s => s.Contains ("#CommunityScreen_List") && !s.Contains ("dialog:"));
			device.Tap ("Banana");
			Until (device, s => s.Contains ("#CommentTextView \"Nice breakfast!\"") && s.Contains ("#UsernameTextView \"Ann Runner\""));
			device.Back ();

			// A workout's detail lists its comments newest first, however often the list reads them.
			foreach (var comment in new[] { "Good run!", "Keep it up!" }) {
				Until (device, s => s.Contains ("#CommunityScreen_List") && !s.Contains ("dialog:"));
				device.Tap ("Cy Runner completed a workout");
				Until (device, s => s.Contains ("#CommentTextField"));
				device.Type ("CommentTextField", comment);
				device.Tap ("SendCommentButton");
			}
			Until (device, s => s.Contains ("#CommunityScreen_List") && !s.Contains ("dialog:"));
			device.Tap ("Cy Runner completed a workout");
			var detail = Until (device, s => s.Contains ("#CommentTextView \"Good run!\"") && s.Contains ("#CommentTextView \"Keep it up!\""));
			Assert.True (detail.IndexOf ("\"Keep it up!\"") < detail.IndexOf ("\"Good run!\""), detail);
			Assert.Empty (device.UiErrors);
		}

		/// <summary>
		/// The web service's rules under these jobs: a conversation is its participants' only (another
		/// user can neither read nor answer it), marking notifications viewed marks the caller's own only,
		/// and a follow waiting for approval brings nothing into the follower's feed.
		/// </summary>
		[Fact]
		public void ConversationsNotificationsAndTheFeedKeepToTheirUsers ()
		{
			string Token (string first) { SignIn (first); return app.UserSession.AccessToken; }
			string cy = SignUp ("Cy"), bob = SignUp ("Bob");
			SignUp ("Ann");
			string cyToken = Token ("Cy");
			var user = app.UserSession.User;
			user.ApproveFollowers = true;
			Assert.NotNull (TestApp.Wait<UserDetailsResponse> (cb => app.UpdateUserDetails (user, cb), 30000));
			var day = new DailyActivitiesLogBody (cyToken, "sw");
			day.distance.Add (new DailyActivitiesLogBody.Distance { amount = 3200, startTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds (), endTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds () });
			Assert.True (TestApp.Wait<FenrevioResponse> (cb => new DailyActivityLogRequest (day).Execute (cb)).success);
			string annToken = Token ("Ann");
			Assert.True (TestApp.Wait<FenrevioResponse> (cb => app.StartNewConversationMessage ("Hi Bob", new System.Collections.Generic.List<string> { bob }, cb)).success);
			string conversation = TestApp.Wait<ConversationsForUserResponse> (cb => new ConversationsForUserRequest (annToken).Execute (cb)).Discussions.Single ()._id;
			Assert.True (TestApp.Wait<FenrevioResponse> (cb => new UserFollowRequest (annToken, cy, UserFollowActionTypes.FOLLOW).Execute (cb)).success);
			var feed = new ProfileHistoryBody { access_token = annToken };
			feed.options.endTime = DateTimeOffset.UtcNow.AddDays (1).ToUnixTimeMilliseconds ();
			Assert.Empty (TestApp.Wait<ProfileHistoryResponse> (cb => new CommunityHistoryRequest (feed).Execute (cb)).items);

			Assert.Null (TestApp.Wait<NewConversationResponse> (cb => new NewConversationRequest (conversation, cyToken).Execute (cb)));
			Assert.Null (TestApp.Wait<CommentResponse> (cb => new CommentRequest (new CommentBody { access_token = cyToken, comment = "Me too" }, "Conversation", conversation).Execute (cb)));
			Assert.Single (TestApp.Wait<NewConversationResponse> (cb => new NewConversationRequest (conversation, annToken).Execute (cb)).comments);

			string bobToken = Token ("Bob");
			var note = TestApp.Wait<NotificationResponse> (cb => new NotificationsRequest (bobToken).Execute (cb)).docs.Single ();
			Assert.True (TestApp.Wait<NotificationsViewedResponse> (cb => new NotificationsViewedRequest (cyToken, new System.Collections.Generic.List<string> { note._id }).Execute (cb)).success);
			Assert.Single (TestApp.Wait<NotificationResponse> (cb => new NotificationsRequest (bobToken).Execute (cb)).docs);
		}

		/// <summary>Ann opens Bob's message notification from the bell: after a restart it is still viewed.</summary>
		[Fact]
		public void ANotificationOpenedStaysViewedAfterARestart ()
		{
			string ann = SignUp ("Ann");
			SignUp ("Bob");
			SignIn ("Bob");
			Assert.True (TestApp.Wait<FenrevioResponse> (cb => app.StartNewConversationMessage ("Hi Ann", new System.Collections.Generic.List<string> { ann }, cb)).success);

			SignIn ("Ann");
			var device = Open ("UserHistoryScreenActivity");
			Until (device, s => !s.Contains ("dialog:"));
			device.Tap ("nbvTopBell");
			Until (device, s => s.Contains ("\"Hi Ann\""));
			device.Tap ("Hi Ann");
			Assert.True (SpinWait.SpinUntil (() => TestApp.Wait<NotificationResponse> (cb => new NotificationsRequest (app.UserSession.AccessToken).Execute (cb)).docs.Count == 0, 10000));

			TestApp.CloseScreens ();
			using (var refreshed = new ManualResetEventSlim ()) {
				MessageManager.AddListener (refreshed, n => refreshed.Set (), SyncMessageManagerConsts.FENREVIO_NEW_NOTIFICATION_MESSAGE);
				device = Open ("UserHistoryScreenActivity");
				Assert.True (refreshed.Wait (10000));
				MessageManager.RemoveListener (refreshed, SyncMessageManagerConsts.FENREVIO_NEW_NOTIFICATION_MESSAGE);
			}
			Assert.True (app.GetNotificationsNotDeleted ().Single (n => n.Msg == "Hi Ann").HasBeenViewed);
			Assert.Empty (device.UiErrors);
		}
	}
}
