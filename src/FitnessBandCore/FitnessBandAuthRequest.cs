/*
 * Supplies the app's client credentials to a sign-in request that takes either a username or a
 * provider with its token; isThirdParty tells the two apart and defaults to false.
 */
using bellalio;

namespace FitnessBandCore
{
    public class FitnessBandAuthRequest : NewAuthRequest
    {
        /// <summary>
        /// The refresh request reads these same static values, so both requests send identical
        /// credentials.
        /// </summary>
        public readonly static string CLIENT_ID = "YOUR_CLIENT_ID";
        public readonly static string CLIENT_SECRET = "YOUR_CLIENT_SECRET";
		public override string ClientId { get { return CLIENT_ID; } }
		public override string ClientSecret { get { return CLIENT_SECRET; } }
		public FitnessBandAuthRequest(string username_or_provider, string username_or_provider_token, bool isThirdParty = false) : base(username_or_provider, username_or_provider_token, isThirdParty) { }
	}
}
