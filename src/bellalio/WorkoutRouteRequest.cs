/*
 * Sends a GET to "maps/findRouteWithPath" for one route, with the user id and token as parameters,
 * and maps the reply to WorkoutRouteResponse through an Execute wrapper that lets the callback be
 * null.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class WorkoutRouteRequest : FenrevioGetRequest
	{
		public WorkoutRouteRequest (string userId, string accessToken, string routeId) : base ("maps/findRouteWithPath")
		{
			// All three arguments are required; any null or empty one throws.
			if (accessToken == null || accessToken.Length == 0 || userId == null || userId.Length == 0 || routeId == null || routeId.Length == 0) {
				throw new System.ArgumentException ("parameters cannot be null or empty " + this.GetType().Name);
			}

			this.AddParameter ("userId", userId);
			this.AddParameter ("access_token", accessToken);
			// The route id is sent under the parameter name "id".
			this.AddParameter ("id", routeId);
		}

		public void Execute (Action<WorkoutRouteResponse> callback)
		{
			Execute<WorkoutRouteResponse> (response => {
				if (callback != null) {
					callback(response);
				}
			}, null);
		}
	}
}
