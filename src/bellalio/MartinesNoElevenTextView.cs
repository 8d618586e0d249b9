/*
 * TextView that applies a typeface from MartinesNoEleven and then sets an invisible shadow. The
 * one-argument constructor requests the default typeface. The layout constructor reads an integer
 * font code from the MartinesView styleable attributes, which it finds by name through
 * StyleableHelper, and uses -1 when the layout leaves the attribute out. Both constructors skip
 * this work while IsInEditMode is true, as it is inside a layout editor.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using bellalioandroid;

namespace bellalio
{
    /// <summary>
    /// Disable shadows for compatibility with android 4.0+
    /// </summary>
    public class MartinesNoElevenTextView : TextView
    {
        public MartinesNoElevenTextView(Context context)
            : base(context)
        {
            if (!IsInEditMode)
            {
                SetTypeface(MartinesNoEleven.GetTypeface(context), TypefaceStyle.Normal);
                Initialize();
            }
        }

        public MartinesNoElevenTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            if (!IsInEditMode)
            {
                int[] sa = StyleableHelper.getResourceDeclareStyleableIntArray(context, "MartinesView");
                TypedArray a = context.ObtainStyledAttributes(attrs, sa);
                var index = StyleableHelper.getResourceDeclareStyleableInt(context, "MartinesView_martines_font");
                int font = a.GetInt(index, -1);
                SetTypeface(MartinesNoEleven.GetTypeface(context, font), TypefaceStyle.Normal);
                a.Recycle();
                Initialize();
            }
        }

        private void Initialize()
        {
            float radius = 25F;
            // The colour has zero alpha, so this shadow layer, though set, draws nothing visible.
            SetShadowLayer(radius, radius, radius, Color.Transparent);
        }
    }
}
