/*
 * Billing reply; hasBilling is false when the field is absent.
 */
namespace bellalio
{
    public class HasBillingResponse : FenrevioResponse
    {
        public HasBillingResponse() { }

        public bool hasBilling { get; set; }
    }
}
