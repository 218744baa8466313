/*
 * Wraps the shared console error reporter for the IP logger and localizes its text. One helper
 * reports a failed write to the log destination. The other reports a login or logout that arrived
 * without user details.
 */
using System;

namespace Eco.Welbeto.Loggers
{
    using Helpers;

    internal class Errors
    {
        public static void ErrorConsoleUnableReportLog(Exception ex)
        {
             Eco.Welbeto.Errors.ErrorConsole(Textual.Localize("Unable to write to the log destination."), null, ex.Message);
        }

        public static void ErrorConsoleUserDataMissing(IPLoggerConfig.LogEventType logEvent)
        {
            String actionName = logEvent switch
            {
                IPLoggerConfig.LogEventType.Login => "logged in",
                IPLoggerConfig.LogEventType.Logout => "logged out",
                _ => "logged"
            };

            Eco.Welbeto.Errors.ErrorConsole(Textual.LocalizeFormat("User has {0} but server did not pass user details.", actionName));
        }



    }
}
