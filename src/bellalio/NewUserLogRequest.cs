using System;


namespace bellalio
{
	/// <summary>
	/// A UserLog request allows you to post log data to a user and log calendar via post request.
	/// </summary>
	public class NewUserLogRequest : NewPostRequest
	{
		/// <summary>
		/// Type - enum defining the types of UserLogs the Create Post request can make
		/// </summary>
		public enum Type {Activity, ConsumedCals, Weight }

		/// <summary>
		/// Constructor builds request with headers
		/// </summary>
		/// <param name="access_token">Access_token - the token that represents the authorized user, the access specifier for the request</param>
		public NewUserLogRequest (string access_token) : base(access_token, "v1/user_logs") { }

		/// <summary>
		/// Constructor builds a log entry of the given type with its time and value as the JSON body
		/// </summary>
		/// <param name="access_token">Access_token - the token that represents the authorized user, the access specifier for the request</param>
		/// <param name="type">The kind of log entry</param>
		/// <param name="timeStamp">The time of the log entry</param>
		/// <param name="v">The logged value</param>
		public NewUserLogRequest (string access_token, Type type, ulong timeStamp, double v) : this(access_token){
			if (access_token == null || access_token.Length == 0) {
				throw new System.ArgumentException ("access_token cannot be null or empty");
			}
            var value = string.Empty;
            switch (type)
            {
                case Type.Activity:
                    value = "activity";
                    break;
                case Type.ConsumedCals:
                    value = "caloriesConsumed";
                    break;
                case Type.Weight:
                    value = "weight";
                    break;           
            }
            RequestFormat = RestSharp.DataFormat.Json;
            AddBody(new { time = timeStamp, type = value, value = v });
        }

        public void Execute(Action<NewUserLogResponse> callback)
        {
			Execute<NewUserLogResponse>(
				(NewUserLogResponse response) => {
					if (callback != null) {
						callback(response);
					}
				},
				null
			);
        }

    }
}
