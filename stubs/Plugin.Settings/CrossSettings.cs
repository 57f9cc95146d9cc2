// Stand-in for Xam.Plugins.Settings, which NuGet does not serve here. It keeps the int, string
// and bool values the app stores in one file in the user's local application-data folder
// (on Linux $XDG_DATA_HOME, else ~/.local/share), so they last between runs as on a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    /// <summary>
    /// One "key=value" line a value, both escaped. The file is read on every get and written on
    /// every update, so it always holds what the app last stored.
    /// </summary>
    class FileSettings : ISettings
    {
        readonly object _lock = new object();

        static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Plugin.Settings", "settings");

        Dictionary<string, string> Read()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return File.ReadAllLines(path)
                .Select(line => line.Split('='))
                .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => Uri.UnescapeDataString(pair[1]));
        }

        T Get<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (_lock)
                return Read().TryGetValue(key, out var text) ? parse(text) : defaultValue;
        }

        bool Set(string key, string value)
        {
            lock (_lock)
            {
                var values = Read();
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllLines(FilePath, values.Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value)));
                return true;
            }
        }

        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue, int.Parse);
        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue, text => text);
        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue, bool.Parse);

        public bool AddOrUpdateValue(string key, int value) => Set(key, value.ToString());
        public bool AddOrUpdateValue(string key, string value) => Set(key, value ?? string.Empty);
        public bool AddOrUpdateValue(string key, bool value) => Set(key, value.ToString());
    }
}
