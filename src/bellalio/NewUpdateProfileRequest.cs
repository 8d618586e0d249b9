/*
 * Updates a user profile with a PUT whose JSON body holds the new name, bio, gender, birthday,
 * height and timezone. The nine-argument constructor fills the {id} path segment from userId and
 * adds the body. Both execute paths share the shouldLock flag: Execute clears it and
 * ExecuteWithLock sets it, and ShouldOnlyExecuteOneAtATime reports it when the base class runs the
 * request. The flag must therefore be set before Execute is called. The locked path also hands
 * this request back to the callback as its IRestRequestLocker.
 */
using System;

using RestSharp;

namespace bellalio
{
    public class NewUpdateProfileRequest : NewPutRequest
    {
		private bool shouldLock;
		public class UpdateProfileObject {
			public UpdateProfileObject () {}
			public string firstname { get; set; }
			public string lastname { get; set; }
			public string bio { get; set; }
			public string gender { get; set; }
			public string birthday { get; set; }
			public double height { get; set; }
			public string timezone { get; set; }

		}

        public NewUpdateProfileRequest(string accessToken, string userId) : base(accessToken, "v1/users/{id}")
        {
			shouldLock = false;
            if (accessToken == null || accessToken.Length == 0)
            {
                throw new ArgumentException("userId cannot be null or empty");
            }
        }

		public NewUpdateProfileRequest(string accessToken, string userId, string firstName, string lastName, string bio, string gender, string birthday, double height, string timezone) : this(accessToken, userId)
        {
			if (accessToken == null || accessToken.Length == 0) 
			{
				throw new ArgumentException("access_token cannot be null or empty");
			}
			     
			// JSON must be chosen before AddBody, because RestSharp serializes the body using the
			// request format current at that call.
			RequestFormat = DataFormat.Json;
			AddUrlSegment("id",userId);
			AddBody (new UpdateProfileObject () {
				firstname = firstName,
				lastname = lastName,
				bio = bio,
				gender = gender,
				birthday = birthday,
				height = height,
				timezone = timezone
			});
        }

        public void Execute(Action<NewUpdateProfileResponse> callback)
        {
			shouldLock = false;
            Execute<NewUpdateProfileResponse>((response) => {
                if (callback != null)
                    callback(response);
            }, null);
        }

		public void ExecuteWithLock(Action<NewUpdateProfileResponse, IRestRequestLocker> callback) {
			shouldLock = true;
			Execute<NewUpdateProfileResponse>((response) => {
				if (callback != null)
					callback(response, this);
			}, null);
		}

		protected override bool ShouldOnlyExecuteOneAtATime () {
			return shouldLock;
		}

	}
}
