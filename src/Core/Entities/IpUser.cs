using System.Linq;
using Eco.Gameplay.Players;

namespace Eco.Welbeto.Entities
{
    /// <summary>
    /// An online user and the IP that the user is connected from.
    /// </summary>
    public class IpUser
    {
        public string IPAddress { get; set; }
        public int UserId { get; set; }

        public string NameUILink => UserManager.OnlineUsers.FirstOrDefault(u => u.Id == UserId)?.Name;
    }
}
