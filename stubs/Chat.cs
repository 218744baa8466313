// Stand-in for the game server's chat commands: the attributes, and the host's part that runs a typed command.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Eco.Gameplay.Players;

namespace Eco.Gameplay.Systems.Chat
{
    public enum ChatAuthorizationLevel
    {
        User,
        Admin
    }

    public interface IChatCommandHandler
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ChatCommandAttribute : Attribute
    {
        public ChatCommandAttribute(string name, string helpText, ChatAuthorizationLevel level, string shortcut)
        {
            Name = name;
            HelpText = helpText;
            Level = level;
            Shortcut = shortcut;
        }

        public string Name { get; }
        public string HelpText { get; }
        public ChatAuthorizationLevel Level { get; }
        public string Shortcut { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ChatSubCommandAttribute : Attribute
    {
        public ChatSubCommandAttribute(string parent, string helpText, string shortcut, ChatAuthorizationLevel level)
        {
            Parent = parent;
            HelpText = helpText;
            Shortcut = shortcut;
            Level = level;
        }

        public string Parent { get; }
        public string HelpText { get; }
        public string Shortcut { get; }
        public ChatAuthorizationLevel Level { get; }
    }

    public static class ChatCommandRunner
    {
        /// <summary>
        /// Runs "/command arguments" typed by the user: a [ChatCommand] by its name or shortcut,
        /// a [ChatSubCommand] by its shortcut, on the loaded IChatCommandHandler classes.
        /// </summary>
        public static void Run(User user, string text)
        {
            var words = text.TrimStart('/').Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var typed = words.Length > 0 ? words[0] : "";
            var methods = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(IChatCommandHandler).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .Where(t => typeof(IChatCommandHandler).IsAssignableFrom(t))
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .ToList();

            var command = methods.Select(m => (m, a: m.GetCustomAttribute<ChatCommandAttribute>()))
                .FirstOrDefault(c => c.a != null && (Same(c.a.Name, typed) || Same(c.a.Shortcut, typed)));
            var sub = methods.Select(m => (m, a: m.GetCustomAttribute<ChatSubCommandAttribute>()))
                .FirstOrDefault(c => c.a != null && Same(c.a.Shortcut, typed));

            if(command.m == null && sub.m == null) {
                user.Msg("Unknown command /" + typed + ".");
                return;
            }

            var method = command.m ?? sub.m;
            if((command.a?.Level ?? sub.a.Level) == ChatAuthorizationLevel.Admin && !user.IsAdmin) {
                user.Msg("You are not authorized to use /" + typed + ".");
                return;
            }

            var parameters = method.GetParameters();
            var values = words.Skip(1).ToArray();
            var args = new object[parameters.Length];
            int next = 0;
            for(int i = 0; i < parameters.Length; i++) {
                var type = parameters[i].ParameterType;
                if(type == typeof(User)) {
                    args[i] = user;
                    continue;
                }
                try {
                    args[i] = Convert.ChangeType(values[next++], type, CultureInfo.InvariantCulture);
                }
                catch(Exception)
                {
                    user.Msg("Error: /" + typed + " expects " + string.Join(", ", parameters.Where(p => p.ParameterType != typeof(User)).Select(p => p.ParameterType.Name + " " + p.Name)) + ".");
                    return;
                }
            }

            method.Invoke(null, args);

            if(command.m != null) {
                var group = methods.Select(m => m.GetCustomAttribute<ChatSubCommandAttribute>())
                    .Where(a => a != null && Same(a.Parent, command.a.Name))
                    .Select(a => "/" + a.Shortcut + ": " + a.HelpText);
                user.Msg(command.a.HelpText + Environment.NewLine + string.Join(Environment.NewLine, group));
            }
        }

        static bool Same(string name, string typed) => string.Equals(name, typed, StringComparison.OrdinalIgnoreCase);
    }
}
