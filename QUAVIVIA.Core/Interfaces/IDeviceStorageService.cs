/*
 * Declares device file access: resolving absolute paths, checking, reading, writing and deleting
 * files, and locating the database file and folder.
 */
namespace QUAVIVIA.Core.Interfaces {
	using System.IO;

	public interface IDeviceStorageService {
		string GetAbsoluteFilePath(string filePath);
		bool FileExists(string absolutePath);
		Stream ReadFile(string absolutePath);
		Stream CreateOrWriteFile(string absolutePath);
		void DeleteFile(string absoluteFilePath);
		string GetDatabaseFileLocation();
		string GetDatabaseFolderLocation();
	}
}
