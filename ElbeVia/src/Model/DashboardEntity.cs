using AntiBrowserSpyLibrary.Utils;

namespace ElbeVia.Model
{
    /// <summary>
    /// One entry of the dashboard's open settings or cleanings: what it belongs to and its title key.
    /// </summary>
    public class DashboardEntity
    {
        public string Name { get; set; }
        public BrowserType BrowserType { get; set; }
        public BrowserSettingType BrowserSettingType { get; set; }
        public BrowserCleaningType BrowserCleaningType { get; set; }
        public GoogleType GoogleType { get; set; }
        public GoogleSettingType GoogleSettingType { get; set; }
        public GoogleCleaningType GoogleCleaningType { get; set; }
    }
}
