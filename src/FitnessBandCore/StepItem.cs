/*
 * A SQLite row for a step count over a StartTime to EndTime span, built empty or from a
 * DailyActivitiesResponse.Item. It also holds separate run and walk step counts and three counts
 * named for steps missing from an hour on the band.
 */
using SQLite; 
using Newtonsoft.Json; 
using bellalio;

using System;

namespace FitnessBandCore
{
	public class StepItem : FenrevioDbEntity, ISqlQuery
	{
		public StepItem() {
			// do nothing
		}

		public StepItem(DailyActivitiesResponse.Item item) {
			Steps = item.value;
			// Integer division by 1000 then narrowing to int, e.g. 1500000000999 becomes
			// 1500000000.
			StartTime = (int)(item.startTime/1000L);
			EndTime 	= (int)(item.endTime/1000L);
			SyncedToWeb = true;
			SyncedFromWeb = true;
			UserId = item.userId;
			// RunSteps, WalkSteps and the three missing-step counts are not set here and stay 0.
			RelatedId = item.relatedId;
		}

		// ISqlQuery implementation
		public bool ShouldDeleteOnFail()
		{
			// Gives the same answers as HeartRateItem and SleepItem: true here and the StartTime
			// column below.
			return true;
		}
		public String ColumnToKeep()
		{
			return "StartTime";
		}

		// debug functions
        public string PropertyString()
        {
            // Lists the sync flags, counts, times and run/walk split as "Name: value " pairs; Id,
            // UserId, SyncedFromDevice and the three missing-from-hour counts are left out.
            string str = string.Empty;
            str += string.Format("SyncedToWeb: {0} ", SyncedToWeb);
            str += string.Format("SyncedFromWeb: {0} ", SyncedFromWeb);
            str += string.Format("SyncedToDevice: {0} ", SyncedToDevice);
            str += string.Format("HasMixedValues: {0} ", HasMixedValues);
            str += string.Format("IsCurrentHour: {0} ", IsCurrentHour);
            str += string.Format("UpdateWeb: {0} ", UpdateWeb);
            str += string.Format("Steps: {0} ", Steps);
            str += string.Format("StartTime: {0} ", StartTime);
            str += string.Format("EndTime: {0} ", EndTime);
            str += string.Format("WebDiffValue: {0} ", WebDiffValue);
            str += string.Format("Deleted: {0} ", Deleted);
            str += string.Format("RelatedId: {0} ", RelatedId);
            str += string.Format("RunSteps: {0} ", RunSteps);
            str += string.Format("WalkSteps: {0} ", WalkSteps);
            return str;
        }

		// list of all variables

		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public string UserId 			{ get; set; }
		public bool SyncedToWeb 		{ get; set; }
		public bool SyncedFromWeb 		{ get; set; }
		public bool SyncedToDevice 		{ get; set; }
		public bool SyncedFromDevice 	{ get; set; }
		public bool HasMixedValues		{ get; set; }
		public bool IsCurrentHour		{ get; set; }
		public bool UpdateWeb 			{ get; set; }

		public int Steps 				{ get; set; }
		public int StartTime 			{ get; set; }
		public int EndTime 				{ get; set; }
		public int WebDiffValue 		{ get; set; }
		public bool Deleted 			{ get; set; }
		public string RelatedId         { get; set; }

        // new stuff

	    public int RunSteps { get; set; }
	    public int WalkSteps { get; set; }

	    public int StepsMissingFromHourOnBand { get; set; }
	    public int RunStepsMissingFromHourOnBand { get; set; }
	    public int WalkStepsMissingFromHourOnBand { get; set; }
	}
}
