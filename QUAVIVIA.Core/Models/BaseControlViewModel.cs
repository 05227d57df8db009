/*
 * Holds answers, scriptures and study contents in string-keyed dictionaries. The constructor
 * creates each one empty, so derived view models can add entries without null checks.
 */
using System.Collections.Generic;

namespace QUAVIVIA.Core.Models
{
    public class BaseControlViewModel
    {
        public Dictionary<string, Answer> Answers { get; set; }
        public Dictionary<string, ScriptureContent> Scriptures { get; set; }
        public Dictionary<string, StudyContent> StudyContents { get; set; }
        public BaseControlViewModel()
        {
            Answers = new Dictionary<string, Answer>();
            Scriptures = new Dictionary<string, ScriptureContent>();
            StudyContents = new Dictionary<string, StudyContent>();
        }
    }
}
