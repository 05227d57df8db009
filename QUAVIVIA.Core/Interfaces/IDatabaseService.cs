/*
 * Declares local database operations: inserting result objects, checking or creating the database
 * with callbacks for completion and unknown errors, and reading records of a type, either all of
 * them or filtered by a predicate.
 */
namespace QUAVIVIA.Core.Interfaces {
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using QUAVIVIA.Core.Models;

	public interface IDatabaseService {
		Task<bool> InsertResults(IEnumerable<object> results);
		Task CheckDatabase(Func<Task> complete, Func<Exception, Task<bool>> onUnknownError = null, bool deleteDb = false);
		Task CreateDatabaseAsync(Func<Exception, Task<bool>> onUnknownError = null, DatabaseModel databaseModel = null);
		T GetRecord<T>() where T : new();
		List<T> GetRecords<T>() where T : new();
		List<T> GetRecordsWithCondition<T>(Func<T, bool> condition) where T : new();
	}
}
