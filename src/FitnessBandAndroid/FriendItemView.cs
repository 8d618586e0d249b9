namespace FitnessBandAndroid
{
  using System;
  using Android.App;
  using Android.Graphics;
  using Android.Widget;
  using FitnessBandCore;
  using bellalio;
  using System.Threading.Tasks;

  /// <summary>
  /// Friend item view.
  /// </summary>
  public class FriendItemView : SwipeListViewItem
  {
    /// <summary>
    /// The binding item.
    /// </summary>
    public FriendModel bindingItem;

    /// <summary>
    /// The profile image helper.
    /// </summary>
    private ProfileImageHelper _profileImageHelper;

    /// <summary>
    /// Initializes a new instance of the <see
    /// cref="FitnessBandAndroid.FriendItemView"/> class.
    /// </summary>
    public FriendItemView()
    {
    }

    /// <summary>
    /// Gets or sets the front layout.
    /// </summary>
    /// <value>The front layout.</value>
    public RelativeLayout FrontLayout { get; set; }

    /// <summary>
    /// Gets or sets the back layout.
    /// </summary>
    /// <value>The back layout.</value>
    public RelativeLayout BackLayout { get; set; }

    /// <summary>
    /// Gets or sets the profile image.
    /// </summary>
    /// <value>The profile image.</value>
    public ImageView profileImage { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    public ProximaTextView name { get; set; }

    /// <summary>
    /// Gets or sets the mutual friends.
    /// </summary>
    /// <value>The mutual friends.</value>
    public ProximaTextView mutualFriends { get; set; }

    /// <summary>
    /// Gets or sets the add friend.
    /// </summary>
    /// <value>The add friend.</value>
    public ImageView addFriend { get; set; }

    /// <summary>
    /// Gets or sets the un follow friend.
    /// </summary>
    /// <value>The un follow friend.</value>
    public ImageView unfollowFriend { get; set; }

    /// <summary>
    /// Gets or sets the message friend.
    /// </summary>
    /// <value>The message friend.</value>
    public ImageView messageFriend { get; set; }

    /// <summary>
    /// Binds data.
    /// </summary>
    /// <param name="item">Item.</param>
    public void BindData(FriendModel item, Activity context, IndexPath path, FriendsListCallbacks Callbacks)
    {
      Logger.L("pic", string.Format("friend ID: {0}", item.Id));

      this.bindingItem = item;
      
      bool isfriend = Callbacks.GetProvider().GetFriendStatus(path.Section,path.Row);
      
      //set text
      name.Text =  Callbacks.GetProvider().GetTextForRow(path.Section,path.Row);
      name.SetTextColor(CrossColor.TableTextColor.Color);
     
      mutualFriends.Text =  Callbacks.GetProvider().GetDetailTextForRow(path.Section,path.Row);
      mutualFriends.SetTextColor(CrossColor.TableSubTextColor.Color);
      if(mutualFriends.Text.Contains("-1"))
      {
        mutualFriends.Visibility = Android.Views.ViewStates.Gone;
      }
      else
      {
        mutualFriends.Visibility = Android.Views.ViewStates.Visible;
      }

      //set image
      addFriend.SetImageResource(isfriend ? Resource.Drawable.settings_deleteled : Resource.Drawable.plus_circled_gray_color);
     
      FrontLayout.LongClickable = FrontLayout.Clickable = item.IsOpened ? true : false;
      BackLayout.LongClickable = BackLayout.Clickable = !item.IsOpened ? true : false;
    }

    /// <summary>
    /// Updates the data.
    /// </summary>
    /// <returns>The update task.</returns>
    /// <param name="item">Item.</param>
    public async Task UpdateData(FriendModel item, FriendsListCallbacks Callbacks)
    {
      if (_profileImageHelper == null)
      {
        _profileImageHelper = new ProfileImageHelper(Callbacks.GetProfileImageCache(), new CrossImageView(profileImage), null);
      }
      await _profileImageHelper.SetImageFromUserId(item.Id);
    }
  }
}
