/*
 * Contract for releasing a lock and sending a message of a given type with a payload object.
 */
namespace bellalio
{
    public interface IRestRequestLocker
    {
        void ReleaseLockAndSendMessage(string messageType, object messageObj);
    }
}
