/*
 * Base for FatSecret replies. error holds the code and message of a failed call and stays null
 * when the reply has none.
 */
namespace bellalio
{
    public class FatSecretResponse : BaseResponse
    {
        public FatSecretResponse() 
        {
        }

        public Error error { get; set; }

        public class Error
        {
            public Error() 
            {
            }

            public string code { get; set; }
            public string message { get; set; }
        }

    }
}
