/*
 * Key-value preference store with a typed getter and setter for each of string, int, float and
 * bool, a Contains check, and removal of one key or of every key.
 */
namespace bellalio
{
    public interface ICrossPrefs
    {
        bool Contains(string key);
        string GetString(string key);
        int GetInt(string key);
        float GetFloat(string key);
        bool GetBool(string key);
        void PutString(string key, string val);
        void PutInt(string key, int val);
        void PutFloat(string key, float val);
        void PutBool(string key, bool val);
        void ClearPrefForKey(string key);
        void ClearAllPrefs();
    }
}
