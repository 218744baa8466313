/*
 * Support routines for the IP logger. They route an event description to the console or the server
 * log according to two config flags, and build that description. They also stop the server when
 * the loaded core module is older than required.
 */
using System;
using System.Linq;
using Eco.Gameplay.Players;
using Eco.Welbeto;
using NLog;
using System.Reflection;

namespace Eco.Welbeto.Loggers
{
    using Helpers;

    internal class IPLoggerHelper
    {
        static readonly Logger logger = LogManager.GetLogger("WelbetoToolbox - IPLogger");

        public static void ReportDestination(IPLoggerConfig config, IPLoggerConfig.LogEventType logEvent, User user, string ip)
        {
            string actionDescription = ActionDesc(user, logEvent, ip);
            // With both flags on, the description goes through the default path; console only and
            // server log only each take their own call; with both off, nothing is sent.
            if(config.ReportInConsole && config.ReportInGameLog) {
                Textual.WriteLine(actionDescription);
            }

            if(config.ReportInConsole && !config.ReportInGameLog) {
                Textual.WriteLine(true, actionDescription, false);

            }

            if(!config.ReportInConsole && config.ReportInGameLog) {
                Log.LogMe(new string[] { actionDescription });
            }

        }


        public static string ActionDesc(User loggingUser, IPLoggerConfig.LogEventType logEvent, string ip)
        {
            // Logout text carries no address, so ip is used only for logins; any other event gives
            // an empty string.
            return logEvent switch
            {
                IPLoggerConfig.LogEventType.Login => loggingUser.Name + " has logged in with IP " + ip,
                IPLoggerConfig.LogEventType.Logout => loggingUser.Name + " has logged out.",
                _ => ""
            };
        }

        public static void CoreCorrectVersion(Version requiredVersion)
        {
            // Takes the first loaded assembly whose full name starts with welbeto-core; if none is
            // loaded, the check passes silently.
            Assembly welbetoCore = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.FullName.StartsWith("welbeto-core"));
            if(welbetoCore != null)
            {
                // Versions compare component by component, so with 1.0.1 required, a loaded 1.0.0
                // fails and 1.1.0 passes.
                if(welbetoCore.GetName().Version >= requiredVersion)
                    return;

                logger.Error("This module requires welbeto-core version: " + requiredVersion.ToString() + ". Update welbeto-core module and restart your server.");
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine();
                Console.WriteLine("[WelbetoToolbox]: FATAL ERROR! MOTD module requires welbeto-core version: " + requiredVersion.ToString() + "! Update WelbetoToolbox core module to required version and restart your server.");
                // Keeps the red message on screen for three seconds before FailFast ends the
                // process without running cleanup.
                System.Threading.Thread.Sleep(3000);

                Console.ResetColor();
                Environment.FailFast(null);
            }
        }
    }
}
