/*
 * Keeps a local SQLite file in step with a remote realtime database and reads typed rows from it.
 * CheckDatabase rebuilds when the file has no DatabaseInfo table or version row, or when the
 * remote version is higher. A rebuild downloads the full model, deletes the file and hands the
 * model to CreateDatabaseAsync. The App.DatabaseChecked flag is set once the file is confirmed
 * current or rebuilt, and lets later checks skip straight to their callback. Each method opens its
 * own connection and logs caught errors to analytics instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using QUAVIVIA.Core.Models;
using Microsoft.AppCenter.Analytics;
using System.Threading.Tasks;
using QUAVIVIA.Core.Interfaces;

namespace QUAVIVIA.Core.Services
{
    public class DatabaseService : IDatabaseService
    {
        /// <summary>
        /// Both are set once by the constructor: storage supplies the file location and deletion,
        /// and the realtime service supplies the remote version and the full data.
        /// </summary>
        IDeviceStorageService _deviceStorageService { get; }
        IRealtimeDatabaseService _realtimeDatabaseService { get; }

        public DatabaseService(IDeviceStorageService deviceStorageService, IRealtimeDatabaseService realtimeDatabaseService)
        {
            _deviceStorageService = deviceStorageService;
            _realtimeDatabaseService = realtimeDatabaseService;
        }

        /// <summary>
        /// Read from the storage service on every use rather than cached, so each new connection
        /// opens whatever location it reports at that moment.
        /// </summary>
        string _path => _deviceStorageService.GetDatabaseFileLocation();

        /// <summary>
        /// Errors thrown inside the check are logged and passed to onUnknownError, whose bool
        /// result is not used, and complete is still awaited afterwards.
        /// </summary>
        public async Task CheckDatabase(Func<Task> complete, Func<Exception, Task<bool>> onUnknownError = null, bool deleteDb = false)
        {
            // Once this flag is true for the current App instance, the file is not examined again
            // and only complete runs.
            if (((App)Xamarin.Forms.Application.Current).DatabaseChecked)
            {
                await complete();
                return;
            }

            // With the file deleted, opening the connection below creates a new empty file,
            // GetTableInfo finds no DatabaseInfo table, and refresh becomes true.
            if (deleteDb)
            {
                _deviceStorageService.DeleteFile(_path);
            }

            var conn = new SQLiteConnection(_path, true);
            try
            {
                bool refresh = false;
                // GetTableInfo returns the table's columns, or an empty list when the table does
                // not exist. The connection is disposed at once because GetRecord opens its own.
                var tables = conn.GetTableInfo("DatabaseInfo");
                conn.Dispose();

                if (!File.Exists(_path) || tables.Count == 0)
                {
                    refresh = true;
                }
                else
                {
                    DatabaseInfoModel localVersion = GetRecord<DatabaseInfoModel>();

                    if (localVersion == null)
                    {
                        refresh = true;
                    }
                    else
                    {
                        DatabaseInfoModel remoteVersion = await _realtimeDatabaseService.GetRemoteDatabaseVersion();
                        // The comparison is strictly greater: local 3 with remote 4 rebuilds,
                        // while remote 3 or 2 keeps the local file.
                        if (remoteVersion.Version > localVersion.Version)
                        {
                            refresh = true;
                        }
                    }
                }

                if (refresh)
                {
                    // The full database is downloaded first, so a failed download throws with the
                    // local data still in place. Only then is the old file deleted, so the tables
                    // are rebuilt empty and rows are not inserted twice.
                    var databaseModel = await _realtimeDatabaseService.GetFullDatabase();
                    _deviceStorageService.DeleteFile(_path);

                    // The model already fetched is passed in so it is not downloaded again.
                    // DatabaseChecked is set inside only when every insert succeeds.
                    await CreateDatabaseAsync(onUnknownError, databaseModel);
                }
                else
                {
                    ((App)Xamarin.Forms.Application.Current).DatabaseChecked = true;
                }
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent($"CheckDatabase FAIL {ex.Message}...");
                if (onUnknownError != null)
                {
                    await onUnknownError(ex);
                }

            }

            await complete();
        }

        /// <summary>
        /// Loads the whole table. If the query throws, the failure is logged and the empty list
        /// made above is returned.
        /// </summary>
        public List<T> GetRecords<T>() where T : new()
        {
            var list = new List<T>();
            using (var conn = new SQLiteConnection(_path, true))
            {
                try
                {
                    list = conn.Table<T>().ToList();
                }
                catch (Exception ex)
                {
                    Analytics.TrackEvent($"GetRecords FAIL {ex.Message}...");
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the first row, or null for a class when the table is empty. If the query throws,
        /// the new T() made above is returned instead.
        /// </summary>
        public T GetRecord<T>() where T : new()
        {
            var result = new T();
            using (var conn = new SQLiteConnection(_path, true))
            {
                try
                {
                    result = conn.Table<T>().FirstOrDefault();
                }
                catch (Exception ex)
                {
                    Analytics.TrackEvent($"GetRecord FAIL {ex.Message}...");
                }
            }
            return result;
        }

        /// <summary>
        /// condition is a Func rather than an Expression, so Where binds to the LINQ-to-objects
        /// overload: every row is read and the filter runs in memory, not in SQL.
        /// </summary>
        public List<T> GetRecordsWithCondition<T>(Func<T, bool> condition) where T : new()
        {
            var list = new List<T>();
            using (var conn = new SQLiteConnection(_path, true))
            {
                try
                {
                    list = conn.Table<T>().Where(condition).ToList();
                }
                catch (Exception ex)
                {
                    Analytics.TrackEvent($"GetRecordsWithCondition FAIL {ex.Message}...");
                }
            }
            return list;
        }

        /// <summary>
        /// Returns true only when the inserted count equals the item count. Five inserted objects
        /// give 5 == 5, while a thrown insert leaves count at 0 and returns false, unless results
        /// was empty.
        /// </summary>
        public async Task<bool> InsertResults(IEnumerable<object> results)
        {
            var count = 0;
            var conn = new SQLiteAsyncConnection(_path, true);

            try
            {
                count += await conn.InsertAllAsync(results);
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent($"InsertResults FAIL {ex.Message}...");
            }

            return (count == results.Count());
        }

        /// <summary>
        /// Downloads the full model only when none is given. That download sits outside the try, so
        /// its failure reaches the caller rather than onUnknownError.
        /// </summary>
        public async Task CreateDatabaseAsync(Func<Exception, Task<bool>> onUnknownError = null, DatabaseModel databaseModel = null)
        {
            if (databaseModel == null)
            {
                databaseModel = await _realtimeDatabaseService.GetFullDatabase();
            }
            
            SQLiteAsyncConnection conn = new SQLiteAsyncConnection(_path, true);
            try
            {

                await conn.CreateTableAsync<DatabaseInfoModel>();
                await conn.CreateTableAsync<LanguageOption>();
                await conn.CreateTableAsync<BibleVersionOption>();
                await conn.CreateTableAsync<StudyContent>();
                await conn.CreateTableAsync<Answer>();
                await conn.CreateTableAsync<ScriptureContent>();

                await conn.InsertAllAsync(databaseModel.BibleVersionOptions);
                await conn.InsertAllAsync(databaseModel.ScriptureContent);
                await conn.InsertAllAsync(databaseModel.LanguageOptions);
                await conn.InsertAllAsync(databaseModel.StudyContent);
                await conn.InsertAllAsync(databaseModel.Answers);
                // Version is a single record, so it uses InsertAsync; the rest are collections. It
                // goes in last, so a database whose inserts stopped partway has no version record
                // and is rebuilt at the next check.
                await conn.InsertAsync(databaseModel.Version);

                ((App)Xamarin.Forms.Application.Current).DatabaseChecked = true;
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent($"CreateDatabase FAIL {ex.Message}.");
                if (onUnknownError != null)
                {
                    await onUnknownError(ex);
                }

            }

            await conn.CloseAsync();
        }
    }
}
