/*
 * Supplies the fixed set of countries accepted by the fitness service's requests as code and
 * display-name pairs, built fresh from a hard-coded table on every call.
 */
using System.Collections.Generic;

namespace bellalio
{
	/// <summary>
	/// Used for requests that require a country
	/// </summary>
	public class FenrevioCountry
	{
		/// <summary>
		/// Values are stored exactly as passed, with no validation or case change.
		/// </summary>
		public FenrevioCountry(string code, string name) {
			this.Code = code;
			this.Name = name;
		}
		
		/// <summary>
		/// Code for the country (eg. Canada is CAN)
		/// </summary>
		/// <value>The code.</value>
		public string Code { get; set; }
		/// <summary>
		/// The "pretty" name of the country
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }
	
		/// <summary>
		/// Returns a list of supported countries that can be used in fenreVio requests.
		/// </summary>
		/// <returns>The countries.</returns>
		public static List<FenrevioCountry> SupportedCountries() {
			// A new list is built on every call, so callers may sort or edit it without affecting
			// later calls. United States and Canada come first, and the rest follow alphabetically
			// by name.
			List<FenrevioCountry> countries = new List<FenrevioCountry>();
			// USA and CAN use three-letter codes while every other entry uses two letters.
			// Requests receive Code exactly as listed, so code that compares or looks up countries
			// should not assume one length.
			countries.Add(new FenrevioCountry("USA", "United States"));
			countries.Add(new FenrevioCountry("CAN", "Canada"));
			countries.Add(new FenrevioCountry("AR", "Argentina"));
			countries.Add(new FenrevioCountry("AU", "Australia"));
			countries.Add(new FenrevioCountry("AT", "Austria"));
			countries.Add(new FenrevioCountry("BE", "Belgium"));
			countries.Add(new FenrevioCountry("BR", "Brazil"));
			countries.Add(new FenrevioCountry("CL", "Chile"));
			countries.Add(new FenrevioCountry("CN", "China"));
			countries.Add(new FenrevioCountry("CO", "Colombia"));
			countries.Add(new FenrevioCountry("CZ", "Czech Republic"));
			countries.Add(new FenrevioCountry("DK", "Denmark"));
			countries.Add(new FenrevioCountry("FI", "Finland"));
			countries.Add(new FenrevioCountry("FR", "France"));
			countries.Add(new FenrevioCountry("DE", "Germany"));
			countries.Add(new FenrevioCountry("HK", "Hong Kong"));
			countries.Add(new FenrevioCountry("HU", "Hungary"));
			countries.Add(new FenrevioCountry("IN", "India"));
			countries.Add(new FenrevioCountry("ID", "Indonesia"));
			countries.Add(new FenrevioCountry("IE", "Ireland"));
			countries.Add(new FenrevioCountry("IT", "Italy"));
			countries.Add(new FenrevioCountry("JP", "Japan"));
			countries.Add(new FenrevioCountry("MY", "Malaysia"));
			countries.Add(new FenrevioCountry("MX", "Mexico"));
			countries.Add(new FenrevioCountry("NL", "Netherlands"));
			countries.Add(new FenrevioCountry("NZ", "New Zealand"));
			countries.Add(new FenrevioCountry("NO", "Norway"));
			countries.Add(new FenrevioCountry("PE", "Peru"));
			countries.Add(new FenrevioCountry("PH", "Philippines"));
			countries.Add(new FenrevioCountry("PL", "Poland"));
			countries.Add(new FenrevioCountry("PT", "Portugal"));
			countries.Add(new FenrevioCountry("SG", "Singapore"));
			countries.Add(new FenrevioCountry("ZA", "South Africa"));
			countries.Add(new FenrevioCountry("KR", "South Korea"));
			countries.Add(new FenrevioCountry("ES", "Spain"));
			countries.Add(new FenrevioCountry("SE", "Sweden"));
			countries.Add(new FenrevioCountry("CH", "Switzerland"));
			countries.Add(new FenrevioCountry("TW", "Taiwan"));
			countries.Add(new FenrevioCountry("TH", "Thailand"));
			countries.Add(new FenrevioCountry("TR", "Turkey"));
			countries.Add(new FenrevioCountry("UA", "Ukraine"));
			countries.Add(new FenrevioCountry("GB", "United Kingdom"));
			return countries;		
		}
	}
}
