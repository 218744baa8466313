/*
 * Attaches the IP logger to the user manager's login and logout events. A login logs the address
 * and then checks for shared addresses, while a logout only logs.
 */
using System;
using Eco.Gameplay.Players;
using Eco.Welbeto;

namespace Eco.Welbeto.Loggers
{
    using Helpers;

    internal class IPLoggerRelays
    {
        public static void RegisterIPLogger()
        {
            // Each registration has its own try block, so a failure on one event still lets the
            // other be attached.
            try {
                UserManager.OnUserLoggedIn.Add(currentLoggingUser => {

                    IPLogger.LogIP(currentLoggingUser, IPLoggerConfig.LogEventType.Login);
                    
                    IPLogger.WarnSameIP();

                });
            }
            catch(Exception ex) {
                Eco.Welbeto.Errors.ErrorConsole("Unable to register OnLogin IP logger.", ex.Message);
            }

            // The welcome is shown only when the logger is enabled at registration; the handlers
            // are attached regardless and check the flag on each event.
            if(IPLoggerDirector.Config.IPLoggerEnabled)
                Display.ModuleWelcome(IPLoggerConfig.moduleName, IPLoggerConfig.ipLogDestination);

            try {
                UserManager.OnUserLoggedOut.Add(currentLoggingUser =>  {
                    IPLogger.LogIP(currentLoggingUser, IPLoggerConfig.LogEventType.Logout);
                });
            }
            catch(Exception ex) {
                Eco.Welbeto.Errors.ErrorConsole("Unable to register OnLogout IP logger.", ex.Message);
            }
        }
    }
}
