/*
 * Sends a latitude and longitude as lat and lng to maps/name_from_geo with no range check, and
 * passes the MapNameResponse to an optional callback.
 */
using System;

namespace bellalio
{
	public class MapNameRequest: FenrevioGetRequest
	{
		public MapNameRequest(double latitude, double longitude) : base("maps/name_from_geo")
		{
			this.AddParameter("lat", latitude);
			this.AddParameter("lng", longitude);
		}

		public void Execute(Action<MapNameResponse> callback)
		{
			this.Execute<MapNameResponse>((MapNameResponse response) => {
				if (callback != null)
				{
					callback(response);
				}
			});
		}
	}
}
