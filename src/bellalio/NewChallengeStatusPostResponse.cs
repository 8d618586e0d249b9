/*
 * An empty result type for the challenge status POST. Any content comes from BaseResponse.
 */
namespace bellalio
{
    public class NewChallengeStatusPostResponse : BaseResponse
    {
        public NewChallengeStatusPostResponse() { }
    }
}
