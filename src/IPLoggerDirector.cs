/*
 * Plugin entry point that owns the single shared IPLoggerConfig used by the logger and its chat
 * commands. Construction checks the core version, loads the config and writes a default file when
 * none exists. Initialize later hooks the login and logout handlers and saves the config again.
 */
using System;
using System.IO;
using Eco.Core.Plugins.Interfaces;
using Eco.Core.Utils;
using Eco.EM.Framework.FileManager;
using Eco.Welbeto;

namespace Eco.Welbeto.Loggers
{
    public class IPLoggerDirector : IModKitPlugin, IServerPlugin, IInitializablePlugin
    {
        /// <summary>
        /// Each chat command takes this lock around changing and saving Config.
        /// </summary>
        public static readonly object configSaveLock = new();
        public static IPLoggerConfig Config { get; private set; }

        //constructor
        public IPLoggerDirector()
        {
            // This check may end the process when an older core is loaded, so it runs before any
            // config is touched.
            IPLoggerHelper.CoreCorrectVersion(new Version(1, 0, 1));

            // LoadConfig returns null if reading fails; the module then runs on the defaults.
            Config = LoadConfig() ?? new IPLoggerConfig();

            if(!File.Exists(IPLoggerConfig.configFullNamePath))
            {
                SaveConfig();
            }
        }

        public string GetStatus() => "WelbetoToolbox IP Logger Module";

        //Initialize module on server initialization
        public void Initialize(TimedTask timer)
        {
            IPLoggerRelays.RegisterIPLogger();
            SaveConfig();
        }

        public static IPLoggerConfig LoadConfig()
        {
            try {
                return FileManager<IPLoggerConfig>.ReadTypeHandledFromFile(Defaults.configsPath, IPLoggerConfig.configFileName);
            }
            catch(Exception ex) {
                Eco.Welbeto.Errors.ErrorConsoleLoadingData(IPLoggerConfig.configFullName, ex);
                return null;
            }
        }

        public static void SaveConfig()
        {
            try {
                // Errors are reported rather than rethrown, so callers carry on with the in-memory
                // config.
                FileManager<IPLoggerConfig>.WriteTypeHandledToFile(Config, path: Defaults.configsPath, fileName: IPLoggerConfig.configFileName);
            }
            catch(Exception ex) {
                Eco.Welbeto.Errors.ErrorConsoleSavingData(IPLoggerConfig.configFullName, ex);
            }
        }

    }
}
