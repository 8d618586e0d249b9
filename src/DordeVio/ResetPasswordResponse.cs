/*
 * Result of the forgot-password call, carrying a single success flag.
 */
namespace DordeVio
{
    public class ResetPasswordResponse : bellalio.BaseResponse
    {
        public bool success { get; set; }
    }
}
