/*
 * Table row describing an activity, with an Event and a Workout linked one-to-one through
 * sqlite-net extension relationship attributes.
 */
using System;
using Newtonsoft.Json;
using System.Linq;
using SQLiteNetExtensions.Attributes;
using SQLite;
namespace alriNor
{
	public class Activity : OutsideDatabaseObject
	{

		public Activity ()
		{
		}

		public string BaseFileName { get; set; }

		public double Calories { get; set; }

		public DateTime Date { get; set; }

		public string Desc { get; set; }

		public double Distance { get; set; }

		public string Id { get; set; }

		public bool IsInflated { get; set; }

		public double MaxIncline { get; set; }

		public string OwnerId { get; set; }

		public bool Private { get; set; }

		public string WorkoutId { get; set; }

		public string TargetType { get; set; }

		public double TargetValue { get; set; }

		public string ThumbnailURL { get; set; }

		public string Title { get; set; }

		public string Type { get; set; }

		/// <summary>
		/// Unlike Workout, this relation has no cascade operations, so recursive reads, inserts and
		/// deletes do not follow it past this object.
		/// </summary>
		[OneToOne]
		public Event Event { get; set; }

		/// <summary>
		/// Cascades all operations, so a recursive save, load or delete of the activity also
		/// reaches the Workout and its Points.
		/// </summary>
		[OneToOne(CascadeOperations = CascadeOperation.All)]
		public Workout Workout { get; set; }
	}
}
