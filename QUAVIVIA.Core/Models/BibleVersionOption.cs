/*
 * A Bible version choice, with its acronym, source, and license name and URL.
 */
namespace QUAVIVIA.Core.Models
{
    public class BibleVersionOption : BaseModel, IBaseModel
    {
        public string Acronym { get; set; }  
        public string Source { get; set; }  
        public string LicenseName { get; set; }  
        public string LicenseURL { get; set; } 
    }
}
