/*
 * EditText with the same typeface handling as ProximaButton. The plain constructor gets Light
 * through the default overload. The layout constructor reads the ProximaView_proxima_font code,
 * and any code outside 0–13 also resolves to Light. Nothing is set while IsInEditMode is true.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using bellalioandroid;

namespace bellalio
{
    public class ProximaEditText : EditText
    {
        public ProximaEditText(Context context)
            : base(context)
        {
            if (!IsInEditMode)
            {
                this.SetTypeface(ProximaNova.GetTypeface(context), TypefaceStyle.Normal);
            }
        }

        public ProximaEditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            if (!IsInEditMode)
            {
                int[] sa = StyleableHelper.getResourceDeclareStyleableIntArray(context, "ProximaView");
                TypedArray a = context.ObtainStyledAttributes(attrs, sa);
                var index = StyleableHelper.getResourceDeclareStyleableInt(context, "ProximaView_proxima_font");
                // GetInt returns -1 when the layout leaves out the attribute.
                int font = a.GetInt(index, -1);
                this.SetTypeface(ProximaNova.GetTypeface(context, font), TypefaceStyle.Normal);
                a.Recycle();
            }
        }
    }
}
