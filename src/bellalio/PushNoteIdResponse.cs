/*
 * Reply to device registration: device id, platform and app type strings.
 */
namespace bellalio
{
	public class PushNoteIdResponse: FenrevioResponse
	{
		public PushNoteIdResponse()
		{
		}

		public string device_id { get; set; }

		public string platform { get; set; }

		public string app_type { get; set; }
	}
}
