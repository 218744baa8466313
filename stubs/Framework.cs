// Replacement for the config framework: reads and writes JSON files through Newtonsoft.Json.
using System.IO;
using Newtonsoft.Json;

namespace Eco.EM.Framework.FileManager
{
    public static class FileManager<T> where T : new()
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Objects,
            Formatting = Formatting.Indented
        };

        /// <summary>
        /// Reads path/fileName.json; a missing file gives a new T.
        /// </summary>
        public static T ReadTypeHandledFromFile(string path, string fileName)
        {
            var file = Path.Combine(path, fileName + ".json");
            if(!File.Exists(file))
                return new T();
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(file), settings);
        }

        public static void WriteTypeHandledToFile(T data, string path, string fileName)
        {
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, fileName + ".json"), JsonConvert.SerializeObject(data, settings));
        }
    }
}

namespace Eco.EM.Framework.Groups
{
    /// <summary>
    /// Something that a group's permissions can be granted on.
    /// </summary>
    public interface IGroupAuthorizable
    {
        string Identifier { get; }
        bool Permit(SimpleGroupUser user);
    }

    public class SimpleGroupUser
    {
    }
}
