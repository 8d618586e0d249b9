/*
 * Fetches the workout of the day for a type, run or cycle, and optionally for a software number.
 * The constructors check the token and fill the path placeholders. The static helpers differ in
 * how they handle an empty token: the callback helper reports null, the sync helper returns null,
 * and the software helper lets the constructor throw. GetWOTDAsync wraps the callback helper in a
 * Task through a TaskCompletionSource.
 */
namespace bellalio
{
    using System;
    using System.Threading.Tasks;

    public class NewWorkoutOfTheDayRequest : NewGetRequest
    {
        public NewWorkoutOfTheDayRequest(string accessToken, WorkoutOfTheDayType type)
            : base(accessToken, "v1/workout_of_the_day/{type}", "Bearer")
        {
            // An empty string is rejected as well as null, even though the message only mentions
            // null.
            if (accessToken == null || accessToken.Length == 0)
            {
                throw new System.ArgumentException("parameters cannot be null " + this.GetType().Name);
            }

            this.RequestFormat = RestSharp.DataFormat.Json;
            // ToString gives the enum member name, so the path becomes v1/workout_of_the_day/run
            // or .../cycle. Renaming a member changes the URL.
            this.AddUrlSegment("type", type.ToString());
        }

        /// <summary>
        /// This variant adds a software number segment. softwareNumber itself is not checked.
        /// </summary>
        public NewWorkoutOfTheDayRequest(string accessToken, WorkoutOfTheDayType type, string softwareNumber)
            : base(accessToken, "v1/workout_of_the_day/{type}/{software_number}", "Bearer")
        {
            if (accessToken == null || accessToken.Length == 0)
            {
                throw new System.ArgumentException("parameters cannot be null " + this.GetType().Name);
            }

            this.RequestFormat = RestSharp.DataFormat.Json;
            this.AddUrlSegment("type", type.ToString());
            this.AddUrlSegment("software_number", softwareNumber);
        }

        public enum WorkoutOfTheDayType
        {
            run,
            cycle
        }

        /// <summary>
        /// An empty token calls callback with null right away instead of throwing, so callback must
        /// not be null on that path.
        /// </summary>
        public static void GetWorkoutOfTheDayByType(string accessToken, WorkoutOfTheDayType type,
            Action<NewWorkoutOfTheDayResponse> callback)
        {
            if (string.IsNullOrEmpty(accessToken))
            {
                callback(null);
                return;
            }

            var d = new NewWorkoutOfTheDayRequest(accessToken, type);
            d.Execute(callback);
        }

        /// <summary>
        /// Returns null for an empty token without making a network call.
        /// </summary>
        public static NewWorkoutOfTheDayResponse GetWOTDSync(string accessToken, WorkoutOfTheDayType type)
        {
            if (string.IsNullOrEmpty(accessToken))
            {
                return null;
            }

            var d = new NewWorkoutOfTheDayRequest(accessToken, type);
            var resp = d.ExecuteSynchronously<NewWorkoutOfTheDayResponse>();
            var data = resp.Data;
            return data;
        }

        /// <summary>
        /// A TaskCompletionSource turns the callback result into an awaitable Task.
        /// </summary>
        public static async Task<NewWorkoutOfTheDayResponse> GetWOTDAsync(string accessToken, WorkoutOfTheDayType type)
        {
            var task = new TaskCompletionSource<NewWorkoutOfTheDayResponse>();
            if (string.IsNullOrEmpty(accessToken))
            {
                // This completes a task that nothing awaits. The method returns null directly.
                task.SetResult(null);
                return null;
            }

            // SetResult serves as the callback, so the await ends only when Execute invokes it.
            NewWorkoutOfTheDayRequest.GetWorkoutOfTheDayByType(accessToken, type, task.SetResult);
            return await task.Task;
        }

        /// <summary>
        /// There is no empty-token check here, so an empty token makes the constructor throw
        /// ArgumentException instead of producing a null callback.
        /// </summary>
        public static void GetWorkoutOfTheDayByTypeAndSoftware(string accessToken, WorkoutOfTheDayType type, string softwareNumber,
            Action<NewWorkoutOfTheDayResponse> callback)
        {
            var d = new NewWorkoutOfTheDayRequest(accessToken, type, softwareNumber);
            d.Execute(callback);
        }

        /// <summary>
        /// A null callback is ignored, so the response is dropped.
        /// </summary>
        public void Execute(Action<NewWorkoutOfTheDayResponse> callback)
        {
            this.Execute<NewWorkoutOfTheDayResponse>(
                response =>
                {
                    if (callback != null)
                    {
                        callback(response);
                    }
                },
                null);
        }
    }
}
