/*
 * Holds the log entry returned after posting a user log; time, type and value all arrive as
 * strings.
 */
namespace bellalio
{
	public class NewUserLogResponse : FenrevioResponse
	{
		public NewUserLogResponse() {
		}
		public string id { get; set; }
		public string user_id { get; set; }
		public string time { get; set; }
		public string type{ get; set; }
		public string value{ get; set; }
		public string related_id{ get; set; }
	}
}
