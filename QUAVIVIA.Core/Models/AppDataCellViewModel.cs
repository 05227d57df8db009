/*
 * Plain holder of title and value strings for app version, database version, database date and
 * device info, with a flag for showing the database rows.
 */
namespace QUAVIVIA.Core.Models
{
    public class AppDataCellViewModel
    {
        public string AppVersionTitle { get; set; }
        public string AppVersion { get; set; }

        public string DatabaseVersionTitle { get; set; }
        public string DatabaseVersion { get; set; }

        public string DatabaseDateTitle { get; set; }
        public string DatabaseDate { get; set; }

        public bool ShowDatabaseInfo { get; set; }

        public string DeviceTitle { get; set; }
        public string DeviceInfo { get; set; }
    }
}
