/*
 * Drives a form list for editing the signed-in user's personal details. Section 0 has five rows
 * (first name, last name, birthday, height, weight). Section 1 has one row under a localized
 * gender header, and this provider gives it no label, detail or input type. The constructor takes
 * User from the business layer's session only when authenticated. Labels come from GetTextForRow,
 * and GetDetailTextForRow formats the values, showing height and weight as metric or imperial
 * according to IsUserMetric. SetValueAtRow writes edits straight into that User object and marks
 * the provider dirty, and UpdateUserDetails then sends the edited object to the business layer.
 */
using System;
using Android.Graphics;
using bellalio;
using FitnessBandCore;

namespace FitnessBandCore
{
    public class UserSettingsListProvider : FormListProvider
    {
        /// <summary>
        /// Culture name for formatting the birthday; only the two-argument constructor sets it.
        /// </summary>
        private String locale;
        /// <summary>
        /// Set by Dirty and never cleared in this class.
        /// </summary>
        private bool dirty;

        public UserSettingsListProvider(BusinessLayer businessLayer)
        {
            this.BusinessLayer = businessLayer;

            // Without a business layer or authentication, User stays null and every detail text is
            // empty.
            if (businessLayer != null && businessLayer.IsAuthenticated()) 
            {
                User = businessLayer.UserSession.User;
            }
        }

        public UserSettingsListProvider(BusinessLayer businessLayer, String locale)
            : this(businessLayer) 
        {
            this.locale = locale;
        }

        public BusinessLayer BusinessLayer { get; set; }

        public UserDetailsResponse.User User { get; set; }

        public override int GetRowCount(int section) 
        {
            // Section 0 holds the five personal rows, section 1 a single row, and any other
            // section none.
            if (section == 0) {
                return(5);
            }
            else if (section == 1) {
                return(1);
            }
            else {
                return(0);
            }
        }

        public override int GetSectionCount() 
        {
            return(2);
        }

        public override String GetSectionHeaderText(int section) 
        {
            if (section == 0) 
            {
                return(null); // no header
            }
            else {
                // Every section other than 0 gets the uppercased catalog text plus a colon, such
                // as "GENDER:" when the catalog returns the key unchanged.
                return(FitnessBandCore.Vernacular.Catalog.GetString("gender", null).ToUpper() + ":");
            }
        }

        public override String GetSectionFooterText(int section) 
        {
            return(null); // no footer text
        }

        public override String GetTextForRow(int section, int row) 
        {
            if (section == 0) 
            {
                if (row == 0) {
                    return(FitnessBandCore.Vernacular.Catalog.GetString("First Name", null));
                }
                else if (row == 1) {
                    return(FitnessBandCore.Vernacular.Catalog.GetString("Last Name", null));
                }
                else if (row == 2) {
                    return(FitnessBandCore.Vernacular.Catalog.GetString("Birthday", null));
                }
                else if (row == 3) {
                    return(FitnessBandCore.Vernacular.Catalog.GetString("Height", null));
                }
                else if (row == 4) {
                    return(FitnessBandCore.Vernacular.Catalog.GetString("Weight", null));
                }
            }

            // Section 1 and rows past 4 get an empty label.
            return(String.Empty);
        }

