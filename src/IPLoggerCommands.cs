/*
 * Chat subcommands under IPLog let an admin switch each config flag on or off. Every handler takes
 * configSaveLock, sets one property on the shared config, saves it to disk and confirms to the
 * caller. Because of the lock, concurrent commands cannot interleave one change with another
 * command's save.
 */
using System;
using Eco.Gameplay.Players;
using Eco.Gameplay.Systems.Chat;

namespace Eco.Welbeto.Loggers
{

    using Helpers;

    public class IPLoggerCommands : IChatCommandHandler
    {
        /// <summary>
        /// This empty parent command only groups the subcommands; it is open to users, but every
        /// subcommand requires admin level.
        /// </summary>
        [ChatCommand("IPLog", "WelbetoToolbox: IP Logger related commands.", ChatAuthorizationLevel.User, null)]
        public static void IPLog() { }

        [ChatSubCommand("IPLog", "Enables or disables IP Logger.", "iplog-enable", ChatAuthorizationLevel.Admin)]
        public static void ChatLogEnable(User user, bool enable)
        {
            lock(IPLoggerDirector.configSaveLock)
            {
                // The change applies to the in-memory config at once, and LogIP reads it on the
                // next event even if saving fails.
                IPLoggerDirector.Config.IPLoggerEnabled = enable;

                try {
                    // SaveConfig catches and reports its own write errors, so the status reply is
                    // sent whether or not the file was written.
                    IPLoggerDirector.SaveConfig();
                    Chat.SendPlayerConfModuleStatus(user, "IP Logger", enable);
                }
                catch(Exception e) {
                    Eco.Welbeto.Errors.ErrorUnableModule(user, "iplog-enable", enable, "IP Logger", e);
                }
            }
        }

        [ChatSubCommand("IPLog", "Enables or disables logging of logout events.", "iplog-logouts", ChatAuthorizationLevel.Admin)]
        public static void ChatLogLogouts(User user, bool enable)
        {
            lock(IPLoggerDirector.configSaveLock)
            {
                IPLoggerDirector.Config.LogLogouts = enable;
                IPLoggerDirector.SaveConfig();
                Chat.SendPlayerConfProperty(user, "registering logout events", enable);
            }
        }

        [ChatSubCommand("IPLog", "Enables or disables writing of login and logout events to the server console.", "iplog-console", ChatAuthorizationLevel.Admin)]
        public static void ChatLogConsole(User user, bool enable)
        {
            lock(IPLoggerDirector.configSaveLock)
            {
                // The console and server-log flags work as a pair in
                // IPLoggerHelper.ReportDestination. Turning both off silences the per-event
                // message but not the history files.
                IPLoggerDirector.Config.ReportInConsole = enable;
                IPLoggerDirector.SaveConfig();
                Chat.SendPlayerConfProperty(user, "log to server console", enable);
            }
        }

        [ChatSubCommand("IPLog", "Enables or disables writing of login and logout events to the server log.", "iplog-serverlog", ChatAuthorizationLevel.Admin)]
        public static void ChatLogServerLog(User user, bool enable)
        {
            lock(IPLoggerDirector.configSaveLock)
            {
                IPLoggerDirector.Config.ReportInGameLog = enable;
                IPLoggerDirector.SaveConfig();
                Chat.SendPlayerConfProperty(user, "write IP events to server log", enable);
            }
        }

        [ChatSubCommand("IPLog", "Enables or disables creation of comma-delimited file.", "iplog-csv", ChatAuthorizationLevel.Admin)]
        public static void ChatLogCsv(User user, bool enable)
        {
            lock(IPLoggerDirector.configSaveLock)
            {
                // Disabling CSV only stops new rows; existing .csv files stay in place and are
                // appended to again once the flag is re-enabled.
                IPLoggerDirector.Config.MakeCSVFile = enable;
                IPLoggerDirector.SaveConfig();
                Chat.SendPlayerConfProperty(user, "create comma-delimited file", enable);
            }
        }

        [ChatSubCommand("IPLog", "Enables or disables same-IP players notifications.", "iplog-sameip", ChatAuthorizationLevel.Admin)]
        public static void ChatSameIPNotify(User user, bool enable)
        {
            lock(IPLoggerDirector.configSaveLock)
            {
                // WarnSameIP reads this flag after each login.
                IPLoggerDirector.Config.NotifySameIPs = enable;
                IPLoggerDirector.SaveConfig();
                Chat.SendPlayerConfProperty(user, "notify about same IP.", enable);
            }
        }

    }
}
