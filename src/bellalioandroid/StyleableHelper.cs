/*
 * Looks up declare-styleable values by name through Java reflection on the app's generated
 * R$styleable class, whose full name is the package name followed by ".R$styleable". Each method
 * scans that class's fields for an exact name match, reads the static value with Get(null), and
 * caches each hit in a static dictionary keyed by name. Misses are not cached, so a name that is
 * never found triggers a fresh reflection scan on every call.
 */
using System.Collections.Generic;
using Android.Content;
using Java.Lang.Reflect;
using Java.Lang;

namespace bellalioandroid
{
    public static class StyleableHelper
    {
        /// <summary>
        /// Cache for array-valued fields, such as a styleable's list of attribute ids.
        /// </summary>
        private static Dictionary<string, int[]> styleableArray = new Dictionary<string, int[]>();

        /// <summary>
        /// Cache for int-valued fields, which give the index of one attribute within its styleable
        /// array.
        /// </summary>
        private static Dictionary<string, int> styleableInt = new Dictionary<string, int>();
        public static int[] getResourceDeclareStyleableIntArray(Context context, string name)
        {
            if (styleableArray.ContainsKey(name))
            {
                return styleableArray[name];
            }
            try
            {
                // Class.ForName throws when the class cannot be found; the Throwable catch below
                // turns that Java exception into a null result.
                Field[] fields2 = Class.ForName(context.PackageName + ".R$styleable").GetFields();
                foreach (var f in fields2)
                {
                    if (f.Name.Equals(name))
                    {
                        var ret = (int[])f.Get(null);
                        styleableArray.Add(name, ret);
                        return ret;
                    }
                }
            }
            catch (Throwable ignored)
            {
            }
            // Null means the name was not found or the lookup threw.
            return null;
        }

        public static int getResourceDeclareStyleableInt(Context context, string name)
        {
            if (styleableInt.ContainsKey(name))
            {
                return styleableInt[name];
            }
            try
            {
                Field[] fields2 = Class.ForName(context.PackageName + ".R$styleable").GetFields();
                foreach (var f in fields2)
                {
                    if (f.Name.Equals(name))
                    {
                        // A static field, so Get is given null rather than an instance.
                        var ret = (int)f.Get(null);
                        styleableInt.Add(name, ret);
                        return ret;
                    }
                }
            }
            catch (Throwable ignored)
            {
            }
            // On a miss or a thrown Java exception the result is 0, the same value as the index of
            // a styleable's first attribute.
            return 0;
        }
    }
}
