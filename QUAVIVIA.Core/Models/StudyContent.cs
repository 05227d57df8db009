/*
 * StudyContent is one study row for an app page. StudyContentModel is the grouped remote shape
 * whose Id and LanguageOptionId the service copies into each item's Id and ParentId.
 */
using System.Collections.Generic;

namespace QUAVIVIA.Core.Models
{
    public class StudyContent : BaseModel, IBaseModel
    {
        public int AppPage { get; set; }
        public int LanguageOptionId { get; set; }

        public StudyContent()
        {
        }
    }

    public class StudyContentModel
    {
        public int Id { get; set; }
        public int LanguageOptionId { get; set; }
        public int BibleVersionId { get; set; }
        public List<StudyContent> Items { get; set; }
        public StudyContentModel()
        {
            Items = new List<StudyContent>();
        }
    }
}
