/*
 * Wraps an Android View; index is -1 when the caller passes none.
 */
using Android.Views;

namespace bellalio
{
    public interface ICrossView
    {
        View GetContainedView(int index = -1);
    }
}
