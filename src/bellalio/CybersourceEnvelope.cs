/*
 * Models the SOAP envelope sent to the payment gateway, with a security header and a body that
 * wraps one request message, and serializes it to the XML text that BaseSoapRequest posts.
 * CreateEnvelope is the usual entry point, since it builds the header with its credentials and
 * places the message in the body.
 */
using System.Xml.Serialization;
using System.Text;
using System.IO;
using System.Xml;

namespace bellalio
{
	/// <summary>
	/// Cybersource envelope.
	/// </summary>
	[XmlRoot("Envelope", Namespace="http://schemas.xmlsoap.org/soap/envelope/")]
	public class CyberSourceEnvelope : SoapEnvelope
	{
		public CyberSourceEnvelope()
		{
		}

		[XmlElement(Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 1)]
		public CyberSourceHeader Header { get; set;}

		[XmlElement(Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 2)]
		public CyberSourceBody Body { get; set;}

		public static CyberSourceEnvelope CreateEnvelope(CyberSourceMessage msg)
		{
			return new CyberSourceEnvelope() { 
				Header = new CyberSourceHeader(),
				Body = new CyberSourceBody() {
					requestMessage = msg
				}
			};
		}

		public string ToXmlString()
		{
			var namespaces = new XmlSerializerNamespaces();
			// Mapping the empty prefix stops the serializer from adding its default xsi and xsd
			// declarations.
			namespaces.Add(string.Empty, string.Empty);
			// Gives the envelope elements the soapenv prefix and the security elements the wsse
			// prefix.
			namespaces.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
			namespaces.Add("wsse", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd");
			var xmlSerializer = new XmlSerializer(GetType());
			var settings = new XmlWriterSettings {Indent = true, Encoding = new UTF8Encoding(false)};
			var memoryStream = new MemoryStream();
			using(var writer = XmlWriter.Create(memoryStream, settings))
			{
				xmlSerializer.Serialize(writer, this, namespaces);
				return Encoding.UTF8.GetString(memoryStream.ToArray());
			}
		}
	}
}
