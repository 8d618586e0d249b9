using System;

namespace bellalio
{
	/// <summary>
	/// A Get user resource request returns a user's device and shared device information such as their scale (equipment)
	/// </summary>
	public class NewUserResourceRequest : NewGetRequest
	{
	    private NewUserResourceRequest(string access_token, string id) : base(access_token, "v1/users/" + id) {
		
		}
		public static void GetUserResources(string access_token, string id, Action<NewUserResourceResponse> callback) {
			var request = new NewUserResourceRequest(access_token, id);
			request.Execute(callback);
		}

		public static NewUserResourceResponse GetUserResourcesSync(string access_token, string id) {
			NewUserResourceRequest request = new NewUserResourceRequest(access_token, id);
			return request.ExecuteSynchronously<NewUserResourceResponse>().Data;
		}

		public void Execute(Action<NewUserResourceResponse> callback) {
			Execute<NewUserResourceResponse> ( 
				(NewUserResourceResponse response) => {
				if (callback != null) {
					callback(response);
				}
			},
				null
			);
		}
	}
}
