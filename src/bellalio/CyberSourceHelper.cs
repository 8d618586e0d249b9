/*
 * Obtains a CyberSource subscription id for a card. It builds a profile-creation message and sends
 * it up to three times on a background task. A reply is accepted only when its decision is ACCEPT
 * and its address verification code is in one of the listed sets. The id, or null on any failure,
 * goes to the caller's callback from that task's thread.
 */
using System;
using System.Xml.Serialization;
using System.Linq;
using System.Threading.Tasks;

namespace bellalio
{
	public class CyberSourceHelper
	{
		/// <summary>
		/// Upper bound on send attempts. The loop exits on the first non-null response, whether or
		/// not it validates.
		/// </summary>
		private static readonly int NUM_OF_TRIES = 3;
		/// <summary>
		/// AVS reply codes that avsSuccessful accepts; a code found in none of the three arrays
		/// makes the reply fail validation.
		/// </summary>
		public static readonly string[] AMERICAN_EXPRESS_CODES = { "F", "H", "J", "K", "L", "O", "Q", "T", "V" };
		public static readonly string[] INTERNATIONAL_VISA_CODES = { "B", "C", "D", "G", "I", "M", "P" };
		public static readonly string[] DOMESTIC_VISA_CODES = { "A", "E", "N", "R", "S", "U", "W", "X", "Y", "Z" };

		public static class CardType
		{
			/// <summary>
			/// Card type codes put in the request's card element, unlike the lowercase names
			/// BillingHelper sends with the billing update.
			/// </summary>
			public static readonly string VISA = "001";
			public static readonly string DISCOVER = "002";
			public static readonly string MASTERCARD = "003";
			public static readonly string AMEX = "004";
		}

		public static class Decision
		{
			public static readonly string ACCEPT = "ACCEPT";
			public static readonly string REJECT = "REJECT";
		}

		/// <summary>
		/// Action will be executed with the subscriptionId was acquired successfully or else action will be executed with null 
		/// </summary>
		public static void GetSubscriptionId(string userId, string firstName, string lastName, string postalCode, string email, string cardNumber, string expirationMonth,
				string expirationYear, string cvNumber, string currency, Action<string> callback)
		{
			if (callback == null) {
				return;
			}

			// The network work runs on a new Task so the caller is not blocked; nothing here
			// awaits or observes the task.
			Task t = new Task (delegate {

				// Only the name, postal code and email come from the caller; street, city, state
				// and country are fixed values.
				var billTo = new CyberSourceMessage.BillTo
				{
					firstName = firstName, 
					lastName = lastName, 
					postalCode = postalCode, 
					email = email,
					street1 = "100 Sample Street", 
					city = "Sampleton", 
					state = "UT", 
					country = "US"
				};

				var card = new CyberSourceMessage.Card
				{
					accountNumber = cardNumber, 
					expirationMonth = expirationMonth, 
					expirationYear = expirationYear, 
					cvNumber = cvNumber,
					cardType = GetCardType(cardNumber)
				};

				var csMessage = CyberSourceMessage.CreateMessage(userId, billTo, card, currency);
				var csEnv = CyberSourceEnvelope.CreateEnvelope(csMessage);

				// Stays null unless a validated reply supplies the id.
				string subId = null;
				for (int i = 0; i < NUM_OF_TRIES; i++)
				{
					try
					{
						CyberSourceResponse response = new CyberSourceRequest(csEnv).SendRequest();

						// A null response (empty body) and a thrown exception both lead to another
						// attempt. A non-null but rejected reply stops retrying and leaves subId
						// null.
						if (response != null)
						{
							subId = ValidateResponse(response) ? response.Body.replyMessage.paySubscriptionCreateReply.subscriptionID : null;
							break;
						}
					}
					catch
					{
					}
				}

				if (callback != null)
				{
					callback(subId);
				}
			});

			t.Start();
		}

		/// <summary>
		/// Returns an empty string for numbers whose type is unknown or not among the four mapped.
		/// </summary>
		private static string GetCardType(string cardNumber)
		{
			var type = CreditCardUtility.GetCardTypeFromNumber(cardNumber);

			if (type != null)
			{
				switch (type)
				{
					case CreditCardTypeType.Visa:
						return CardType.VISA;
					case CreditCardTypeType.Discover:
						return CardType.DISCOVER;
					case CreditCardTypeType.MasterCard:
						return CardType.MASTERCARD;
					case CreditCardTypeType.Amex:
						return CardType.AMEX;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Every object on the path to decision, avsCode and subscriptionID must be present, so a
		/// reply lacking the card authorization or subscription part fails even when accepted. The
		/// decision comparison is exact and case-sensitive.
		/// </summary>
		private static bool ValidateResponse(CyberSourceResponse response)
		{
			if (response != null && response.Body != null && response.Body.replyMessage != null && response.Body.replyMessage.decision != null &&
			response.Body.replyMessage.ccAuthReply != null && response.Body.replyMessage.ccAuthReply.avsCode != null &&
			response.Body.replyMessage.paySubscriptionCreateReply != null && response.Body.replyMessage.paySubscriptionCreateReply.subscriptionID != null)
			{
				var decision = response.Body.replyMessage.decision;
				var avsCode = response.Body.replyMessage.ccAuthReply.avsCode;

				if (!CyberSourceHelper.Decision.ACCEPT.Equals(decision))
				{
					return false;
				}

				return avsSuccessful(avsCode);
			}

			return false;
		}

		/// <summary>
		/// A null code is contained in none of the arrays and returns false.
		/// </summary>
		public static bool avsSuccessful(string avsResponseCode)
		{
			return AMERICAN_EXPRESS_CODES.Contains(avsResponseCode) || INTERNATIONAL_VISA_CODES.Contains(avsResponseCode) || DOMESTIC_VISA_CODES.Contains(avsResponseCode); 
		}
	}
}
