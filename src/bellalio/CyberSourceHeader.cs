/*
 * Builds the WS-Security header for the gateway envelope: a Security element holding a
 * UsernameToken whose password is sent as plain text, with its type marked by an attribute. The
 * constructor fills it from the class's fixed constants, so every envelope carries the same
 * credentials.
 */
using System;
using System.Xml.Serialization;

namespace bellalio
{
	public class CyberSourceHeader
	{
		public CyberSourceHeader()
		{
			// Setting mustUnderstand to "1" requires the receiver to process this header or reject
			// the message, as SOAP 1.1 defines.
			Security = new CSecurity() { 
				mustUnderstand = "1",
				UsernameToken = new UsernameToken() {
					Username = USERNAME,
					Password = new Password() {
						Type = TYPE,
						Text = PASSWORD
					}
				}
			};
		}

		[XmlElement(Namespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd")]
		public CSecurity Security { get; set;}

		private static readonly string USERNAME = "YOUR_MERCHANT_ID";
		private static readonly string PASSWORD = "YOUR_TRANSACTION_KEY";
		private static readonly string TYPE = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wssusername-token-profile-1.0#PasswordText";

		public class CSecurity
		{
			public CSecurity() {}

			[XmlAttribute(Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
			public string mustUnderstand { get; set; }

			[XmlElement(Namespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd")]
			public UsernameToken UsernameToken { get; set;}
		}

		public class UsernameToken
		{
			public UsernameToken() {}

			/// <summary>
			/// The Order values keep Username ahead of Password in the output.
			/// </summary>
			[XmlElement(Namespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd", Order = 1)]
			public string Username { get; set; }

			[XmlElement(Namespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd", Order = 2)]
			public Password Password { get; set; }
		}

		public class Password
		{
			/// <summary>
			/// Type becomes an attribute and Text becomes the element's content, which gives
			/// &lt;Password Type="..."&gt;value&lt;/Password&gt;.
			/// </summary>
			[XmlAttribute]
			public string Type { get; set; }

			[XmlText]
			public string Text { get; set; }
		}
	}
}
