/*
 * Forms the SOAP Body element, which holds the payment request message in the gateway's
 * transaction-data namespace.
 */
using System.Xml.Serialization;

namespace bellalio
{
	public class CyberSourceBody
	{
		public CyberSourceBody ()
		{
		}

		[XmlElement(Namespace = "urn:schemas-cybersource-com:transaction-data-1.109")]
		public CyberSourceMessage requestMessage { get; set; }

	}
}
