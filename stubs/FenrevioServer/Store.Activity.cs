/*
 * The web-service stand-in's activity queries (ActivityEndpoints), over the activity table that the
 * daily reports fill (Store.Social).
 */
using System.Collections.Generic;

namespace FenrevioServer
{
	public partial class Store
	{
		/// <summary>The user's reported amounts that start in [start, end) (unix ms), oldest first.</summary>
		public List<ActivityRow> Activities (string userId, long start, long end)
		{
			lock (gate) {
				SocialTables ();
				return db.Query<ActivityRow> ("SELECT * FROM activity WHERE UserId = ? AND StartTime >= ? AND StartTime < ? ORDER BY StartTime", userId, start, end);
			}
		}
	}
}
