/*
 * Extends Json.NET's text reader so that each token read during deserialization is also appended
 * to LogBuilder as a compact trace of the response. Read uses the current and previous token types
 * to pick what to write before and after the token's value.
 */
using System.IO;
using Newtonsoft.Json;
using System.Text;

namespace bellalio
{
	/// <summary>
	/// JSON reader that logs the text it reads
	/// </summary>
	public class ApiResponseJsonTextReader : JsonTextReader
	{
		public StringBuilder LogBuilder { get; set; }

		public ApiResponseJsonTextReader (StreamReader streamReader) : base(streamReader)
		{
			LogBuilder = new StringBuilder();
		}

		public override bool Read ()
		{
			var previousTokenType = TokenType;
			bool result = base.Read();
			if(result == true)
			{
				string scaping = string.Empty;
				string rightDelimiter = string.Empty;

				switch (this.TokenType) 
				{
				case JsonToken.StartObject:
					rightDelimiter = previousTokenType == JsonToken.EndObject
						? ", {"
						: "{";
					break;
				case JsonToken.EndObject: 
					rightDelimiter = "}";
					break;
				case JsonToken.StartArray: 
					rightDelimiter = previousTokenType == JsonToken.EndArray
						? ", ["
						: "[";
					break;
				case JsonToken.EndArray: 
					rightDelimiter = "]"; 
					break;
				case JsonToken.PropertyName:
					// After a primitive value a comma separates properties; after a closing
					// bracket or brace only a space is written.
					scaping = IsRegularValueType(previousTokenType) ? "," : previousTokenType == JsonToken.EndArray || previousTokenType == JsonToken.EndObject ? " " : string.Empty;
					rightDelimiter = ":";
					break;
				case JsonToken.String:
					scaping = "\"";
					rightDelimiter = "\"";
					break;
				case JsonToken.Null:
					rightDelimiter = "null";
					break;
				case JsonToken.StartConstructor:
				default:
					break;
				}

				// Value is null for structural tokens, so only their delimiters show: for
				// {"a":1,"b":"x"} the log becomes {a:1,b:"x"}, with property names unquoted.
				LogBuilder.Append(scaping + Value + rightDelimiter);
			}
			return result;
		}
			
			

		bool IsRegularValueType (JsonToken token)
		{
			return token == JsonToken.Boolean 
				|| token == JsonToken.Bytes 
				|| token == JsonToken.Date 
				|| token == JsonToken.Float 
				|| token == JsonToken.Integer 
				|| token == JsonToken.String;
		}
	}
}
