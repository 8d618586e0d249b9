namespace FitnessBandCore
{
  using System.Linq;
  using bellalio;

  /// <summary>
  /// Friend model.
  /// </summary>
  public class FriendModel : SwipeListViewItem
  { 
    /// <summary>
    /// Initializes a new instance of the <see cref="FitnessBandCore.FriendModel"/> class.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="isFriend">If set to <c>true</c> is friend.</param>
    public FriendModel(string id, bool isFriend)
    {
      this.Id = id;
      this.IsFriend = isFriend;
      this.UpdatedFromServer = false;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FitnessBandCore.FriendModel"/> class.
    /// </summary>
    /// <param name="response">Response.</param>
    public FriendModel(UserFollowingResponse.Users response)
    {
      Id = response.id;
      FullName = response.name;
      FirstName = response.name.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? Vernacular.Catalog.GetString("Undefined");
      LastName = response.name.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries).Skip(1).LastOrDefault() ?? Vernacular.Catalog.GetString("Undefined");
      UserName = response.username;
      IsFriend = true;
      MutualFriends = -1;
      UpdatedFromServer = false;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FitnessBandCore.FriendModel"/> class.
    /// </summary>
    /// <param name="response">Response.</param>
    /// <param name="isFriend">If set to <c>true</c> is friend.</param>
    public FriendModel(UserLookupResponse.Users response, bool isFriend)
    {
      Id = response.id;
      FullName = response.name;
      FirstName = response.name.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? Vernacular.Catalog.GetString("Undefined");
      LastName = response.name.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries).Skip(1).LastOrDefault() ?? Vernacular.Catalog.GetString("Undefined");
      MutualFriends = -1;
      UserName = response.username;
      IsFriend = isFriend;
      UpdatedFromServer = false;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FitnessBandCore.FriendModel"/> class.
    /// </summary>
    /// <param name="item">Item.</param>
    public FriendModel(FriendsItem item)
    {
      Id = item.UserId;
      FirstName = item.FirstName;
      LastName = item.LastName;
      FullName = string.Format("{0} {1}", item.FirstName, item.LastName);
      UserName = item.UserName;
      MutualFriends = item.MutualFriends;
      IsFriend = true;
      UpdatedFromServer = false;
    }

    /// <summary>
    /// Gets or sets the identifier.
    /// </summary>
    /// <value>The identifier.</value>
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the name of the first.
    /// </summary>
    /// <value>The name of the first.</value>
    public string FirstName { get; set; }

    /// <summary>
    /// Gets or sets the name of the last.
    /// </summary>
    /// <value>The name of the last.</value>
    public string LastName { get; set; }

    /// <summary>
    /// Gets or sets the name of the Full.
    /// </summary>
    /// <value>The name.</value>
    public string FullName { get; set; }

    /// <summary>
    /// Gets or sets the name of the user.
    /// </summary>
    /// <value>The name of the user.</value>
    public string UserName { get; set; }

    /// <summary>
    /// Gets or sets the picture.
    /// </summary>
    /// <value>The picture.</value>
    public CrossImage Picture { get; set; }

    /// <summary>
    /// Gets or sets the mutual friends.
    /// </summary>
    /// <value>The mutual friends.</value>
    public int MutualFriends { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this <see
    /// cref="FitnessBandCore.FriendModel"/> is friend.
    /// </summary>
    /// <value><c>true</c> if is friend; otherwise, <c>false</c>.</value>
    public bool IsFriend { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether someone is pending.
    /// </summary>
    /// <remarks>
    /// This is a stop gap to allow us to mark a result pending even though the change has not been published to the servers.
    /// </remarks>
    public bool IsPending { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether user was updated from server.
    /// </summary>
    public bool UpdatedFromServer { get; set; }
  }
}
