/*
 * Models one weight record both as a JSON shape and as a SQLite row. The lower-case properties
 * carry [Ignore], so SQLite skips them while Json.NET fills them. The capitalized wrappers read
 * and write those same values and are the ones SQLite sees, with WeightId as the primary key.
 */
using System;
using RestSharp;
using Newtonsoft.Json;
using SQLite;

namespace bellalio
{
	public class WeightItem
	{
		public WeightItem ()
		{
		}
		/// <summary>
		/// Backed by _id, so the primary key SQLite stores is the value Json.NET reads from "_id".
		/// </summary>
		[JsonProperty]
		[PrimaryKey]
		public string WeightId {
			get {
				return this._id;
			}
			set {
				this._id = value;
			}
		}

		/// <summary>
		/// Backed by userId; writing either property changes both.
		/// </summary>
		[JsonProperty]
		public string UserId {
			get {
				return this.userId;
			}
			set {
				this.userId = value;
			}
		}

		[Ignore]
		[JsonProperty]
		public string userId { get; set; }

		[Ignore]
		[JsonProperty]
		public string bmi { get; set; }

		/// <summary>
		/// Has no [Ignore], so SQLite maps it; bmi and fatPercent hold text, not numbers.
		/// </summary>
		public string Bmi {
			get {
				return this.bmi;
			}
			set {
				this.bmi = value;
			}
		}

		[Ignore]
		[JsonProperty]
		public string fatPercent { get; set; }

		public string FatPercent {
			get {
				return this.fatPercent;
			}
			set {
				this.fatPercent = value;
			}
		}

		[Ignore]
		[JsonProperty]
		public string notes { get; set; }

		public string Notes {
			get {
				return this.notes;
			}
			set {
				this.notes = value;
			}
		}

		[Ignore]
		[JsonProperty]
		public string _id { get; set; }
		[Ignore]
		[JsonProperty]
		public string timestamp { get; set; }
		[Ignore]
		[JsonProperty]
		public double kilograms { get; set; }

		/// <summary>
		/// Backed by kilograms, a double, so both names always read the same value.
		/// </summary>
		[JsonProperty]
		public double Kilograms {
			get {
				return this.kilograms;
			}
			set {
				this.kilograms = value;
			}
		}

		public DateTime TimeLogged {
			get {
				DateTime parseResult;
				// If timestamp is null or unparseable, TryParse reports nothing and leaves
				// DateTime.MinValue, so the getter returns a value derived from MinValue instead
				// of throwing.
				DateTime.TryParse (this.timestamp, out parseResult);
				return parseResult.ToUniversalTime ();
			}
			set {
				// Writes the "O" round-trip format, which the getter can parse back.
				timestamp = String.Format("{0:O}", value);
			}
		}
	}
}
