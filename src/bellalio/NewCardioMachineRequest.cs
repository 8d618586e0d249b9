/*
 * Builds the GET request that looks up one cardio machine by model number, with headers set in the
 * constructor. Results come back through a callback-only Execute.
 */
namespace bellalio
{
    using System;
    using Newtonsoft.Json;

    public abstract class NewCardioMachineRequest : FenrevioGetRequest
    {
        /// <summary>
        /// Subclasses supply the credential. The constructor reads it while the base request is
        /// being built, so the override must not depend on fields that the subclass constructor
        /// sets.
        /// </summary>
        public abstract string Authorization { get; }
        public NewCardioMachineRequest(string modelNumber)
			: base("v1/cardio_machines/" + modelNumber)
        {
            this.Timeout = 30000;
            this.AddHeader("Accept", "*/*");
            this.AddHeader("Authorization", this.Authorization);
            // Authority is the host, plus the port when it is not the scheme default.
            this.AddHeader("Host", new Uri(DefaultFenrevioUrl).Authority);
        }

        /// <summary>
        /// The wrapper drops the response when callback is null, so passing null just fires the
        /// request.
        /// </summary>
        public void Execute(Action<NewCardioMachineResponse> callback)
        {
            this.Execute<NewCardioMachineResponse>(
                response =>
                {
                    if (callback != null)
                    {
                        callback(response);
                    }
                },
                null);
        }
    }
}
