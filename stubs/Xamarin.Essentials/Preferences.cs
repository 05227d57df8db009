// Stands in for Xamarin.Essentials Preferences: integer values kept as "key=value" lines in a
// file of the app's data folder, so a choice survives a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "preferences.txt");

        public static int Get(string key, int defaultValue) =>
            Read().TryGetValue(key, out var value) && int.TryParse(value, out var number) ? number : defaultValue;

        public static void Set(string key, int value)
        {
            var values = Read();
            values[key] = value.ToString();
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, values.Select(pair => $"{pair.Key}={pair.Value}"));
        }

        static Dictionary<string, string> Read() =>
            File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Select(line => line.Split(new[] { '=' }, 2)).Where(parts => parts.Length == 2).ToDictionary(parts => parts[0], parts => parts[1])
                : new Dictionary<string, string>();
    }
}
