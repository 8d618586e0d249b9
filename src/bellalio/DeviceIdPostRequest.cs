/*
 * Registers or looks up a piece of equipment for a user with a GET to the equipment get-create
 * endpoint. The query carries the user id, the device identifier and a software number derived
 * from DeviceType. ConvertDeviceTypeToSoftwareNumber maps each model to one of the public
 * constants, and Execute forwards the plain FenrevioResponse.
 */
using System;

namespace bellalio
{
    /// <summary>
    /// Used to post an idetifier for a device for a user.
    /// The identifier might be a BLE identifier for the device.
    /// </summary>
    public class DeviceIdPostRequest : FenrevioGetRequest
    {
        /// <summary>
        /// None has no case in ConvertDeviceTypeToSoftwareNumber, so it is sent with the Active
        /// number.
        /// </summary>
        public enum DeviceType
        {
            Axis,
            Active,
            Act,
            Classic,
            Duo,
            Executive,
            Link,
            Vue,
            None,
        }

        /// <summary>
        /// There is one string per model; adding a model takes both a constant here and a case in
        /// ConvertDeviceTypeToSoftwareNumber.
        /// </summary>
        public const string SoftwareNumberActive = "700900";
        public const string SoftwareNumberAct = "700901";
        public const string SoftwareNumberVue = "700902";
        public const string SoftwareNumberLink = "700903";
        public const string SoftwareNumberClassic = "700904";
        public const string SoftwareNumberExecutive = "700905";
        public const string SoftwareNumberDuo = "700906";
        public const string SoftwareNumberAxis = "700907";

        public DeviceIdPostRequest(string userId, string bleIdentifier, DeviceType deviceType) : base("user/equipment/get-create")
        {
            // deviceType is never rejected: None, or an integer cast to DeviceType outside the
            // enum, still produces a software number.
            if (String.IsNullOrEmpty(userId) || String.IsNullOrEmpty(bleIdentifier))
            {
                throw new ArgumentException("userId and identifier cannot be null or empty");
            }
            AddParameter("userId", userId);
            AddParameter("softwareNumber", ConvertDeviceTypeToSoftwareNumber(deviceType));
            AddParameter("id", bleIdentifier);
        }

        /// <summary>
        /// Starts from SoftwareNumberActive and overwrites it in the matching case, so a type with
        /// no case falls back to it. For example, Duo gives "700906", while None and out-of-range
        /// values give "700900".
        /// </summary>
        private string ConvertDeviceTypeToSoftwareNumber(DeviceType type)
        {
            string convertedString = SoftwareNumberActive;
            switch(type)
            {
                case DeviceType.Axis:
                    convertedString = SoftwareNumberAxis;
                    break;
                case DeviceType.Act:
                    convertedString = SoftwareNumberAct;
                    break;
                case DeviceType.Active:
                    convertedString = SoftwareNumberActive;
                    break;
                case DeviceType.Classic:
                    convertedString = SoftwareNumberClassic;
                    break;
                case DeviceType.Duo:
                    convertedString = SoftwareNumberDuo;
                    break;
                case DeviceType.Executive:
                    convertedString = SoftwareNumberExecutive;
                    break;
                case DeviceType.Link:
                    convertedString = SoftwareNumberLink;
                    break;
                case DeviceType.Vue:
                    convertedString = SoftwareNumberVue;
                    break;
            }
            return convertedString;
        }

        public void Execute(Action<FenrevioResponse> callback)
        {
            this.Execute<FenrevioResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
