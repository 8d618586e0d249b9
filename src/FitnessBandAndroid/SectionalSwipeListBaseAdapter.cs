namespace FitnessBandAndroid
{
  using Android.App;
  using Android.Views;
  using Android.Widget;
  using System;

  /// <summary>
  /// Sectional swipe list base adapter.
  /// </summary>
  public abstract class SectionalSwipeListBaseAdapter : SwipeListViewBaseAdapter
  {
    /// <summary>
    /// Convert Section/Row position to corresponding Array Index
    /// </summary>
    /// <returns>The position to index.</returns>
    /// <param name="position">Position.</param>
    public abstract int ConvertPositionToArrayIndex(int position);

    /// <summary>
    /// Initializes a new instance of the <see cref="FitnessBandAndroid.SectionalSwipeListBaseAdapter"/> class.
    /// </summary>
    /// <param name="context">Context.</param>
    /// <param name="layoutResourceId">Layout resource identifier.</param>
    public SectionalSwipeListBaseAdapter(Activity context,int layoutResourceId) : base(context,layoutResourceId)
    {
    }
  }
}
