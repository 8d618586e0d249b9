/*
 * Writes log lines and error codes to the console as a BleLogger.
 */
namespace BleConnectionManager
{
    public class ConsoleLogger : BleLogger
    {
        string logTag;

        public ConsoleLogger(string tag)
        {
            logTag = tag;
        }

        public string Tag
        {
            get
            {
                return logTag;
            }
        }

        /// <summary>
        /// Prints the tag passed in, not the one given to the constructor, which only Tag returns.
        /// </summary>
        public void L(string tag, string message)
        {
            System.Console.WriteLine(tag + ": " + message);
        }

        public void LogError(ErrorCode errorCode)
        {
            System.Console.WriteLine("Error: " + errorCode);
        }
    }
}
