/*
 * Models the XML request that asks CyberSource to create an on-demand payment profile with a zero
 * recurring amount. It also provides builders for that message and for fixed sample data.
 * XmlSerializer writes the elements in the order given by their Order values.
 */
using System.Xml.Serialization;

namespace bellalio
{
	public class CyberSourceMessage
	{
		public CyberSourceMessage ()
		{
		}

		/// <summary>
		/// XmlSerializer requires Order on every element of a type once one has it, so a new
		/// property here needs its own Order or serialization throws.
		/// </summary>
		[XmlElement(Order = 1)]
		public string merchantID { get; set; }

		[XmlElement(Order = 2)]
		public string merchantReferenceCode { get; set; }

		[XmlElement(Order = 3)]
		public BillTo billTo { get; set; }

		/// <summary>
		/// The purchase totals carry only the currency; no charge amount is sent.
		/// </summary>
		[XmlElement(Order = 4)]
		public PurchaseTotals purchaseTotals { get; set; }

		[XmlElement(Order = 5)]
		public Card card { get; set; }

		[XmlElement(Order = 6)]
		public Subscription subscription { get; set; }

		[XmlElement(Order = 7)]
		public RecurringSubscriptionInfo recurringSubscriptionInfo { get; set; }

		[XmlElement(Order = 8)]
		public PaySubscriptionCreateService paySubscriptionCreateService { get; set; }

		/// <summary>
		/// The caller's userId becomes merchantReferenceCode. The subscription is on-demand with
		/// amount 0, and run is set so the create service executes.
		/// </summary>
		public static CyberSourceMessage CreateMessage(string userId, BillTo bill, Card c, string currency)
		{
			CyberSourceMessage m = new CyberSourceMessage {
				merchantID = "YOUR_MERCHANT_ID",
				merchantReferenceCode = userId,
				billTo = bill,
				purchaseTotals = new PurchaseTotals {
					currency = currency
				},
				card = c,
				subscription = new Subscription {
					title = "On-Demand Profile",
					paymentMethod = "credit card"
				},
				recurringSubscriptionInfo = new RecurringSubscriptionInfo {
					amount = "0",
					frequency = "on-demand"
				},
				paySubscriptionCreateService = new PaySubscriptionCreateService {
					run = "true"
				}
			};

			return m;
		}

		/// <summary>
		/// Builds a complete message from the fixed sample bill-to and card below, for exercising
		/// the request without user input.
		/// </summary>
		public static CyberSourceMessage CreateTestMessage() {
			return CreateMessage("12890e80980932", GetTestBillTo(), GetTestCard(), "USD");
		}

		public static BillTo GetTestBillTo() { 
			return new BillTo { firstName = "Jimmy", lastName = "Jonhs", street1 = "100 Sample Street", city = "Sampleton", state = "UT", postalCode = "34566", country = "US", email = "some1234@email.com" };
		}

		public static Card GetTestCard() {
			return new Card { accountNumber = "4111 1111 1111 1111", expirationMonth = "11", expirationYear = "2015", cvNumber = "123", cardType = "001" };
		}

		public class BillTo
		{
			[XmlElement(Order = 1)] public string firstName { get; set; }
			[XmlElement(Order = 2)] public string lastName { get; set; }
			[XmlElement(Order = 3)] public string street1 { get; set; }
			[XmlElement(Order = 4)] public string city { get; set; }
			[XmlElement(Order = 5)] public string state { get; set; }
			[XmlElement(Order = 6)] public string postalCode { get; set; }
			[XmlElement(Order = 7)] public string country { get; set; }
			[XmlElement(Order = 8)] public string email { get; set; }
		}

		/// <summary>
		/// Needs no Order attribute because currency is the type's only element.
		/// </summary>
		public class PurchaseTotals
		{
			public string currency { get; set; }
		}

		public class Card
		{
			[XmlElement(Order = 1)] public string accountNumber { get; set; }
			[XmlElement(Order = 2)] public string expirationMonth { get; set; }
			[XmlElement(Order = 3)] public string expirationYear { get; set; }
			[XmlElement(Order = 4)] public string cvNumber { get; set; }
			[XmlElement(Order = 5)] public string cardType { get; set; }
		}

		public class Subscription
		{
			[XmlElement(Order = 1)] public string title { get; set; }
			[XmlElement(Order = 2)] public string paymentMethod { get; set; }
		}

		public class RecurringSubscriptionInfo
		{
			[XmlElement(Order = 1)] public string amount { get; set; }
			[XmlElement(Order = 2)] public string frequency { get; set; }
		}

		/// <summary>
		/// run is written as an XML attribute of the paySubscriptionCreateService element rather
		/// than as a child element.
		/// </summary>
		public class PaySubscriptionCreateService
		{
			[XmlAttribute]
			public string run { get; set; }
		}

	}
}
