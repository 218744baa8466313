using System;

namespace Eco.Welbeto.Helpers
{
    /// <summary>
    /// Text for players and for the server's console and log. There are no translations: the
    /// Localize methods give the text as it is written, formatted.
    /// </summary>
    public static class Textual
    {
        public static string Localize(string text) => text;

        public static string LocalizeStr(string text) => text;

        public static string LocalizeFormat(string format, params object[] args) => string.Format(format, args);

        /// <summary>
        /// Writes the message to the console and to the server log.
        /// </summary>
        public static void WriteLine(string message) => WriteLine(true, message, true);

        public static void WriteLine(bool console, string message, bool log)
        {
            if(console)
                Console.WriteLine("[WelbetoToolbox]: " + message);
            if(log)
                Log.LogMe(new string[] { message });
        }

        /// <summary>
        /// Writes the message to the console, in red for an error, and to the server log with that
        /// type when log is true.
        /// </summary>
        public static void WriteLine(string message, bool log, Log.LogType logType)
        {
            if(logType == Log.LogType.Error)
                Console.ForegroundColor = ConsoleColor.Red;
            WriteLine(true, message, false);
            Console.ResetColor();
            if(log)
                Log.LogMe(new string[] { message }, logType);
        }
    }
}
