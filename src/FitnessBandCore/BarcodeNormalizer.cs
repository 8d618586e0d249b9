// Turns a scanned or typed UPC-A, UPC-E, EAN-8 or EAN-13 barcode into the 13-digit GTIN under which
// the food database (IDByBarcodeRequest) knows it; used by LogNutritionViewModel's barcode lookup.
// Each method gives false (and null) for a code of the wrong length or with other than digits.

namespace FitnessBandCore
{
	public static class BarcodeNormalizer
	{
		// UPC-A: 12 digits (11 without the check digit)
		public static bool upc_aToGTIN_13 (string upcA, out string gtin13)
		{
			gtin13 = null;
			if (!IsDigits (upcA) || (upcA.Length != 11 && upcA.Length != 12))
				return false;
			gtin13 = WithCheckDigit ("0" + upcA.Substring (0, 11), upcA.Length == 12 ? upcA.Substring (11) : null);
			return true;
		}

		// UPC-E: the six digits, optionally led by the number system (0 or 1) and followed by the
		// check digit; expanded to its UPC-A form.
		public static bool upc_eToGTIN_13 (string upcE, out string gtin13)
		{
			gtin13 = null;
			if (!IsDigits (upcE) || upcE.Length < 6 || upcE.Length > 8)
				return false;

			string numberSystem = "0";
			string digits = upcE;
			string checkDigit = null;
			if (upcE.Length >= 7) {
				numberSystem = upcE.Substring (0, 1);
				digits = upcE.Substring (1, 6);
				if (upcE.Length == 8)
					checkDigit = upcE.Substring (7);
			}
			if (numberSystem != "0" && numberSystem != "1")
				return false;

			string manufacturer, product;
			char last = digits [5];
			switch (last) {
			case '0':
			case '1':
			case '2':
				manufacturer = digits.Substring (0, 2) + last + "00";
				product = "00" + digits.Substring (2, 3);
				break;
			case '3':
				manufacturer = digits.Substring (0, 3) + "00";
				product = "000" + digits.Substring (3, 2);
				break;
			case '4':
				manufacturer = digits.Substring (0, 4) + "0";
				product = "0000" + digits.Substring (4, 1);
				break;
			default:
				manufacturer = digits.Substring (0, 5);
				product = "0000" + last;
				break;
			}

			gtin13 = WithCheckDigit ("0" + numberSystem + manufacturer + product, checkDigit);
			return true;
		}

		// EAN-8: 8 digits (7 without the check digit)
		public static bool ean_8ToGTIN_13 (string ean8, out string gtin13)
		{
			gtin13 = null;
			if (!IsDigits (ean8) || (ean8.Length != 7 && ean8.Length != 8))
				return false;
			gtin13 = WithCheckDigit ("00000" + ean8.Substring (0, 7), ean8.Length == 8 ? ean8.Substring (7) : null);
			return true;
		}

		// EAN-13: already a GTIN-13 (12 digits: the check digit is added)
		public static bool ean_13ToGTIN_13 (string ean13, out string gtin13)
		{
			gtin13 = null;
			if (!IsDigits (ean13) || (ean13.Length != 12 && ean13.Length != 13))
				return false;
			gtin13 = WithCheckDigit (ean13.Substring (0, 12), ean13.Length == 13 ? ean13.Substring (12) : null);
			return true;
		}

		// the twelve digits followed by the given check digit, or by the computed one when none is given
		static string WithCheckDigit (string twelveDigits, string checkDigit)
		{
			return twelveDigits + (checkDigit ?? CheckDigit (twelveDigits).ToString ());
		}

		// GS1 check digit: from the right, the digits are weighted 3, 1, 3, 1...
		static int CheckDigit (string digits)
		{
			int sum = 0;
			for (int i = 0; i < digits.Length; i++) {
				int digit = digits [digits.Length - 1 - i] - '0';
				sum += (i % 2 == 0) ? digit * 3 : digit;
			}
			return (10 - sum % 10) % 10;
		}

		static bool IsDigits (string code)
		{
			if (string.IsNullOrEmpty (code))
				return false;
			foreach (char c in code)
				if (c < '0' || c > '9')
					return false;
			return true;
		}
	}
}
