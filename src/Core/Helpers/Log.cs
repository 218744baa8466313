using NLog;

namespace Eco.Welbeto.Helpers
{
    /// <summary>
    /// The server log, written through NLog as the server configures it.
    /// </summary>
    public static class Log
    {
        static readonly Logger logger = LogManager.GetLogger("WelbetoToolbox");

        public enum LogType
        {
            Info,
            Error
        }

        public static void LogMe(string[] messages, LogType logType = LogType.Info)
        {
            foreach(var message in messages)
                logger.Log(logType == LogType.Error ? LogLevel.Error : LogLevel.Info, message);
        }
    }
}
