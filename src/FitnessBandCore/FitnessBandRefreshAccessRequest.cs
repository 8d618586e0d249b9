/*
 * Wraps a refresh token in a request that reuses the sign-in request's client id and secret rather
 * than keeping its own copies.
 */
using bellalio;

namespace FitnessBandCore
{
    public class FitnessBandRefreshAccessRequest : NewRefreshAccessRequest
    {
        public FitnessBandRefreshAccessRequest(string refreshToken) : base(refreshToken) { }
		public override string ClientId { get { return FitnessBandAuthRequest.CLIENT_ID; } }
        public override string ClientSecret { get { return FitnessBandAuthRequest.CLIENT_SECRET; } }
	}
}
