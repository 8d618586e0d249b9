/*
 * Sends a CyberSource SOAP envelope through the shared SOAP post base class and turns the reply
 * body into a CyberSourceResponse.
 */
using System.Xml.Serialization;

namespace bellalio
{
	public class CyberSourceRequest : SoapPostRequest
	{
		static readonly string URL = "https://ics2wstest.ic3.com/commerce/1.x/transactionProcessor";

		public CyberSourceRequest (CyberSourceEnvelope env) : base (URL, env)
		{
		}

		/// <summary>
		/// Returns null when the body is empty. Nothing here catches errors from sending or
		/// deserializing; in CyberSourceHelper such errors lead to a retry.
		/// </summary>
		public CyberSourceResponse SendRequest()
		{
			var responseBody = SendRequestAndGetBody();

			if (string.IsNullOrEmpty(responseBody))
			{
				return null;
			}

			return (CyberSourceResponse) Deserialize(typeof(CyberSourceResponse), responseBody);
		}

	}
}
