/*
 * Builds a one-section list of two switches for wearing the band with iFit Outside and with iFit
 * equipment. It also sends those choices to the web. The signed-in user is captured once in the
 * constructor; each setter posts one named flag and updates that user object only if the post
 * succeeds. IsSwitchOn reads the current flags back and turns any lookup failure into an
 * OtherProductSettingsException. Without an authenticated session User stays null: the setters
 * then return false without a request, and IsSwitchOn throws.
 */
using System;
using Newtonsoft.Json;
using Android.Bluetooth;
using bellalio;
using Android.Content;
using Android.Runtime;
using System.Threading.Tasks;
using Vernacular;

namespace FitnessBandCore
{
	/// <summary>
	/// Other products settings list provider.
	/// </summary>
	public class OtherProductsSettingsListProvider : ListProvider
	{
        private BusinessLayer businessLayer;
        /// <summary>
        /// This stays null when the business layer is null or not authenticated, which disables
        /// both setters.
        /// </summary>
        public UserDetailsResponse.User User { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OtherProductsSettingsListProvider"/> class
        /// </summary>
        /// <param name="businessLayer">Business layer.</param>
        public OtherProductsSettingsListProvider(BusinessLayer businessLayer)
        {
            this.businessLayer = businessLayer;

            // The null check comes first, so IsAuthenticated is never called on a null business
            // layer.
            if (businessLayer != null && businessLayer.IsAuthenticated ())
                User = businessLayer.UserSession.User;
		}

	    public override int GetRowCount (int section)
        {
            return 2;
        }

        public override int GetSectionCount ()
        {
            return 1;
        }

        public override string GetTextForRow (int section, int row)
        {
            switch (section)
            {
                // Only section 0 has labels: row 0 is the Outside switch and row 1 the equipment
                // switch. Any other position gets an empty string.
                case 0:
                    switch (row)
                    {
                        case 0:
                            {
                                return Catalog.GetString("Wear with iFit Outside");
                            }
                        case 1:
                            {
                                return Catalog.GetString("Wear with iFit equipment");
                            }
                    }
                    break;
            }
            return String.Empty;
        }

        public override string GetDetailTextForRow (int section, int row)
        {
            return String.Empty;
        }

        public override string GetSectionHeaderText (int section)
        {
            switch (section)
            {
                case 0:
                    // The header passes through ReplaceTextForProduct before display, so its
                    // wording can change with the connected product.
                    return FitnessBandService.ReplaceTextForProduct (Catalog.GetString("iFit Device:"));
            }
            return String.Empty;
        }

        public override string GetSectionFooterText (int section)
        {
            switch (section)
            {
                case 0:
                    return String.Empty;
            }
            return "Do i need a footer??";
        }

        /// <summary>
        /// The "wear-while-using-outside-app" flag is posted; the local copy changes only when the
        /// request reports success, so a failed call leaves the displayed switch as it was.
        /// </summary>
        public async Task<bool> SetWearWithAlriNor(bool wear)
        {
            bool success = false;

            if (User != null)
            {
                success = await APIRequest.SendOtherProductsSettingsToWebAsync("wear-while-using-outside-app", wear);

                if (success)
                    User.wearWhileUsingOutsideApp = wear;
            }

            return success;
        }

        /// <summary>
        /// This works like SetWearWithAlriNor, but posts the "wear-while-using-equipment" flag and
        /// updates wearWhileUsingEquipment.
        /// </summary>
        public async Task<bool> SetWearWithIfitTreadmill(bool wear)
        {
            bool success = false;

            if (User != null)
            {
                success = await APIRequest.SendOtherProductsSettingsToWebAsync("wear-while-using-equipment", wear);

                if (success)
                    User.wearWhileUsingEquipment = wear;
            }

            return success;
        }

	    /// <summary>
	    /// Rows 0 and 1 of section 0 are switches; every other position is not.
	    /// </summary>
	    public bool IsSwitchCell (int section, int row)
        {
            switch (section)
            {
                case 0:
                    switch (row)
                    {
                        case 0:
                            return true;
                        case 1:
                            return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Row 0 reads the Outside flag and row 1 the equipment flag, both from the session user.
        /// Any other row in section 0 throws the row-mismatch exception. Any other section, or a
        /// null User, reaches the final throw.
        /// </summary>
        public bool IsSwitchOn (int section, int row)
        {
            if (User != null)
            {
                switch (section)
                {
                    case 0:
                        switch (row)
                        {
                            case 0:
                                // A UserDetailsException raised while reading the flag is rethrown
                                // as OtherProductSettingsException with the same message, so
                                // callers handle a single exception type.
                                try {
                                    return businessLayer.UserSession.User.wearWhileUsingOutsideApp; 
                                }
                                catch (UserDetailsResponse.UserDetailsException e)
                                {
                                    throw new OtherProductSettingsException(e.Message);
                                }
                            case 1:
                                try { 
                                    return businessLayer.UserSession.User.wearWhileUsingEquipment;
                                }
                                catch (UserDetailsResponse.UserDetailsException e)
                                {
                                    throw new OtherProductSettingsException(e.Message);
                                }
                        }
                        throw new OtherProductSettingsException("Could not find other product setting because row did not match");
                }
            }
            throw new OtherProductSettingsException("Could not find other product setting because user was null");
        }


	}

    /// <summary>
    /// All failures from IsSwitchOn are carried in this exception, with the reason given as its
    /// message.
    /// </summary>
    public class OtherProductSettingsException : System.Exception
    {
        public OtherProductSettingsException (string message) : base (message) {}
    }
}
