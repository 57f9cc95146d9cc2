// Stand-in for Xam.Plugins.Settings' settings interface: the members Utils/Settings.cs calls.
namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Holds only the int, string and bool overloads; the library's interface also has other value
    /// types and Remove, Clear and Contains.
    /// </summary>
    public interface ISettings
    {
        int GetValueOrDefault(string key, int defaultValue);
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
    }
}
