/*
 * Records each player login and logout, and warns admins when online players share an address.
 * LogIP checks the shared config and the user data, then sends a one-line description through
 * IPLoggerHelper. After that it appends a fixed-width row to a per-user .log file and, when
 * enabled, a matching .csv row. WarnSameIP looks only at the users online at the moment it is
 * called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Eco.Gameplay.Players;
using Eco.Shared.Utils;
using Eco.Welbeto;

namespace Eco.Welbeto.Loggers
{
    using Helpers;

    public class IPLogger
    {
        public static void LogIP(User currentLoggingUser, IPLoggerConfig.LogEventType logEvent)
        {
            // The flag is read on every call, so a chat command that toggles it takes effect on
            // the next event.
            if(!IPLoggerDirector.Config.IPLoggerEnabled)
                return;

            switch(logEvent) {
                case IPLoggerConfig.LogEventType.Login:
                    // A login needs the client to extract the address from; a logout needs only
                    // the name, since no address is read for it.
                    if(currentLoggingUser == null || currentLoggingUser.Client == null)
                    {
                        Errors.ErrorConsoleUserDataMissing(logEvent);
                        return;
                    }
                    break;
                case IPLoggerConfig.LogEventType.Logout:
                    // With logout logging off, the event is dropped before the user check, so no
                    // missing-data error appears.
                    if(!IPLoggerDirector.Config.LogLogouts)
                        return;
                    if(currentLoggingUser == null || currentLoggingUser.Name == null)
                    {
                        Errors.ErrorConsoleUserDataMissing(logEvent);
                        return;
                    }
                    break;
            }

            // Only logMessageIp is initialized in this declaration; slgId and steamId are set
            // further down. A logout puts the word disconnecting in the IP column, and any other
            // event gives null and ends the call.
            string slgId, steamId, logMessageIp = logEvent switch
            {
                IPLoggerConfig.LogEventType.Login => Player.ExtractIp(currentLoggingUser),
                IPLoggerConfig.LogEventType.Logout => "disconnecting",
                _ => null
            };

            if(logMessageIp == null)
                return;

            // This is caught separately so that a failure in the console or server log output
            // still lets the history files be written.
            try {
                IPLoggerHelper.ReportDestination(IPLoggerDirector.Config, logEvent, currentLoggingUser, logMessageIp);
            }

            catch(Exception ex)
            {
                Errors.ErrorConsoleUnableReportLog(ex);
            }

            //Log file name content definitions
            var currentTime = DateTime.Now;
            // Both identifiers remain none unless the player has them.
            steamId = "none";
            slgId = "none";
            var serverUserId = currentLoggingUser.Id.ToString();
            // For a user named Ann with Id 7, the rows go to Ann_SrvID-7.log and, with CSV on,
            // Ann_SrvID-7.csv in the logs destination.
            var logFileName = currentLoggingUser.Name + "_" + "SrvID-" + currentLoggingUser.Id.ToString() + ".log";
            var filePathName = Path.Combine(IPLoggerConfig.ipLogDestination, logFileName);
            var csvFileName = currentLoggingUser.Name + "_" + "SrvID-" + currentLoggingUser.Id.ToString() + ".csv";
            var csvFilePathName = Path.Combine(IPLoggerConfig.ipLogDestination, csvFileName);

            try {
                if(Player.HasSlgId(currentLoggingUser))
                    slgId = currentLoggingUser.SlgId;

                if(Player.HasSteamId(currentLoggingUser))
                    steamId = currentLoggingUser.SteamId;

                // The folder must exist before either StreamWriter opens, or the write throws.
                Helpers.IO.ModuleDirectoryExistsCreate(IPLoggerConfig.ipLogDestination, IPLoggerConfig.moduleName);

                //Handling the log file
                if(!File.Exists(filePathName) || new FileInfo(filePathName).Length == 0) {
                    // This branch runs when the file is missing or empty, so the header goes in
                    // before the first row.
                    using(StreamWriter sw = new StreamWriter(filePathName)) {
                        // Negative alignments left-align each field and pad it to a fixed width,
                        // so rows line up under the header; for example, the date is padded to 14
                        // characters and the Steam ID to 22.
                        sw.WriteLine(string.Format("{0,-14}{1,-12}{2,-10}{3,-16}{4,-22}{5,-14}{6,-14}{7,-14}", "Date", "Hour", "Event", "IP Address", "SteamID", "slg ID", "Server ID", "Character Name"));
                        sw.WriteLine(string.Format("{0,-14:d}{1,-12:T}{2,-10}{3,-16}{4,-22}{5,-14}{6,-14}{7,-14}", currentTime, currentTime, logEvent.ToString(), logMessageIp, steamId, slgId, serverUserId, currentLoggingUser.Name));
                    }
                    Textual.WriteLine("Creating IP Log history file for user " + currentLoggingUser.Name);
                }
                else {
                    using(StreamWriter sw = new StreamWriter(filePathName, true)) {
                        sw.WriteLine(string.Format("{0,-14:d}{1,-12:T}{2,-10}{3,-16}{4,-22}{5,-14}{6,-14}{7,-14}", currentTime, currentTime, logEvent.ToString(), logMessageIp, steamId, slgId, serverUserId, currentLoggingUser.Name));
                    }
                }

                //Handling the csv file
                if(IPLoggerDirector.Config.MakeCSVFile) {
                    if(!File.Exists(csvFilePathName) || new FileInfo(csvFilePathName).Length == 0) {
                        using(StreamWriter sw = new StreamWriter(csvFilePathName)) {
                            sw.WriteLine("Date,Hour,Event,IP Address,SteamID,slg ID,Server ID,Character Name");
                            // This row uses the same column order and the same d and T date and
                            // time formats as the text log, without padding.
                            sw.WriteLine(currentTime.ToString("d") + "," + currentTime.ToString("T") + "," + logEvent.ToString() + "," + logMessageIp + "," + steamId + ","
                                            + slgId + "," + serverUserId + "," + currentLoggingUser.Name);
                        }
                    }
                    else {
                        using(StreamWriter sw = new StreamWriter(csvFilePathName, true)) {
                            sw.WriteLine(currentTime.ToString("d") + "," + currentTime.ToString("T") + "," + logEvent.ToString() + "," + logMessageIp + "," + steamId + ","
                                            + slgId + "," + serverUserId + "," + currentLoggingUser.Name);
                        }
                    }
                }
            }

            catch(Exception e)
            {
                // A failure in either file ends writing for this event and is reported with the
                // exception message.
                Textual.WriteLine("There was an Error writing to IP Logger file. Check the message below for details.", true, Log.LogType.Error);
                Textual.WriteLine("Message: " + e.Message, true, Log.LogType.Error);
            }
        }

        public static void WarnSameIP()
        {
            if(!IPLoggerDirector.Config.NotifySameIPs)
                return;

            var usersIps = new List<Entities.IpUser>();

            UserManager.OnlineUsers.ForEach(u => {
                usersIps.Add(new Entities.IpUser() { IPAddress = Player.ExtractIpRaw(u), UserId = u.Id });
            });

            
            // This is a quick existence check: the method returns unless some address is held by
            // two or more online users.
            bool hasList = usersIps
                .GroupBy(l => l.IPAddress)
                .Any(g => g.Count() > 1);

            if(!hasList)
                return;

            // Flattens every group with more than one member back to its users; with A, B and C
            // online and A and C sharing an address, the list holds A and C.
            var userIpList = usersIps
                .GroupBy(l => l.IPAddress)
                .Where(g => g.Count() > 1)
                .SelectMany(group => group)
                .ToList();

                if(userIpList != null && userIpList.Count > 0) {
                    var list = new List<string>();
                    userIpList.ForEach(u => { list.Add( u.NameUILink ); });
                        


                    string usersIntro = Textual.LocalizeStr("There are users:");
                    string sharingNote = Textual.LocalizeStr("who are sharing same IP.");
                    string detailsHint = Textual.LocalizeStr("Use /ip-list for details.");

                    var adminUsers = UserManager.Admins.ToList();

                    // Names are comma-joined between the intro and the note, with a line break
                    // before the hint.
                    var sendMsg = usersIntro +
                        string.Join(", ", list) +
                        " " + sharingNote + "<br>" + detailsHint;
                    

                    // Admins who are offline right now are skipped.
                    foreach (var user in adminUsers)
                    {
                        if(Player.IsOnline(user))
                            Chat.SendPlayerConf(true, user, sendMsg);
                    }
            }
        }
    }
}
