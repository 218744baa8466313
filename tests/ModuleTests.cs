using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using Eco.Core.Utils;
using Eco.Gameplay.Players;
using Eco.Gameplay.Systems.Chat;
using Eco.Welbeto.Loggers;
using NLog;
using NLog.Targets;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The module's state is static, so the tests of this one class run one at a time, each in a
    /// fresh working folder and after a server restart of the stand-in UserManager.
    /// </summary>
    public class ModuleTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives the Guid as 32 hex digits without dashes, so each test instance
        /// gets its own folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "iplogger-" + Guid.NewGuid().ToString("N"));
        readonly string oldFolder = Directory.GetCurrentDirectory();
        readonly TextWriter oldOut = Console.Out;
        readonly StringWriter console = new StringWriter();

        public ModuleTests()
        {
            Directory.CreateDirectory(folder);
            // The module's folders ("Configs", "Logs") are relative, so its config and log files
            // land in this folder.
            Directory.SetCurrentDirectory(folder);
            Console.SetOut(console);
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Drops the handlers that an earlier test's director registered; otherwise every login
            // would also run those handlers.
            UserManager.Reset();
        }

        public void Dispose()
        {
            Console.SetOut(oldOut);
            Directory.SetCurrentDirectory(oldFolder);
            // The current directory is moved back first, because the process is still standing in
            // this folder.
            Directory.Delete(folder, true);
            // Without this, the MemoryTarget that one test installs would keep receiving the next
            // tests' log entries.
            LogManager.Configuration = null;
        }

        static IPLoggerDirector Start()
        {
            var director = new IPLoggerDirector();
            director.Initialize(new TimedTask());
            return director;
        }

        static User LogIn(int id, string name, string ip, string steam = null, string slg = null, bool admin = false)
        {
            // The port is fixed because the written IP drops it; only the address matters.
            var user = new User(id, name, steam, slg, admin) { Client = new Client(new IPEndPoint(IPAddress.Parse(ip), 3000)) };
            UserManager.LogIn(user);
            return user;
        }

        static string LogPath(string fileName) => Path.Combine("Logs", "IPLogger", fileName);

        /// <summary>
        /// Skips the date and hour, leaving Event, IP, SteamID, SLG ID, Server ID and name, as in
        /// the CSV header.
        /// </summary>
        static string[] Fields(string line) => line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(2).ToArray();

        [Fact]
        public void LoadWritesDefaultsThenReadsTheEditedConfig()
        {
            var director = Start();
            Assert.Equal("WelbetoToolbox IP Logger Module", director.GetStatus());
            Assert.Contains("writes to " + LogPath(""), console.ToString());
            var json = File.ReadAllText(IPLoggerConfig.configFullNamePath);
            Assert.Contains("\"IPLoggerEnabled\": true", json);
            Assert.Contains("\"LogLogouts\": true", json);
            Assert.Contains("\"MakeCSVFile\": false", json);
            Assert.Contains("\"NotifySameIPs\": false", json);

            // The file is edited and the module restarted after a reset, so the new director reads
            // the edited value.
            File.WriteAllText(IPLoggerConfig.configFullNamePath, json.Replace("\"IPLoggerEnabled\": true", "\"IPLoggerEnabled\": false"));
            UserManager.Reset();
            console.GetStringBuilder().Clear();
            Start();
            Assert.False(IPLoggerDirector.Config.IPLoggerEnabled);
            // A disabled module prints no banner.
            Assert.DoesNotContain("writes to", console.ToString());

            // Truncated JSON makes the load fail; the test expects the error on the console and
            // the default setting, enabled, back in Config.
            File.WriteAllText(IPLoggerConfig.configFullNamePath, "{ \"IPLoggerEnabled\": tru");
            UserManager.Reset();
            Start();
            Assert.Contains("Unable to load data from IPLogger.json.", console.ToString());
            Assert.True(IPLoggerDirector.Config.IPLoggerEnabled);
        }

        [Fact]
        public void LoginWritesTheHeaderOnceAndALinePerLogin()
        {
            Start();
            var ann = LogIn(1, "Ann", "203.0.113.7", "76561190000000001", "ann-slg");
            ann.Client = new Client(new IPEndPoint(IPAddress.Parse("::ffff:198.51.100.2"), 3000));
            UserManager.LogIn(ann);
            LogIn(2, "Bob", "2001:db8::5");

            var lines = File.ReadAllLines(LogPath("Ann_SrvID-1.log"));
            // One header and two login lines; the header is not written again.
            Assert.Equal(3, lines.Length);
            Assert.StartsWith("Date", lines[0]);
            Assert.Equal(new[] { "Login", "203.0.113.7", "76561190000000001", "ann-slg", "1", "Ann" }, Fields(lines[1]));
            Assert.Equal("198.51.100.2", Fields(lines[2])[1]);
            // Missing Steam and SLG ids are written as "none", and an IPv6 address is written
            // unchanged.
            Assert.Equal(new[] { "Login", "2001:db8::5", "none", "none", "2", "Bob" }, Fields(File.ReadAllLines(LogPath("Bob_SrvID-2.log"))[1]));
        }

        [Fact]
        public void LogoutWritesADisconnectingLineWhileLogLogoutsIsOn()
        {
            Start();
            var bob = LogIn(1, "Bob", "203.0.113.7");
            UserManager.LogOut(bob);
            // Turned off after the first logout, so the file holds the header, Login, Logout and
            // Login (4 lines), and the second logout adds nothing.
            IPLoggerDirector.Config.LogLogouts = false;
            UserManager.LogIn(bob);
            UserManager.LogOut(bob);

            var lines = File.ReadAllLines(LogPath("Bob_SrvID-1.log"));
            Assert.Equal(4, lines.Length);
            // In a logout line the IP column reads "disconnecting".
            Assert.Equal(new[] { "Logout", "disconnecting", "none", "none", "1", "Bob" }, Fields(lines[2]));
            Assert.Equal("Login", Fields(lines[3])[0]);
        }

        [Fact]
        public void CsvGetsTheSameRowsWhileMakeCsvFileIsOn()
        {
            Start();
            var ann = LogIn(1, "Ann", "203.0.113.7");
            // No CSV is written while MakeCSVFile is off, so the later CSV holds only the header
            // and the logout row.
            Assert.False(File.Exists(LogPath("Ann_SrvID-1.csv")));

            IPLoggerDirector.Config.MakeCSVFile = true;
            UserManager.LogOut(ann);
            var lines = File.ReadAllLines(LogPath("Ann_SrvID-1.csv"));
            Assert.Equal("Date,Hour,Event,IP Address,SteamID,slg ID,Server ID,Character Name", lines[0]);
            Assert.EndsWith(",Logout,disconnecting,none,none,1,Ann", lines[1]);
        }

        [Fact]
        public void LiveReportGoesToTheConsoleOrTheServerLogAsConfigured()
        {
            // The layout is only the message, so entries can be compared to the plain report text.
            var serverLog = new MemoryTarget { Layout = "${message}" };
            LogManager.Setup().LoadConfiguration(c => c.ForLogger().WriteTo(serverLog));
            Start();
            // Set after Start, because Start replaces Config with what it loads from the file.
            IPLoggerDirector.Config.ReportInGameLog = false;
            var ann = LogIn(1, "Ann", "203.0.113.7");
            Assert.Contains("Ann has logged in with IP 203.0.113.7", console.ToString());
            Assert.DoesNotContain(serverLog.Logs, l => l.Contains("has logged in"));

            IPLoggerDirector.Config.ReportInConsole = false;
            IPLoggerDirector.Config.ReportInGameLog = true;
            UserManager.LogOut(ann);
            Assert.DoesNotContain("has logged out", console.ToString());
            Assert.Contains("Ann has logged out.", serverLog.Logs);
        }

        [Fact]
        public void SameIpWarningNamesTheSharersToOnlineAdminsOnly()
        {
            Start();
            LogIn(1, "Ann", "203.0.113.7", admin: true);
            LogIn(2, "Bob", "203.0.113.7");
            // Carl is an admin but goes offline before the setting is turned on.
            UserManager.LogOut(LogIn(3, "Carl", "192.0.2.1", admin: true));
            Assert.DoesNotContain("[chat to", console.ToString());

            IPLoggerDirector.Config.NotifySameIPs = true;
            // Dan's own address is unique, yet his login warns about the Ann and Bob pair. Only
            // Ann hears it: Carl is offline and Bob is not an admin.
            LogIn(4, "Dan", "198.51.100.9");
            var chat = console.ToString().Split(Environment.NewLine).Where(l => l.StartsWith("[chat to")).ToArray();
            Assert.Equal(new[] { "[chat to Ann] [WelbetoToolbox]: There are users:Ann, Bob who are sharing same IP.<br>Use /ip-list for details." }, chat);
        }

        [Fact]
        public void AdminCommandSwitchesTheSettingSavesItAndConfirms()
        {
            Start();
            var ann = LogIn(1, "Ann", "203.0.113.7", admin: true);
            ChatCommandRunner.Run(ann, "/iplog-csv true");

            Assert.True(IPLoggerDirector.Config.MakeCSVFile);
            // The switch is saved to the config file as well as set in memory.
            Assert.Contains("\"MakeCSVFile\": true", File.ReadAllText(IPLoggerConfig.configFullNamePath));
            Assert.Contains("[chat to Ann] [WelbetoToolbox]: Option 'create comma-delimited file' is now enabled.", console.ToString());
            LogIn(2, "Bob", "203.0.113.8");
            Assert.True(File.Exists(LogPath("Bob_SrvID-2.csv")));
        }

        [Fact]
        public void NothingIsWrittenWithoutAConnectionOrWhileDisabled()
        {
            Start();
            // A user with no Client gets only the console notice, not a log line.
            UserManager.LogIn(new User(1, "Ann"));
            Assert.Contains("User has logged in but server did not pass user details.", console.ToString());

            IPLoggerDirector.Config.IPLoggerEnabled = false;
            UserManager.LogOut(LogIn(2, "Bob", "203.0.113.7"));
            // The log folder never appears, so neither the clientless login nor the disabled
            // module's login and logout wrote a file.
            Assert.False(Directory.Exists(LogPath("")));
        }
    }
}
