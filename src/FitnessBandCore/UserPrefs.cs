/*
 * Wraps the shared preference store so that values are kept per signed-in user. Every getter and
 * setter passes its key through GetKey before calling the matching CrossPrefs method.
 */
using System;
using bellalio;

namespace FitnessBandCore
{
    public static class UserPrefs
    {
        /// <summary>
        /// Appends the id stored under PREFS_USER_ID, which is read unscoped, straight onto the
        /// key: "RESTING_HEART_RATE" with id "42" becomes "RESTING_HEART_RATE42". A null or empty
        /// id leaves the key unchanged. Values written before an id exists therefore sit under the
        /// plain key and are not read once an id is stored.
        /// </summary>
        private static String GetKey(String key)
        {
            String keyign = key;
            String userid = CrossPrefs.getString("PREFS_USER_ID");
            key = (String.IsNullOrEmpty(userid))? key : key+userid;
            return key;
        }
        public static object Get(String key)
        {
            String realKey = GetKey(key);
            return CrossPrefs.Get(realKey);
        }
        public static bool Contains(String key)
        {
            String realKey = GetKey(key);
            return CrossPrefs.contains(realKey);
        }
        public static String GetString(String key)
        {
            String realKey = GetKey(key);
            return CrossPrefs.getString(realKey);
        }
        public static int GetInt(String key)
        {
            String realKey = GetKey(key);
            return CrossPrefs.getInt(realKey);
        }
        public static float GetFloat(String key)
        {
            String realKey = GetKey(key);
            return CrossPrefs.getFloat(realKey);
        }
        public static bool GetBool(String key)
        {
            String realKey = GetKey(key);
            return CrossPrefs.getBool(realKey);
        }
        public static void PutString(String key, String val)
        {
            String realKey = GetKey(key);

            CrossPrefs.putString(realKey, val);
        }
        public static void PutInt(String key, int val)
        {
            String realKey = GetKey(key);
            CrossPrefs.putInt(realKey, val);
        }
        public static void PutFloat(String key, float val)
        {
            String realKey = GetKey(key);
            CrossPrefs.putFloat(realKey, val);
        }
        public static void PutBool(String key, Boolean val)
        {
            String realKey = GetKey(key);
            CrossPrefs.putBool(realKey, val);
        }
        /// <summary>
        /// Removes only the entry under the current user's key. Copies saved for other ids, or
        /// under the plain key, remain.
        /// </summary>
        public static void ClearPrefForKey(String key)
        {
            String realKey = GetKey(key);
            CrossPrefs.clearPrefForKey(realKey);
        }
    }
}
