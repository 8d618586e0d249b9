/*
 * Describes the cardio machine record returned by NewCardioMachineRequest, with its manufacturer
 * nested as Brand.
 */
namespace bellalio
{
    using Newtonsoft.Json;

    public class NewCardioMachineResponse : BaseResponse
    {
        public NewCardioMachineResponse() { }

        public string id { get; set; }

        public string name { get; set; }

        public string model_number { get; set; }

        public int model_version { get; set; }

        public string console_id { get; set; }

        public string manufacture_date { get; set; }

        public string user_manual { get; set; }

        public string image { get; set; }

        /// <summary>
        /// There are no JsonProperty attributes, so serializers that match by name rely on these
        /// exact lowercase names, here and in Brand.
        /// </summary>
        public Brand brand { get; set; }

        public class Brand
        {
            public Brand() { }

            public string id { get; set; }

            public string name { get; set; }

            public string description { get; set; }

            /// <summary>
            /// A brand can list several equipment types. The array is null unless the payload fills
            /// it.
            /// </summary>
            public string[] equipment_types { get; set; }
        }
    }
}
