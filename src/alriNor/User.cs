/*
 * Root row of the local model. A user is found by the string Id or by IsLoggedIn and owns a token,
 * calendar, score, profile, activity logs, stats and settings. All seven relations cascade, so a
 * recursive SaveUser or GetUser writes or reads the whole graph in one call.
 */
using System;
using SQLiteNetExtensions.Attributes;
using SQLite;
using System.Collections.Generic;
namespace alriNor
{
	public class User : OutsideDatabaseObject
	{
		public User ()
		{
		}

		public string Created { get; set; }

		public string Id { get; set; }


		/// <summary>
		/// The repository's per-user calls use the first row with this flag set.
		/// </summary>
		public bool IsLoggedIn { get; set; }

		public bool IsiPhoneUser { get; set; }

		public DateTime LastSaved { get; set; }

		public string UserHash { get; set; }

		public DateTime LastLogTime { get; set; }

		[OneToOne(CascadeOperations = CascadeOperation.All)]
		public AccessToken AccessToken { get; set; }

		[OneToOne(CascadeOperations = CascadeOperation.All)]
		public Calendar Calendar { get; set; }

		[OneToOne(CascadeOperations = CascadeOperation.All)]
		public HealthScore HealthScore { get; set; }

		[OneToOne(CascadeOperations = CascadeOperation.All)]
		public Personal Personal { get; set; }

		[OneToMany(CascadeOperations = CascadeOperation.All)]
		public List<ActivityLog> ActivityLogs { get; set; }

		[OneToOne(CascadeOperations = CascadeOperation.All)]
		public UserStats UserStats { get; set; }

		[OneToOne(CascadeOperations = CascadeOperation.All)]
		public OutsideSettings Settings { get; set; }
	}
}
