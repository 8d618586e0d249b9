/*
 * Carries a popup's text and numeric type code, with constants for known type codes and a maximum
 * message length; Markdown shows only the message text.
 */
using System;

namespace BleConnectionManager
{
    public class WearablePopup : WearableBaseData
    {
        public const int MESSAGE_MAX_LENGTH = 61;

        public const int POPUP_PHONE_CALL_INCOMING = 0x01;
        public const int POPUP_TEXT_MESSAGE = 0x66;
        public const int POPUP_FENREVIO_STANDARD = 0x64;
        public const int POPUP_FENREVIO_REPEAT = 0x65;

        /// <summary>
        /// The Markdown output does not include Type.
        /// </summary>
        public string Message;
        public int Type;

        public WearablePopup()
        {
        }

        public override string Markdown()
        {
            string retString = "## Popup Results\n\n" + "* Message: " + Message;
            return retString;
        }

    }
}
