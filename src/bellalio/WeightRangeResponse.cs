/*
 * Maps the weight-range reply to a list of WeightItem records under the key "range".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace bellalio
{
	public class WeightRangeResponse : FenrevioResponse
	{
		
		public WeightRangeResponse ()
		{
		}

		[JsonProperty]
		public List<WeightItem> range {
			get;
			set;
		}
	}
}
