using System.Linq;
using Eco.Gameplay.Players;

namespace Eco.Welbeto.Helpers
{
    public static class Player
    {
        /// <summary>
        /// The IP as the log files show it: an IPv4 address carried in IPv6 form is shown as plain
        /// IPv4.
        /// </summary>
        public static string ExtractIp(User user)
        {
            var address = user.Client.RemoteEndPoint.Address;
            return address.IsIPv4MappedToIPv6 ? address.MapToIPv4().ToString() : address.ToString();
        }

        /// <summary>
        /// The address as the connection gives it, without the port.
        /// </summary>
        public static string ExtractIpRaw(User user) => user.Client.RemoteEndPoint.Address.ToString();

        public static bool HasSlgId(User user) => !string.IsNullOrEmpty(user.SlgId);

        public static bool HasSteamId(User user) => !string.IsNullOrEmpty(user.SteamId);

        public static bool IsOnline(User user) => UserManager.OnlineUsers.Contains(user);
    }
}
