/*
 * Declares asynchronous reads from a remote database: the whole database, its version info, and
 * lists of language options, study content, Bible versions, scripture and answers, some filtered
 * by language or Bible version id.
 */
namespace QUAVIVIA.Core.Interfaces {
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using QUAVIVIA.Core.Models;

	public interface IRealtimeDatabaseService {
		Task<DatabaseModel> GetFullDatabase();
		Task<DatabaseInfoModel> GetRemoteDatabaseVersion();
		Task<List<LanguageOption>> GetAllLanguageOptions();
		Task<List<StudyContent>> GetAllStudyContent();
		Task<List<StudyContent>> GetStudyContentById(int languageId);
		Task<List<BibleVersionOption>> GetAllBibleVersionOptions();
		Task<List<ScriptureContent>> GetAllScriptureContent();
		Task<List<ScriptureContent>> GetScriptureContentByBibleVersionId(int bibleVersionId);
		Task<List<Answer>> GetAllAnswers();
		Task<List<Answer>> GetAnswersByBibleVersionId(int bibleVersionId);
	}
}
