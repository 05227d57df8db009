/*
 * Answer is one stored answer tied to an app page. AnswerModel is the grouped remote shape whose
 * Id and BibleVersionOptionId the service copies onto each item.
 */
using System.Collections.Generic;

namespace QUAVIVIA.Core.Models
{
    public class Answer : BaseModel, IBaseModel
    {
        public int AppPage { get; set; }
        public bool Required { get; set; }
        public string TextAnswer { get; set; }
        public string AltAnswer { get; set; }
        public bool BooleanAnswer { get; set; }
        public Answer()
        {

        }
    }

    public class AnswerModel
    {
        public int Id { get; set; }
        public int BibleVersionOptionId { get; set; }
        public List<Answer> Items { get; set; }
        public AnswerModel()
        {
            Items = new List<Answer>();
        }
    }
}
