using System;

namespace bellalio
{
	/// <summary>
	/// A me request allows you to retrieve a list of the accessing user's basic public facing account information 
	/// (i.e. who they are). The authorization determines which account is being retrieved.
	/// </summary>
	public class NewMeRequest : NewGetRequest
	{
		public NewMeRequest (string access_token) : base (access_token, "v1/me") { }

		public void Execute(Action<NewMeResponse> callback) {
			Execute<NewMeResponse>( 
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
