/*
 * Maps file names onto the local application data folder and handles file access there, including
 * the fixed database file. Building any path first creates that folder if it is missing, and the
 * caller must dispose each stream it is given.
 */
using System;
using System.IO;
using QUAVIVIA.Core.Interfaces;

namespace QUAVIVIA.Droid.Services
{
    /// <summary>
    /// Files live in the app's data folder; GetAbsoluteFilePath turns a name into the path the
    /// other methods take.
    /// </summary>
    public class DeviceStorageService : IDeviceStorageService
    {
        const string DatabaseFileName = "QUAVIVIA.db3";

        public string GetAbsoluteFilePath(string filePath) => Path.Combine(GetDatabaseFolderLocation(), filePath);

        public bool FileExists(string absolutePath) => File.Exists(absolutePath);

        public Stream ReadFile(string absolutePath) => File.OpenRead(absolutePath);

        /// <summary>
        /// File.Create cuts an existing file to zero length, so writing replaces the old contents
        /// rather than adding to them.
        /// </summary>
        public Stream CreateOrWriteFile(string absolutePath) => File.Create(absolutePath);

        public void DeleteFile(string absoluteFilePath)
        {
            if (File.Exists(absoluteFilePath))
            {
                File.Delete(absoluteFilePath);
            }
        }

        public string GetDatabaseFileLocation() => GetAbsoluteFilePath(DatabaseFileName);

        public string GetDatabaseFolderLocation() =>
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).FullName;
    }
}
