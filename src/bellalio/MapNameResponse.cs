/*
 * Response to the coordinate lookup, adding a single name string.
 */
namespace bellalio
{
	public class MapNameResponse: FenrevioResponse
	{
		public MapNameResponse()
		{
		}

		public string name { get; set; }
	}
}
