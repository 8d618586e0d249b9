/*
 * Holds the comment the server returns after a post: id, author id and name, text and time.
 */
using System;

namespace bellalio
{
	public class NewPostCommentResponse : BaseResponse
	{
		public NewPostCommentResponse()
		{
		}

		#region Properties

		public String id {get;set;}
		public String user_id {get;set;}
		public String name {get;set;}
		public String text {get;set;}
		public long time {get;set;}

		#endregion
	}
}
