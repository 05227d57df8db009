/*
 * Mapped to the DatabaseInfo table and holds the version number, its text form and a date.
 */
using SQLite;
using System;

namespace QUAVIVIA.Core.Models
{
    [Table("DatabaseInfo")]
    public class DatabaseInfoModel : BaseModel, IBaseModel
    {
        public int Version { get; set; }
        public string VersionString { get; set; }
        public string Date { get; set; }
    }
}
