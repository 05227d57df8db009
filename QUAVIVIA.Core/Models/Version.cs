/*
 * A version record with a name, a text form and an integer minimum app version.
 */
using System;

namespace QUAVIVIA.Core.Models
{
    public class Version : BaseModel, IBaseModel
    {
        public string VersionName { get; set; }
        public string VersionString { get; set; }
        public int MinimumAppVersion { get; set; }
    }
}
