/*
 * Holds the IP logger's file locations and the switches that the director loads from and saves to
 * JSON. Static members fix the paths under the shared configs and logs folders. Instance
 * properties are the editable settings, with CSV output and same-IP notices off by default.
 */
using System.IO;
using Eco.EM.Framework.Groups;

namespace Eco.Welbeto.Loggers
{
    public class IPLoggerConfig : IGroupAuthorizable
    {
        public const string moduleName = "IP Logger";

        public const string ipLogDestFolderName = "IPLogger";

        public const string configFileName = "IPLogger";
        public const string configFileType = ".json";
        public static readonly string configFullName = configFileName + configFileType;
        public static readonly string configFullNamePath = Defaults.configsPath + Path.DirectorySeparatorChar + configFullName;

        public static readonly string ipLogDestination = Path.Combine(Defaults.logsPath, ipLogDestFolderName);

        public string Info1 { get; set; } = "WelbetoToolbox Light: IP Logger settings.";
        public bool IPLoggerEnabled { get; set; } = true;
        public bool LogLogouts { get; set; } = true;
        public bool ReportInConsole { get; set; } = true;
        public bool ReportInGameLog { get; set; } = true;

        public bool MakeCSVFile { get; set; }
        public bool NotifySameIPs { get; set; }

        public string Identifier => "WelbetoToolbox-IPLogger";


        /// <summary>
        /// Every group user is permitted.
        /// </summary>
        public bool Permit(SimpleGroupUser user) => true;

        /// <summary>
        /// LogIP ends the call for any value other than these two.
        /// </summary>
        public enum LogEventType
        {
            Login,
            Logout
        }
    }
}
