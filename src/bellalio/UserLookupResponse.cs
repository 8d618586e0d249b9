/*
 * Search hits from a user lookup, each with id, username and name.
 */
using System.Collections.Generic;

namespace bellalio
{
    public class UserLookupResponse : FenrevioResponse
    {
        public class Users
        {
            public string id { get; set; }
            public string username { get; set; }
            public string name { get; set; }
        }

        public List<Users> users { get; set; }
    }
}
