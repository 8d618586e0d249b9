/*
 * Maps the CyberSource SOAP reply for XmlSerializer: the envelope root, a WS-Security header with
 * its timestamp, and a body whose reply message carries the decision, card authorization and
 * subscription creation results. Elements that are absent, or in a namespace other than the one
 * declared, are left null, which is why CyberSourceHelper checks every level before reading
 * subscriptionID.
 */
using System.Xml;
using System.Xml.Serialization;

namespace bellalio {
	/// <summary>
	/// The root must be named Envelope in the SOAP envelope namespace, or deserialization fails.
	/// </summary>
	[XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
	public class CyberSourceResponse 
	{
		public CyberSourceResponse()
		{

		}

		public ResponseHeader Header { get; set; }
		public ResponseBody Body { get; set; }

		public class ResponseHeader
		{
			public ResponseHeader() { }

			/// <summary>
			/// Security and Timestamp each sit in their own WS-Security namespace, and these must
			/// match the reply exactly for the header to be read.
			/// </summary>
			[XmlElement(Namespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd")]
			public ResponseSecurity Security { get; set; }

			public class ResponseSecurity {
				public ResponseSecurity() { }

				[XmlElement(Namespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd")]
				public ResponseTimestamp Timestamp { get; set; }

				public class ResponseTimestamp
				{
					public ResponseTimestamp() { }

					[XmlAttribute] public string Id { get; set; }
					public string Created { get; set; }
				}
			}



		}

		public class ResponseBody {
			public ResponseBody() { }

			/// <summary>
			/// replyMessage is read only from the transaction-data namespace given here; a reply in
			/// any other namespace leaves it null and fails validation.
			/// </summary>
			[XmlElement(Namespace = "urn:schemas-cybersource-com:transaction-data-1.109")]
			public ResponseMessage replyMessage {get; set;}

			public class ResponseMessage	{
				public ResponseMessage() { }

				public string merchantReferenceCode { get; set; }
				public string requestID { get; set; }
				/// <summary>
				/// Compared with ACCEPT by CyberSourceHelper.ValidateResponse.
				/// </summary>
				public string decision { get; set; }
				public string reasonCode { get; set; }
				public string missingField { get; set; }
				public string requestToken { get; set; }

				public PurchaseTotals purchaseTotals { get; set; }
				public class PurchaseTotals
				{
					public PurchaseTotals() { }
					public string currency { get; set; }
				}

				public CcAuthReply ccAuthReply { get; set; }
				public class CcAuthReply
				{
					public CcAuthReply() { }

					public string reasonCode { get; set; }
					public string amount { get; set; }
					public string authorizationCode { get; set; }
					/// <summary>
					/// The address verification code checked by avsSuccessful.
					/// </summary>
					public string avsCode { get; set; }
					public string avsCodeRaw { get; set; }
					public string authorizedDateTime { get; set; }
					public string processorResponse { get; set; }
					public string reconciliationID { get; set; }
					public string authRecord { get; set; }
				}

				public PaySubscriptionCreateReply paySubscriptionCreateReply { get; set; }
				public class PaySubscriptionCreateReply
				{
					public PaySubscriptionCreateReply() { }

					public string reasonCode { get; set; }
					/// <summary>
					/// The id handed back to BillingHelper once the reply validates.
					/// </summary>
					public string subscriptionID { get; set; }
				}
			}
		}

	}
}
