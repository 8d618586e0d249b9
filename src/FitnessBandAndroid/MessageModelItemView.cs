/*
 * Row holder of the messages list, used by MessagesMainScreenListAdapter (MessagesScreen).
 */
namespace FitnessBandAndroid
{
  using System.Threading.Tasks;
  using Android.App;
  using Android.Widget;
  using FitnessBandCore;
  using bellalio;

  /// <summary>
  /// View holder of one row of the messages list (MessagesMainScreenListAdapter): the front view
  /// with the other person's picture, name, last message and time, and the back view with the
  /// delete button.
  /// </summary>
  public class MessageModelItemView : SwipeListViewItem
  {
    /// <summary>
    /// The conversation the row shows.
    /// </summary>
    public MessageModel bindingItem;

    private ProfileImageHelper _profileImageHelper;

    public RelativeLayout FrontLayout { get; set; }
    public RelativeLayout BackLayout { get; set; }
    public ImageView profileImage { get; set; }
    public ProximaTextView name { get; set; }
    public ProximaTextView message { get; set; }
    public ProximaTextView timestamp { get; set; }

    /// <summary>
    /// Shows the conversation at a row of the provider.
    /// </summary>
    public void BindData(MessageModel item, Activity context, int position, MessagesMainScreenListCallbacks Callbacks)
    {
      this.bindingItem = item;

      name.Text = Callbacks.GetProvider().GetTextForRow(0, position);
      name.SetTextColor(CrossColor.TableTextColor.Color);

      message.Text = Callbacks.GetProvider().GetDetailTextForRow(0, position);
      message.SetTextColor(CrossColor.TableSubTextColor.Color);

      timestamp.Text = Callbacks.GetProvider().GetTimeStampForRow(0, position);

      FrontLayout.LongClickable = FrontLayout.Clickable = item.IsOpened ? true : false;
      BackLayout.LongClickable = BackLayout.Clickable = !item.IsOpened ? true : false;
    }

    /// <summary>
    /// Loads the picture of the row's user; true once it is set.
    /// </summary>
    public async Task<bool> UpdateDataAsync(string userId, MessagesMainScreenListCallbacks Callbacks)
    {
      if (_profileImageHelper == null)
      {
        _profileImageHelper = new ProfileImageHelper(Callbacks.GetProfileImageCache(), new CrossImageView(profileImage), null);
      }
      await _profileImageHelper.SetImageFromUserId(userId);
      return true;
    }
  }
}
