/*
 * Holds the preference key string under which the access token's expiration is stored.
 */
using Android.Content;

namespace bellalio
{
    public class PrefConstants
    {
        public PrefConstants()
        {

        }

        public static readonly string ACCESS_TOKEN_EXPIRATION = "access_token_expiration";
    }
}
