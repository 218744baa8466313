// Stand-in for the game server's plug-in API: the interfaces that the server's loader looks for.
namespace Eco.Core.Plugins.Interfaces
{
    using Eco.Core.Utils;

    public interface IModKitPlugin
    {
        string GetStatus();
    }

    public interface IServerPlugin
    {
    }

    public interface IInitializablePlugin
    {
        void Initialize(TimedTask timer);
    }
}

namespace Eco.Core.Utils
{
    /// <summary>
    /// The server's start-up task, handed to Initialize; the module does not use it.
    /// </summary>
    public class TimedTask
    {
    }
}
