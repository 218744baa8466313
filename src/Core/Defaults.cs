namespace Eco.Welbeto
{
    /// <summary>
    /// Folders of the toolbox, relative to the server's working folder.
    /// </summary>
    public static class Defaults
    {
        public const string configsPath = "Configs";
        public const string logsPath = "Logs";
    }
}
