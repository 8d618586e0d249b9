using System;


namespace bellalio
{
	/// <summary>
	/// A register request creates a new fenreVio account by posting the user's registration info to v1/users.
	/// The authorization header is supplied by the subclass.
	/// </summary>
	public abstract class NewRegisterRequest : FenrevioPostRequest
	{
		public abstract string Authorization { get; }
		/// <summary>
		/// Constructor that sets the timeout, checks that the username, password and email are not empty (an ArgumentException
		/// is thrown otherwise), sets the Accept and Authorization headers and adds the userInfo as the JSON body.
		/// </summary>
		/// <param name="userInfo">The userInfo object which encapsulates all the information needed to call the v1/users endpoint - username, password, and email</param>
		public NewRegisterRequest(NewUserRegistrationInfo userInfo) : base("v1/users") {
			Timeout = 30000;
			if (userInfo == null || userInfo.username == null || userInfo.username.Length == 0 
				|| userInfo.password == null || userInfo.password.Length == 0
				|| userInfo.email == null || userInfo.email.Length == 0 ) {
				throw new System.ArgumentException("parameters cannot be null " + this.GetType().Name);
			}
			RequestFormat = RestSharp.DataFormat.Json;
			AddHeader ("Accept", "*/*");
			AddHeader ("Authorization", Authorization);
			AddBody(userInfo);
		}

		public void Execute(Action<NewMeResponse> callback) {
			Execute<NewMeResponse> ( 
				(NewMeResponse response) => {
					if (callback != null) {
						callback(response);
					}
				},
				null
			);
		}
	}
}
