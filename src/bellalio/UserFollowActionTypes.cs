/*
 * Lists five follow actions; unnumbered members take values 0 through 4 in order.
 */
namespace bellalio
{
    public enum UserFollowActionTypes
    {
        FOLLOW,
        UNFOLLOW,
        APPROVE,
        IGNORE,
        REMOVE
    }
}
