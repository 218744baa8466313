using System;

namespace Eco.Welbeto.Helpers
{
    public static class Display
    {
        /// <summary>
        /// The console banner of a loaded module, with the folder it writes to.
        /// </summary>
        public static void ModuleWelcome(string module, string folder)
        {
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine("[WelbetoToolbox]: " + Textual.LocalizeFormat("{0} is loaded and writes to {1}", module, folder));
            Console.ResetColor();
        }
    }
}
