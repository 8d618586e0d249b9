/*
 * Table row for a user's token; UserId holds the owning User row's _pk, not its string Id.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;

namespace alriNor
{
	public class AccessToken : OutsideDatabaseObject
	{
		public AccessToken ()
		{
		}

		[ForeignKey(typeof(User))]
		public int UserId { get; set; }

		public string ExpirationDate { get; set; }

		public string Token { get; set; }
	}
}
