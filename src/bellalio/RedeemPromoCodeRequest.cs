/*
 * Redeems a promo code with a GET carrying only userId and code, no access token, and forwards the
 * typed reply to an optional callback.
 */
using System;

namespace bellalio
{
	public class RedeemPromoCodeRequest: FenrevioGetRequest
	{
		public RedeemPromoCodeRequest(string userId, string code): base("promo_code/redeem")
		{
			// Both values must be non-null and non-empty, or an ArgumentException is thrown before
			// any parameter is added.
			if (userId == null || userId.Length == 0 || code == null || code.Length == 0)
			{
				throw new System.ArgumentException("parameters cannot be null " + this.GetType().Name);
			}

			this.AddParameter("userId", userId);
			this.AddParameter("code", code);
		}

		public void Execute(Action<RedeemPromoCodeResponse> callback)
		{
			this.Execute<RedeemPromoCodeResponse>((RedeemPromoCodeResponse response) =>
				{
					if (callback != null)
					{
						callback(response);
					}
				}
			);
		}
	}
}
