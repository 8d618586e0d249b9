/*
 * Where the band link writes its log lines and reports its error codes.
 */
namespace BleConnectionManager
{
    public interface BleLogger
    {
        string Tag { get; }
        void L(string tag, string message);
        void LogError(ErrorCode errorCode);
    }
}