        public override String GetDetailTextForRow(int section, int row) 
        {
            // Detail text exists only for section 0 with a user present; everything else returns
            // String.Empty.
            if ((User != null) && (section == 0))
            {
                if (row == 0) {
                    return(User.personal.firstname);
                }
                else if (row == 1) {
                    return(User.personal.lastname);
                }
                else if (row == 2) {
                    System.DateTime birthday = DateTimeUtils.BirthdayParse(User.personal.birthday);

                    // special case, we ignore year in birthday, must clamp to non-zero to prevent DateTime exception
                    if (birthday.Year < 1885) {
                        // Month and day are kept. For example, a parsed year of 1 with March 5
                        // displays as March 5, 1990.
                        birthday = new System.DateTime(1990, birthday.Month, birthday.Day);
                    }

                    // Needs a culture name from the two-argument constructor; with the
                    // one-argument constructor, locale is null here.
                    var ci = System.Globalization.CultureInfo.CreateSpecificCulture(locale);
                    return(birthday.ToString("MMMM d, yyyy", ci));
                }
                else if (row == 3) {
                    // Height is stored in meters and truncated to whole centimeters here, so 1.5
                    // becomes 150.
                    int heightCm = (int)(User.personal.height * 100);
                    String sHeight = String.Empty;
                    if (BusinessLayer.IsUserMetric()) {
                        // Metric output for 150 cm is "1 m", three spaces, then "50 cm", using
                        // localized abbreviations.
                        int m = heightCm / 100;
                        heightCm = heightCm % 100;
                        sHeight = sHeight + m + " " + FitnessBandCore.Vernacular.Catalog.GetString("m", "meters abbreviation") + 
                            "   ";
                        sHeight = sHeight + heightCm + " " + FitnessBandCore.Vernacular.Catalog.GetString("cm", "centimeters abbreviation");
                    }
                    else {
                        // Converts centimeters to inches and rounds to the nearest inch before
                        // splitting. If the conversion gives 69.7, that rounds to 70 in and shows
                        // as 5 ft 10 in.
                        int hin = (int)Math.Round(Converter.CmToIn(heightCm));
                        int ft = hin / 12;
                        hin = hin % 12;
                        sHeight = sHeight + ft + " " + FitnessBandCore.Vernacular.Catalog.GetString("ft", "feet abbreviation") + 
                            "   ";
                        sHeight = sHeight + hin + " " + FitnessBandCore.Vernacular.Catalog.GetString("in", "inches abbreviation");
                    }
                    return(sHeight);
                }
                else if (row == 4) {
                    double weightKg = User.personal.weightKg;
                    if (BusinessLayer.IsUserMetric()) {
                        // Stored weight is kilograms. Metric rounds it to whole kilograms;
                        // imperial converts to pounds first and then rounds.
                        return(String.Empty + (int)Math.Round(weightKg) + " " + FitnessBandCore.Vernacular.Catalog.GetString("kg", "kilograms abbreviation"));
                    }
                    return(String.Empty + (int)Math.Round(Converter.KgToLbs(weightKg)) + " " + FitnessBandCore.Vernacular.Catalog.GetString("lbs", "pounds abbreviation"));
                }
            }

            return(String.Empty);
        }

        public override FormListProvider.RowItemInputType GetInputTypeForRow(int section, int row) 
        {
            if (section == 0) {
                // personal section
                if (row == 0) {
                    return(FormListProvider.RowItemInputType.Text); // first name
                }
                if (row == 1) {
                    return(FormListProvider.RowItemInputType.Text); // last name
                }
                if (row == 2) {
                    return(FormListProvider.RowItemInputType.Date); // birthday
                }
                if (row == 3) {
                    return(FormListProvider.RowItemInputType.Custom); // height
                }
                if (row == 4) {
                    return(FormListProvider.RowItemInputType.Custom); // weight
                }
            }

            // Section 1 and unknown rows report None.
            return(FormListProvider.RowItemInputType.None);
        }

        public override void SetValueAtRow(int section, int row, Object value) 
        {
            if (section == 0) 
            {
                // Runs before the row is checked, so any section-0 call marks the form dirty, even
                // for a row past 4.
                Dirty();
                
                // personal section
                if (row == 0) {
                    // Writes go straight into User.personal, so User must be non-null when edits
                    // arrive.
                    User.personal.firstname = Convert.ToString(value); // first name
                }
                else if (row == 1) {
                    User.personal.lastname = Convert.ToString(value); // last name
                }
                else if (row == 2) {
                    System.DateTime tmp = Convert.ToDateTime(value);
                    // The birthday is stored as a string produced by DateTimeUtils, and
                    // GetDateValueForRow parses it back with the matching helper.
                    String birthday = DateTimeUtils.BirthdayToString(tmp);
                    User.personal.birthday = birthday;
                }
                else if (row == 3) {
                    // The value is taken as meters, the same unit row 3 reads for display.
                    double height = Convert.ToDouble(value);
                    User.personal.height = height;
                }
                else if (row == 4) {
                    // The value must already be in kilograms even when the user sees pounds.
                    double weightKg = Convert.ToDouble(value);
                    User.personal.weightKg = weightKg;
                }
            }
        }

        public override System.DateTime? GetDateValueForRow(int section, int row) 
        {
            // Only the birthday row carries a date. It is returned as parsed, without the 1885
            // year replacement used for display.
            if ((section == 0) && (row == 2)) 
            {
                System.DateTime tmp = DateTimeUtils.BirthdayParse(User.personal.birthday);
                return(tmp);
            }

            return(null);
        }

        public void Dirty() 
        {
            dirty = true;
        }

        public bool IsDirty() 
        {
            return(dirty);
        }

        /// <summary>
        /// Sends the User object with edits applied in place, passing null as the second argument.
        /// It neither checks nor clears the dirty flag.
        /// </summary>
        public void UpdateUserDetails() 
        {
            // user should be updated before calling this
            this.BusinessLayer.UpdateUserDetails(User, null);
        }
    }
}
