/*
 * Sends confirmation text to one player through User.Msg; with withTag set the text is prefixed by
 * "[WelbetoToolbox]: ", and both status helpers always tag it and show the flag as "enabled" or
 * "disabled".
 */
using Eco.Gameplay.Players;

namespace Eco.Welbeto.Helpers
{
    /// <summary>
    /// Chat messages to one player.
    /// </summary>
    public static class Chat
    {
        public static void SendPlayerConf(bool withTag, User user, string message)
        {
            user.Msg((withTag ? "[WelbetoToolbox]: " : "") + message);
        }

        public static void SendPlayerConfModuleStatus(User user, string module, bool enabled)
        {
            SendPlayerConf(true, user, Textual.LocalizeFormat("{0} is now {1}.", module, enabled ? "enabled" : "disabled"));
        }

        public static void SendPlayerConfProperty(User user, string property, bool enabled)
        {
            SendPlayerConf(true, user, Textual.LocalizeFormat("Option '{0}' is now {1}.", property, enabled ? "enabled" : "disabled"));
        }
    }
}
