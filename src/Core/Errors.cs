/*
 * Reports module errors. Every overload ends in the three-argument ErrorConsole, which prints only
 * to the console: red text, then the optional details and stack trace, then the color is reset.
 * ErrorUnableModule also sends the same text to the player's chat. The load and save helpers pass
 * the exception's message as the details line.
 */
using System;
using Eco.Gameplay.Players;

namespace Eco.Welbeto
{
    using Helpers;

    public static class Errors
    {
        public static void ErrorConsole(string message) => ErrorConsole(message, null, null);

        public static void ErrorConsole(string message, string details) => ErrorConsole(message, null, details);

        /// <summary>
        /// Writes the error in red to the console, with the details and the exception's stack trace
        /// when given.
        /// </summary>
        public static void ErrorConsole(string message, Exception ex, string details)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine("[WelbetoToolbox]: ERROR! " + message);
            if(details != null)
                Console.WriteLine("Details: " + details);
            if(ex != null)
                Console.WriteLine(ex.StackTrace);
            // Without the reset, every later console line, including other modules' output, would
            // stay red.
            Console.ResetColor();
        }

        public static void ErrorUnableModule(User user, string command, bool enable, string module, Exception ex)
        {
            // With enable true, module "CSV" and command "iplog-csv", this gives "Unable to enable
            // CSV with /iplog-csv: " followed by the exception's message.
            var message = Textual.LocalizeFormat("Unable to {0} {1} with /{2}: {3}", enable ? "enable" : "disable", module, command, ex.Message);
            Chat.SendPlayerConf(true, user, message);
            ErrorConsole(message, ex, null);
        }

        public static void ErrorConsoleLoadingData(string fileName, Exception ex)
        {
            // A config that fails to parse prints, for example, "Unable to load data from
            // IPLogger.json." followed by the parser's message and its stack trace.
            ErrorConsole(Textual.LocalizeFormat("Unable to load data from {0}.", fileName), ex, ex.Message);
        }

        public static void ErrorConsoleSavingData(string fileName, Exception ex)
        {
            ErrorConsole(Textual.LocalizeFormat("Unable to save data to {0}.", fileName), ex, ex.Message);
        }
    }
}
