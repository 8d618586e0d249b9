/*
 * Checks card numbers before billing. IsValidNumber accepts 12 to 19 digits that pass the Luhn
 * checksum. GetCardTypeFromNumber names the card family from the leading digits and the length,
 * or gives null for a number no family matches.
 */
namespace bellalio
{
	public static class CreditCardUtility
	{
		public static bool IsValidNumber(string cardNumber)
		{
			if (cardNumber == null || cardNumber.Length < 12 || cardNumber.Length > 19) {
				return false;
			}

			// Luhn: from the right, every second digit is doubled (less 9 above 9) and the sum of
			// all digits must end in 0.
			int sum = 0;
			bool doubleIt = false;
			for (int i = cardNumber.Length - 1; i >= 0; i--) {
				char c = cardNumber[i];
				if (c < '0' || c > '9') {
					return false;
				}
				int digit = c - '0';
				if (doubleIt) {
					digit *= 2;
					if (digit > 9) {
						digit -= 9;
					}
				}
				sum += digit;
				doubleIt = !doubleIt;
			}
			return sum % 10 == 0;
		}

		public static CreditCardTypeType? GetCardTypeFromNumber(string cardNumber)
		{
			if (cardNumber == null) {
				return null;
			}
			int length = cardNumber.Length;

			// Switch and Solo are tested before Visa and Discover, whose ranges hold some of their
			// prefixes (4903, 6334...).
			if (StartsWithAny(cardNumber, "4903", "4905", "4911", "4936", "564182", "633110", "6333", "6759")
				&& (length == 16 || length == 18 || length == 19)) {
				return CreditCardTypeType.Switch;
			}
			if (StartsWithAny(cardNumber, "6334", "6767") && (length == 16 || length == 18 || length == 19)) {
				return CreditCardTypeType.Solo;
			}
			if (StartsWithAny(cardNumber, "4") && (length == 13 || length == 16 || length == 19)) {
				return CreditCardTypeType.Visa;
			}
			if (length == 16 && (InRange(cardNumber, 2, 51, 55) || InRange(cardNumber, 4, 2221, 2720))) {
				return CreditCardTypeType.MasterCard;
			}
			if (StartsWithAny(cardNumber, "34", "37") && length == 15) {
				return CreditCardTypeType.Amex;
			}
			if ((StartsWithAny(cardNumber, "6011", "65") || InRange(cardNumber, 3, 644, 649) || InRange(cardNumber, 6, 622126, 622925))
				&& length >= 16 && length <= 19) {
				return CreditCardTypeType.Discover;
			}
			return null;
		}

		static bool StartsWithAny(string number, params string[] prefixes)
		{
			foreach (var prefix in prefixes) {
				if (number.StartsWith(prefix, System.StringComparison.Ordinal)) {
					return true;
				}
			}
			return false;
		}

		static bool InRange(string number, int digits, int low, int high)
		{
			int prefix;
			return number.Length >= digits && int.TryParse(number.Substring(0, digits), out prefix) && prefix >= low && prefix <= high;
		}
	}
}
