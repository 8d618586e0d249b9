/*
 * Builds the rows of the auto workout settings list, picking a switch row or a title-and-detail
 * row for each index path from the provider. It keeps the switches built for rows 0 and 3 so the
 * screen's toggle methods can flip them and write the result into the provider's user. The row-0
 * switch shows the inverse of IsAutoWorkoutOn. While IsAutoWorkoutOn is true, every row after
 * index 1 has its text set to a fixed colour.
 */
namespace FitnessBandAndroid
{
  using Android.Content;
  using Android.Graphics;
  using Android.Views;
  using Android.Widget;
  using FitnessBandCore;

  /// <summary>
  /// Provides access to the data and styling for the auto workout list
  /// items. This class includes support for custom switch toggles.
  /// </summary>
  public class AutoWorkoutSettingsAdapter : BaseSettingsAdapter
  {
    /// <summary>
    /// Holds the switch last built for row 3 and is replaced each time that row is rebuilt; it
    /// stays null until then, which the toggle methods check before using it.
    /// </summary>
    private CustomSwitch PushSwitch;

    public CustomSwitch AutoSwitch;

    /// <summary>
    /// Initializes a new instance of the <see
    /// cref="FitnessBandAndroid.AutoWorkoutSettingsAdapter"/> class.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="provider">The provider.</param>
    public AutoWorkoutSettingsAdapter(Context context, AutoWorkoutListProvider provider) : base(context, provider) {}

    public AutoWorkoutListProvider Provider
    {
      // The as cast yields null if the base provider is another type, but the constructor only
      // accepts an AutoWorkoutListProvider.
      get { return base.Provider as AutoWorkoutListProvider; }
    }

    public override View GetView(IndexPath path)
    {
      View rowView;
      // The provider decides per row whether a switch layout or the title-and-detail layout is
      // inflated.
      if (Provider.IsSwitchCell(path.Section, path.Row))
      {
        rowView = GetSwitchView(path.Section, path.Row);
      }
      else
      {
        rowView = GetStandardView(path.Section, path.Row);
      }

      return rowView;
    }

    private View GetSwitchView(int section, int row)
    {
      View view = View.Inflate(Context, Resource.Layout.SettingsSwitchListItem, null);
      if (view != null)
      {
        TextView txtTitle = view.FindViewById<TextView>(Resource.Id.lbl_title);
        txtTitle.Text = Provider.GetTextForRow(section, row);
        CustomSwitch cs = view.FindViewById<CustomSwitch>(Resource.Id.swt_AW_SwitchEdit);
        // Switch rows other than 0 and 3 keep this checked default; row 0 then stores the negation
        // of IsAutoWorkoutOn, so a checked auto switch means auto workout is off.
        cs.Checked = true;
        switch (row)
        {
          case 0:
            AutoSwitch = cs;
            AutoSwitch.Checked = !Provider.User.IsAutoWorkoutOn;
            break;
          case 3:
            PushSwitch = cs;
            PushSwitch.Checked = Provider.User.IsPushNoteOn;
            break;
        }

        if (row > 1 && Provider.User.IsAutoWorkoutOn)
        {
          txtTitle.SetTextColor(Color.ParseColor("#CECECE"));
        }
      }

      return view;
    }

    private View GetStandardView(int section, int row)
    {
      View view = View.Inflate(Context, Resource.Layout.SettingsImageListItem, null);
      if (view != null)
      {
        TextView title = view.FindViewById<TextView>(Resource.Id.lbl_title);
        title.Text = Provider.GetTextForRow(section, row);
        
        if ((row > 1 && Provider.User.IsAutoWorkoutOn))
        {
          title.SetTextColor(Color.ParseColor("#CECECE"));
        }

        TextView detail = view.FindViewById<TextView>(Resource.Id.lbl_subtitle);
        detail.Text = Provider.GetDetailTextForRow(section, row);

        if ((row > 1 && Provider.User.IsAutoWorkoutOn))
        {
          detail.SetTextColor(Color.ParseColor("#CECECE"));
        }
      }

      return view;
    }

    public void TogglePushSwitch()
    {
      if (PushSwitch != null)
      {
        PushSwitch.Checked = !PushSwitch.Checked;
        Provider.User.IsPushNoteOn = PushSwitch.Checked;
      }
    }

    public void ToggleAutoSwitch()
    {
      if (AutoSwitch != null)
      {
        AutoSwitch.Checked = !AutoSwitch.Checked;
        // The user flag is the inverse of the switch, matching GetSwitchView, so unchecking the
        // switch turns auto workout on.
        Provider.User.IsAutoWorkoutOn = !AutoSwitch.Checked;
      }
    }

    public void PushSwitchOff()
    {
      if (PushSwitch != null)
      {
        if (PushSwitch.Checked)
        {
          // A checked push switch is set to match the auto switch, so it stays on only while the
          // auto switch is also checked.
          PushSwitch.Checked = AutoSwitch.Checked;
          Provider.User.IsPushNoteOn = AutoSwitch.Checked;
        }
      }
    }
  }
}
