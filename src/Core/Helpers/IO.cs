using System.IO;

namespace Eco.Welbeto.Helpers
{
    public static class IO
    {
        /// <summary>
        /// Creates the module's folder when it is missing, and says so on the console and in the log.
        /// </summary>
        public static void ModuleDirectoryExistsCreate(string path, string module)
        {
            if(Directory.Exists(path))
                return;

            Directory.CreateDirectory(path);
            Textual.WriteLine(Textual.LocalizeFormat("{0}: created folder {1}", module, path));
        }
    }
}
