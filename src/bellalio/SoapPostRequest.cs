/*
 * Fixes the HTTP method of a SOAP request to POST, and all sending logic comes from
 * BaseSoapRequest.
 */
using System.Xml.Serialization;

namespace bellalio
{
	/// <summary>
	/// Send a HTTP POST SOAP request.
	/// </summary>
	public class SoapPostRequest : BaseSoapRequest
	{
		static readonly string METHOD = "POST";

		public SoapPostRequest (string url, SoapEnvelope env) : base(url, env, METHOD)
		{
		}
	}
}
