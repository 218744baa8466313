// The game server's part, and no more: loads the module as the server does, then logs players in
// and out and runs their chat commands from lines typed on standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Eco.Core.Utils;
using Eco.Gameplay.Players;
using Eco.Gameplay.Systems.Chat;
using Eco.Welbeto.Loggers;
using NLog;
using NLog.Targets;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            var serverLog = Path.Combine(Directory.GetCurrentDirectory(), "Logs", "server.log");
            // Set up before the module starts, so whatever the module writes to the server log
            // goes to Logs/server.log under the working folder.
            LogManager.Setup().LoadConfiguration(c => c.ForLogger().WriteTo(new FileTarget { FileName = serverLog }));

            var plugin = new IPLoggerDirector();
            plugin.Initialize(new TimedTask());
            Console.WriteLine(plugin.GetStatus());

            // Keyed by the typed name, so a later login with the same name reuses the first User:
            // its id, Steam and SLG ids and admin flag are fixed at first login.
            var users = new Dictionary<string, User>();
            string line;
            while((line = Console.ReadLine()) != null && line.Trim() != "quit") {
                // At most three words, so the third keeps the rest of the line: "chat Ann
                // /iplog-csv true" gives "chat", "Ann" and "/iplog-csv true".
                var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                // Logout needs only a name; login needs an address and chat needs a command as the
                // third word. An unknown verb with a known name falls through every branch and
                // does nothing.
                if(words.Length < 2 || (words[0] != "logout" && words.Length < 3)) {
                    Console.WriteLine("Usage: login <name> <ip> [steam=<id>] [slg=<id>] [admin] | logout <name> | chat <name> /<command> [arguments]");
                    continue;
                }
                if(words[0] == "login") {
                    var options = words[2].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if(!users.TryGetValue(words[1], out var user)) {
                        string steam = null, slg = null;
                        foreach(var option in options) {
                            if(option.StartsWith("steam="))
                                steam = option.Substring(6);
                            if(option.StartsWith("slg="))
                                slg = option.Substring(4);
                        }
                        // The right-hand side is evaluated before the dictionary grows, so the
                        // first player gets id 1.
                        user = users[words[1]] = new User(users.Count + 1, words[1], steam, slg, Array.IndexOf(options, "admin") >= 0);
                    }
                    // The address is read again at every login, so a returning player can connect
                    // from a new one; the port is 3000 plus the id, for example 3001 for id 1.
                    user.Client = new Client(new IPEndPoint(IPAddress.Parse(options[0]), 3000 + user.Id));
                    UserManager.LogIn(user);
                }
                else if(!users.TryGetValue(words[1], out var user))
                    Console.WriteLine("Unknown player " + words[1]);
                else if(words[0] == "logout")
                    UserManager.LogOut(user);
                else if(words[0] == "chat")
                    ChatCommandRunner.Run(user, words[2]);
            }
        }
    }
}
