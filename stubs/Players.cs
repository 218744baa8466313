// Stand-in for the game server's players: accounts, their connections and who is online.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Eco.Gameplay.Players
{
    public class User
    {
        public User(int id, string name, string steamId = null, string slgId = null, bool isAdmin = false)
        {
            Id = id;
            Name = name;
            SteamId = steamId;
            SlgId = slgId;
            IsAdmin = isAdmin;
        }

        public int Id { get; }
        public string Name { get; }
        public string SteamId { get; }
        public string SlgId { get; }
        public bool IsAdmin { get; }

        /// <summary>
        /// The player's connection; null while the server has none for the user.
        /// </summary>
        public Client Client { get; set; }

        /// <summary>
        /// A chat message to this player, shown on the console.
        /// </summary>
        public void Msg(string message) => Console.WriteLine("[chat to " + Name + "] " + message);
    }

    public class Client
    {
        public Client(IPEndPoint remoteEndPoint)
        {
            RemoteEndPoint = remoteEndPoint;
        }

        public IPEndPoint RemoteEndPoint { get; }
    }

    public static class UserManager
    {
        static readonly List<User> users = new List<User>();
        static readonly List<User> online = new List<User>();

        public static readonly List<Action<User>> OnUserLoggedIn = new List<Action<User>>();
        public static readonly List<Action<User>> OnUserLoggedOut = new List<Action<User>>();

        public static IEnumerable<User> OnlineUsers => online.ToArray();

        /// <summary>
        /// Every admin the server has seen, online or not.
        /// </summary>
        public static IEnumerable<User> Admins => users.Where(u => u.IsAdmin).ToArray();

        /// <summary>
        /// Marks the user online first, then runs the login handlers.
        /// </summary>
        public static void LogIn(User user)
        {
            if(!users.Contains(user))
                users.Add(user);
            if(!online.Contains(user))
                online.Add(user);
            OnUserLoggedIn.ToList().ForEach(handler => handler(user));
        }

        public static void LogOut(User user)
        {
            online.Remove(user);
            OnUserLoggedOut.ToList().ForEach(handler => handler(user));
        }

        /// <summary>
        /// Forgets every user and handler, as a server restart does.
        /// </summary>
        public static void Reset()
        {
            users.Clear();
            online.Clear();
            OnUserLoggedIn.Clear();
            OnUserLoggedOut.Clear();
        }
    }
}
