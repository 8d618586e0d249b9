/*
 * Fetches one list workout by id, substituting the id into the {id} segment of the URL, and
 * returns it through Execute's callback.
 */
using System;
using RestSharp;

namespace bellalio
{
    public class GetListWorkoutRequest : NewGetRequest
    {
        public GetListWorkoutRequest(string accessToken, string workoutId)
            : base(accessToken, "/v1/list_workouts/{id}", "Bearer")
        {
            // A null or empty id throws with the class name in the message; the access token is
            // not checked here.
            if (String.IsNullOrEmpty(workoutId))
            {
                throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
            }

            AddUrlSegment("id", workoutId);
        }

        public void Execute(Action<ListWorkoutResponse> callback)
        {
            Execute<ListWorkoutResponse>(response =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
