/*
 * Loads the Martines font from the app's assets on first request and caches it in a static field,
 * so later calls get the same Typeface whatever context they pass.
 */
using Android.Content;
using Android.Graphics;

namespace bellalioandroid
{
    public class MartinesNoEleven
    {
        public const int REGULAR = 0;
        private static Typeface _regular;

        public static Typeface GetTypeface(Context context)
        {
            return GetTypeface(context, REGULAR);
        }

        public static Typeface GetTypeface(Context context, int typeface)
        {
            switch (typeface)
            {
                case REGULAR:

                    if (_regular == null)
                    {
					    _regular = Typeface.CreateFromAsset(context.Assets, "fonts/Martines-No-11.otf");
                    }

                    return _regular;
            }

            // Any style other than REGULAR falls back to the regular face.
            return GetTypeface(context);
        }
    }
}
