/*
 * Removes one workout from the user's history with a GET. The workout id is sent as workoutLogId,
 * together with the token and the user id. All three must be non-empty, or the constructor throws.
 * Execute forwards the plain response only to a non-null callback.
 */
using System;

namespace bellalio
{
    public class DeleteWorkoutFromHistoryRequest : FenrevioGetRequest
    {
        public DeleteWorkoutFromHistoryRequest(string workoutId,
            string accessToken,
            string userId) : base("log/workout/remove")
        {
            if (String.IsNullOrEmpty(workoutId) || 
                String.IsNullOrEmpty(accessToken) || 
                String.IsNullOrEmpty(userId))
            {
                throw new ArgumentException("parameters cannot be null " + GetType().Name);
            }

            AddParameter("workoutLogId", workoutId);
            AddParameter("access_token", accessToken);
            AddParameter("userId", userId);
        }

        public void Execute(Action<FenrevioResponse> callback)
        {
            this.Execute<FenrevioResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
