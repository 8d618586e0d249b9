/*
 * Looks up one promo code at v1/promo_codes/{code} with a Bearer token and hands the reply, as a
 * NewPromoCodeResponse, to the callback; a null callback lets the request run with its reply
 * dropped.
 */
namespace bellalio
{
    using System;
    public class NewPromoCodeRequest : NewGetRequest
    {
        public NewPromoCodeRequest(string access_token, string promo_code) : base(access_token, "v1/promo_codes/{code}", "Bearer")
        {
            this.AddUrlSegment("code", promo_code);
        }

        public void Execute(Action<NewPromoCodeResponse> callback)
        {
            this.Execute<NewPromoCodeResponse>(
                response =>
                {
                    if (callback != null)
                    {
                        callback(response);
                    }
                },
                null);
        }
    }
}
