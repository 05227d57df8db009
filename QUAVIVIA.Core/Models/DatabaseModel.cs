/*
 * Bundles one full download: version info plus lists of Bible versions, scripture, languages,
 * study content and answers. The constructor creates each list empty. Version stays null until it
 * is set, as GetFullDatabase does.
 */
using System;
using System.Collections.Generic;

namespace QUAVIVIA.Core.Models
{
    public class DatabaseModel : BaseModel
    {
        public DatabaseInfoModel Version { get; set; }
        public List<BibleVersionOption> BibleVersionOptions { get; set; }
        public List<ScriptureContent> ScriptureContent { get; set; }
        public List<LanguageOption> LanguageOptions { get; set; }
        public List<StudyContent> StudyContent { get; set; }
        public List<Answer> Answers { get; set; }

        public DatabaseModel()
        {
            BibleVersionOptions = new List<BibleVersionOption>();
            ScriptureContent = new List<ScriptureContent>();
            LanguageOptions = new List<LanguageOption>();
            StudyContent = new List<StudyContent>();
            Answers = new List<Answer>();
        }
    }
}
