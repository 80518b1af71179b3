// Stand-in for the maker's common library (AbCommons): settings kept as JSON in one file.
using System.IO;
using Newtonsoft.Json;

namespace AbCommons.Models
{
    public class BaseSettings
    {
        [JsonIgnore]
        public string FilePath { get; set; }

        public BaseSettings()
        {
        }

        public BaseSettings(string path)
        {
            FilePath = path;
        }

        /// <summary>
        /// Reads the settings from the file; a missing file gives the defaults of T.
        /// </summary>
        public static T Load<T>(string filePath) where T : BaseSettings, new()
        {
            var settings = File.Exists(filePath) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(filePath)) : null;
            settings = settings ?? new T();
            settings.FilePath = filePath;
            return settings;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
