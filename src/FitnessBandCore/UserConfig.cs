/*
 * Holds one user's dashboard settings as a flat database row: three activity stats, three sleep
 * stats, four compare tiles, four goals with targets, and the last sync time. The Set methods
 * flatten a list of StatModel into these columns by position, storing each StatType as an int.
 */
using SQLite;
using System.Collections.Generic;

namespace FitnessBandCore
{
	public class UserConfig
	{
		public UserConfig ()
		{
			
		}

		/// <summary>
		/// Sets only UserId, and leaves Id for auto-increment to assign on insert.
		/// </summary>
		public UserConfig (string userId)
		{
			UserId = userId;
		}

		[PrimaryKey, AutoIncrement]
		public int Id 							{ get; set; }

		public string	UserId						{ get; set; }

		bool SyncedToWeb	 						{ get; set; }	

		public int ActivityStat1					{ get; set; }
		public int ActivityStat2					{ get; set; }
		public int ActivityStat3					{ get; set; }

		public int SleepStat1						{ get; set; }
		public int SleepStat2						{ get; set; }
		public int SleepStat3						{ get; set; }

		public int CompareStatTopLeft					{ get; set; }
		public int CompareStatTopRight					{ get; set; }
		public int CompareStatBottomLeft					{ get; set; }
		public int CompareStatBottomRight					{ get; set; }

		public int ActivityGoalStatType				{ get; set; }
		public float ActivityGoalTarget					{ get; set; }
		public int NutritionGoalStatType				{ get; set; }
		public float NutritionGoalTarget				{ get; set; }
		public int SleepGoalStatType					{ get; set; }
		public float SleepGoalTarget					{ get; set; }
		public int WeightGoalStatType					{ get; set; }
		public float WeightGoalTarget					{ get; set; }


		public double LastSyncTime 					{ get; set; }

		/// <summary>
		/// Reads items 0 to 2 in order. A list with fewer than three items throws
		/// ArgumentOutOfRangeException, and extra items are ignored.
		/// </summary>
		public void SetActivityStats(List<StatModel> stats)
		{
			ActivityStat1 = (int)stats [0].StatType;
			ActivityStat2 = (int)stats [1].StatType;
			ActivityStat3 = (int)stats [2].StatType;
		}

		public void SetSleepStats(List<StatModel> stats)
		{
			SleepStat1 = (int)stats [0].StatType;
			SleepStat2 = (int)stats [1].StatType;
			SleepStat3 = (int)stats [2].StatType;
		}

		/// <summary>
		/// List order maps to tiles: 0 is top left, 1 top right, 2 bottom left and 3 bottom right.
		/// The list needs at least four items.
		/// </summary>
		public void SetCompareStats(List<StatModel> stats)
		{
			CompareStatTopLeft = (int)stats [0].StatType;
			CompareStatTopRight = (int)stats [1].StatType;
			CompareStatBottomLeft = (int)stats [2].StatType;
			CompareStatBottomRight = (int)stats [3].StatType;
		}

		/// <summary>
		/// Position fixes the goal kind: 0 is activity, 1 nutrition, 2 sleep and 3 weight. Each
		/// item supplies both its StatType and its GoalTarget.
		/// </summary>
		public void SetGoalStats(List<StatModel> stats)
		{
			ActivityGoalStatType = (int)stats [0].StatType;
			ActivityGoalTarget = stats [0].GoalTarget;
			NutritionGoalStatType = (int)stats [1].StatType;
			NutritionGoalTarget = stats [1].GoalTarget;
			SleepGoalStatType = (int)stats [2].StatType;
			SleepGoalTarget = stats [2].GoalTarget;
			WeightGoalStatType = (int)stats [3].StatType;
			WeightGoalTarget = stats [3].GoalTarget;
		}

	}
}
