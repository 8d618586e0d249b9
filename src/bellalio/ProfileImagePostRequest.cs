/*
 * Uploads a user's profile image as a multipart POST to v1/users/{id}/image, sending the bytes as
 * a PNG part named "file" with a 60-second timeout. ProfileImagePostResponse carries the resulting
 * image URL and generic flag, or a code and message.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class ProfileImagePostRequest : NewPostRequest
	{
		public ProfileImagePostRequest (string access_token, string id, byte[] data) : base(access_token, "v1/users/{id}/image", "Bearer")
		{
			if (access_token == null || access_token.Length == 0) {
				throw new ArgumentException ("access_token cannot be null or empty");
			}
			// Forces multipart encoding, which the single file part would otherwise rely on.
			AlwaysMultipartFormData = true;
			AddFile ("file", data, "file", "image/png");
			AddHeader ("Content-Type", "multipart/form-data");
			AddUrlSegment ("id", id);
			// Twice the 30-second timeout set by the DELETE base.
			Timeout = 60000;
		}

		public void Execute (Action<ProfileImagePostResponse> callback)
		{
			Execute<ProfileImagePostResponse> (response => {
				if (callback != null)
					callback (response);
			}, null);
		}
	}

	public class ProfileImagePostResponse
	{
		public ProfileImagePostResponse ()
		{
		}

		public string image_url { get; set; }

		public bool generic { get; set; }

		public string code { get; set; }

		public string message { get; set; }
	}
}
