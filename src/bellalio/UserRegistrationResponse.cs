/*
 * Maps the reply to a user registration into one user object. It holds ids, lists of linked,
 * following and requesting users, equipment ids, and nested health, privacy, calendar, account,
 * personal and login sections, plus save and creation times. The property names are the wire keys,
 * including the leading underscore in _id, so renaming one breaks the mapping.
 */
using System;
using RestSharp;
using Newtonsoft.Json;
using System.Collections.Generic;


namespace bellalio
{
	public class UserRegistrationResponse : FenrevioResponse
	{
		public UserRegistrationResponse ()
		{
		}

		[JsonProperty]
		public UserRegistrationResponse.User user {
			get;
			set;
		}

	  /// <summary>
	  /// The registered user; nested classes group its sections the way the JSON nests them.
	  /// </summary>
	  public class User {

	    public User() { }

	    [JsonProperty]
	    public string hash { get; set; }

	    [JsonProperty]
	    public string es_username { get; set; }

	    [JsonProperty]
	    public string _id { get; set; }

	    /// <summary>
	    /// Non-nullable bool: when the field is absent it reads as false.
	    /// </summary>
	    [JsonProperty]
	    public bool secondaryUser { get; set; }

	    /// <summary>
	    /// Lists of ids as strings; when a list is absent from the JSON it stays null rather than
	    /// empty.
	    /// </summary>
	    [JsonProperty]
	    public List<string> linkedUsers { get; set; }

	    [JsonProperty]
	    public List<string> followRequests { get; set; }

	    [JsonProperty]
	    public List<string> following { get; set; }

	    [JsonProperty]
	    public List<string> equipment { get; set; }

	    [JsonProperty]
	    public Health health { get; set; }

	    [JsonProperty]
	    public Privacy privacy{ get; set; }

	    [JsonProperty]
	    public Calendar calendar{ get; set; }

	    [JsonProperty]
	    public Account account{ get; set; }

	    [JsonProperty]
	    public Personal personal{ get; set; }

	    [JsonProperty]
	    public List<string> acl{ get; set; }

	    [JsonProperty]
	    public Login login{ get; set; }

	    [JsonProperty]
	    public string logsState{ get; set; }

	    [JsonProperty]
	    public bool imported{ get; set; }

	    /// <summary>
	    /// lastSaved and created are DateTime, so Json.NET must read them as dates; a value it
	    /// cannot read as a date makes deserialization of the reply throw.
	    /// </summary>
	    [JsonProperty]
	    public DateTime lastSaved{ get; set; }

	    [JsonProperty]
	    public DateTime created{ get; set; }

	    public class Health {
	      
	      public Health() {}

	      [JsonProperty]
	      public string activityLevel { get; set; }
	    }

	    public class Privacy {

	      public Privacy() {}

	      [JsonProperty]
	      public bool privateProfile { get; set; }

	      [JsonProperty]
	      public bool approveFollowers { get; set; }
	    }

	    public class Calendar {

	      public Calendar() {}

	      [JsonProperty]
	      public string missedWorkout { get; set; }

	      [JsonProperty]
	      public List<string> workoutDays { get; set; }
	    }

	    public class Account {

	      public Account() {}

	      [JsonProperty]
	      public string downgradeAccount { get; set; }

	      [JsonProperty]
	      public string subscriptionType { get; set; }
	    }

	    public class Personal {

	      public Personal() {}

	      /// <summary>
	      /// geo is a list of strings, not numbers.
	      /// </summary>
	      [JsonProperty]
	      public List<string> geo { get; set; }

	      [JsonProperty]
	      public string unitSystem{ get; set; }

	      [JsonProperty]
	      public string timezone{ get; set; }

	      [JsonProperty]
	      public string locale{ get; set; }

	      [JsonProperty]
	      public string firstname{ get; set; }

	      [JsonProperty]
	      public string lastname{ get; set; }

	      /// <summary>
	      /// birthday is kept as an unparsed string, unlike lastSaved and created.
	      /// </summary>
	      [JsonProperty]
	      public string birthday{ get; set; }
	    }

	    public class Login {

	      public Login() {}

	      [JsonProperty]
	      public string type{ get; set; }

	      /// <summary>
	      /// Login details nested under the key "fenrevio", holding an email and a username.
	      /// </summary>
	      [JsonProperty]
	      public Fenrevio fenrevio{ get; set; }

	      public class Fenrevio {
	        
	        public Fenrevio() {}

	        [JsonProperty]
	        public string email { get; set; }

	        [JsonProperty]
	        public string username { get; set; }
	      }
	    }
	  }
	}
}
