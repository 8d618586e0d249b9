/*
 * Lazily loads and caches the ProximaNova font faces from the app's assets. Callers pass one of
 * fourteen integer codes, 0 to 13. GetTypeface maps each code to its own static field, builds the
 * Typeface from an .otf asset on the first request and returns the cached instance afterwards, so
 * all views share one object per face for the life of the process. Any other code, including -1
 * from an unset layout attribute, resolves to Light.
 */
using Android.Content;
using Android.Graphics;

namespace bellalioandroid
{
    public class ProximaNova
    {
        /// <summary>
        /// Each upright face has an even code and its italic takes the next odd number, for example
        /// Bold 2 and BoldItalic 3.
        /// </summary>
        public const int Black = 0;
        public const int BlackItalic = 1;
        public const int Bold = 2;
        public const int BoldItalic = 3;
        public const int Extrabold = 4;
        public const int ExtraboldItalic = 5;
        public const int Light = 6;
        public const int LightItalic = 7;
        public const int Regular = 8;
        public const int RegularItalic = 9;
        public const int Semibold = 10;
        public const int SemiboldItalic = 11;
        public const int Thin = 12;
        public const int ThinItalic = 13;
        /// <summary>
        /// One cache slot per code; a slot stays null until its face is first requested, and it is
        /// static so the cache outlives any single Context.
        /// </summary>
        private static Typeface _black;
        private static Typeface _blackItalic;
        private static Typeface _bold;
        private static Typeface _boldItalic;
        private static Typeface _extrabold;
        private static Typeface _extraboldItalic;
        private static Typeface _light;
        private static Typeface _lightItalic;
        private static Typeface _regular;
        private static Typeface _regularItalic;
        private static Typeface _semibold;
        private static Typeface _semiboldItalic;
        private static Typeface _thin;
        private static Typeface _thinItalic;

        /// <summary>
        /// Default face for views that have no font attribute: code 6, Light.
        /// </summary>
        public static Typeface GetTypeface(Context context)
        {
            return GetTypeface(context, Light);
        }

        /// <summary>
        /// A switch on the code; each case loads its asset only while its slot is null and then
        /// returns the slot. For example, the first call with 10 loads Proxima-Nova-Semibold.otf
        /// into _semibold, and a later call with 10 returns that same object without touching the
        /// context.
        /// </summary>
        public static Typeface GetTypeface(Context context, int typeface)
        {
            // The context is only used on a cache miss, to reach its AssetManager.
            switch (typeface)
            {
                case Black:
                    if (_black == null)
                    {
                        _black = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Black.otf");
                    }
                    return _black;

                case BlackItalic:
                    if (_blackItalic == null)
                    {
                        _blackItalic = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Black-Italic.otf");
                    }
                    return _blackItalic;

                case Bold:
                    if (_bold == null)
                    {
                        _bold = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Bold.otf");
                    }
                    return _bold;

                case BoldItalic:
                    if (_boldItalic == null)
                    {
                        _boldItalic = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Bold-Italic.otf");
                    }
                    return _boldItalic;

                case Extrabold:
                    if (_extrabold == null)
                    {
                        _extrabold = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Extrabold.otf");
                    }
                    return _extrabold;

                case ExtraboldItalic:
                    if (_extraboldItalic == null)
                    {
                        _extraboldItalic = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Extrabold-Italic.otf");
                    }
                    return _extraboldItalic;

                // This case also serves every unmatched code, through the fallback at the end.
                case Light:
                    if (_light == null)
                    {
                        _light = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Light.otf");
                    }
                    return _light;

                case LightItalic:
                    if (_lightItalic == null)
                    {
                        _lightItalic = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Light-Italic.otf");
                    }
                    return _lightItalic;

                case Regular:
                    if (_regular == null)
                    {
                        _regular = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Regular.otf");
                    }
                    return _regular;

                case RegularItalic:
                    if (_regularItalic == null)
                    {
                        _regularItalic = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Regular-Italic.otf");
                    }
                    return _regularItalic;

                case Semibold:
                    if (_semibold == null)
                    {
                        _semibold = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Semibold.otf");
                    }
                    return _semibold;

                case SemiboldItalic:
                    if (_semiboldItalic == null)
                    {
                        _semiboldItalic = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Semibold-Italic.otf");
                    }
                    return _semiboldItalic;

                case Thin:
                    if (_thin == null)
                    {
                        _thin = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Thin.otf");
                    }
                    return _thin;

                case ThinItalic:
                    if (_thinItalic == null)
                    {
                        _thinItalic = Typeface.CreateFromAsset(context.Assets, "fonts/Proxima-Nova-Thin-Italic.otf");
                    }
                    return _thinItalic;

            }

            // Reached only for codes outside 0–13. For example, -1 goes to GetTypeface(context),
            // which calls back in with 6 and lands in the Light case, so the recursion stops after
            // one step.
            return GetTypeface(context);
        }
    }
}
