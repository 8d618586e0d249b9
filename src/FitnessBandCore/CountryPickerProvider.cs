/*
 * Backs a one-column country picker that loads FenrevioCountry.SupportedCountries once in the
 * constructor and shows each country's Name. StartCountryCode selects the starting row by country
 * code, and CountryAtRow maps a chosen row back to the country object.
 */
using System;
using System.Collections.Generic;
using bellalio;

namespace FitnessBandCore
{
    public class CountryPickerProvider : PickerProvider
    {
        private List<FenrevioCountry> countries;

        public CountryPickerProvider()
        {
            countries = FenrevioCountry.SupportedCountries();
        }

        public String StartCountryCode { get; set; }

        public override int GetComponentCount()
        {
            return 1;
        }

        public override int GetRowCount(int component)
        {
            return countries.Count;
        }

        public override String GetTitleForRow(int component, int row)
        {
            return countries[row].Name;
        }

        public override int GetStartingIndexForComponent(int component)
        {
            return IndexOfCountry(StartCountryCode);
        }

        public FenrevioCountry CountryAtRow(int row)
        {
            // Has no bounds check, so a row outside 0..Count-1 throws ArgumentOutOfRangeException
            // from the list indexer.
            return countries[row];
        }

        private int IndexOfCountry(String countryCode)
        {
            // This local shadows the field and comes from a fresh call. The index it finds lines
            // up with the displayed rows only while both calls return countries in the same order.
            List<FenrevioCountry> countries = FenrevioCountry.SupportedCountries();
            for (int i=0; i<countries.Count; i++) {
                if (countries[i].Code.Equals(countryCode)) 
                {
                    return(i);
                }
            }

            // Returns -1 when no code matches. This includes a null StartCountryCode, since string
            // Equals with null gives false.
            return(-1);
        }


        public override string GetFormatForComponent (int component)
        {
            return null;
        }
    }
}
