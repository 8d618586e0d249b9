/*
 * Text view contract that displays an Android SpannableString.
 */
using Android.Text;

namespace bellalio
{
    public interface ICrossTextView
    {
        void SetAttributedString(SpannableString text);
    }
}
