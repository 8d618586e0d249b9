/*
 * A goal row stored in SQLite and keyed by an auto-incremented Id. It holds a user's target, a
 * recommended target, an allowed value range and a web-sync flag.
 */
using bellalio;
using SQLite;

namespace FitnessBandCore
{
	public class GoalData : FenrevioDbEntity
	{
		public GoalData()
		{
		}

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        
        public bool SyncedToWeb { get; set; }
        
        public string UserId { get; set; }
        
        public float UserTarget { get; set; }

        public float RecommendedTarget { get; set; }
        
        public float MinimumValue { get; set; }
        
        public float MaximumValue { get; set; }
	}
}
