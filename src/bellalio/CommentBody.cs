/*
 * JSON body for posting a comment, carrying the token and the comment text.
 */
namespace bellalio
{
	public class CommentBody
	{
		public CommentBody ()
		{
		}

		public string access_token { get; set; }
		public string comment { get; set; }
	}
}
