/*
 * A stored heart-rate reading mapped to a SQLite table and built either empty or from a
 * DailyActivitiesResponse.Item. Its ISqlQuery methods return true and "StartTime", and
 * PropertyString renders a subset of its fields for logging.
 */
namespace FitnessBandCore {
	using System;

	using SQLite;
	using Newtonsoft.Json;

	using bellalio;

    public class HeartRateItem : FenrevioDbEntity, ISqlQuery
	{
		// constructors & variables

		public HeartRateItem() {
			// do nothing
		}

		public HeartRateItem(DailyActivitiesResponse.Item item) {
			HeartRateBpm = item.value;
			// Integer division by 1000 truncates before the value is narrowed to int, so
			// 1500000000999 becomes 1500000000.
			StartTime 	 = (int)(item.startTime/1000L);
			EndTime   	 = (int)(item.endTime/1000L);
			// An item built from the response starts flagged as synced both to and from the web,
			// while the device flags keep their false default.
			SyncedToWeb  = true;
			SyncedFromWeb= true;
			UserId 		 = item.userId;
			RelatedId 	 = item.relatedId;
		}

		// sql functions
		public bool ShouldDeleteOnFail()
		{
			return true;
		}
		public string ColumnToKeep()
		{
			return "StartTime";
		}

		// debug functions
        public string PropertyString()
        {
            // Produces space-separated "Name: value " pairs with a trailing space; Id, UserId,
            // SyncedFromDevice, FromBandWorkout and Type are not included.
            string str = string.Empty;
            str += string.Format("SyncedToWeb: {0} ", SyncedToWeb);
            str += string.Format("SyncedFromWeb: {0} ", SyncedFromWeb);
            str += string.Format("SyncedToDevice: {0} ", SyncedToDevice);
            str += string.Format("HasMixedValues: {0} ", HasMixedValues);
            str += string.Format("UpdateWeb: {0} ", UpdateWeb);
            str += string.Format("HeartRateBpm: {0} ", HeartRateBpm);
            str += string.Format("StartTime: {0} ", StartTime);
            str += string.Format("EndTime: {0} ", EndTime);
            str += string.Format("Deleted: {0} ", Deleted);
            str += string.Format("RelatedId: {0} ", RelatedId);
            return str;
        }

		// list of all variables

		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public string UserId        { get; set; }
		public bool SyncedToWeb     { get; set; }
		public bool SyncedFromWeb   { get; set; }
		public bool SyncedToDevice  { get; set; }
		public bool SyncedFromDevice{ get; set; }
		public bool HasMixedValues  { get; set; }
		public bool UpdateWeb       { get; set; }

		public int HeartRateBpm     { get; set; }
		public int StartTime        { get; set; }
		public int EndTime          { get; set; }
        public bool Deleted         { get; set; }
		public string RelatedId     { get; set; }

		// new stuff

		/** Used only on the band. This lets us know if the hr was recorded during a workout or not. */
		public bool FromBandWorkout { get; set; }

		/// <summary>
		/// SQLite-net does not map this property, so it is neither stored nor filled by queries.
		/// </summary>
		[Ignore]
		public HeartRateType Type { get; set; }
	}
}
