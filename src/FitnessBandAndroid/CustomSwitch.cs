/*
 * A Switch whose on and off labels come from the localized catalog. Each constructor runs Init,
 * including the handle-based one the runtime uses to wrap an existing Java object, so the labels
 * are set however the view is created.
 */
using Android.Content;
using Vernacular;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace FitnessBandAndroid
{
	public class CustomSwitch : Switch {

        public CustomSwitch(Context context) : base(context) {
            Init();
        }

        public CustomSwitch(System.IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {
            Init();
        }

        public CustomSwitch(Context context, IAttributeSet attrs) : base(context, attrs) {
            Init();
        }

        public CustomSwitch(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
            Init();
        }

        private void Init() {
            this.TextOn = Catalog.GetString ("On");
            this.TextOff = Catalog.GetString ("Off");
        }
	}
}
