using System;
using System.Globalization;
using Newtonsoft.Json;


namespace bellalio
{
	/// <summary>
	/// A User put request send's a user's updated credentials through a put request. The user is identified via their
	/// access token.
	/// </summary>
	public class NewUserPutSpecificValuesRequest : NewPutRequest
	{
		/// <summary>
		/// Constructor builds request with headers for the url of the given user
		/// </summary>
		/// <param name="access_token">Access_token - the token that represents the authorized user, the access specifier for the request</param>
		/// <param name="id">Id - the id of the user whose values are updated</param>
		public NewUserPutSpecificValuesRequest (string access_token, string id) : base(access_token, "v1/users/" + id) { }

		/// <summary>
		/// Constructor gives the user credentials that will be sent through a PUT request
		/// </summary>
		/// <param name="access_token">Access_token - the token that represents the authorized user, the access specifier for the request</param>
		public NewUserPutSpecificValuesRequest (string access_token, string gender, string email, 
			double height, string timeZone, string birthday, string userId, string interest,
			string userName, string oldPassword, string newPassword,double goalWeight = 0) : this(access_token , userId){
			if (access_token == null || access_token.Length == 0) {
				throw new System.ArgumentException ("access_token cannot be null or empty");
			}

            var data = "{";
            if (!string.IsNullOrEmpty(gender))
            {
                data += "\"gender\": " + JsonConvert.ToString(gender) + ",";
            }
            if (!string.IsNullOrEmpty(email))
            {
                data += "\"email\": " + JsonConvert.ToString(email) + ",";
            }
            if (height > 0)
            {
                data += "\"height\": " + height.ToString(CultureInfo.InvariantCulture) + ",";
            }
            if (!string.IsNullOrEmpty(timeZone))
            {
                data += "\"timeZone\": " + JsonConvert.ToString(timeZone) + ",";
            }
            if (!string.IsNullOrEmpty(birthday))
            {
                data += "\"birthday\": " + JsonConvert.ToString(birthday) + ",";
            }
            if (!string.IsNullOrEmpty(interest))
            {
                data += "\"interest\": " + JsonConvert.ToString(interest) + ",";
            }
            if (!string.IsNullOrEmpty(userName))
            {
                data += "\"username\": " + JsonConvert.ToString(userName) + ",";
            }
            if (!string.IsNullOrEmpty(oldPassword))
            {
                data += "\"oldpassword\": " + JsonConvert.ToString(oldPassword) + ",";
            }
            if (!string.IsNullOrEmpty(newPassword))
            {
                data += "\"password\": " + JsonConvert.ToString(newPassword) + ",";
            }
            if (goalWeight != 0)
            {
                data += "\"goal_weight\": \"" + goalWeight.ToString(CultureInfo.InvariantCulture) + "\",";
            }
            if (data.Length > 1) { 
            data = data.Substring(0, data.Length - 1);
            }
            data += "}";
            AddParameter("application/json", data, RestSharp.ParameterType.RequestBody);
        }

        public void Execute(Action<NewUserPutSpecificValuesResponse> callback) {
			Execute<NewUserPutSpecificValuesResponse> ( 
				(NewUserPutSpecificValuesResponse response) => {
				if (callback != null) {
					callback(response);
				}
			},
				null
			);

        }
		public bool CheckStringForNullOrEmpty(object s) {
			if (s != null) {
				return true;
			}
				return false;
		}
	}
}
