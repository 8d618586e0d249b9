/*
 * Holds the fields of a registration form and checks each one. Names must be non-empty, the email
 * goes through StringUtils, and the username has length, character and hex-format checks. The
 * password needs a minimum length and a matching confirmation. The constructor fills Referers with
 * a "Select Referer" prompt at index 0, followed by the referral choices.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using bellalio;

namespace FitnessBandCore
{
	public class RegistrationScreenModel
	{
		public RegistrationScreenModel ()
		{
			Referers =  new List<string> ();
			Referers.Add("Select Referer");
			Referers.Add("NorraNex.com");
			Referers.Add("Pritarix.com");
			Referers.Add("Melvotec.com");
			Referers.Add("Sears");
			Referers.Add("Dick's Sporting Goods");
			Referers.Add("Amazon");
			Referers.Add("Sports Authority");
			Referers.Add("Walmart");
			Referers.Add("Costco");
			Referers.Add("Online");
			Referers.Add("Health Club or Gym");
		}

		public string GivenName{
			get;
			set;
		}

		public string Surname{
			get;
			set;
		}

		public string Email{
			get;
			set;
		}

		public string Username{
			get;
			set;
		}

		public string Password{
			get;
			set;
		}

		public string Password2{
			get;
			set;
		}

		public string Referer{
			get;
			set;
		}

		public string PromoCode{
			get;
			set;
		}

		public List<string> Referers {
			get;
			set;
		}

		public string UserId {
			get;
			set;
		}

        public bool GivenNameValid()
        {
            return ((GivenName != null && GivenName.Length > 0));
        }

        public bool SurnameValid()
        {
            return ((Surname != null && Surname.Length > 0));
        }

        public bool EmailValid()
        {
            return(StringUtils.ValidEmail(Email));
        }

        public bool UsernameTooShort()
        {
            // Null counts as too short, and 4 characters passes.
            return (Username == null || Username.Length < 4);
        }

        public bool UsernameTooLong()
        {
            // A null username also returns true here. 40 characters passes and 41 does not.
            return (Username == null || Username.Length > 40);
        }

        /// <summary>
        /// 
        /// Checks to see if the Created Username is valid
        /// It must be alphanumerical 
        /// </summary>
        /// <returns><c>true</c>, if user name is valid, <c>false</c> otherwise.</returns>
        public bool ValidUserName()
        {
            // Requires 4 to 40 ASCII letters or digits and nothing else, so "abc" and "ab c1" fail
            // and null returns false.
            Regex stripRegEx = new Regex("^[0-9a-zA-Z]{4,40}$", RegexOptions.IgnoreCase);
            bool matches = Username != null && stripRegEx.IsMatch(Username);
            return matches;
        }

        public bool IsTwentyFourCharacterHexString()
        {
            // True only for exactly 24 characters of 0-9 and a-f in either case. Such a username
            // also passes ValidUserName.
            Regex stripRegEx = new Regex("^[0-9a-fA-F]{24}$", RegexOptions.IgnoreCase);
            bool matches = Username != null && stripRegEx.IsMatch(Username);
            return matches;
        }

        public bool UsernameHasSpaces()
        {
            return (Username == null || Username.Contains(" "));
        }

        public bool PasswordValid()
        {
			return (Password != null && Password.Length >= 8);
        }

        public bool PasswordsMatch()
        {
            // string.Equals compares ordinally and is case-sensitive. A null Password gives false,
            // and so does a null Password2 when Password is set.
            return (Password != null && Password.Equals(Password2));
        }
	}
}
