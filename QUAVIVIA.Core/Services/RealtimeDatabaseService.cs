/*
 * Downloads the app's content from a remote JSON database over HTTP and turns it into model lists.
 * Each public method builds a URL from BaseURL, which reads REALTIME_DATABASE_URL and otherwise
 * uses a fixed address. Each then calls GetAuthorizedRequest, which either returns the body or
 * throws a TitledException. Grouped responses are flattened: each group's Id and its version or
 * language id are copied onto its items' Id and ParentId. GetFullDatabase runs the six fetches one
 * after another on the shared HttpClient, so any failure ends the whole download.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Models;
using QUAVIVIA.Core.Utilities;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace QUAVIVIA.Core.Services
{
    public class RealtimeDatabaseService : IRealtimeDatabaseService
    {
        /// <summary>
        /// One HttpClient instance is created per service and shared by all of its requests.
        /// </summary>
        HttpClient client { get; set; }
        public string AuthKey { get { return string.Empty; } }
        public string BaseURL { get { return Environment.GetEnvironmentVariable("REALTIME_DATABASE_URL") ?? "https://bible-study-db.example/"; } }

        public RealtimeDatabaseService()
        {
            client = new HttpClient();
            // A body larger than 256,000 bytes makes GetAsync throw. That exception is caught
            // below and ends in the status-less error branch.
            client.MaxResponseContentBufferSize = 256000;
        }

        /// <summary>
        /// Returns the response body on success and otherwise throws a TitledException with a short
        /// message, so an error never reaches the caller as content.
        /// </summary>
        private async Task<string> GetAuthorizedRequest(Uri uri)
        {
            // When offline, NetworkDown subscribers are notified and the call throws before any
            // request is attempted.
            if (!CrossConnectivity.Current.IsConnected)
            {
                MessagingCenter.Send(this, "NetworkDown");
                throw new TitledException("Error", "No Connection");
            }

            HttpResponseMessage response = null;
            try
            {
                // Send failures are only logged. The response then stays null and falls through to
                // the final else branch.
                response = await client.GetAsync(uri);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            Tuple<string, TitledException> result;

            // Only a 2xx status enters this branch. A null response or any other status becomes a
            // generic error showing the status and content, both empty when there was no response.
            if (response?.IsSuccessStatusCode == true)
            {

                // Only status 200 reaches the body read in the last branch. Every other code
                // inside this success branch becomes a TitledException.
                if (response.StatusCode <= 0)
                {
                    result = new Tuple<string, TitledException>(null, new TitledException("Error", "Connection Lost"));
                }
                else if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.InternalServerError)
                {
                    // This is the content object's ToString, not an awaited read of the body.
                    string tmpContent = response.Content.ToString();
                    if (!string.IsNullOrEmpty(tmpContent))
                    {
                        result = new Tuple<string, TitledException>(null, new TitledException("Response Failed", $"{response.StatusCode} - {tmpContent}"));
                    }
                    else
                    {
                        result = new Tuple<string, TitledException>(null, new TitledException("Error", "Connection Lost"));
                    }
                }
                else if (response.StatusCode != HttpStatusCode.OK)
                {
                    result = new Tuple<string, TitledException>(null, new TitledException("Error", "Connection Lost"));
                }
                else
                {
                    var resultTask = response.Content.ReadAsStringAsync();
                    if (string.IsNullOrEmpty(resultTask.ToString()) || resultTask.ToString().Contains("Error"))
                    {
                        result = new Tuple<string, TitledException>(null, new TitledException("Error", $"Status Code: {response.StatusCode}\nContent:{resultTask}"));
                    }
                    else
                    {
                        // The body text is returned to the caller after the final check on result.
                        result = new Tuple<string, TitledException>(resultTask.Result, null);
                    }
                }
            }
            else
            {
                // error occurred
                result = new Tuple<string, TitledException>(null, new TitledException("Error", $"Status Code: {response?.StatusCode}\nContent:{response?.Content}"));
            }

            // An error takes precedence over any content.
            return result.Item2 != null ? throw result.Item2 : result.Item1;
        }

        /// <summary>
        /// The requests run in sequence with the version first. If one throws, no partial model is
        /// returned.
        /// </summary>
        public async Task<DatabaseModel> GetFullDatabase()
        {
            DatabaseModel model = new DatabaseModel();

            model.Version = await GetRemoteDatabaseVersion();
            model.BibleVersionOptions = await GetAllBibleVersionOptions();
            model.ScriptureContent = await GetAllScriptureContent();
            model.LanguageOptions = await GetAllLanguageOptions();
            model.StudyContent = await GetAllStudyContent();
            model.Answers = await GetAllAnswers();

            return model;
        }

        // Database Info 
        public async Task<DatabaseInfoModel> GetRemoteDatabaseVersion()
        {
            // If no body comes back, the returned info keeps Version at int.MaxValue. Otherwise
            // the parsed JSON replaces the whole object.
            var uri = new Uri(BaseURL + "/Version/.json");
            string contentResult = await GetAuthorizedRequest(uri);

            DatabaseInfoModel info = new DatabaseInfoModel();
            info.Version = int.MaxValue;

            if (contentResult != null)
                info = JsonConvert.DeserializeObject<DatabaseInfoModel>(contentResult);

            return info;
        }

        // Language Options
        public async Task<List<LanguageOption>> GetAllLanguageOptions()
        {
            var uri = new Uri(BaseURL + "/LanguageOptions/.json");
            string contentResult = await GetAuthorizedRequest(uri);

            var languageOptions = new List<LanguageOption>();
            if (contentResult != null)
            {
                // The body is expected as a JSON array of groups. Each option's ParentId becomes
                // its group's Id, so [{Id:1, Items:[a,b]}] gives a and b with ParentId 1. A JSON
                // null body gives an empty list.
                var content = JsonConvert.DeserializeObject<List<LanguageOptionsModel>>(contentResult);
                if (content != null)
                {
                    foreach (var item in content)
                    {
                        var id = item.Id;
                        foreach (var option in item.Items)
                        {
                            option.ParentId = id;
                            languageOptions.Add(option);
                        }
                    }
                }
            }
            return languageOptions;
        }

        // Study Content 
        public async Task<List<StudyContent>> GetAllStudyContent()
        {
            var uri = new Uri(BaseURL + "/StudyContent/.json");
            string contentResult = await GetAuthorizedRequest(uri);

            var studyContent = new List<StudyContent>();
            if (contentResult != null)
            {
                var content = JsonConvert.DeserializeObject<List<StudyContentModel>>(contentResult);
                if (content != null)
                {

                    foreach (var group in content)
                    {
                        // Each item's own Id is overwritten with the group Id, so items of one
                        // group share an Id. ParentId receives the group's language option id.
                        var id = group.Id;
                        var languageOptionId = group.LanguageOptionId;
                        foreach (var item in group.Items)
                        {
                            item.Id = id;
                            item.ParentId = languageOptionId;
                            studyContent.Add(item);
                        }
                    }
                }
            }
            return studyContent;
        }

        public async Task<List<StudyContent>> GetStudyContentById(int languageId)
        {
            // Reads one group under the language id path, so the body is a single object rather
            // than an array. Its items are stamped the same way as in GetAllStudyContent.
            var uri = new Uri($"{BaseURL}/StudyContent/{languageId}/.json");
            string contentResult = await GetAuthorizedRequest(uri);

            var studyContent = new List<StudyContent>();
            if (contentResult != null)
            {
                var content = JsonConvert.DeserializeObject<StudyContentModel>(contentResult);
                if (content != null)
                {
                    var id = content.Id;
                    var languageOptionId = content.LanguageOptionId;
                    foreach (var item in content.Items)
                    {
                        item.Id = id;
                        item.ParentId = languageOptionId;
                        studyContent.Add(item);
                    }
                }
            }

            return studyContent;
        }

        // Bible Version
        public async Task<List<BibleVersionOption>> GetAllBibleVersionOptions()
        {
            var uri = new Uri(BaseURL + "/BibleVersionOptions/.json");
            string contentResult = await GetAuthorizedRequest(uri);

            var bibleVersionOptions = new List<BibleVersionOption>();
            if (contentResult != null)
                bibleVersionOptions = JsonConvert.DeserializeObject<List<BibleVersionOption>>(contentResult);
            return bibleVersionOptions;
        }

        // Scripture all
        public async Task<List<ScriptureContent>> GetAllScriptureContent()
        {
            var uri = new Uri(BaseURL + "/ScriptureContent/.json");
            string contentResult = await GetAuthorizedRequest(uri);

            var scripture = new List<ScriptureContent>();
            if (contentResult != null)
            {
                var content = JsonConvert.DeserializeObject<List<ScriptureContentModel>>(contentResult);
                if (content != null)
                {
                    foreach (var group in content)
                    {
                        // A group {Id:2, BibleVersionOptionId:5} yields items with Id 2 and
                        // ParentId 5.
                        var id = group.Id;
                        var bibleVersionId = group.BibleVersionOptionId;
                        foreach (var item in group.Items)
                        {
                            item.Id = id;
                            item.ParentId = bibleVersionId;
                            scripture.Add(item);
                        }
                    }
                }
            }

            return scripture;
        }

        // Scripture by id
        public async Task<List<ScriptureContent>> GetScriptureContentByBibleVersionId(int bibleVersionId)
        {
            // Reads one scripture group under the Bible version id path as a single object, then
            // stamps its items as GetAllScriptureContent does.
            var uri = new Uri($"{BaseURL}/ScriptureContent/{bibleVersionId}/.json");
            string contentResult = await GetAuthorizedRequest(uri);

            var scripture = new List<ScriptureContent>();
            if (contentResult != null)
            {
                var content = JsonConvert.DeserializeObject<ScriptureContentModel>(contentResult);
                if (content != null)
                {
                    var id = content.Id;
                    var parentId = content.BibleVersionOptionId;
                    foreach (var item in content.Items)
                    {
                        item.Id = id;
                        item.ParentId = parentId;
                        scripture.Add(item);
                    }
                }
            }
            return scripture;
        }

        // Answers all
        public async Task<List<Answer>> GetAllAnswers()
        {
            var uri = new Uri(BaseURL + "/Answers/.json");

            string contentResult = await GetAuthorizedRequest(uri);

            var answers = new List<Answer>();
            if (contentResult != null)
            {
                var content = JsonConvert.DeserializeObject<List<AnswerModel>>(contentResult);
                if (content != null)
                {
                    foreach (var group in content)
                    {
                        // As with scripture, each answer takes its group's Id, and its ParentId
                        // becomes the group's Bible version id.
                        var id = group.Id;
                        var bibleVersionId = group.BibleVersionOptionId;
                        foreach (var item in group.Items)
                        {
                            item.Id = id;
                            item.ParentId = bibleVersionId;
                            answers.Add(item);
                        }
                    }
                }
            }
            return answers;
        }

        // Answers by id
        public async Task<List<Answer>> GetAnswersByBibleVersionId(int bibleVersionId)
        {
            // Reads one answer group under the Bible version id path as a single object and stamps
            // its items with the group's Id and Bible version id.
            var uri = new Uri($"{BaseURL}/Answers/{bibleVersionId}/.json");
            string contentResult = await GetAuthorizedRequest(uri);

            var answers = new List<Answer>();
            if (contentResult != null)
            {
                var content = JsonConvert.DeserializeObject<AnswerModel>(contentResult);
                if (content != null)
                {
                    var id = content.Id;
                    var parentId = content.BibleVersionOptionId;
                    foreach (var item in content.Items)
                    {
                        item.Id = id;
                        item.ParentId = parentId;
                        answers.Add(item);
                    }
                }
            }
            return answers;
        }
    }
}
