/*
 * Sends an XML SOAP envelope over HTTP and returns the reply body as text, with a helper that
 * turns XML back into objects. The constructor creates the request and writes the serialized
 * envelope into its body at once, so the request stream is already written by the time a subclass
 * constructor runs. Subclasses call SendRequestAndGetBody, which yields null on any transport or
 * HTTP failure, and then Deserialize the text into their reply type.
 */
using System;
using System.Net;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Xml;

namespace bellalio
{
	/// <summary>
	/// Implement basic functionalities for doing SOAP request.
	/// </summary>
	public class BaseSoapRequest
	{
		protected HttpWebRequest request;
		protected SoapEnvelope envelope;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="url">URL to send the request.</param>
		/// <param name="env">SoapEnveloper used for the request.</param>
		/// <param name="method">HTTP POST method.</param>
		public BaseSoapRequest (string url, SoapEnvelope env, string method)
		{
			request = (HttpWebRequest)WebRequest.Create(url);

			request.Method = method;

			// Opening the request stream here locks settings such as the method, which is why
			// Method is set first.
			AddToBody(env.ToXmlString());
		}

		/// <summary>
		/// Private method, returns HTTP response.
		/// </summary>
		/// <returns>Response of the HTTP request.</returns>
		HttpWebResponse GetResponse()
		{
			try
			{
				// Non-success status codes surface as WebException, so they also land in the
				// catch.
				return (HttpWebResponse) request.GetResponse();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				var webException = e as WebException;
				if (webException != null && webException.Response != null)
					webException.Response.Close();
				// Null tells SendRequestAndGetBody to skip reading a body.
				return null;
			}
		}

		/// <summary>
		/// Private method, parse body of the response to a string.
		/// </summary>
		/// <param name="response">The response to read.</param>
		/// <returns>The resulting string from the body of the response.</returns>
		string GetBodyString(HttpWebResponse response)
		{
			string str = string.Empty;

			// Disposing the reader also closes the response stream.
			using (var streamReader = new StreamReader(response.GetResponseStream()))
			{
				str = streamReader.ReadToEnd();
			}

			return str;
		}

		/// <summary>
		/// Send the HTTP request, or return null on failure.
		/// </summary>
		/// <returns>The response body to the HTTP request.</returns>
		protected string SendRequestAndGetBody()
		{
			var response = GetResponse();

			// Null signals failure, while an empty string means a reply with an empty body.
			return response == null ? null : GetBodyString(response);
		}

		/// <summary>
		/// Writes the string to the body of the request.
		/// </summary>
		/// <param name="str">String to add the the request body.</param>
		void AddToBody(string str)
		{
			var utf8EncodedMessage = Encoding.UTF8.GetBytes(str);

			// The whole envelope is written in one call, and disposing the stream completes the
			// body.
			using (var outputStream = request.GetRequestStream())
			{
				outputStream.Write(utf8EncodedMessage, 0, utf8EncodedMessage.Length);
			}
		}

		/// <summary>
		/// Helper method, deserialize an XML String to the type specified or null.
		/// </summary>
		/// <returns>The object.</returns>
		/// <param name="type">Type of the object we need after the deserialization.</param>
		/// <param name="xml">The XML to deserialize.</param>
		protected object Deserialize(Type type, string xml)
		{
			try
			{
				// DTDs are rejected and no external resources are resolved. Any failure, including
				// malformed XML or a type mismatch, returns null.
				using (TextReader reader = new StringReader(xml))
				using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
				{
					var serializer = new XmlSerializer(type);
					return serializer.Deserialize(xmlReader);
				}
			}
			catch { return null; }
		}
	}
}
