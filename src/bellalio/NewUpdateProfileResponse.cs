/*
 * Holds the user profile the service returns after a profile update. It includes fields the update
 * request cannot set, such as email, image_url, country and premium, and height is a double to
 * match the value sent.
 */
namespace bellalio
{
	public class NewUpdateProfileResponse : FenrevioResponse
	{
		public NewUpdateProfileResponse ()
		{
		}

        public string id { get; set; }
        public string username { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string email { get; set; }
        public string gender { get; set; }
        public string bio { get; set; }
        public string image_url { get; set; }
        public string interest { get; set; }
        public string country { get; set; }
        public string location { get; set; }
        public double height { get; set; }
        public string locale { get; set; }
        public string timezone { get; set; }
        public bool premium { get; set; }

	}
}
