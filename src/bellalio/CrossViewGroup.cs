/*
 * Wraps an Android ViewGroup and converts implicitly in both directions, so either type can be
 * passed where the other is expected.
 */
using Android.Views;

namespace bellalio
{
  public class CrossViewGroup
  {
    public CrossViewGroup(ViewGroup viewGroup)
    {
      ViewGroup = viewGroup;
    }

    public ViewGroup ViewGroup { get; set; }

    public static implicit operator CrossViewGroup(ViewGroup viewGroup)
    {
      return new CrossViewGroup(viewGroup);
    }

    public static implicit operator ViewGroup(CrossViewGroup crossViewGroup)
    {
      return crossViewGroup.ViewGroup;
    }
  }
}
