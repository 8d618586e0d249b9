/*
 * Thin facade over an injected IOutsideRepository. Each public method forwards to the repository
 * method of the same name and returns its result unchanged. The one exception is SaveUserStats,
 * which also raises UserStatsChanged after a successful save. With OutsideDatabaseRepository
 * behind it, several saves and reads act on the user flagged IsLoggedIn and return false or null
 * when there is none. The manager keeps no state besides the repository and the event.
 */
using System;

namespace alriNor
{
	public class OutsideDataManager
	{
		public OutsideDataManager (IOutsideRepository repo)
		{
			OutsideRepository = repo;
		}

		/// <summary>
		/// Set once by the constructor and never replaced; the constructor does not check it for
		/// null.
		/// </summary>
		IOutsideRepository OutsideRepository {
			get;
			set;
		}

		public bool SaveUser (User user)
		{
			return OutsideRepository.SaveUser (user);
		}

		public User GetUser (string userId)
		{
			return OutsideRepository.GetUser (userId);
		}

		public User GetCurrentUser ()
		{
			return OutsideRepository.GetCurrentUser ();
		}

		public AccessToken GetAccessToken (string userId)
		{
			return OutsideRepository.GetAccessToken (userId);
		}

		public bool SaveActivity(ActivityLog activity){
			return OutsideRepository.SaveActivity (activity);
		}

		public ActivityLog GetActivity(int id){
			return OutsideRepository.GetActivity (id);
		}

		public ActivityLog GetUnfinishedActivity(string activityType){
			return OutsideRepository.GetUnfinishedActivity (activityType);
		}

		/// <summary>
		/// With OutsideDatabaseRepository, this matches WearTime by exact equality and returns the
		/// row without children.
		/// </summary>
		public ActivityLog FindWearableActivity (double wearTime)
		{
			return OutsideRepository.FindWearableActivity (wearTime);
		}

		public bool SavePersonal (Personal personal)
		{
			return OutsideRepository.SavePersonal (personal);
		}

		public Personal GetPersonal (int id)
		{
			return OutsideRepository.GetPersonal (id);
		}

		public bool SaveAccessToken (AccessToken token)
		{
			return OutsideRepository.SaveAccessToken(token);
		}

		public HealthScore GetHealthScore()
		{
			return OutsideRepository.GetHealthScore ();
		}

		public bool SaveHealthScore(HealthScore score)
		{
			return OutsideRepository.SaveHealthScore (score);
		}

		public UserStats GetUserStats ()
		{
			return OutsideRepository.GetUserStats ();
		}

		/// <summary>
		/// Listeners are notified only when the repository reports success; a false result is
		/// returned without raising the event.
		/// </summary>
		public bool SaveUserStats (UserStats stats)
		{
			var x = OutsideRepository.SaveUserStats (stats);
			if (x) {
				OnUserStatsChanged ();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Raised after a successful SaveUserStats only; the other saves raise nothing.
		/// </summary>
		public event EventHandler UserStatsChanged;

		/// <summary>
		/// Copies the delegate to a local first, so a handler removed between the null check and
		/// the call cannot cause a null invocation. The sender is this manager and the args carry
		/// no data.
		/// </summary>
		protected void OnUserStatsChanged ()
		{
			EventHandler handler = UserStatsChanged;
			if (handler != null) {
				handler (this, new EventArgs ());
			}
		}

		public OutsideSettings GetUserSettings ()
		{
			return OutsideRepository.GetUserSettings ();
		}

		public bool SaveUserSettings (OutsideSettings settings)
		{
			return OutsideRepository.SaveUserSettings (settings);
		}

		/// <summary>
		/// With OutsideDatabaseRepository, null means the insert failed with an SQLite error;
		/// otherwise this is the library's row count.
		/// </summary>
		public int? SafeInsert(object element){
			return OutsideRepository.SafeInsert (element);
		}
		public int SafeUpdate(object element){
			return OutsideRepository.SafeUpdate (element);
		}

		public void SafeDeleteWithChildren(object obj){
			OutsideRepository.SafeDeleteWithChildren (obj);
		}

	}
}
