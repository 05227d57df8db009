/*
 * ScriptureContent is one scripture row with a reference and an app page. ScriptureContentModel is
 * the grouped remote shape whose Id and BibleVersionOptionId the service copies into each item's
 * Id and ParentId.
 */
using System.Collections.Generic;

namespace QUAVIVIA.Core.Models
{
    public class ScriptureContent : BaseModel, IBaseModel
    {
        public int BibleVersionOptionId { get; set; }
        public string Reference { get; set; }
        public int AppPage { get; set; }
        public ScriptureContent()
        {

        }
    }

    public class ScriptureContentModel : BaseModel, IBaseModel
    {
        public int BibleVersionOptionId { get; set; }

        public List<ScriptureContent> Items { get; set; }

        public ScriptureContentModel()
        {
            Items = new List<ScriptureContent>();
        }
    }
}
