// Stand-in for the game server's shared utilities: only what the module's code calls.
using System;
using System.Collections.Generic;

namespace Eco.Shared.Utils
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach(var item in items)
                action(item);
        }
    }
}
