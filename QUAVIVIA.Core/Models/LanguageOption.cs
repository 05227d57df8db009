/*
 * LanguageOption adds nothing to BaseModel. LanguageOptionsModel is the grouped remote shape, and
 * the service copies its Id into each item's ParentId.
 */
using System.Collections.Generic;

namespace QUAVIVIA.Core.Models
{
    public class LanguageOption : BaseModel, IBaseModel
    {
        public LanguageOption()
        {
        }
    }

    public class LanguageOptionsModel
    {
        public int Id { get; set; }
        public string Key { get; set; }
        public List<LanguageOption> Items { get; set; }
        public LanguageOptionsModel()
        {
            Items = new List<LanguageOption>();
        }
    }
}
