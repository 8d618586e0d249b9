/*
 * Describes a promo code: its validity window, its discount and the items it applies to.
 */
namespace bellalio
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class NewPromoCodeResponse
    {
        public NewPromoCodeResponse() { }

        public string code { get; set; }

        /// <summary>
        /// Start and end dates are kept as the raw strings and never parsed here.
        /// </summary>
        public string start_date { get; set; }

        public string end_date { get; set; }

        public string title { get; set; }

        public string description { get; set; }

        /// <summary>
        /// A double, so fractional discounts are kept.
        /// </summary>
        public double percent_discount { get; set; }

        public List<string> items { get; set; }

        public bool require_billing { get; set; }
    }
}
