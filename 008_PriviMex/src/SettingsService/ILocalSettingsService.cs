/*
 * Typed key-value store for local settings, with one setter and one getter for each of int, bool,
 * string, long and double. The getters take no default value.
 */
namespace PriviMex.SettingsService
{
    public interface ILocalSettingsService
    {
        void SetInt(string key, int value);
        void SetBool(string key, bool value);
        void SetString(string key, string value);
        void SetLong(string key, long value);
        void SetDouble(string key, double value);

        int GetInt(string key);
        bool GetBool(string key);
        string GetString(string key);
        long GetLong(string key);
        double GetDouble(string key);
    }
}
