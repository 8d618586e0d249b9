/*
 * Holds library and release version strings plus a pair key for the device, and renders them as a
 * Markdown bullet list.
 */
using System;

namespace BleConnectionManager
{
    public class WearableVersion : WearableBaseData
    {
        public string csemLibraryVersion;
        public string iconLibraryVersion;
        public string act2ReleaseVersion;
        public string iconCreatedPairKey;

        public WearableVersion()
        {
        }

        public override string Markdown()
        {
            // The Release and PairKey labels have no space after the colon, unlike CSEM and ICON.
            string retString = "## Version Results\n\n" +
            "* CSEM: " + csemLibraryVersion + "\n" +
            "* ICON: " + iconLibraryVersion + "\n" +
            "* Release:" + act2ReleaseVersion + "\n" +
            "* PairKey:" + iconCreatedPairKey;
            return retString;
        }
    }
}
