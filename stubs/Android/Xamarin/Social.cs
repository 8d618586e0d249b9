// Stand-in for Xamarin.Social (sharing to Facebook and Twitter): the item to share and the two
// services. Plain: there is no Facebook or Twitter here. The sign-in screen is an intent no
// activity answers (shown as an outside intent), so the sign-in callback is never called and no
// account is made; sharing shares nothing.
using System;
using System.Threading.Tasks;
using Android.Content;
using Xamarin.Auth;

namespace Xamarin.Social
{
	public class Item
	{
		public string Text { get; set; }
	}

	public enum ShareResult { Cancelled, Done }
}

namespace Xamarin.Social.Services
{
	public abstract class SocialService
	{
		protected SocialService (string title) { Title = title; }

		public string Title { get; private set; }

		/// <summary>The service's sign-in screen; it never completes, so completed is not called.</summary>
		public Intent GetAuthenticateUI (Context context, Action<Account> completed)
		{
			return new Intent ("xamarin.auth.action.AUTHENTICATE").PutExtra ("service", Title);
		}

		/// <summary>Nothing is posted: the share ends cancelled.</summary>
		public Task<ShareResult> ShareItemAsync (Item item, Account account)
		{
			return Task.FromResult (ShareResult.Cancelled);
		}
	}

	public class FacebookService : SocialService
	{
		public FacebookService () : base ("Facebook") { }
		public string ClientId { get; set; }
	}

	public class TwitterService : SocialService
	{
		public TwitterService () : base ("Twitter") { }
		public string ConsumerKey { get; set; }
		public string ConsumerSecret { get; set; }
		public Uri CallbackUrl { get; set; }
	}
}
