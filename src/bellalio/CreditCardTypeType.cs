/*
 * Card brands a payment card can carry, numbered from 0 (Visa) in declared order.
 */
namespace bellalio
{
    public enum CreditCardTypeType
    {
        Visa,
        MasterCard,
        Discover,
        Amex,
        Switch,
        Solo
    }
}
