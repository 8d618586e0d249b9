/*
 * Holds a redeemed promo code as the server returns it; every field except the item list is kept
 * as a raw string, so whoever reads the dates, counts, discount and activation flag must parse
 * them.
 */
using System.Collections.Generic;
using RestSharp;

namespace bellalio
{
    public class RedeemPromoCodeResponse : FenrevioResponse
    {
        public class PromoCode
        {
            public string code { get; set; }
            public string startDate { get; set; }
            public string endDate { get; set; }
            public string maxRedemptions { get; set; }
            public string title { get; set; }
            public string description { get; set; }
            public string isActivationCode { get; set; }
            public string percentDiscount { get; set; }
            public List<string> items { get; set; }
            public string associateClub { get; set; }
            public string clubId { get; set; }
        }

        public PromoCode promo_code { get; set; }
    }
}
