/*
 * Calls the realtime database service and the database service directly against the served
 * document, blocking on .Result. The fetches check that one group comes back and that every item
 * carries the requested group's ids. The database test reads stored records and inserts new ones.
 */
using System.Linq;
using QUAVIVIA.Core.Models;
using QUAVIVIA.Core.Services;
using QUAVIVIA.Droid.Services;
using Xunit;

namespace QUAVIVIA.Tests
{
    /// <summary>The service calls that fetch one group, and the database service's reads and inserts.</summary>
    public class ServiceTests
    {
        [Fact]
        public void RealtimeDatabaseFetchesOneGroupById()
        {
            using var session = new PhoneSession();
            var service = new RealtimeDatabaseService();

            // Group 1 is the Spanish content, and every item's Id and ParentId equal 1.
            var study = service.GetStudyContentById(1).Result;
            Assert.Contains(study, item => item.Key == "Title" && item.AppPage == 1 && item.Value == "Bienvenida");
            Assert.All(study, item => Assert.Equal((1, 1), (item.Id, item.ParentId)));

            // Bible version 1 is WEB, whose psalm wording differs from the KJV wording.
            var scripture = service.GetScriptureContentByBibleVersionId(1).Result;
            Assert.Contains(scripture, item => item.Key == "Ps119_130" && item.Value.StartsWith("The entrance of your words"));
            Assert.All(scripture, item => Assert.Equal(1, item.ParentId));

            // The answers of version 0 hold page 4, blank 1, answered sons.
            var answers = service.GetAnswersByBibleVersionId(0).Result;
            Assert.Contains(answers, item => item.AppPage == 4 && item.Key == "1" && item.TextAnswer == "sons");
            Assert.All(answers, item => Assert.Equal(0, item.ParentId));
        }

        [Fact]
        public void DatabaseServiceReadsAndInsertsRecords()
        {
            using var session = new PhoneSession();
            // Waiting for the welcome text first lets the app store the downloaded records that
            // the reads below expect.
            session.WaitFor("The entrance");
            var database = new DatabaseService(new DeviceStorageService(), new RealtimeDatabaseService());

            Assert.Equal(1, database.GetRecord<DatabaseInfoModel>().Version);
            Assert.Equal(new[] { "KJV", "WEB" }, database.GetRecords<BibleVersionOption>().Select(option => option.Key));
            Assert.Equal("Ajustes", database.GetRecordsWithCondition<StudyContent>(row => row.ParentId == 1 && row.AppPage == 12 && row.Key == "Title").Single().Value);

            // InsertResults reports true for a LanguageOption, which a later read then finds, and
            // false for a Version model.
            Assert.True(database.InsertResults(new object[] { new LanguageOption { Id = 2, ParentId = 0, Key = "fr", Value = "French" } }).Result);
            Assert.Contains(database.GetRecords<LanguageOption>(), option => option.Value == "French");
            Assert.False(database.InsertResults(new object[] { new QUAVIVIA.Core.Models.Version() }).Result);
        }
    }
}
