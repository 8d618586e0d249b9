/*
 * Caches the signed-in user's tokens, credentials, user ID and sign-in flag, loading them all from
 * CrossPrefs once at construction. Every setter updates the cached field and writes the same value
 * back under its key. A UserSession created later sees the change, but an instance already built
 * keeps its old copy, because getters never reread preferences. Reset blanks every persisted value
 * and the flag, and clears User, which lives only in memory.
 */
namespace bellalio
{
	public class UserSession
	{
		private const string PREFS_ACCESS_TOKEN = "PREFS_ACCESS_TOKEN";
		private const string PREFS_FACEBOOK_ACCESS_TOKEN = "PREFS_FACEBOOK_ACCESS_TOKEN";
		private const string PREFS_GOOGLE_ACCESS_TOKEN = "PREFS_GOOGLE_ACCESS_TOKEN";
		public const string PREFS_REFRESH_TOKEN = "REFRESH_TOKEN";
		private const string PREFS_USERNAME = "PREFS_USERNAME";
		private const string PREFS_PASSWORD = "PREFS_PASSWORD";
		public const string PREFS_USER_ID = "PREFS_USER_ID";
		public const string PREFS_IS_SIGNED_IN = "SIGNED_IN";

		private string accessToken;
		private string facebookAccessToken;
		private string googlePlusAccessToken;
		private string refreshToken;
		private string username;
		private string password;
		private string userId;
		private bool isSignedIn;

		/// <summary>
		/// Loads each value once. Three keys are public so other code can reach the refresh token,
		/// user ID and sign-in flag directly; those are stored under REFRESH_TOKEN, PREFS_USER_ID
		/// and SIGNED_IN, so two of them differ from their constant names.
		/// </summary>
		public UserSession ()
		{
			accessToken = CrossPrefs.getString (PREFS_ACCESS_TOKEN);
			facebookAccessToken = CrossPrefs.getString (PREFS_FACEBOOK_ACCESS_TOKEN);
			googlePlusAccessToken = CrossPrefs.getString (PREFS_GOOGLE_ACCESS_TOKEN);
			refreshToken = CrossPrefs.getString (PREFS_REFRESH_TOKEN);
			username = CrossPrefs.getString (PREFS_USERNAME);
			password = CrossPrefs.getString (PREFS_PASSWORD);
			userId = CrossPrefs.getString (PREFS_USER_ID);
			isSignedIn = CrossPrefs.getBool (PREFS_IS_SIGNED_IN);
		}

		/// <summary>
		/// Not persisted: it starts null in every new instance and must be filled in by the caller.
		/// </summary>
		public UserDetailsResponse.User User {
			get;
			set;
		}

		public string AccessToken {
			get {
				return accessToken;
			}
			set {
				accessToken = value;
				CrossPrefs.putString (PREFS_ACCESS_TOKEN, value);
			}
		}

		public string FacebookAccessToken {
			get {
				return facebookAccessToken;
			}
			set {
				facebookAccessToken = value;
				CrossPrefs.putString (PREFS_FACEBOOK_ACCESS_TOKEN, value);
			}
		}

		public string GooglePlusAccessToken {
			get {
				return googlePlusAccessToken;
			}
			set {
				googlePlusAccessToken = value;
				CrossPrefs.putString (PREFS_GOOGLE_ACCESS_TOKEN, value);
			}
		}

		public string RefreshToken {
			get {
				return refreshToken;
			}
			set {
				refreshToken = value;
				CrossPrefs.putString (PREFS_REFRESH_TOKEN, value);
			}
		}

		public string Username {
			get {
				return username;
			}
			set {
				username = value;
				CrossPrefs.putString (PREFS_USERNAME, value);
			}
		}

		public string Password {
			get {
				return password;
			}
			set {
				password = value;
				CrossPrefs.putString (PREFS_PASSWORD, value);
			}
		}

		public string UserId {
			get {
				return userId;
			}
			set {
				userId = value;
				CrossPrefs.putString (PREFS_USER_ID, value);
			}
		}

		public bool IsSignedIn {
			get {
				return isSignedIn;
			}
			set {
				isSignedIn = value;
				CrossPrefs.putBool (PREFS_IS_SIGNED_IN, value);
			}
		}

		/// <summary>
		/// Writes empty strings rather than removing keys, so a later UserSession reads empty
		/// values and IsSignedIn false.
		/// </summary>
		public void Reset ()
		{
			this.User = null;
			AccessToken = string.Empty;
			FacebookAccessToken = string.Empty;
			GooglePlusAccessToken = string.Empty;
			RefreshToken = string.Empty;
			Username = string.Empty;
			Password = string.Empty;
			UserId = string.Empty;
			IsSignedIn = false;
		}
	}
}
