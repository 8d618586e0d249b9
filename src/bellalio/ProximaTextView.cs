/*
 * TextView that takes its ProximaNova typeface the same way as the other Proxima views: Light by
 * default, or the proxima_font code from its layout attributes, resolved through StyleableHelper.
 * It also has three public setters that swap the face after construction, each through the shared
 * ProximaNova cache.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using bellalioandroid;

namespace bellalio
{
    public class ProximaTextView : TextView
    {
        public ProximaTextView(Context context)
            : base(context)
        {
            if (!IsInEditMode)
            {
                SetTypeface(ProximaNova.GetTypeface(context), TypefaceStyle.Normal);
            }
        }

        public ProximaTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            if (!IsInEditMode)
            {
                int[] sa = StyleableHelper.getResourceDeclareStyleableIntArray(context, "ProximaView");
                TypedArray a = context.ObtainStyledAttributes(attrs, sa);
                var index = StyleableHelper.getResourceDeclareStyleableInt(context, "ProximaView_proxima_font");
                int font = a.GetInt(index, -1);
                SetTypeface(ProximaNova.GetTypeface(context, font), TypefaceStyle.Normal);
                a.Recycle();
            }
        }

        /// <summary>
        /// Switches to Semibold (code 10) using the view's own Context, so it can be called at any
        /// time after construction, edit mode included.
        /// </summary>
        public void SetSemibold()
        {
            SetTypeface(ProximaNova.GetTypeface(Context, ProximaNova.Semibold), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Regular is code 8.
        /// </summary>
        public void SetProximaRegular()
        {
            SetTypeface(ProximaNova.GetTypeface(Context, ProximaNova.Regular), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Light is code 6, the same face the plain constructor applies.
        /// </summary>
        public void SetProximaLight()
        {
            SetTypeface(ProximaNova.GetTypeface(Context, ProximaNova.Light), TypefaceStyle.Normal);
        }
    }
}
